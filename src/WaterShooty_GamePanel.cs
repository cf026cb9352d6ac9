/*
 * Drives the in-game HUD as a MonoSingleton. Each enable refreshes the coin and level labels from
 * the shared game data, sets up the invincibility button and decides whether to show the boss
 * warning for the current level's config. While play runs, Update fills a bar with the player's
 * charge ratio. The invincibility button spends a card if one is held and otherwise plays a
 * rewarded ad; both paths end in OpenSan on the player's PlayerCol.
 */
using lygame;

using UnityEngine;
using UnityEngine.UI;

public class WaterShooty_GamePanel : MonoSingleton<WaterShooty_GamePanel>
{
    public Text coinCount;
    public Text lvTxt;
    public Text cardCount;
    public Button invincibleBtn;
    public Button pauseBtn;
    public Image invincibleSldImg;
    public Transform enemyHpTxts;
    public GameObject pausePanel;
    public GameObject bossTip;
    public GameObject invincibleTip;
    /// <summary>
    /// It is cleared here only on a non-boss level, and nothing in this class sets it true, so a
    /// caller that sets it keeps the boss tip hidden on later enables of boss levels.
    /// </summary>
    public bool isOpenedTip = false;
    private WaterShooty_GameData data;
    private Transform enemys;
    private GameObject player;
    private float bili;

    private void OnEnable()
    {
        data = Singleton<WaterShooty_DataManager>.Instance.data;
        player = MonoSingleton<PlayingCol>.Instance.player;
        coinCount.text = data.coinsCount.ToString();
        lvTxt.text = data.currentLv.ToString();
        invincibleSldImg.transform.parent.gameObject.SetActive(false);

        UpdateBtnInfo();

        // Find needs an active object named Enemys in the scene at enable time, because .transform
        // is read from the result without a check.
        enemys = GameObject.Find("Enemys").transform;
        int lv = data.currentLv;
        // Levels beyond the config count wrap into ids from 100 up. With 50 configs, level 57
        // gives 57 % 50 + 100 = 107.
        if (lv > Singleton<WaterShooty_BinDataReader>.Instance.GetLevelConfigList().Count)
            lv = (data.currentLv % Singleton<WaterShooty_BinDataReader>.Instance.GetLevelConfigList().Count) + 100;

        if (Singleton<WaterShooty_BinDataReader>.Instance.GetLevelConfigData(lv).isBossLevel)
        {
            if (isOpenedTip)
                bossTip.SetActive(false);
            else
                bossTip.SetActive(true);
        }
        else
        {
            bossTip.SetActive(false);
            isOpenedTip = false;
        }
    }

    private void Start()
    {
        invincibleBtn.onClick.AddListener(OpenInvincibleClick);
        pauseBtn.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlaySound(20, 1);
            pausePanel.SetActive(true);
        });
    }

    private void Update()
    {
        if (MonoSingleton<PlayingCol>.Instance.isPlaying)
        {
            // A destroyed player compares as false under Unity's object equality, so the reference
            // is fetched again from PlayingCol.
            if (!player)
            {
                player = MonoSingleton<PlayingCol>.Instance.player;
            }
            // The bar shows XuLiTime divided by maxNuQiZhi. A ratio of zero or below hides the bar
            // instead of showing it empty.
            bili = player.GetComponent<PlayerCol>().XuLiTime / player.GetComponent<PlayerCol>().maxNuQiZhi;
            if (bili > 0)
            {
                invincibleSldImg.fillAmount = bili;
                invincibleSldImg.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                invincibleSldImg.transform.parent.gameObject.SetActive(false);
            }
        }
        else
        {
            invincibleSldImg.transform.parent.gameObject.SetActive(false);
        }
    }

    private void OpenInvincibleClick()
    {
        AudioManager.Instance.PlaySound(20, 1);

        if (data.invincibleCard > 0)
        {
            // The card is taken and saved before OpenSan, so the spend sticks even if the effect
            // fails.
            data.invincibleCard -= 1;
            Singleton<WaterShooty_DataManager>.Instance.SaveByJson();
            player.GetComponent<PlayerCol>().OpenSan();

            UpdateBtnInfo();
        }
        else
        {
            OpenAdResultCallback cb = delegate (bool isSucces)
            {
                if (!isSucces)
                {
                    LyGames.showToast("暂无视频广告，请稍后再试");
                }
            };

            OnAdCloseCallback onAdCloseHandler = delegate (bool isReward)
            {
                // No card is spent on the ad path. UpdateBtnInfo then checks ad readiness again,
                // which may hide the button.
                if (isReward)
                {
                    player.GetComponent<PlayerCol>().OpenSan();
                    UpdateBtnInfo();
                }
            };

            LyAds.openAd(Singleton<Const>.Instance.AdList[3], cb, onAdCloseHandler);
        }
    }

    /// <summary>
    /// Child 1 of the button holds two icons. Index 0 is shown for the ad path, and index 1 goes
    /// with the card count. With no cards and no ad ready, the whole button is hidden.
    /// </summary>
    public void UpdateBtnInfo()
    {

        if (data.invincibleCard > 0)
        {
            invincibleBtn.gameObject.SetActive(true);
            invincibleBtn.transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
            invincibleBtn.transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
            cardCount.text = "X" + data.invincibleCard.ToString();
        }
        else
        {
            if (LyAds.isAdReady(Singleton<Const>.Instance.AdList[3]))
            {
                invincibleBtn.gameObject.SetActive(true);
                invincibleBtn.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
                invincibleBtn.transform.GetChild(1).GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                invincibleBtn.gameObject.SetActive(false);
            }
        }
    }

    private void showBtn()
    {
        invincibleBtn.interactable = true;
    }

    public void ChangeGamePanelStatus(bool open)
    {
        if (open)
            gameObject.SetActive(true);
        else
            gameObject.SetActive(false);
    }

    protected override void Init()
    {
    }

    protected override void UnInit()
    {
    }
}
