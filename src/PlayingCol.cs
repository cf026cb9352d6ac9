using UnityEngine;

/// <summary>
/// The round: the player made by WaterShooty_ScenceLoad, whether a round is on, and the preview
/// model of the menus.
/// </summary>
public class PlayingCol : MonoSingleton<PlayingCol>
{
    public GameObject player;
    public bool isPlaying;
    public GameObject PlayerSkin;

    /// <summary>
    /// The round goes on after a revive.
    /// </summary>
    public void Revivie()
    {
        isPlaying = true;
        player.SetActive(true);
    }
}
