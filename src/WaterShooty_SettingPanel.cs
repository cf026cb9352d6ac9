/*
 * Edits the player's profile and audio settings. On each enable, InitData fills the name field and
 * sex toggles from the ranking service's self info. When that info is null it reads PlayerPrefs
 * instead, creating a random guest name and a male default on first use. It also loads both volume
 * sliders. ChooseMale and ChooseFemale keep curSex and the icon in step. The close button checks
 * the name, submits it with curSex to the ranking service, stores name, sex and volumes in
 * PlayerPrefs and returns to the main panel.
 */
using System;
using lygame;
using UnityEngine;
using UnityEngine.UI;

public class WaterShooty_SettingPanel : MonoBehaviour
{
    public Button closeBtn;
    public Image icon;
    public Slider musicSld;
    public Slider soundSld;
    public InputField nameInput;
    public Toggle man;
    public Toggle woman;
    UserInfo userInfo;


    /// <summary>
    /// Holds the SexType value last chosen; OnConfirmClicked submits and saves it.
    /// </summary>
    int curSex;
    private enum SexType
    {
        Male = 0,
        Female = 1,
    }

    private void OnEnable()
    {
        InitData();
    }

    // Start is called before the first frame update
    void Start()
    {
        closeBtn.onClick.AddListener(OnConfirmClicked);
    }

    void InitData()
    {
        userInfo = GameRank.getSelfInfo(Singleton<Const>.Instance.modeId);
        if (userInfo == null)
        {
            // Local path: the name and sex come from PlayerPrefs, which are seeded on first run.
            if (PlayerPrefs.HasKey("SQDZ_SETNAME"))
            {
                nameInput.text = PlayerPrefs.GetString("SQDZ_SETNAME");
            }
            else
            {
                // Random.Range with ints excludes the upper bound, so the suffix runs from 1000 to
                // 9998.
                nameInput.text = "游客" + UnityEngine.Random.Range(1000, 9999);
                PlayerPrefs.SetString("SQDZ_SETNAME", nameInput.text);
            }

            if (!PlayerPrefs.HasKey("SQDZ_SETSEX"))
            {
                PlayerPrefs.SetInt("SQDZ_SETSEX", (int)SexType.Male);
            }
            Debug.Log(PlayerPrefs.GetInt("SQDZ_SETSEX"));
            // Any stored value other than 0 or 1 falls back to male, and the write-back below
            // stores that corrected value.
            switch (PlayerPrefs.GetInt("SQDZ_SETSEX"))
            {
                case (int)SexType.Male:
                    man.isOn = true;
                    woman.isOn = false;
                    ChooseMale();
                    break;
                case (int)SexType.Female:
                    man.isOn = false;
                    woman.isOn = true;
                    ChooseFemale();
                    break;
                default:
                    man.isOn = true;
                    woman.isOn = false;
                    ChooseMale();
                    break;
            }
            PlayerPrefs.SetInt("SQDZ_SETSEX", curSex);
        }
        else
        {
            // The server profile takes priority over local prefs; unknown sex values here also
            // fall back to male.
            nameInput.text = userInfo.userName;
            int sex = userInfo.sex;
            Debug.Log(sex);
            switch (sex)
            {
                case (int)SexType.Male:
                    man.isOn = true;
                    woman.isOn = false;
                    ChooseMale();
                    break;
                case (int)SexType.Female:
                    man.isOn = false;
                    woman.isOn = true;
                    ChooseFemale();
                    break;
                default:
                    man.isOn = true;
                    woman.isOn = false;
                    ChooseMale();
                    break;
            }
        }

        // Defaults when nothing is stored: music 0.5 and sound 1.
        if (PlayerPrefs.HasKey(AudioManager.Instance.musicVolumePrefs))
        {
            musicSld.value = PlayerPrefs.GetFloat(AudioManager.Instance.musicVolumePrefs);
        }
        else
        {
            musicSld.value = .5f;
        }
        if (PlayerPrefs.HasKey(AudioManager.Instance.soundVolumePrefs))
        {
            soundSld.value = PlayerPrefs.GetFloat(AudioManager.Instance.soundVolumePrefs);
        }
        else
        {
            soundSld.value = 1f;
        }

    }

    /// <summary>
    /// Applies the slider value at once; it is written to PlayerPrefs only on confirm.
    /// </summary>
    public void ChangeMusicValue()
    {
        AudioManager.Instance.ChangeMusicVolume(musicSld.value);
    }

    public void ChangeSoundValue()
    {
        AudioManager.Instance.ChangeSoundVolume(soundSld.value);
    }

    public void ChooseFemale()
    {
        // The sprite name is the sex value as text, matching the headImgUrl sent with the profile.
        icon.sprite = Singleton<WaterShooty_ResManager>.Instance.LoadSprits("1");
        curSex = (int)SexType.Female;
    }

    public void ChooseMale()
    {
        icon.sprite = Singleton<WaterShooty_ResManager>.Instance.LoadSprits("0");
        curSex = (int)SexType.Male;
    }


    void OnConfirmClicked()
    {
        AudioManager.Instance.PlaySound(20);
        // The bad-word check runs before the empty check. Either failure keeps the panel open and
        // saves nothing.
        if (LyGames.isBadWord(nameInput.text))
        {
            LyGames.showToast("请勿输入非法字符");
            return;
        }

        if (string.IsNullOrEmpty(nameInput.text))
        {
            LyGames.showToast("昵称不能为空");
            return;
        }
        UserInfo user = new UserInfo
        {
            userName = nameInput.text,
            sex = curSex,
            headImgUrl = curSex + "",
        };


        // The result only logs and shows a toast. The saving and closing below run without waiting
        // for it, so a failed submit still updates the prefs.
        GameRank.submitUserInfo(Singleton<Const>.Instance.modeId, user, delegate (int retCode)
        {
            if (retCode == 0)
            {
                Debug.Log("submit USER INFO SUCCESS");
                LyGames.showToast("设置成功");
            }
            else
            {
                Debug.Log("submit USER INFO NOT SUCCESS!!!!");
            }
        });

        PlayerPrefs.SetString("SQDZ_SETNAME", nameInput.text);
        PlayerPrefs.SetInt("SQDZ_SETSEX", curSex);
        Debug.Log(musicSld.value);
        // Volumes are saved under the keys that InitData reads back on the next enable.
        PlayerPrefs.SetFloat(AudioManager.Instance.musicVolumePrefs, musicSld.value);
        PlayerPrefs.SetFloat(AudioManager.Instance.soundVolumePrefs, soundSld.value);
        Debug.Log(PlayerPrefs.GetFloat(AudioManager.Instance.musicVolumePrefs));
        MonoSingleton<WaterShooty_MainPanel>.Instance.OpenMainPanel();
        this.gameObject.SetActive(false);
    }
}
