using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start of the game, in the first scene: keeps the hidden UI root in uiObj and loads the game
/// scene, where WaterShooty_ScenceLoad shows it. DontDestory on this object keeps both alive.
/// </summary>
public class WaterShooty_GameLoder : MonoBehaviour
{
    public static GameObject uiObj;
    public GameObject UI;

    private void Start()
    {
        uiObj = UI;
        SceneManager.LoadScene("Game");
    }
}
