/*
 * Drives the game from a console. Main starts a fresh game, then reads lines until input ends or
 * "quit", echoing each nonempty line and passing it to Command. Start resets the engine, may point
 * saves at another folder, registers the scene builders, loads the first scene and runs 0.1 second
 * of frames. Command finds named objects through Engine.Find, acts on them, then advances one
 * frame so scripts react. Show and Describe print an object tree with the state of its UI parts
 * and game scripts.
 */
using System;
using System.Globalization;
using System.Reflection;

using PathologicalGames;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part as the host: loads the first scene, runs the frames at 60 a second of game
/// time, and takes a player's taps as typed commands (see README).
/// </summary>
public static class Host
{
    /// <summary>
    /// This fixed step is the only way time moves: Wait and Command both advance the game in steps
    /// of this size.
    /// </summary>
    private const float FrameTime = 1f / 60;

    public static void Main()
    {
        Start();
        Console.WriteLine("WaterShooty is running. Type commands (README); quit to stop.");
        string line;
        // ReadLine gives null when input ends, which stops the loop just as "quit" does.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (line.Trim().Length > 0)
            {
                Console.WriteLine("> " + line.Trim());
                Command(line.Trim());
            }
        }
    }

    /// <summary>
    /// A fresh start of the game, with its saves in dataPath when one is given.
    /// </summary>
    public static void Start(string dataPath = null)
    {
        // Runs before anything is registered or loaded, so each Start begins from a reset engine.
        Engine.Reset();
        if (dataPath != null)
        {
            Application.persistentDataPath = dataPath;
        }
        Scenes.Register();
        SceneManager.LoadScene(Scenes.First);
        // Runs six frames (0.1 divided by 1/60) so the first scene's start-up code can run before
        // any command arrives.
        Wait(0.1f);
    }

    public static void Wait(float seconds)
    {
        // The frame count is the seconds divided by the frame time, rounded: "wait 1" runs 60
        // frames, "wait 0.5" runs 30, and less than half a frame runs none.
        for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
        {
            Engine.Frame(FrameTime);
        }
    }

    public static void Command(string line)
    {
        // The split keeps at most three words, so the text of "type" stays whole: "type nameInput
        // Big Splash" sets "Big Splash".
        string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words[0])
            {
                case "wait":
                    Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                    // "wait" has already run its frames, so it returns before the extra frame at
                    // the end.
                    return;
                case "click":
                    Click(Find(words[1]));
                    break;
                case "type":
                    Find(words[1]).GetComponent<InputField>().text = words.Length > 2 ? words[2] : string.Empty;
                    break;
                case "set":
                    GameObject target = Find(words[1]);
                    if (target.GetComponent<Toggle>() != null)
                    {
                        // Any word other than "on" switches the toggle off.
                        target.GetComponent<Toggle>().isOn = words[2] == "on";
                    }
                    else
                    {
                        // An object without a Toggle is treated as a Slider.
                        target.GetComponent<Slider>().value = float.Parse(words[2], CultureInfo.InvariantCulture);
                    }
                    break;
                case "open":
                case "close":
                    Find(words[1]).SetActive(words[0] == "open");
                    break;
                case "spawn":
                    // "spawn" needs every word on its own, so the line is split again without the
                    // three-word limit: "spawn <pool> <prefab> x y z".
                    string[] args = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    Transform spawned = PoolManager.Pools[args[1]].Spawn(args[2]);
                    spawned.position = new Vector3(float.Parse(args[3], CultureInfo.InvariantCulture), float.Parse(args[4], CultureInfo.InvariantCulture), float.Parse(args[5], CultureInfo.InvariantCulture));
                    break;
                case "show":
                    Show(Find(words[1]), 0);
                    break;
                case "data":
                    Console.WriteLine(JsonUtility.ToJson(Singleton<WaterShooty_DataManager>.Instance.data));
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    // An unknown command returns before the frame step, so it moves no time.
                    return;
            }
        }
        catch (Exception e)
        {
            // This catches a missing object from Find, a number that does not parse, or too few
            // words. The frame below still runs.
            Console.WriteLine("cannot do that: " + e.Message);
        }
        // One frame after each handled command lets Update methods and listeners react before the
        // next line is read.
        Engine.Frame(FrameTime);
    }

    public static GameObject Find(string path)
    {
        // It throws instead of returning null, so a command that names a missing object ends in
        // Command's catch.
        return Engine.Find(path) ?? throw new ArgumentException("no object at " + path);
    }

    // A press as on a screen: hidden or switched-off buttons don't take it.
    private static void Click(GameObject go)
    {
        Button button = go.GetComponent<Button>();
        // Visibility is checked before the Button. A hidden object is refused even without one,
        // but a visible object with no Button throws.
        if (!go.activeInHierarchy)
        {
            Console.WriteLine("refused: " + go.name + " is hidden");
        }
        else if (!button.interactable)
        {
            Console.WriteLine("refused: " + go.name + " is not interactable");
        }
        else
        {
            button.onClick.Invoke();
        }
    }

    private static void Show(GameObject go, int depth)
    {
        // Indents two spaces per level. "(hidden)" marks only objects whose own flag is off, not
        // those hidden by a parent.
        string line = new string(' ', depth * 2) + go.name + (go.activeSelf ? string.Empty : " (hidden)");
        foreach (Component c in go.GetComponents<Component>())
        {
            line += Describe(c);
        }
        Console.WriteLine(line);
        for (int i = 0; i < go.transform.childCount; i++)
        {
            Show(go.transform.GetChild(i).gameObject, depth + 1);
        }
    }

    private static string Describe(Component c)
    {
        // The first case that matches the component decides its text.
        switch (c)
        {
            case Text t:
                return " text=\"" + t.text + "\"";
            case InputField f:
                return " input=\"" + f.text + "\"";
            case Button b:
                return b.interactable ? " button" : " button(not interactable)";
            case Image i:
                return FormattableString.Invariant($" image(fill={i.fillAmount:0.##} alpha={i.color.a:0.##} sprite={(i.sprite != null ? i.sprite.name : "none")})");
            case Slider s:
                return FormattableString.Invariant($" slider={s.value:0.##}");
            case Toggle g:
                return " toggle=" + (g.isOn ? "on" : "off");
            // Lists only scripts from the same assembly as WaterShooty_GameData, with their public
            // instance fields of type int, float, bool or string.
            case MonoBehaviour mb when mb.GetType().Assembly == typeof(WaterShooty_GameData).Assembly:
                string fields = string.Empty;
                foreach (FieldInfo field in mb.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    object value = field.GetValue(mb);
                    if (value is int || value is float || value is bool || value is string)
                    {
                        // Uses the invariant culture, so floats print with a dot on any machine.
                        fields += " " + field.Name + "=" + Convert.ToString(value, CultureInfo.InvariantCulture);
                    }
                }
                return " [" + mb.GetType().Name + fields + "]";
            default:
                return string.Empty;
        }
    }
}
