using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// The config tables of skins and levels, read from Resources/Config.
/// </summary>
public class WaterShooty_BinDataReader : Singleton<WaterShooty_BinDataReader>
{
    private SkinConfigTable skinTable;
    private LevelConfigTable levelTable;

    protected override void Init()
    {
        skinTable = JsonUtility.FromJson<SkinConfigTable>(Resources.Load<TextAsset>("Config/SkinConfig").text);
        levelTable = JsonUtility.FromJson<LevelConfigTable>(Resources.Load<TextAsset>("Config/LevelConfig").text);
    }

    public SkinConfigData GetSkinConfigData(int id)
    {
        return skinTable.skins.Find(s => s.id == id);
    }

    /// <summary>
    /// The regular levels, ids from 1; the levels past the last one are not in this list.
    /// </summary>
    public List<LevelConfigData> GetLevelConfigList()
    {
        return levelTable.levels;
    }

    /// <summary>
    /// Finds a regular level, or a level from 100 up that later levels wrap into.
    /// </summary>
    public LevelConfigData GetLevelConfigData(int id)
    {
        return levelTable.levels.Find(l => l.id == id) ?? levelTable.loopLevels.Find(l => l.id == id);
    }
}

/// <summary>
/// Condition 1: unlocked by a video; 2: bought for Prices coins; 3: won by the seven-day check-in.
/// </summary>
[System.Serializable]
public class SkinConfigData
{
    public int id;
    public string SkinName;
    public string Introduction;
    public int Condition;
    public int Prices;
    public string SkinPicPath;
}

[System.Serializable]
public class LevelConfigData
{
    public int id;
    public bool isBossLevel;
}

[System.Serializable]
public class SkinConfigTable
{
    public List<SkinConfigData> skins;
}

[System.Serializable]
public class LevelConfigTable
{
    public List<LevelConfigData> levels;
    public List<LevelConfigData> loopLevels;
}
