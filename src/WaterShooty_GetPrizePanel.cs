using UnityEngine;

/// <summary>
/// Has no behaviour; both Unity messages below are empty.
/// </summary>
public class WaterShooty_GetPrizePanel : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
