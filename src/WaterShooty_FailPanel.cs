/*
 * Runs the fail screen. Each show refreshes the coin label, opens one ad and shows the video
 * button only when a second ad reports ready, setting it pulsing. Restart flies a coin icon from
 * itself to the coin counter and credits 80 coins, and a rewarded video does the same with 240.
 * The crediting, the saving and the hiding of the panel all wait for the 1 s fly tween to
 * complete. The back button shows the main panel.
 */
using DG.Tweening;

using lygame;

using UnityEngine;
using UnityEngine.UI;

public class WaterShooty_FailPanel : MonoBehaviour
{
    public Text coinCountTxt;
    public Text txtGetCoinCount;
    public Button reStartBtn;
    public Button getByAdsBtn;
    public Button backBtn;

    public Transform getCoinImg;
    public Transform coinCountImg;
    public GameObject mainPanel;
    private WaterShooty_GameData data;

    private void Awake()
    {
        reStartBtn.onClick.AddListener(StartNextGame);
        getByAdsBtn.onClick.AddListener(GetMoreCoinsByVideo);
        backBtn.onClick.AddListener(ReturnMainScene);
    }

    private void OnEnable()
    {
        data = Singleton<WaterShooty_DataManager>.Instance.data;
        // Reset on each show, because collecting a reward disables both buttons.
        reStartBtn.interactable = true;
        getByAdsBtn.interactable = true;
        coinCountTxt.text = data.coinsCount.ToString();
        // It is opened without callbacks, so nothing here depends on whether it shows.
        LyAds.openAd(Singleton<Const>.Instance.AdList[6]);
        if (LyAds.isAdReady(Singleton<Const>.Instance.AdList[5]))
        {
            getByAdsBtn.gameObject.SetActive(true);
            // This kills any pulse left over from an earlier show before a new loop starts, so two
            // loops never drive the scale at once.
            getByAdsBtn.transform.DOKill();
            PlayTweenToSmall();
        }
        else
        {
            getByAdsBtn.gameObject.SetActive(false);
        }
    }

    private void StartNextGame()
    {
        getCoinImg.gameObject.SetActive(true);
        txtGetCoinCount.text = "x" + 80;
        getCoinImg.transform.position = reStartBtn.transform.position;
        // Disabling both buttons until OnComplete stops a second click from starting another
        // flight and awarding coins twice.
        reStartBtn.interactable = false;
        getByAdsBtn.interactable = false;
        getCoinImg.transform.DOMove(coinCountImg.transform.position, 1).SetEase(Ease.InOutCirc).OnComplete(() =>
        {
            getCoinImg.gameObject.SetActive(false);
            data.coinsCount += 80;
            Singleton<WaterShooty_DataManager>.Instance.SaveByJson();
            coinCountTxt.text = data.coinsCount.ToString();
            gameObject.SetActive(false);
        });
    }

    private void GetMoreCoinsByVideo()
    {
        OpenAdResultCallback cb = delegate (bool isSucces)
        {
            if (!isSucces)
            {
                LyGames.showToast("暂无视频广告，请稍后再试");
            }
        };

        // Coins come only when the close callback reports a reward; a skipped video leaves both
        // buttons usable. The icon starts at the restart button here too, not at the video button.
        OnAdCloseCallback onAdCloseHandler = delegate (bool isReward)
        {
            if (isReward)
            {
                getCoinImg.gameObject.SetActive(true);
                txtGetCoinCount.text = "x" + 240;
                getCoinImg.transform.position = reStartBtn.transform.position;
                reStartBtn.interactable = false;
                getByAdsBtn.interactable = false;
                getCoinImg.transform.DOMove(coinCountImg.transform.position, 1).SetEase(Ease.InOutCirc).OnComplete(() =>
                {
                    getCoinImg.gameObject.SetActive(false);
                    data.coinsCount += 240;
                    Singleton<WaterShooty_DataManager>.Instance.SaveByJson();
                    coinCountTxt.text = data.coinsCount.ToString();
                    gameObject.SetActive(false);
                });
            }
        };

        LyAds.openAd(Singleton<Const>.Instance.AdList[5], cb, onAdCloseHandler);
    }

    private void ReturnMainScene()
    {
        mainPanel.SetActive(true);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// PlayTweenToBig and PlayTweenToSmall start each other from OnComplete, scaling between 0.85
    /// and 1 over 1.5 s each way in an endless 3 s cycle. OnEnable's DOKill is the only place in
    /// this class that stops it.
    /// </summary>
    public void PlayTweenToBig()
    {
        getByAdsBtn.transform.DOScale(1, 1.5f).SetEase(Ease.InOutCirc).OnComplete(() =>
        {
            PlayTweenToSmall();
        }).Play();
    }

    public void PlayTweenToSmall()
    {
        getByAdsBtn.transform.DOScale(0.85f, 1.5f).SetEase(Ease.InOutCirc).OnComplete(() =>
        {
            PlayTweenToBig();
        }).Play();
    }
}
