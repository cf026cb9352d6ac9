using System.IO;

using UnityEngine;

/// <summary>
/// Keeps the player's progress, saved as JSON under the persistent data path.
/// </summary>
public class WaterShooty_DataManager : Singleton<WaterShooty_DataManager>
{
    public WaterShooty_GameData data;

    private string FilePath
    {
        get { return Path.Combine(Application.persistentDataPath, "GameData.json"); }
    }

    protected override void Init()
    {
        ReadJsonData();
    }

    public void SaveByJson()
    {
        File.WriteAllText(FilePath, JsonUtility.ToJson(data));
    }

    /// <summary>
    /// A new player, with no file yet, starts from a new WaterShooty_GameData.
    /// </summary>
    public WaterShooty_GameData ReadJsonData()
    {
        if (File.Exists(FilePath))
        {
            data = JsonUtility.FromJson<WaterShooty_GameData>(File.ReadAllText(FilePath));
        }
        else
        {
            data = new WaterShooty_GameData();
        }
        return data;
    }
}
