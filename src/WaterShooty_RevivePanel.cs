/*
 * Runs the revive offer. On enable it hides the game panel, fills the level and coin text, opens
 * an ad slot, starts a ten-second countdown and picks how the revive button looks. Reviving either
 * spends a revive card or plays a rewarded ad. Both routes call PlayingCol's Revivie, show the
 * game panel again and hide this one. If the countdown runs out or the player declines, control
 * returns to the main panel and the player's info is reset. The revive button pulses through two
 * tweens that call each other until OnDisable kills them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using lygame;

public class WaterShooty_RevivePanel : MonoBehaviour
{
    public Button reviveBtn;
    public Button noReviveBtn;
    public Button reStartBtn;
    public GameObject imgQuan;
    public GameObject gamePanel;
    public Text currentLvTxt;
    public Text coinCountTxt;
    public Text reviveCardTxt;
    public Text jinduTxt;
    Transform player;
    WaterShooty_GameData data;
    /// <summary>
    /// Seconds left on the countdown; reset to 10 on each enable.
    /// </summary>
    int time = 10;
    private void OnEnable()
    {
        gamePanel.SetActive(false);
        data = Singleton<WaterShooty_DataManager>.Instance.data;
        player = MonoSingleton<PlayingCol>.Instance.player.transform;
        currentLvTxt.text = data.currentLv + "";
        coinCountTxt.text = data.coinsCount + "";
        time = 10;
        StartCoroutine("JiShi");
        LyAds.openAd(Singleton<Const>.Instance.AdList[6]);
        reviveBtn.gameObject.SetActive(true);
        // Child 2 shows the card count while cards remain. Child 1 shows only when no cards remain
        // and the ad slot is ready. Otherwise the button hides, leaving only decline or restart.
        if (data.reviveCard > 0)
        {
            reviveBtn.transform.GetChild(1).gameObject.SetActive(false);
            reviveBtn.transform.GetChild(2).gameObject.SetActive(true);
            reviveCardTxt.text = data.reviveCard.ToString();
        }
        else if (LyAds.isAdReady(Singleton<Const>.Instance.AdList[2]))
        {
            reviveBtn.transform.GetChild(1).gameObject.SetActive(true);
            reviveBtn.transform.GetChild(2).gameObject.SetActive(false);
        }
        else
        {
            reviveBtn.gameObject.SetActive(false);
        }
        PlayTweenToBig();
    }
    // Start is called before the first frame update
    void Start()
    {
        reviveBtn.onClick.AddListener(ReviveBtnClick);
        noReviveBtn.onClick.AddListener(NoReviveBtnClick);
        reStartBtn.onClick.AddListener(ReSartGame);
    }

    // Update is called once per frame
    void Update()
    {
        // Spins the ring 2.5 degrees per frame, so its speed follows the frame rate.
        imgQuan.transform.Rotate(Vector3.back * 2.5f);
    }

    IEnumerator JiShi()
    {
 
        // Waits in real time, so the countdown keeps running even when Time.timeScale is 0.
        // Starting from 10 it ticks ten times; on reaching 0 it stops itself and declines for the
        // player.
        while (time >= 0)
        {
            yield return new WaitForSecondsRealtime(1);
            time--;
            if (time == 0)
            {
                StopCoroutine("JiShi");
                NoReviveBtnClick();
            }
        }

    }

    void ReviveBtnClick()
    {
        AudioManager.Instance.PlaySound(20);
        // Card path: stops the countdown first so the timeout cannot decline after the revive.
        if (data.reviveCard > 0)

        {
            StopCoroutine("JiShi");
            data.reviveCard -= 1;
            Singleton<WaterShooty_DataManager>.Instance.SaveByJson();
            Debug.Log( data.reviveCard);
            MonoSingleton<PlayingCol>.Instance.Revivie();
            MonoSingleton<WaterShooty_GamePanel>.Instance.isOpenedTip = true;
            gamePanel.SetActive(true);
            this.gameObject.SetActive(false);
            return;
        }
        else
        {
            // Ad path: the countdown stops only once the ad opens successfully, so a failed open
            // leaves the timer running and shows a toast.
            OpenAdResultCallback cb1 = isSuccess =>
            {
                if (isSuccess)
                {
                    StopCoroutine("JiShi");
                    LyAnalytics.eventNum("count_video_num");
                }
                else
                {
                    LyGames.showToast("暂无视频广告，请稍后再试");
                }
            };

            // Revival happens only when the ad closes with the reward granted. An early close
            // shows a toast and leaves the panel open, with the countdown already stopped by the
            // open callback.
            OnAdCloseCallback cb2 = isRewarded =>
            {
                if (isRewarded)
                {
                    MonoSingleton<WaterShooty_GamePanel>.Instance.isOpenedTip = true;
                    gamePanel.SetActive(true);
                    MonoSingleton<PlayingCol>.Instance.Revivie();
                    this.gameObject.SetActive(false);
                }
                else
                {
                    LyGames.showToast("需要看完视频才能复活");
                }
            };

            // 参数1：广告位id
            // 参数2：打开广告请求完成的回调
            // 参数3：关闭广告后执行的回调
            LyAds.openAd(Singleton<Const>.Instance.AdList[2], cb1, cb2);
        }
    }

    void ReSartGame()
    {
        AudioManager.Instance.PlaySound(20);
        gamePanel.SetActive(true);
        // Resets the player before StartGameClick begins a new run.
        player.GetComponent<PlayerCol>().InitInfo();
        MonoSingleton<WaterShooty_MainPanel>.Instance.StartGameClick();
        this.gameObject.SetActive(false);
    }

    void NoReviveBtnClick()
    {
        AudioManager.Instance.PlaySound(20);
        // Returns to the main panel and resets the player without reviving.
        MonoSingleton<WaterShooty_MainPanel>.Instance.OpenMainPanel();
        player.GetComponent<PlayerCol>().InitInfo();

        this.gameObject.SetActive(false);
    }


    /// <summary>
    /// Together with PlayTweenToSmall, this pulses the button between scale 1 and 0.85, taking 1.5
    /// s each way, until the panel hides.
    /// </summary>
    public void PlayTweenToBig()
    {
        reviveBtn.transform.DOScale(1f, 1.5f).SetEase(Ease.InOutCirc).OnComplete(delegate ()
        {
            PlayTweenToSmall();
        }

        ).Play();
    }

    public void PlayTweenToSmall()
    {
        reviveBtn.transform.DOScale(0.85f, 1.5f).SetEase(Ease.InOutCirc).OnComplete(delegate ()
        {
            PlayTweenToBig();
        }

        ).Play();
    }

    private void OnDisable()
    {
        // Stops the pulse, which OnEnable starts again, and restores full size so the next show
        // does not start from a mid-pulse scale.
        reviveBtn.transform.DOKill();
        reviveBtn.transform.localScale = new Vector3(1f, 1f, 1f);
    }
}
