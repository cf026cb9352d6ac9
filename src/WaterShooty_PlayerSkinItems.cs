/*
 * Drives one skin button in a skin list. A click either equips the skin, when the owned flag at
 * itemId in the saved data is set, or asks the skin panel to show that skin's info. Skin IDs are
 * always 2000 + itemId, so itemId 5 maps to skin 2005 for config lookup, saving and the
 * limited-time keys. OnEnable refreshes the data reference and runs CheackTime, which may start a
 * one-second loopable timer that updates the remaining-time text. OnDisable clears that timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaterShooty_PlayerSkinItems : MonoBehaviour
{
    /// <summary>
    /// Index into data.playerSkinList; adding 2000 gives the skin ID.
    /// </summary>
    public int itemId;
    public WaterShooty_SkinPanel skinPanel;
    public GameObject daojishi;
    public Text timeTxt;
    WaterShooty_GameData data;
    /// <summary>
    /// Loopable timer created by CheackTime and kept so OnDisable can clear it; it stays null until
    /// CheackTime starts one.
    /// </summary>
    Timers.Timer timer;
    public void OnEnable()
    {
        // Fetched on each enable, before CheackTime or any click reads it.
        data = Singleton<WaterShooty_DataManager>.Instance.data;
        CheackTime();
    }
    // Start is called before the first frame update
    public void Start()
    {
        gameObject.GetComponent<Button>().onClick.AddListener(ChooseSkinClick);
    }

    private void ChooseSkinClick()
    {
        AudioManager.Instance.PlaySound(20);
        // Owned skins are equipped; unowned ones open the info view instead.
        if (data.playerSkinList[itemId])
        {
            data.skinID = 2000 + itemId;

            skinPanel.CheackCurrentSkinChoose(data.skinID);
            // Child 1 holds the selected-skin label, and its first child gets the configured skin
            // name.
            transform.GetChild(1).gameObject.SetActive(true);
            transform.GetChild(1).GetChild(0).GetComponent<Text>().text = Singleton<WaterShooty_BinDataReader>.Instance.GetSkinConfigData(data.skinID).SkinName;
            // Saves after skinID changes, so the choice is stored before the main panel reskins
            // the player.
            Singleton<WaterShooty_DataManager>.Instance.SaveByJson();
            skinPanel.getSkinTip.SetActive(false);
            MonoSingleton<WaterShooty_MainPanel>.Instance.ChangeSkin();

        }
        else
        {

            skinPanel.ShowSkinInfo(itemId + 2000);
        }
    }

    public void CheackTime()
    {
        // The key is 2000 + itemId appended to a prefix, so itemId 3 reads "LimitSkin_skin2003".
        // The badge shows only when that entry exists and is non-empty.
        if (PlayerPrefs.HasKey("LimitSkin_skin" + (2000 + itemId)))
        {
            if (PlayerPrefs.GetString("LimitSkin_skin" + (2000 + itemId)) != string.Empty)
            {
                daojishi.SetActive(true);
                timeTxt.text = Singleton<LimitTimeMgr>.Instance.GetRemainingTime("skin" + (2000 + itemId));
                // Refreshes the text every second; when the remaining time reaches 0 the badge
                // hides, but the timer keeps running until OnDisable clears it.
                timer = MonoSingleton<Timers.TimersManager>.Instance.SetLoopableTimer(this, 1f, delegate ()
                {
                    timeTxt.text = Singleton<LimitTimeMgr>.Instance.GetRemainingTime("skin" + (2000 + itemId));
                    if (Singleton<LimitTimeMgr>.Instance.GetTime("skin" + (2000 + itemId)) == 0)
                    {
                        daojishi.SetActive(false);
                    }

                }
                );

            }
            else
            {
                daojishi.SetActive(false);
            }

        }
        else
        {
            daojishi.SetActive(false);
        }
    }

    private void OnDisable()
    {
        Debug.Log("11");
        if (timer != null)
        {
            // The timer is removed through its delegate; the manager was given this component as
            // owner when the timer was created.
            MonoSingleton<Timers.TimersManager>.Instance.ClearTimer(timer.Delegate());
        }
    }

 
}
