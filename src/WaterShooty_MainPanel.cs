using lygame;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu: coins, the check-in reminder and the preview of the equipped skin and gun. Its
/// buttons that open the other panels are wired in the scene.
/// </summary>
public class WaterShooty_MainPanel : MonoSingleton<WaterShooty_MainPanel>
{
    public Text cointCount;
    public GameObject signTip;

    private void OnEnable()
    {
        cointCount.text = Singleton<WaterShooty_DataManager>.Instance.data.coinsCount.ToString();
        CheackSignStatus();
    }

    public void OpenMainPanel()
    {
        gameObject.SetActive(true);
        cointCount.text = Singleton<WaterShooty_DataManager>.Instance.data.coinsCount.ToString();
        MonoSingleton<WaterShooty_GamePanel>.Instance.ChangeGamePanelStatus(false);
        MonoSingleton<PlayingCol>.Instance.isPlaying = false;
    }

    public void StartGameClick()
    {
        AudioManager.Instance.PlaySound(20);
        gameObject.SetActive(false);
        MonoSingleton<WaterShooty_GamePanel>.Instance.ChangeGamePanelStatus(true);
        MonoSingleton<PlayingCol>.Instance.isPlaying = true;
    }

    /// <summary>
    /// The equipped skin takes effect on the preview and on the player, which is made again from
    /// its prefab, as WaterShooty_ScenceLoad makes it, when its skin changed.
    /// </summary>
    public void ChangeSkin()
    {
        WaterShooty_GameData data = Singleton<WaterShooty_DataManager>.Instance.data;
        PlayerSkinPosCol preview = MonoSingleton<PlayingCol>.Instance.PlayerSkin.GetComponent<PlayerSkinPosCol>();
        preview.ChangeSkin(data.skinID);
        preview.ChangeWeapon(data.gunID);

        GameObject player = MonoSingleton<PlayingCol>.Instance.player;
        if (player.name != "Player_" + data.skinID)
        {
            GameObject newPlayer = Instantiate(Singleton<WaterShooty_ResManager>.Instance.LoadPeople("Player/Player_" + data.skinID));
            Destroy(player);
            MonoSingleton<PlayingCol>.Instance.player = newPlayer;
            newPlayer.GetComponent<PlayerCol>().InitInfo();
        }
    }

    public void GetNewSkin()
    {
        ChangeSkin();
    }

    public void ChangeWeapon()
    {
        MonoSingleton<PlayingCol>.Instance.PlayerSkin.GetComponent<PlayerSkinPosCol>().ChangeWeapon(Singleton<WaterShooty_DataManager>.Instance.data.gunID);
    }

    /// <summary>
    /// The reminder shows while today's check-in is due.
    /// </summary>
    public void CheackSignStatus()
    {
        signTip.SetActive(GameSign.isNeedSign(Singleton<Const>.Instance.modeId));
    }
}
