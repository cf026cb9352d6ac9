using System;
using System.Globalization;

using UnityEngine;

/// <summary>
/// Items unlocked for a time by a video. The deadline of item "gun1002" or "skin2003" is kept in
/// PlayerPrefs under "LimitSkin_" + name; an empty value means no trial.
/// </summary>
public class LimitTimeMgr : Singleton<LimitTimeMgr>
{
    private static readonly TimeSpan trialTime = TimeSpan.FromDays(1);

    public void SetVideoSkinTime(string name)
    {
        SetVideoSkinDeadline(name, DateTime.Now.Add(trialTime).ToString("o", CultureInfo.InvariantCulture));
    }

    public void SetVideoSkinDeadline(string name, string value)
    {
        PlayerPrefs.SetString("LimitSkin_" + name, value);
    }

    /// <summary>
    /// True once a deadline that is set has passed.
    /// </summary>
    public bool CheckVideoSkin(string name)
    {
        string deadline = PlayerPrefs.GetString("LimitSkin_" + name);
        return deadline != string.Empty && DateTime.Parse(deadline, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind) <= DateTime.Now;
    }

    /// <summary>
    /// The whole seconds left of the trial, 0 when none are.
    /// </summary>
    public int GetTime(string name)
    {
        string deadline = PlayerPrefs.GetString("LimitSkin_" + name);
        if (deadline == string.Empty)
        {
            return 0;
        }
        double left = (DateTime.Parse(deadline, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind) - DateTime.Now).TotalSeconds;
        return left > 0 ? (int)left : 0;
    }

    public string GetRemainingTime(string name)
    {
        int seconds = GetTime(name);
        return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds / 60 % 60, seconds % 60);
    }
}
