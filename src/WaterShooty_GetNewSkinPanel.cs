/*
 * Offers one random unowned skin after a level, switching between gun skins and player skins on
 * successive enables. It first expires time-limited video skins: each one whose LimitTimeMgr check
 * passes has its deadline blanked and its owned flag cleared, and if it was equipped, the equipped
 * id drops back to the base id. Gun ids are 1000 plus the list index and player ids 2000 plus the
 * index, so id < 2000 later says which list a reward belongs to. A rewarded ad grants the shown
 * skin on a timed unlock; declining goes straight to the pass panel.
 */
using System.Collections.Generic;

using lygame;

using UnityEngine;
using UnityEngine.UI;

public class WaterShooty_GetNewSkinPanel : MonoBehaviour
{
    public Button getNewBtn;
    public Button giveUpBtn;
    public Text skinName;
    public Text descriptionTxt;
    public Image skinImg;
    public GameObject passPanel;
    private int id;
    private WaterShooty_GameData data;
    private List<int> idList;
    private bool isGun = true;

    private void OnEnable()
    {
        data = Singleton<WaterShooty_DataManager>.Instance.data;
        // A true result from CheckVideoSkin ends the timed unlock. The stored deadline is
        // overwritten with an empty string, which is what GunSkinItems tests before showing a
        // countdown.
        for (int i = 0; i < data.playerSkinList.Count; i++)
        {
            int id = 2000 + i;

            if (LimitTimeMgr.Instance.CheckVideoSkin("skin" + id))
            {
                LimitTimeMgr.Instance.SetVideoSkinDeadline("skin" + id, string.Empty);
                data.playerSkinList[i] = false;
                // The save runs only when the equipped id is reset. An expired skin that is not
                // equipped changes the owned list without a save in this method.
                if (data.skinID == (i + 2000))
                {
                    data.skinID = 2000;
                    Singleton<WaterShooty_DataManager>.Instance.SaveByJson();
                }
            }

        }

        for (int i = 0; i < data.gunSkinList.Count; i++)
        {
            int id = 1000 + i;

            if (LimitTimeMgr.Instance.CheckVideoSkin("gun" + id))
            {
                LimitTimeMgr.Instance.SetVideoSkinDeadline("gun" + id, string.Empty);
                data.gunSkinList[i] = false;
                if (data.gunID == (i + 1000))
                {
                    data.gunID = 1000;
                    Singleton<WaterShooty_DataManager>.Instance.SaveByJson();
                }
            }

        }

        idList = new List<int>();

        // isGun starts true and flips on every enable, even when the list turns out empty. The
        // offers therefore go gun, player skin, gun, and so on.
        if (isGun)
        {
            isGun = false;
            for (int i = 0; i < data.gunSkinList.Count; i++)
            {
                if (!data.gunSkinList[i])
                {
                    idList.Add(i + 1000);
                }
            }

            // With every gun owned there is nothing to offer, so the pass panel follows at once.
            if (idList.Count == 0)
            {
                passPanel.SetActive(true);
                gameObject.SetActive(false);
                return;
            }

            // Example: with guns 1001 and 1003 unowned, idList is [1001, 1003], and
            // Random.Range(0, 2) returns index 0 or 1 because the int maximum is exclusive. The
            // preview wears the current skin holding the offered gun.
            id = idList[UnityEngine.Random.Range(0, idList.Count)];
            MonoSingleton<PlayingCol>.Instance.PlayerSkin.GetComponent<PlayerSkinPosCol>().ChangeSkin(data.skinID);
            MonoSingleton<PlayingCol>.Instance.PlayerSkin.GetComponent<PlayerSkinPosCol>().ChangeWeapon(id);
        }
        else
        {
            isGun = true;
            for (int i = 0; i < data.playerSkinList.Count; i++)
            {
                if (!data.playerSkinList[i])
                {
                    idList.Add(i + 2000);
                }
            }

            if (idList.Count == 0)
            {
                passPanel.SetActive(true);
                gameObject.SetActive(false);
                return;
            }

            id = idList[UnityEngine.Random.Range(0, idList.Count)];
            // Only the body skin is previewed here; the weapon on the preview stays as it was.
            MonoSingleton<PlayingCol>.Instance.PlayerSkin.GetComponent<PlayerSkinPosCol>().ChangeSkin(id);
        }

        skinName.text = Singleton<WaterShooty_BinDataReader>.Instance.GetSkinConfigData(id).SkinName;
        descriptionTxt.text = Singleton<WaterShooty_BinDataReader>.Instance.GetSkinConfigData(id).Introduction;
    }

    private void Start()
    {
        getNewBtn.onClick.AddListener(GetNewSkinByAds);
        giveUpBtn.onClick.AddListener(ContinueToNextLv);
    }

    private void GetNewSkinByAds()
    {
        AudioManager.Instance.PlaySound(20, 1);

        OpenAdResultCallback cb = delegate (bool isSuccess)
        {
            if (!isSuccess)
            {
                LyGames.showToast("暂无视频广告，请稍后再试");
            }
        };

        OnAdCloseCallback onAdCloseHandler = delegate (bool isRewarded)
        {
            if (isRewarded)
            {
                // id still holds the last offer. Below 2000 it is a gun, and its list index is id
                // - 1000, so 1003 maps to gunSkinList[3].
                if (id < 2000)
                {
                    // This starts the timed unlock under the key "gun" + id, the key that the
                    // expiry loop in OnEnable checks later.
                    LimitTimeMgr.Instance.SetVideoSkinTime("gun" + id);
                    data.gunID = id;
                    data.gunSkinList[id - 1000] = true;
                    Singleton<WaterShooty_DataManager>.Instance.SaveByJson();
                    MonoSingleton<WaterShooty_MainPanel>.Instance.ChangeWeapon();
                }
                else
                {
                    LimitTimeMgr.Instance.SetVideoSkinTime("skin" + id);
                    data.skinID = id;
                    data.playerSkinList[id - 2000] = true;
                    Singleton<WaterShooty_DataManager>.Instance.SaveByJson();
                    MonoSingleton<WaterShooty_MainPanel>.Instance.GetNewSkin();
                }
                passPanel.SetActive(true);
                gameObject.SetActive(false);
            }
            else
            {
                // On a skipped video the panel stays open, so the player can try again or give up.
                LyGames.showToast("需要看完视频才能复活");
            }
        };

        LyAds.openAd(Singleton<Const>.Instance.AdList[4], cb, onAdCloseHandler);
    }

    private void ContinueToNextLv()
    {
        AudioManager.Instance.PlaySound(20, 1);

        passPanel.SetActive(true);
        gameObject.SetActive(false);
    }
}
