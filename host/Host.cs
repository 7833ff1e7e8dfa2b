// The example host: it does the Unity player's part on the engine stand-in in stubs/. It boots,
// builds the scenes "Intro" and "Ingame" in code (Scenes.cs), taps buttons by typed name and prints
// the screen.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Host
{
    /// <summary>Starts the game on a fresh engine, its PlayerPrefs kept in prefsFile.</summary>
    public static void Boot(string prefsFile)
    {
        Engine.Reset();
        PlayerPrefs.Open(prefsFile);
        new GameObject("Services").AddComponent<UDServices>();
        Engine.Scenes["Intro"] = Scenes.Intro;
        Engine.Scenes["Ingame"] = Scenes.Ingame;
        Application.LoadLevel("Intro");
        // The first frame starts the services and loads Intro; the second starts Intro.
        Engine.Step();
        Engine.Step();
    }

    public static void Run(double seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 30) && !Engine.Quit; i++)
            Engine.Step();
    }

    /// <summary>The active object of that name, or null.</summary>
    public static GameObject Find(string name)
    {
        return Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
    }

    /// <summary>Taps the active, enabled button of that name and lets 1 s pass; false when there is none.</summary>
    public static bool Tap(string name)
    {
        GameObject o = Find(name);
        tk2dButton button = o == null ? null : o.GetComponent<tk2dButton>();
        if (button == null || !button.enabled)
            return false;
        button.Tap();
        Run(1);
        return true;
    }

    public static void Back()
    {
        Engine.EscapePressed = true;
        Run(1);
    }

    /// <summary>Each active object that shows a text, a sprite or a button, in rows from top to bottom.</summary>
    public static string Screen()
    {
        var rows = Engine.Objects.Where(o => o.activeInHierarchy).Select(o => new { o.transform.position, label = Label(o) })
            .Where(x => x.label != null).GroupBy(x => Math.Round(x.position.y, 2)).OrderByDescending(g => g.Key)
            .Select(g => string.Join("  ", g.OrderBy(x => x.position.x).Select(x => x.label)));
        return "== " + Application.loadedLevelName + " ==\n" + string.Join("\n", rows);
    }

    static string Label(GameObject o)
    {
        tk2dTextMesh text = o.GetComponent<tk2dTextMesh>();
        tk2dSprite sprite = o.GetComponent<tk2dSprite>();
        if (text != null)
            return o.name + " \"" + text.text.Replace("\n", "\\n") + "\"";
        if (sprite != null && sprite.Collection != null)
            return o.name + " [" + sprite.Collection.spriteDefinitions[sprite.spriteId].name + "]";
        return sprite != null || o.GetComponent<tk2dButton>() != null ? o.name : null;
    }

    static void Main(string[] args)
    {
        Boot(args.Length > 0 ? args[0] : "PlayerPrefs.txt");
        Console.WriteLine(Screen());
        string line;
        while (!Engine.Quit && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == string.Empty)
                continue;
            if (line == "back")
                Back();
            else if (line.StartsWith("wait "))
                Run(double.Parse(line.Substring(5), CultureInfo.InvariantCulture));
            else if (!Tap(line))
            {
                Console.WriteLine("There is no button " + line + " here.");
                continue;
            }
            Console.WriteLine(Engine.Quit ? "The game quit." : Screen());
        }
    }
}
