/*
 * Runs a two-button panel. One button opens the LyGames comment page, and the other only closes
 * the panel; both play sound 20 and hide the panel.
 */
using lygame;

using UnityEngine;
using UnityEngine.UI;

public class WaterShooty_CommentPanel : MonoBehaviour
{
    public Button commentBtn;
    public Button btnClose;
    private WaterShooty_GameData data;

    private void Awake()
    {
        commentBtn.onClick.AddListener(OpenComment);
        btnClose.onClick.AddListener(ClosePanel);
    }

    private void OnEnable()
    {
        data = Singleton<WaterShooty_DataManager>.Instance.data;
    }

    private void OpenComment()
    {
        AudioManager.Instance.PlaySound(20, 1);

        // The panel hides at once. The 500 coins and the save come later in the completion
        // callback, which writes to the data object fetched in OnEnable.
        LyGames.openComment(delegate
        {
            Debug.Log("评论完成.");

            data.coinsCount += 500;
            Singleton<WaterShooty_DataManager>.Instance.SaveByJson();
        });

        gameObject.SetActive(false);
    }

    private void ClosePanel()
    {
        AudioManager.Instance.PlaySound(20, 1);

        gameObject.SetActive(false);
    }
}
