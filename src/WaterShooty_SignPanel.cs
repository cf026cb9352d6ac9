/*
 * Runs the seven-day check-in panel. On each enable it reads the shared game data and decides
 * whether the day-seven slot offers an unowned gun skin or coins. It also syncs the day markers
 * with the consecutive count from GameSign. A check-in, either direct or after a rewarded ad,
 * calls GameSign.sign; on success it pays the reward for the day index held in
 * continuousSignTimes, and the ad path pays three times as much. Coin rewards animate a diamond
 * image to the coin label and save when the tween ends, while card and skin rewards save at once.
 * Hiding the panel runs OnDisable, which asks the main panel to recheck sign status.
 */
using DG.Tweening;
using lygame;
using UnityEngine;
using UnityEngine.UI;

public class WaterShooty_SignPanel : MonoBehaviour
{
    /// <summary>
    /// Fetched from the data manager on every enable; rewards are added to it and then SaveByJson
    /// is called.
    /// </summary>
    private WaterShooty_GameData data;
    /// <summary>
    /// Day slots in order. Index 6 is the day-seven slot, whose children 0 and 1 are its skin and
    /// coin variants. Child 3 of every slot is shown once that day is claimed. At least seven
    /// entries are needed, since index 6 is read directly.
    /// </summary>
    public Transform[] items;
    public Text coinCountTxt;
    /// <summary>
    /// Amount label for day seven: "X1" when a skin is offered, "X2000" for coins.
    /// </summary>
    public Text day7countTxt;

    public Button closeBtn;
    public Button signBtn;
    public Button signByAdsBtn;

    /// <summary>
    /// Consecutive check-ins from GameSign, or -1 when it can't be read. It is also the zero-based
    /// day index whose reward the next successful sign pays; for example, 3 pays revive cards.
    /// </summary>
    public int continuousSignTimes;

    public GameObject imgDiamond;

    /// <summary>
    /// Set in OnEnable when an unowned gun skin can be granted on day seven instead of coins.
    /// </summary>
    private bool isSkinPrize;

    private bool isCoinPrize;

    /// <summary>
    /// Index into gunSkinList, not the 1000-based skin ID, of the day-seven skin; only read when
    /// isSkinPrize is true.
    /// </summary>
    private int currentID;

    private void OnEnable()
    {
        data = Singleton<WaterShooty_DataManager>.Instance.data;

        coinCountTxt.text = "" + data.coinsCount;

        imgDiamond.SetActive(false);

        // The ad button is shown only if the ad at AdList[0] is ready at enable time; readiness
        // isn't rechecked while the panel stays open.
        if (LyAds.isAdReady(Singleton<Const>.Instance.AdList[0]))
        {
            signByAdsBtn.gameObject.SetActive(true);
        }
        else
        {
            signByAdsBtn.gameObject.SetActive(false);
        }

        // Both buttons are enabled only if today still needs a check-in; CheckItemStatus below may
        // disable them again when the count can't be read.
        if(GameSign.isNeedSign(Singleton<Const>.Instance.modeId))
        {
            signBtn.interactable = true;
            signByAdsBtn.interactable = true;
        }
        else
        {
            Debug.Log("111");
            signBtn.interactable = false;
            signByAdsBtn.interactable = false;
        }

        // Default the day-seven slot to its coin variant; the loop below may switch it to the skin
        // variant.
        items[6].GetChild(1).gameObject.SetActive(true);
        items[6].GetChild(0).gameObject.SetActive(false);

        day7countTxt.text = "X2000";

        isSkinPrize = false;
        // Scans gun skins, looking up config ID i + 1000, for Condition 3 skins the player lacks.
        // The loop doesn't stop at a match, so the last one wins: with unowned Condition 3 skins
        // at indexes 2 and 5, currentID ends as 5. If none is found, the coin reward stays.
        for (int i = 0; i < data.gunSkinList.Count; i++)
        {
            if (Singleton<WaterShooty_BinDataReader>.Instance.GetSkinConfigData(i + 1000).Condition == 3 && !data.gunSkinList[i])
            {
                isSkinPrize = true;
                day7countTxt.text = "X1";
                currentID = i;
                items[6].GetChild(0).gameObject.SetActive(true);
                items[6].GetChild(1).gameObject.SetActive(false);
            }
        }

        CheckItemStatus();
    }

    // Start is called before the first frame update
    void Start()
    {
        signBtn.onClick.AddListener(SignClick);
        signByAdsBtn.onClick.AddListener(SignByAdsClick);
        closeBtn.onClick.AddListener(ClosePanelClick);
    }

    /// <summary>
    /// 检测签到状态
    /// </summary>
    private void CheckItemStatus()
    {
        // Reads the count, normalises it, then marks claimed days. A -1 at any of the three reads
        // disables both buttons and returns before the markers are touched.
        continuousSignTimes = GameSign.getSignNum(Singleton<Const>.Instance.modeId);

        Debug.Log(continuousSignTimes);

        if (continuousSignTimes == -1)
        {
            signBtn.interactable = false;

            signByAdsBtn.interactable = false;
            Debug.Log("Can't acquire continuous signTimes! SignIn forbidden.");
            return;
        }
        else if (continuousSignTimes >= 7 && GameSign.isNeedSign(Singleton<Const>.Instance.modeId))
        {
            // A finished week starts again from day one at the next check-in.
            GameSign.resetSignNum(Singleton<Const>.Instance.modeId);
            // Re-read after the reset so continuousSignTimes matches what GameSign now stores,
            // since the sign handlers pick the reward from it.
            continuousSignTimes = GameSign.getSignNum(Singleton<Const>.Instance.modeId);
            if (continuousSignTimes == -1)
            {
                signBtn.interactable = false;

                signByAdsBtn.interactable = false;
                Debug.Log("Reset: Can't acquire continuous signTimes! SignIn forbidden.");
                return;
            }
        }

        // When the interval GameSign reports between the last and current sign day exceeds 1, the
        // streak is reset and re-read.
        if (GameSign.getLastAndCurrentIntervalSignDay(Singleton<Const>.Instance.modeId) > 1)
        {
            GameSign.resetSignNum(Singleton<Const>.Instance.modeId);
            continuousSignTimes = GameSign.getSignNum(Singleton<Const>.Instance.modeId);
            Debug.Log(continuousSignTimes);
            if (continuousSignTimes == -1)
            {
                signBtn.interactable = false;

                signByAdsBtn.interactable = false;
                Debug.Log("Reset: Can't acquire continuous signTimes! SignIn forbidden.");
                return;
            }
        }

        // Marks the first continuousSignTimes slots: a count of 3 shows child 3 on items 0, 1 and
        // 2 and hides it on the rest.
        for (int i = 0; i < items.Length; i++)
        {
            if (i < continuousSignTimes)
            {
                items[i].GetChild(3).gameObject.SetActive(true);
            }
            else
            {
                items[i].GetChild(3).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 签到点击
    /// </summary>
    private void SignClick()
    {
        AudioManager.Instance.PlaySound(20, 1);
        // The reward comes from continuousSignTimes as read before this sign, so a count of 2 pays
        // the third slot's 500 coins.
        GameSign.sign(Singleton<Const>.Instance.modeId, delegate(int retCode) 
        {
            if(retCode == 0)
            {
                // Disabled only on success, so a second click on this panel doesn't start another
                // sign; failures leave both buttons usable for a retry.
                signBtn.interactable = false;

                signByAdsBtn.interactable = false;

                // Indexes 0 to 6 pay 200 coins, 5 invincible cards, 500 coins, 5 revive cards, 800
                // coins, 1500 coins, then the gun skin or 2000 coins. Any other value pays
                // nothing, though the buttons stay disabled.
                switch (continuousSignTimes)
                {
                    case 0:
                        // Coins are added at once. The label, save, main panel counter and marker
                        // refresh wait for the one-second tween of the diamond image to the coin
                        // label, after which the panel hides itself.
                        data.coinsCount += 200;

                        imgDiamond.gameObject.SetActive(true);

                        imgDiamond.transform.DOMove(coinCountTxt.transform.position, 1).SetEase(Ease.InOutCirc).OnComplete(delegate 
                        {
                            coinCountTxt.text = "" + data.coinsCount;
                            Singleton<WaterShooty_DataManager>.Instance.SaveByJson();
                            MonoSingleton<WaterShooty_MainPanel>.Instance.cointCount.text = "" + data.coinsCount;
                            CheckItemStatus();
                            gameObject.SetActive(false);
                        });

                        break;
                    case 1:
                        // Card rewards have no animation: save and refresh now, then close after
                        // one second via Invoke, which finds ClosePanelClick by its name string.
                        data.invincibleCard += 5;
                        Singleton<WaterShooty_DataManager>.Instance.SaveByJson();
                        MonoSingleton<WaterShooty_MainPanel>.Instance.cointCount.text = "" + data.coinsCount;
                        CheckItemStatus();
                        Invoke("ClosePanelClick", 1f);
                        break;
                    case 2:
                        data.coinsCount += 500;

                        imgDiamond.gameObject.SetActive(true);

                        imgDiamond.transform.DOMove(coinCountTxt.transform.position, 1).SetEase(Ease.InOutCirc).OnComplete(delegate
                        {
                            coinCountTxt.text = "" + data.coinsCount;
                            Singleton<WaterShooty_DataManager>.Instance.SaveByJson();
                            MonoSingleton<WaterShooty_MainPanel>.Instance.cointCount.text = "" + data.coinsCount;
                            CheckItemStatus();
                            gameObject.SetActive(false);
                        });

                        break;
                    case 3:
                        data.reviveCard += 5;
                        Singleton<WaterShooty_DataManager>.Instance.SaveByJson();
                        MonoSingleton<WaterShooty_MainPanel>.Instance.cointCount.text = "" + data.coinsCount;
                        CheckItemStatus();
                        Invoke("ClosePanelClick", 1f);
                        break;
                    case 4:
                        data.coinsCount += 800;

                        imgDiamond.gameObject.SetActive(true);

                        imgDiamond.transform.DOMove(coinCountTxt.transform.position, 1).SetEase(Ease.InOutCirc).OnComplete(delegate
                        {
                            coinCountTxt.text = "" + data.coinsCount;
                            Singleton<WaterShooty_DataManager>.Instance.SaveByJson();
                            MonoSingleton<WaterShooty_MainPanel>.Instance.cointCount.text = "" + data.coinsCount;
                            CheckItemStatus();
                            gameObject.SetActive(false);
                        });

                        break;
                    case 5:
                        data.coinsCount += 1500;

                        imgDiamond.gameObject.SetActive(true);

                        imgDiamond.transform.DOMove(coinCountTxt.transform.position, 1).SetEase(Ease.InOutCirc).OnComplete(delegate
                        {
                            coinCountTxt.text = "" + data.coinsCount;
                            Singleton<WaterShooty_DataManager>.Instance.SaveByJson();
                            MonoSingleton<WaterShooty_MainPanel>.Instance.cointCount.text = "" + data.coinsCount;
                            CheckItemStatus();
                            gameObject.SetActive(false);
                        });

                        break;

                    case 6:
                        if (isSkinPrize)
                        {
                            // Grants and equips the skin found in OnEnable. gunID adds 1000 back
                            // to the list index (index 5 becomes 1005), and ChangeWeapon is called
                            // on the main panel.
                            data.gunID = currentID + 1000;
                            data.gunSkinList[currentID] = true;
                            Singleton<WaterShooty_DataManager>.Instance.SaveByJson();
                            MonoSingleton<WaterShooty_MainPanel>.Instance.ChangeWeapon();
                            MonoSingleton<WaterShooty_MainPanel>.Instance.cointCount.text = "" + data.coinsCount;
                            CheckItemStatus();
                            Invoke("ClosePanelClick", 1f);
                        }
                        else
                        {
                            data.coinsCount += 2000;

                            imgDiamond.gameObject.SetActive(true);

                            imgDiamond.transform.DOMove(coinCountTxt.transform.position, 1).SetEase(Ease.InOutCirc).OnComplete(delegate
                            {
                                coinCountTxt.text = "" + data.coinsCount;
                                Singleton<WaterShooty_DataManager>.Instance.SaveByJson();
                                MonoSingleton<WaterShooty_MainPanel>.Instance.cointCount.text = "" + data.coinsCount;
                                CheckItemStatus();
                                gameObject.SetActive(false);
                            });
                        }
                        break;
                }
            }
            else if (retCode == -1)
            {
                // -1 is reported as a network failure and 1 as a plain failure, each with a toast;
                // any other code does nothing.
                Debug.Log("Network Error. Sign in FAILED!");
                lygame.LyGames.showToast("网络异常，签到失败");

            }
            else if (retCode == 1)
            {
                Debug.Log("Sign in FAILED!");
                lygame.LyGames.showToast("签到失败");
            }
        });
    }

    /// <summary>
    /// 视频签到回调
    /// </summary>
    private void SignByAdsClick()
    {
        AudioManager.Instance.PlaySound(20, 1);

        // Called with whether the ad could open; when it couldn't, a toast is shown and no sign
        // happens.
        OpenAdResultCallback cb = delegate(bool isSucces)
        {
            if (!isSucces)
            {
                lygame.LyGames.showToast("暂无视频广告，请稍后再试");
            }
        };

        // Runs when the ad closes, and only a rewarded close signs. It mirrors SignClick with each
        // amount tripled: 600 coins, 15 invincible cards, 1500 coins, 15 revive cards, 2400, 4500
        // and 6000 coins. The skin prize is unchanged.
        OnAdCloseCallback onAdCloseHandler = delegate (bool isReward)
        {
            if (isReward)
            {
                GameSign.sign(Singleton<Const>.Instance.modeId, delegate (int retCode)
            {
                if (retCode == 0)
                {
                    signBtn.interactable = false;

                    signByAdsBtn.interactable = false;

                    switch (continuousSignTimes)
                    {
                        case 0:
                            data.coinsCount += 600;

                            imgDiamond.gameObject.SetActive(true);

                            imgDiamond.transform.DOMove(coinCountTxt.transform.position, 1).SetEase(Ease.InOutCirc).OnComplete(delegate
                            {
                                coinCountTxt.text = "" + data.coinsCount;
                                Singleton<WaterShooty_DataManager>.Instance.SaveByJson();
                                MonoSingleton<WaterShooty_MainPanel>.Instance.cointCount.text = "" + data.coinsCount;
                                CheckItemStatus();
                                gameObject.SetActive(false);
                            });
                            break;
                        case 1:
                            data.invincibleCard += 15;
                            Singleton<WaterShooty_DataManager>.Instance.SaveByJson();
                            MonoSingleton<WaterShooty_MainPanel>.Instance.cointCount.text = "" + data.coinsCount;
                            CheckItemStatus();
                            Invoke("ClosePanelClick", 1f);
                            break;
                        case 2:
                            data.coinsCount += 1500;

                            imgDiamond.gameObject.SetActive(true);

                            imgDiamond.transform.DOMove(coinCountTxt.transform.position, 1).SetEase(Ease.InOutCirc).OnComplete(delegate
                            {
                                coinCountTxt.text = "" + data.coinsCount;
                                Singleton<WaterShooty_DataManager>.Instance.SaveByJson();
                                MonoSingleton<WaterShooty_MainPanel>.Instance.cointCount.text = "" + data.coinsCount;
                                CheckItemStatus();
                                gameObject.SetActive(false);
                            });
                            break;
                        case 3:
                            data.reviveCard += 15;
                            Singleton<WaterShooty_DataManager>.Instance.SaveByJson();
                            MonoSingleton<WaterShooty_MainPanel>.Instance.cointCount.text = "" + data.coinsCount;
                            CheckItemStatus();
                            Invoke("ClosePanelClick", 1f);
                            break;
                        case 4:
                            data.coinsCount += 2400;

                            imgDiamond.gameObject.SetActive(true);

                            imgDiamond.transform.DOMove(coinCountTxt.transform.position, 1).SetEase(Ease.InOutCirc).OnComplete(delegate
                            {
                                coinCountTxt.text = "" + data.coinsCount;
                                Singleton<WaterShooty_DataManager>.Instance.SaveByJson();
                                MonoSingleton<WaterShooty_MainPanel>.Instance.cointCount.text = "" + data.coinsCount;
                                CheckItemStatus();
                                gameObject.SetActive(false);
                            });
                            break;
                        case 5:
                            data.coinsCount += 4500;

                            imgDiamond.gameObject.SetActive(true);

                            imgDiamond.transform.DOMove(coinCountTxt.transform.position, 1).SetEase(Ease.InOutCirc).OnComplete(delegate
                            {
                                coinCountTxt.text = "" + data.coinsCount;
                                Singleton<WaterShooty_DataManager>.Instance.SaveByJson();
                                MonoSingleton<WaterShooty_MainPanel>.Instance.cointCount.text = "" + data.coinsCount;
                                CheckItemStatus();
                                gameObject.SetActive(false);
                            });
                            break;

                        case 6:
                            if (isSkinPrize)
                            {
                                data.gunID = currentID + 1000;
                                data.gunSkinList[currentID] = true;
                                Singleton<WaterShooty_DataManager>.Instance.SaveByJson();
                                MonoSingleton<WaterShooty_MainPanel>.Instance.ChangeWeapon();
                                MonoSingleton<WaterShooty_MainPanel>.Instance.cointCount.text = "" + data.coinsCount;
                                CheckItemStatus();
                                Invoke("ClosePanelClick", 1f);
                            }
                            else
                            {
                                data.coinsCount += 6000;

                                imgDiamond.gameObject.SetActive(true);

                                imgDiamond.transform.DOMove(coinCountTxt.transform.position, 1).SetEase(Ease.InOutCirc).OnComplete(delegate
                                {
                                    coinCountTxt.text = "" + data.coinsCount;
                                    Singleton<WaterShooty_DataManager>.Instance.SaveByJson();
                                    MonoSingleton<WaterShooty_MainPanel>.Instance.cointCount.text = "" + data.coinsCount;
                                    CheckItemStatus();
                                    gameObject.SetActive(false);
                                });
                            }
                            break;
                    }
                }
                else if (retCode == -1)
                {
                    Debug.Log("Network Error. Sign in FAILED!");
                    lygame.LyGames.showToast("网络异常，签到失败");

                }
                else if (retCode == 1)
                {
                    Debug.Log("Sign in FAILED!");
                    lygame.LyGames.showToast("签到失败");
                }
            });
            }
        };

        // Opens the same ad slot whose readiness decided in OnEnable whether this button was
        // shown.
        lygame.LyAds.openAd(Singleton<Const>.Instance.AdList[0], cb, onAdCloseHandler);
    }

    /// <summary>
    /// Also the Invoke target for card and skin rewards; hiding the object triggers OnDisable.
    /// </summary>
    private void ClosePanelClick()
    {
        AudioManager.Instance.PlaySound(20, 1);
        gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        // Runs on every hide, whether by close button, tween completion or Invoke.
        MonoSingleton<WaterShooty_MainPanel>.Instance.CheackSignStatus();
    }
    
}
