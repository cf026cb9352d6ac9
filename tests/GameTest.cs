using System;
using System.IO;

using UnityEngine;
using UnityEngine.UI;

using Xunit;

// The engine stand-in is static, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh through the start's own scenes, with its saves in a new
/// temporary folder, and reads what the game prints.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected const string UI = "GameLoder/UI/";
    protected readonly string dir = Directory.CreateTempSubdirectory("watershooty").FullName;
    private readonly StringWriter printed = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(printed);
        Host.Start(dir);
    }

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(dir, true);
    }

    protected string Printed => printed.ToString();

    protected static WaterShooty_GameData Data => Singleton<WaterShooty_DataManager>.Instance.data;

    protected WaterShooty_GameData Saved => JsonUtility.FromJson<WaterShooty_GameData>(File.ReadAllText(Path.Combine(dir, "GameData.json")));

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Host.Command(command);
        }
    }

    protected static GameObject Obj(string path)
    {
        return Host.Find(path);
    }

    protected static string TextOf(string path)
    {
        return Obj(path).GetComponent<Text>().text;
    }

    protected static void SaveData(Action<WaterShooty_GameData> change)
    {
        change(Data);
        Singleton<WaterShooty_DataManager>.Instance.SaveByJson();
    }
}
