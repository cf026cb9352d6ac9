/*
 * Makes the attached UI Image blink and hides the object three seconds after each enable. Only the
 * alpha changes; red, green and blue are read back unchanged each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossTipCol : MonoBehaviour
{
    private Image image;

    private void OnEnable()
    {
        Invoke("CloseTip", 3);
    }

    // Use this for initialization
    private void Start()
    {
        image = gameObject.GetComponent<Image>();
    }

    // Update is called once per frame
    private void Update()
    {
        float r = image.color.r;
        float g = image.color.g;
        float b = image.color.b;
        // Time.time * 2.5 covers one unit every 0.4 s, so alpha climbs from 0 to 1 in 0.4 s and
        // falls back in the next 0.4 s.
        float f = Mathf.PingPong(Time.time * 2.5f, 1);
        image.color = new Color(r, g, b, f);
    }

    private void CloseTip()
    {
        gameObject.SetActive(false);
    }
}
