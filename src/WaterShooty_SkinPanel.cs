/*
 * Drives the gun and player skin shop. On each enable it revokes video skins for which
 * LimitTimeMgr.CheckVideoSkin returns true, then refreshes the owned and selected markers in both
 * lists. IDs from 1000 are guns and from 2000 player skins; subtracting the base gives the index
 * into gunSkinList or playerSkinList. ShowSkinInfo stores currentID and previews it. The unlock
 * button buys that entry with coins, and the try button grants it after a rewarded ad, recording a
 * time under the key the enable check reads. Each purchase or grant saves the data and calls
 * ChangeWeapon or ChangeSkin on the main panel.
 */
using UnityEngine;
using UnityEngine.UI;
using lygame;
using PathologicalGames;

public class WaterShooty_SkinPanel : MonoSingleton<WaterShooty_SkinPanel>
{
    /// <summary>
    /// Full 1000- or 2000-based ID last passed to ShowSkinInfo; UnlockClick and TrySkinByAds act on
    /// it.
    /// </summary>
    private int currentID;

    public Transform weaponList;

    public Transform skinList;

    public GameObject getSkinTip;

    private WaterShooty_GameData data;

    public GameObject gunListView;
    public GameObject skinListView;

    public Button closeBtn;
    public Button unlockBtn;
    public Button weaponBtn;
    public Button skinBtn;
    public Button tryBtn;

    public Image gunImg;

    public Text coinCountTxt;
    public Text conditionTxt;
    public Text priceTxt;

    private int listID;

    protected override void Init()
    {
        
    }



    protected override void UnInit()
    {

    }

    private void Awake()
    {
        // Cached once in Awake, which runs before the first OnEnable that reads it.
        data = Singleton<WaterShooty_DataManager>.Instance.data;
    }

    private void OnEnable()
    {
        coinCountTxt.text = data.coinsCount.ToString();

        // For example, index 3 checks key "skin2003". When CheckVideoSkin returns true, its
        // deadline is cleared and the skin becomes unowned; if it was selected, the selection
        // falls back to 2000 and is saved.
        for (int i = 0; i < data.playerSkinList.Count; i++)
        {
            int id = 2000 + i;
            if (Singleton<LimitTimeMgr>.Instance.CheckVideoSkin("skin" + id))
            {
                Singleton<LimitTimeMgr>.Instance.SetVideoSkinDeadline("skin" + id, string.Empty);
                data.playerSkinList[i] = false;
                if (data.skinID == 2000 + i)
                {
                    data.skinID = 2000;
                    Singleton<WaterShooty_DataManager>.Instance.SaveByJson();
                }
            }
        }

        // Same revocation for guns: index 3 checks "gun1003", and a selected revoked gun falls
        // back to 1000.
        for (int i = 0; i < data.gunSkinList.Count; i++)
        {
            int id = 1000 + i;
            if (Singleton<LimitTimeMgr>.Instance.CheckVideoSkin("gun" + id))
            {
                Singleton<LimitTimeMgr>.Instance.SetVideoSkinDeadline("gun" + id, string.Empty);
                data.gunSkinList[i] = false;
                if (data.gunID == 1000 + i)
                {
                    data.gunID = 1000;
                    Singleton<WaterShooty_DataManager>.Instance.SaveByJson();
                }
            }
        }

        // OpenWeaponView plays the click sound, so opening the panel plays it too.
        OpenWeaponView();

        UpdateListInfo();

        // Called after the revocations, so it runs with any reset skinID.
        MonoSingleton<WaterShooty_MainPanel>.Instance.ChangeSkin();

        // The try button is shown only when the ad at AdList[4] is ready at enable time.
        if (LyAds.isAdReady(Singleton<Const>.Instance.AdList[4]))
        {
            tryBtn.gameObject.SetActive(true);
        }
        else
        {
            tryBtn.gameObject.SetActive(false);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        weaponBtn.onClick.AddListener(OpenWeaponView);
        skinBtn.onClick.AddListener(OpenSkinView);

        closeBtn.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlaySound(20, 1);
            MonoSingleton<WaterShooty_MainPanel>.Instance.OpenMainPanel();
            gameObject.SetActive(false);

        });
        unlockBtn.onClick.AddListener(UnlockClick);

        tryBtn.onClick.AddListener(TrySkinByAds);
    }


    /// <summary>
    /// Tabs switch by toggling the two list views and child 2 of each tab button.
    /// </summary>
    public void OpenWeaponView()
    {
        AudioManager.Instance.PlaySound(20, 1);
        gunListView.SetActive(true);
        skinListView.SetActive(false);

        weaponBtn.transform.GetChild(2).gameObject.SetActive(true);
        skinBtn.transform.GetChild(2).gameObject.SetActive(false);

    }

    public void OpenSkinView()
    {
        AudioManager.Instance.PlaySound(20, 1);
        gunListView.SetActive(false);
        skinListView.SetActive(true);

        weaponBtn.transform.GetChild(2).gameObject.SetActive(false);
        skinBtn.transform.GetChild(2).gameObject.SetActive(true);
    }

    /// <summary>
    /// Child 3 of each entry is shown for unowned entries. Ownership is looked up by the entry's
    /// own itemId, used as a zero-based list index, not by its sibling position.
    /// </summary>
    public void UpdateListInfo()
    {
        for (int i = 0; i < weaponList.childCount; i++)
        {
            if (data.gunSkinList[weaponList.GetChild(i).GetComponent<WaterShooty_GunSkinItems>().itemId])
            {
                weaponList.GetChild(i).GetChild(3).gameObject.SetActive(false);
            }
            else
            {
                weaponList.GetChild(i).GetChild(3).gameObject.SetActive(true);
            }
        }

        for (int i = 0; i < skinList.childCount; i++)
        {
            if (data.playerSkinList[skinList.GetChild(i).GetComponent<WaterShooty_PlayerSkinItems>().itemId])
            {
                skinList.GetChild(i).GetChild(3).gameObject.SetActive(false);
            }
            else
            {
                skinList.GetChild(i).GetChild(3).gameObject.SetActive(true);
            }
        }

        CheackCurrentGunChoose(data.gunID);
        CheackCurrentSkinChoose(data.skinID);

        // The get-skin tip stays hidden until ShowSkinInfo decides again.
        getSkinTip.SetActive(false);
    }

    /// <summary>
    /// Selection goes by sibling order: child i is taken as ID i + 1000, so list children must
    /// follow ID order. The selected entry shows child 1 with the config skin name.
    /// </summary>
    public void CheackCurrentGunChoose(int gunID)
    {
        for (int i = 0; i < weaponList.childCount; i++)
        {
            if (i + 1000 == gunID)
            {
                weaponList.GetChild(i).GetChild(1).gameObject.SetActive(true);
                weaponList.GetChild(i).GetChild(1).GetChild(0).GetComponent<Text>().text = Singleton<WaterShooty_BinDataReader>.Instance.GetSkinConfigData(gunID).SkinName;
            }
            else
            {
                weaponList.GetChild(i).GetChild(1).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same as the gun list, with child i taken as ID i + 2000.
    /// </summary>
    public void CheackCurrentSkinChoose(int skinID)
    {
        for (int i = 0; i < skinList.childCount; i++)
        {
            if (i + 2000 == skinID)
            {
                skinList.GetChild(i).GetChild(1).gameObject.SetActive(true);
                skinList.GetChild(i).GetChild(1).GetChild(0).GetComponent<Text>().text = Singleton<WaterShooty_BinDataReader>.Instance.GetSkinConfigData(skinID).SkinName;
            }
            else
            {
                skinList.GetChild(i).GetChild(1).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// IDs below 2000 are guns: 1003 reads gunSkinList[3] and previews through ChangeWeapon, while
    /// 2005 reads playerSkinList[5] and uses ChangeSkin. The tip shows when the entry isn't owned.
    /// </summary>
    public void ShowSkinInfo(int id)
    {
        currentID = id;
        gunImg.sprite = Singleton<WaterShooty_ResManager>.Instance.LoadSprits(Singleton<WaterShooty_BinDataReader>.Instance.GetSkinConfigData(currentID).SkinPicPath);

        if (currentID < 2000)
        {
            MonoSingleton<PlayingCol>.Instance.PlayerSkin.GetComponent<PlayerSkinPosCol>().ChangeWeapon(currentID);
            if (data.gunSkinList[currentID - 1000])
            {
                getSkinTip.SetActive(false);
            }
            else
            {
                getSkinTip.SetActive(true);
            }
            
        }
        else
        {
            MonoSingleton<PlayingCol>.Instance.PlayerSkin.GetComponent<PlayerSkinPosCol>().ChangeSkin(currentID);
            if (data.playerSkinList[currentID - 2000])
            {
                getSkinTip.SetActive(false);
            }
            else
            {
                getSkinTip.SetActive(true);
            }
        }

        // Only Condition 2 shows the unlock button with the config price; 1 and 3 hide it, and
        // other values leave text and button unchanged.
        switch (Singleton<WaterShooty_BinDataReader>.Instance.GetSkinConfigData(currentID).Condition)
        {
            case 1:
                conditionTxt.text = "视频解锁";
                unlockBtn.gameObject.SetActive(false);
                break;
            case 2:
                conditionTxt.text = "金币解锁";
                unlockBtn.gameObject.SetActive(true);

                priceTxt.text = Singleton<WaterShooty_BinDataReader>.Instance.GetSkinConfigData(currentID).Prices.ToString();
                break;
            case 3:
                conditionTxt.text = "签到解锁";
                unlockBtn.gameObject.SetActive(false);
                break;
        }
        
    }

    /// <summary>
    /// Pays the config price for currentID: with 1000 coins and a price of 800, the balance drops
    /// to 200 and the entry is marked owned and selected. When coins fall short, it spawns "tipTxt"
    /// from the Tips pool instead. A save runs on both paths.
    /// </summary>
    private void UnlockClick()
    {
        AudioManager.Instance.PlaySound(20, 1);
        if (data.coinsCount>=Singleton<WaterShooty_BinDataReader>.Instance.GetSkinConfigData(currentID).Prices)
        {
            data.coinsCount -= Singleton<WaterShooty_BinDataReader>.Instance.GetSkinConfigData(currentID).Prices;
            coinCountTxt.text = data.coinsCount.ToString();
            if (currentID < 2000)
            {
                data.gunID = currentID;
                data.gunSkinList[currentID-1000] = true;
                Singleton<WaterShooty_DataManager>.Instance.SaveByJson();
                MonoSingleton<WaterShooty_MainPanel>.Instance.ChangeWeapon();
            }
            else
            {
                data.skinID = currentID;
                data.playerSkinList[currentID-2000] = true;
                Singleton<WaterShooty_DataManager>.Instance.SaveByJson();
                MonoSingleton<WaterShooty_MainPanel>.Instance.ChangeSkin();
            }

            UpdateListInfo();
        }
        else
        {
            PoolManager.Pools["Tips"].Spawn("tipTxt");
        }

        Singleton<WaterShooty_DataManager>.Instance.SaveByJson();
    }

    /// <summary>
    /// Uses the ad at AdList[4]. On a rewarded close, the time is stored under "gun" or "skin" plus
    /// the ID, the key OnEnable later passes to CheckVideoSkin, and the entry is owned, selected
    /// and saved. GetChild(currentID - 1000) assumes list children follow ID order.
    /// </summary>
    public void TrySkinByAds()
    {
        AudioManager.Instance.PlaySound(20, 1);


        OpenAdResultCallback cb = delegate (bool isSucces)
        {
            if (!isSucces)
            {
                lygame.LyGames.showToast("暂无视频广告，请稍后再试");
            }
        };

        OnAdCloseCallback onAdCloseHandler = delegate (bool isReward)
        {
            if (isReward)
            {
                if (currentID < 2000)
                {
                    Singleton<LimitTimeMgr>.Instance.SetVideoSkinTime("gun" + currentID);
                    data.gunID = currentID;
                    data.gunSkinList[currentID - 1000] = true;
                    Singleton<WaterShooty_DataManager>.Instance.SaveByJson();
                    MonoSingleton<WaterShooty_MainPanel>.Instance.ChangeWeapon();
                    weaponList.GetChild(currentID - 1000).GetComponent<WaterShooty_GunSkinItems>().CheackTime();
                }
                else
                {
                    Singleton<LimitTimeMgr>.Instance.SetVideoSkinTime("skin" + currentID);
                    data.skinID = currentID;
                    data.playerSkinList[currentID - 2000] = true;
                    Singleton<WaterShooty_DataManager>.Instance.SaveByJson();
                    MonoSingleton<WaterShooty_MainPanel>.Instance.ChangeSkin();
                    skinList.GetChild(currentID - 2000).GetComponent<WaterShooty_PlayerSkinItems>().CheackTime();
                }

                UpdateListInfo();
            }
        };

        lygame.LyAds.openAd(Singleton<Const>.Instance.AdList[4], cb, onAdCloseHandler);
    }

}
