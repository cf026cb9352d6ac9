/*
 * Checks the rules and failure paths under the jobs: refused names, too few coins, expired trials,
 * reset check-in streaks, the item offer with nothing left, missing ads, the revive timeout, high
 * levels and stray grenades. Several tests seed state straight into PlayerPrefs or the
 * LimitTimeMgr deadlines before pressing through the panels. They then read the result from the
 * save, the widgets or the printed toasts.
 */
using System;
using System.Globalization;

using lygame;

using UnityEngine;

using Xunit;

/// <summary>
/// The rules and error paths that the jobs rest on.
/// </summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// An empty name and a name holding a bad word each get their own toast. bigshit is caught
    /// because the stub matches any listed word as a substring, ignoring case. Either way the panel
    /// stays open, the name keeps its default prefix and no profile is submitted.
    /// </summary>
    [Theory]
    [InlineData("", "昵称不能为空")]
    [InlineData("bigshit", "请勿输入非法字符")]
    public void SettingsRefuseAnEmptyOrBadName(string name, string toast)
    {
        Do("click " + UI + "MainPanel/settingBtn", "type " + UI + "SettingPanel/nameInput " + name, "click " + UI + "SettingPanel/closeBtn");

        Assert.Contains("[toast] " + toast, Printed);
        Assert.True(Obj(UI + "SettingPanel").activeSelf);
        Assert.StartsWith("游客", PlayerPrefs.GetString("SQDZ_SETNAME"));
        Assert.Null(GameRank.getSelfInfo("sqdzz"));
    }

    [Fact]
    public void TooFewCoinsSpawnTheTipAndBuyNothing()
    {
        // A fresh save has no coins, so unlocking gun3 only raises the tip, which hides again
        // after a second. Nothing is owned or equipped.
        Do("click " + UI + "MainPanel/skinBtn", "click " + UI + "SkinPanel/gunListView/weaponList/gun3", "click " + UI + "SkinPanel/getSkinTip/unlockBtn");

        Assert.True(Obj(UI + "Tips/tipTxt").activeSelf);
        Assert.False(Saved.gunSkinList[3]);
        Assert.Equal(1000, Saved.gunID);
        Do("wait 1");
        Assert.False(Obj(UI + "Tips/tipTxt").activeSelf);
    }

    [Fact]
    public void AnExpiredTrialIsLockedAgainAndTheEquippedItemFallsBack()
    {
        // A gun and a skin are both tried, and the skin is worn before the deadlines move.
        Do("click " + UI + "MainPanel/skinBtn", "click " + UI + "SkinPanel/gunListView/weaponList/gun2", "click " + UI + "SkinPanel/getSkinTip/tryBtn");
        Do("click " + UI + "SkinPanel/skinBtn", "click " + UI + "SkinPanel/skinListView/skinList/skin2", "click " + UI + "SkinPanel/getSkinTip/tryBtn", "click " + UI + "SkinPanel/closeBtn");
        Assert.Equal("Player_2002", MonoSingleton<PlayingCol>.Instance.player.name);

        // Deadlines are round-trip ("o") time strings keyed by kind plus ID. Setting both a second
        // into the past and then reopening the shop locks the items again. The equipped gun and
        // skin fall back to 1000 and 2000, and the remaining time reads 0.
        string past = DateTime.Now.AddSeconds(-1).ToString("o", CultureInfo.InvariantCulture);
        Singleton<LimitTimeMgr>.Instance.SetVideoSkinDeadline("gun1002", past);
        Singleton<LimitTimeMgr>.Instance.SetVideoSkinDeadline("skin2002", past);
        Do("click " + UI + "MainPanel/skinBtn");

        Assert.False(Data.gunSkinList[2]);
        Assert.False(Data.playerSkinList[2]);
        Assert.Equal(1000, Saved.gunID);
        Assert.Equal(2000, Saved.skinID);
        Assert.Equal("Player_2000", MonoSingleton<PlayingCol>.Instance.player.name);
        Assert.True(Obj(UI + "SkinPanel/gunListView/weaponList/gun2/lock").activeSelf);
        Assert.Equal(0, Singleton<LimitTimeMgr>.Instance.GetTime("gun1002"));
    }

    [Fact]
    public void ABrokenCheckInStreakStartsAgainFromDayOne()
    {
        // A streak of 3 last signed three days ago is broken, so day 1 is not shown as signed. The
        // stub's sign only adds one to the stored count, so a count of 1 afterwards shows the game
        // reset it to 0 first. The prize is day one's 200.
        PlayerPrefs.SetInt("lygame_sign_num_sqdzz", 3);
        PlayerPrefs.SetString("lygame_sign_day_sqdzz", DateTime.Today.AddDays(-3).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
        Do("click " + UI + "MainPanel/signBtn");
        Assert.False(Obj(UI + "SignPanel/items/day1/signed").activeSelf);

        Do("click " + UI + "SignPanel/signBtn", "wait 1");
        Assert.Equal(200, Saved.coinsCount);
        Assert.Equal(1, GameSign.getSignNum("sqdzz"));
    }

    [Fact]
    public void AFinishedWeekStartsAgainFromDayOne()
    {
        // A full week of 7 signed yesterday also restarts. Without a reset 7 would become 8, yet
        // the count is 1 and the prize is 200.
        PlayerPrefs.SetInt("lygame_sign_num_sqdzz", 7);
        PlayerPrefs.SetString("lygame_sign_day_sqdzz", DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
        Do("click " + UI + "MainPanel/signBtn", "click " + UI + "SignPanel/signBtn", "wait 1");

        Assert.Equal(200, Saved.coinsCount);
        Assert.Equal(1, GameSign.getSignNum("sqdzz"));
    }

    [Fact]
    public void WithEveryItemOwnedTheNewSkinOfferGoesStraightToThePassPanel()
    {
        // Marks every gun, and the skin at each of the same indexes, as owned.
        SaveData(d =>
        {
            for (int i = 0; i < d.gunSkinList.Count; i++)
            {
                d.gunSkinList[i] = d.playerSkinList[i] = true;
            }
        });
        // The offer is opened twice, with PassPanel closed first each time, and the word only
        // labels each run's assertion messages. With nothing left to give, the game goes straight
        // to the pass panel, and nothing printed may mention an exception.
        foreach (string offer in new[] { "gun", "skin" })
        {
            Do("close " + UI + "PassPanel", "open " + UI + "GetNewSkinPanel");

            Assert.True(Obj(UI + "PassPanel").activeSelf, offer);
            Assert.False(Obj(UI + "GetNewSkinPanel").activeSelf, offer);
        }
        Assert.DoesNotContain("Exception", Printed);
    }

    [Fact]
    public void WithNoAdReadyTheVideoButtonsHide()
    {
        // The stub reads LYGAME_NO_AD at each call, so every panel opened here sees no ad. With no
        // invincibility card as well, the HUD button hides. The finally block clears the variable
        // so later tests get ads again.
        Environment.SetEnvironmentVariable("LYGAME_NO_AD", "1");
        try
        {
            SaveData(d => d.invincibleCard = 0);
            Do("click " + UI + "MainPanel/signBtn", "open " + UI + "FailPanel", "click " + UI + "MainPanel/skinBtn", "click " + UI + "MainPanel/startBtn");

            Assert.False(Obj(UI + "SignPanel/signByAdsBtn").activeSelf);
            Assert.False(Obj(UI + "FailPanel/getByAdsBtn").activeSelf);
            Assert.False(Obj(UI + "SkinPanel/getSkinTip/tryBtn").activeSelf);
            Assert.False(Obj(UI + "GamePanel/invincibleBtn").activeSelf);
        }
        finally
        {
            Environment.SetEnvironmentVariable("LYGAME_NO_AD", null);
        }
    }

    [Fact]
    public void TheReviveCountdownReturnsToTheMenuAfterTenSeconds()
    {
        // The revive panel is still up at 9.8 s and gone by 10.1 s. The round ends, the menu
        // returns and the revive card is kept.
        Do("click " + UI + "MainPanel/startBtn", "open " + UI + "RevivePanel", "wait 9.8");
        Assert.True(Obj(UI + "RevivePanel").activeSelf);

        Do("wait 0.3");
        Assert.False(Obj(UI + "RevivePanel").activeSelf);
        Assert.True(Obj(UI + "MainPanel").activeSelf);
        Assert.False(MonoSingleton<PlayingCol>.Instance.isPlaying);
        Assert.Equal(1, Data.reviveCard);
    }

    [Fact]
    public void ALevelPastTheConfigCountReadsItsWrappedConfig()
    {
        // Level 15 shows the boss warning as soon as the round starts, checked with no wait.
        SaveData(d => d.currentLv = 15);
        Do("click " + UI + "MainPanel/startBtn");

        Assert.True(Obj(UI + "GamePanel/bossTip").activeSelf);
    }

    [Fact]
    public void AGrenadeOutsideARoundDoesNoDamage()
    {
        // Outside a round the grenade still explodes, but the boss keeps all 100 Hp.
        Do("spawn Pool ShouLei 0 0 0", "wait 1.5");

        Assert.Equal(100, GameObject.Find("Enemys/Boss").GetComponent<BossCol>().Hp);
        Assert.True(Obj("Pool/ShouLei_bao").activeSelf);
    }

    [Fact]
    public void AGrenadeThatReachedTheBossIsNotCutShortOnItsNextSpawn()
    {
        // The second grenade, spawned at 0 0 -60, is still active 1.6 s later. Reaching the boss
        // the first time leaves nothing that cuts its next flight short.
        Do("spawn Pool ShouLei 0 0 0", "wait 1.5", "spawn Pool ShouLei 0 0 -60", "wait 1.6");

        Assert.True(Obj("Pool/ShouLei").activeSelf);
    }

    [Fact]
    public void SavedDataSurvivesARestart()
    {
        // The rating's 500 coins go into the save, and Host.Start over the same folder rebuilds
        // the menu, which shows them again.
        Do("click " + UI + "MainPanel/commentBtn", "click " + UI + "CommentPanel/commentBtn");
        Host.Start(dir);

        Assert.Equal("500", TextOf(UI + "MainPanel/cointCount"));
    }
}
