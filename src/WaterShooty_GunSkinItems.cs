/*
 * Handles one gun entry in the skin panel, where item itemId stands for gun id 1000 + itemId.
 * Clicking an owned entry equips that gun, saves, relabels the entry and refreshes both the skin
 * panel and the main panel's weapon. An unowned entry asks the skin panel to show its info
 * instead. Each enable shows a countdown when a non-empty timed-unlock string is stored in
 * PlayerPrefs, refreshed every second by a loopable timer that OnDisable clears.
 */
using lygame;

using PathologicalGames;

using UnityEngine;
using UnityEngine.UI;
using Timers;

public class WaterShooty_GunSkinItems : MonoBehaviour
{
    public int itemId;
    public WaterShooty_SkinPanel skinPanel;
    public GameObject daojishi;
    public Text timeTxt;
    private WaterShooty_GameData data;
    private Timer timer;

    public void OnEnable()
    {
        data = Singleton<WaterShooty_DataManager>.Instance.data;
        CheackTime();
    }

    public void Start()
    {
        GetComponent<Button>().onClick.AddListener(ChooseGunClick);
    }

    public void ChooseGunClick()
    {
        AudioManager.Instance.PlaySound(20, 1);

        Debug.Log(itemId + 1000);
        // gunSkinList is indexed by itemId directly, so itemId must fall inside the list's range.
        if (data.gunSkinList[itemId])
        {
            data.gunID = 1000 + itemId;
            skinPanel.CheackCurrentGunChoose(data.gunID);
            transform.GetChild(1).GetChild(0).GetComponent<Text>().text = Singleton<WaterShooty_BinDataReader>.Instance.GetSkinConfigData(data.gunID).SkinName;
            Singleton<WaterShooty_DataManager>.Instance.SaveByJson();
            skinPanel.getSkinTip.SetActive(false);
            MonoSingleton<WaterShooty_MainPanel>.Instance.ChangeWeapon();
        }
        else
        {
            skinPanel.ShowSkinInfo(itemId + 1000);
        }
    }

    public void CheackTime()
    {
        // "gun" + (1000 + itemId) gives "gun1005" for item 5, the same key as the one used when the
        // video unlock starts.
        if (PlayerPrefs.HasKey("LimitSkin_gun" + (1000 + this.itemId)))
        {
            if (PlayerPrefs.GetString("LimitSkin_gun" + (1000 + this.itemId)) != string.Empty)
            {
                daojishi.SetActive(true);
                timeTxt.text = Singleton<LimitTimeMgr>.Instance.GetRemainingTime("gun" + (1000 + itemId));
                // The timer repeats every second. When the remaining time hits 0 it hides the
                // countdown, but the loop keeps running until OnDisable clears it.
                timer = MonoSingleton<TimersManager>.Instance.SetLoopableTimer(this, 1, delegate
                {
                    timeTxt.text = Singleton<LimitTimeMgr>.Instance.GetRemainingTime("gun" + (1000 + itemId));
                    if (Singleton<LimitTimeMgr>.Instance.GetTime("gun" + (1000 + itemId)) == 0)
                    {
                        daojishi.SetActive(false);
                    }
                });
            }
            else { daojishi.SetActive(false); }
        }
        else
        {
            daojishi.SetActive(false);
        }


    }

    private void OnDisable()
    {
        // timer stays null when no countdown was started, so the clear is skipped in that case.
        if (timer != null)
        {
            MonoSingleton<Timers.TimersManager>.Instance.ClearTimer(timer.Delegate());
        }
    }
}
