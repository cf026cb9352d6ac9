// Stand-in for the platform SDK (lygame): ads, toasts, the store's rating page, analytics, the daily
// check-in and the player profile. It is an ad and sign-in service and is not rebuilt: ads are
// always ready and watched to the end, unless the environment variable LYGAME_NO_AD is set (read at
// each call), when no ad is ready. Check-ins and the profile are kept in PlayerPrefs.
using System;
using System.Globalization;

using UnityEngine;

namespace lygame
{
    public delegate void OpenAdResultCallback(bool isSuccess);

    public delegate void OnAdCloseCallback(bool isReward);

    public static class LyAds
    {
        public static bool isAdReady(string adId)
        {
            return Environment.GetEnvironmentVariable("LYGAME_NO_AD") == null;
        }

        public static void openAd(string adId)
        {
            Console.WriteLine("[ad] interstitial " + adId + (isAdReady(adId) ? " shown" : " not ready"));
        }

        public static void openAd(string adId, OpenAdResultCallback onOpen, OnAdCloseCallback onClose)
        {
            if (!isAdReady(adId))
            {
                Console.WriteLine("[ad] video " + adId + " not ready");
                onOpen(false);
                return;
            }
            Console.WriteLine("[ad] video " + adId + " watched to the end");
            onOpen(true);
            onClose(true);
        }
    }

    public static class LyGames
    {
        private static readonly string[] badWords = { "fuck", "shit", "傻逼", "草泥马" };

        public static void showToast(string message)
        {
            Console.WriteLine("[toast] " + message);
        }

        // The rating page opens and reports done.
        public static void openComment(Action onDone)
        {
            Console.WriteLine("[store] rating page opened");
            onDone();
        }

        public static bool isBadWord(string text)
        {
            return Array.Exists(badWords, w => text.IndexOf(w, StringComparison.OrdinalIgnoreCase) >= 0);
        }
    }

    public static class LyAnalytics
    {
        public static void eventNum(string name)
        {
            Console.WriteLine("[analytics] " + name);
        }
    }

    // The daily check-in: the streak and the day of the last sign, with today from the clock.
    public static class GameSign
    {
        private static string Today => DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

        public static bool isNeedSign(string modeId)
        {
            return PlayerPrefs.GetString("lygame_sign_day_" + modeId) != Today;
        }

        public static int getSignNum(string modeId)
        {
            return PlayerPrefs.GetInt("lygame_sign_num_" + modeId);
        }

        public static void resetSignNum(string modeId)
        {
            PlayerPrefs.SetInt("lygame_sign_num_" + modeId, 0);
        }

        // The days from the last sign to today; 0 if never signed.
        public static int getLastAndCurrentIntervalSignDay(string modeId)
        {
            string last = PlayerPrefs.GetString("lygame_sign_day_" + modeId);
            return last == string.Empty ? 0 : (DateTime.Today - DateTime.ParseExact(last, "yyyy-MM-dd", CultureInfo.InvariantCulture)).Days;
        }

        // Answers 0 when today is counted, 1 when today is signed already.
        public static void sign(string modeId, Action<int> callback)
        {
            if (!isNeedSign(modeId))
            {
                callback(1);
                return;
            }
            PlayerPrefs.SetInt("lygame_sign_num_" + modeId, getSignNum(modeId) + 1);
            PlayerPrefs.SetString("lygame_sign_day_" + modeId, Today);
            callback(0);
        }
    }

    public class UserInfo
    {
        public string userName;
        public int sex;
        public string headImgUrl;
    }

    // The player profile: the one last submitted, or null.
    public static class GameRank
    {
        public static UserInfo getSelfInfo(string modeId)
        {
            return PlayerPrefs.HasKey("lygame_user_" + modeId) ? JsonUtility.FromJson<UserInfo>(PlayerPrefs.GetString("lygame_user_" + modeId)) : null;
        }

        public static void submitUserInfo(string modeId, UserInfo user, Action<int> callback)
        {
            PlayerPrefs.SetString("lygame_user_" + modeId, JsonUtility.ToJson(user));
            callback(0);
        }
    }
}
