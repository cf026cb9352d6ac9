/*
 * Drives each player-facing job through Host commands and then checks both the live widgets and
 * the GameData.json the game wrote. The commands click, type, set toggles, open panels, spawn
 * pooled objects and wait game time. Each test begins from the fresh save that GameTest sets up,
 * so coins start at zero unless SaveData seeds them first.
 */
using lygame;

using PathologicalGames;

using UnityEngine;
using UnityEngine.UI;

using Xunit;

/// <summary>
/// One short test a job, pressed through the panels as a player would.
/// </summary>
public class JobTests : GameTest
{
    /// <summary>
    /// SaveData writes skin 2003 into the save, and the second Host.Start restarts over the same
    /// folder so the player is built from it. The player's name reads Player_ plus the skin ID.
    /// </summary>
    [Fact]
    public void StartLoadsTheGameSceneShowsTheUiAndMakesThePlayerOfTheSavedSkin()
    {
        SaveData(d => d.skinID = 2003);
        Host.Start(dir);

        Assert.True(Obj("GameLoder/UI").activeSelf);
        Assert.NotNull(GameObject.Find("Enemys"));
        Assert.Equal("Player_2003", MonoSingleton<PlayingCol>.Instance.player.name);
        Assert.Equal(50, Camera.main.fieldOfView);
    }

    [Fact]
    public void CheckInGivesTwoHundredCoinsOnceTheCoinLandsAndLocksTheDay()
    {
        // Both clicks leave the count at 0. The 200 coins are shown and saved only after a second
        // of waiting.
        Do("click " + UI + "MainPanel/signBtn", "click " + UI + "SignPanel/signBtn");
        Assert.Equal("0", TextOf(UI + "MainPanel/cointCount"));

        Do("wait 1");
        Assert.Equal("200", TextOf(UI + "MainPanel/cointCount"));
        Assert.Equal(200, Saved.coinsCount);
        Assert.False(Obj(UI + "SignPanel").activeSelf);
        Assert.False(Obj(UI + "MainPanel/signTip").activeSelf);

        // Reopening on the same day finds both sign buttons disabled, since the stub's GameSign
        // stored today's date.
        Do("click " + UI + "MainPanel/signBtn");
        Assert.False(Obj(UI + "SignPanel/signBtn").GetComponent<Button>().interactable);
        Assert.False(Obj(UI + "SignPanel/signByAdsBtn").GetComponent<Button>().interactable);
    }

    [Fact]
    public void VideoCheckInGivesTheVideoPrize()
    {
        // The video check-in pays 600, three times the 200 of the plain one.
        Do("click " + UI + "MainPanel/signBtn", "click " + UI + "SignPanel/signByAdsBtn", "wait 1");

        Assert.Equal(600, Saved.coinsCount);
    }

    [Fact]
    public void ShopBuysEquipsAndTriesItems()
    {
        // With 700 coins, buying gun1 at 500 leaves 200. Its ID is 1000 plus its list index, so
        // gunSkinList[1] marks it owned.
        SaveData(d => d.coinsCount = 700);
        Do("click " + UI + "MainPanel/skinBtn", "click " + UI + "SkinPanel/gunListView/weaponList/gun1");
        Assert.True(Obj(UI + "SkinPanel/getSkinTip").activeSelf);
        Assert.Equal("500", TextOf(UI + "SkinPanel/getSkinTip/priceTxt"));

        Do("click " + UI + "SkinPanel/getSkinTip/unlockBtn");
        Assert.Equal(200, Saved.coinsCount);
        Assert.Equal(1001, Saved.gunID);
        Assert.True(Saved.gunSkinList[1]);
        Assert.False(Obj(UI + "SkinPanel/gunListView/weaponList/gun1/lock").activeSelf);
        Assert.True(Obj("PlayingCol/PlayerSkin/1001").activeSelf);

        // Clicking gun0, owned from the start, equips ID 1000 at once and shows its name.
        Do("click " + UI + "SkinPanel/gunListView/weaponList/gun0");
        Assert.Equal(1000, Saved.gunID);
        Assert.Equal("小水枪", TextOf(UI + "SkinPanel/gunListView/weaponList/gun0/chosen/nameTxt"));

        // A trial equips gun2 without buying it. Its countdown starts just under a day, so the
        // text begins 23:59:.
        Do("click " + UI + "SkinPanel/gunListView/weaponList/gun2", "click " + UI + "SkinPanel/getSkinTip/tryBtn");
        Assert.Equal(1002, Saved.gunID);
        Assert.True(Obj(UI + "SkinPanel/gunListView/weaponList/gun2/daojishi").activeSelf);
        Assert.StartsWith("23:59:", TextOf(UI + "SkinPanel/gunListView/weaponList/gun2/daojishi"));
    }

    [Fact]
    public void BuyingASkinMakesItTheSkinOfThePlayerAndThePreview()
    {
        // 800 coins cover skin1. Skins number from 2000 as guns do from 1000, and buying one
        // renames the player and switches the preview under PlayingCol/PlayerSkin.
        SaveData(d => d.coinsCount = 800);
        Do("click " + UI + "MainPanel/skinBtn", "click " + UI + "SkinPanel/skinBtn", "click " + UI + "SkinPanel/skinListView/skinList/skin1", "click " + UI + "SkinPanel/getSkinTip/unlockBtn");

        Assert.Equal(2001, Saved.skinID);
        Assert.Equal("Player_2001", MonoSingleton<PlayingCol>.Instance.player.name);
        Assert.True(Obj("PlayingCol/PlayerSkin/2001").activeSelf);
        Assert.False(Obj("PlayingCol/PlayerSkin/2000").activeSelf);
    }

    [Fact]
    public void SettingsSaveTheNameAndClose()
    {
        // Switching on the woman toggle gives sex 1 in the profile submitted under the mode ID
        // sqdzz when the panel closes.
        Do("click " + UI + "MainPanel/settingBtn", "type " + UI + "SettingPanel/nameInput Tom", "set " + UI + "SettingPanel/woman on", "click " + UI + "SettingPanel/closeBtn");

        Assert.Equal("Tom", PlayerPrefs.GetString("SQDZ_SETNAME"));
        Assert.Equal(1, GameRank.getSelfInfo("sqdzz").sex);
        Assert.False(Obj(UI + "SettingPanel").activeSelf);
    }

    [Fact]
    public void RatingPaysFiveHundredCoins()
    {
        // The stub's rating page reports done at once, so the 500 coins are saved without any
        // wait.
        Do("click " + UI + "MainPanel/commentBtn", "click " + UI + "CommentPanel/commentBtn");

        Assert.Equal(500, Saved.coinsCount);
        Assert.False(Obj(UI + "CommentPanel").activeSelf);
    }

    [Fact]
    public void FailScreenPaysEightyCoinsOnceTheCoinLandsAndTwoHundredFortyByVideo()
    {
        // Like the check-in, the fail screen's restart pays its 80 coins only after a second. The
        // video button then adds 240, three times as much, for 320 in all.
        Do("open " + UI + "FailPanel", "click " + UI + "FailPanel/reStartBtn");
        Assert.Equal(0, Data.coinsCount);
        Do("wait 1");
        Assert.Equal(80, Saved.coinsCount);
        Assert.False(Obj(UI + "FailPanel").activeSelf);

        Do("open " + UI + "FailPanel", "click " + UI + "FailPanel/getByAdsBtn", "wait 1");
        Assert.Equal(320, Saved.coinsCount);
    }

    [Fact]
    public void ReviveSpendsACardAndTheRoundGoesOn()
    {
        // Opening the revive panel hides the HUD. Reviving spends the save's revive card
        // (RuleTests finds 1 when it goes unused), keeps the round playing and brings the HUD
        // back.
        Do("click " + UI + "MainPanel/startBtn", "open " + UI + "RevivePanel");
        Assert.False(Obj(UI + "GamePanel").activeSelf);

        Do("click " + UI + "RevivePanel/reviveBtn");
        Assert.Equal(0, Saved.reviveCard);
        Assert.True(MonoSingleton<PlayingCol>.Instance.isPlaying);
        Assert.True(Obj(UI + "GamePanel").activeSelf);
        Assert.False(Obj(UI + "RevivePanel").activeSelf);
    }

    [Fact]
    public void HudSpendsAnInvincibilityCardAndFillsTheBar()
    {
        // The invincibility card is spent, leaving 0. One second in, the bar reads 0.9 to two
        // decimal places, and the button switches to its video mode.
        Do("click " + UI + "MainPanel/startBtn", "click " + UI + "GamePanel/invincibleBtn", "wait 1");

        Assert.Equal(0, Saved.invincibleCard);
        Assert.True(Obj(UI + "GamePanel/invincibleSld").activeSelf);
        Assert.Equal(0.9f, Obj(UI + "GamePanel/invincibleSld/invincibleSldImg").GetComponent<Image>().fillAmount, 2);
        Assert.True(Obj(UI + "GamePanel/invincibleBtn/mode/videoIcon").activeSelf);
    }

    [Fact]
    public void NewSkinOfferIsWonByVideoAndLeadsToThePassPanel()
    {
        // The offered name is read before the click and matched against the skin config of the gun
        // that ends up equipped. That gun is not the starter 1000, and it is owned at index gun
        // minus 1000.
        Do("open " + UI + "GetNewSkinPanel");
        string offered = TextOf(UI + "GetNewSkinPanel/skinName");
        Do("click " + UI + "GetNewSkinPanel/getNewBtn");

        int gun = Saved.gunID;
        Assert.Equal(offered, Singleton<WaterShooty_BinDataReader>.Instance.GetSkinConfigData(gun).SkinName);
        Assert.NotEqual(1000, gun);
        Assert.True(Saved.gunSkinList[gun - 1000]);
        Assert.True(Obj("PlayingCol/PlayerSkin/" + gun).activeSelf);
        Assert.True(Obj(UI + "PassPanel").activeSelf);
        Assert.False(Obj(UI + "GetNewSkinPanel").activeSelf);
    }

    [Fact]
    public void GrenadeInARoundReachesTheBossAndTakesTenHp()
    {
        // A grenade spawned at the origin during a round reaches the boss within 1.5 s, taking Hp
        // from 100 to 90. ShouLei_bao is left active in its place.
        Do("click " + UI + "MainPanel/startBtn", "spawn Pool ShouLei 0 0 0", "wait 1.5");

        Assert.Equal(90, GameObject.Find("Enemys/Boss").GetComponent<BossCol>().Hp);
        Assert.False(Obj("Pool/ShouLei").activeSelf);
        Assert.True(Obj("Pool/ShouLei_bao").activeSelf);
    }

    [Fact]
    public void SplashDespawnsAfterASecond()
    {
        // The pooled splash is active at once and despawned after one second of game time.
        Do("spawn Pool ShuiZi 1 0 1");
        Assert.True(Obj("Pool/ShuiZi").activeSelf);

        Do("wait 1");
        Assert.False(Obj("Pool/ShuiZi").activeSelf);
    }

    [Fact]
    public void BossWarningShowsOnABossLevelAndHidesAfterThreeSeconds()
    {
        // On level 5 the boss warning is still up at 2.8 s and gone by 3.0 s.
        SaveData(d => d.currentLv = 5);
        Do("click " + UI + "MainPanel/startBtn", "wait 2.8");
        Assert.True(Obj(UI + "GamePanel/bossTip").activeSelf);

        Do("wait 0.2");
        Assert.False(Obj(UI + "GamePanel/bossTip").activeSelf);
    }
}
