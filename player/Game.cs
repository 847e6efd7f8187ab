// The start: plays Unity's part for the game (the game-server stand-in, the scene table, the frame loop on game time, typed input).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    /// <summary>The game-server stand-in's base URL, "http://127.0.0.1:port/".</summary>
    public static string ServerUrl { get; private set; }

    /// <summary>Starts the game-server stand-in and loads the first scene, as Unity's player starts a build.</summary>
    public static void Start(string firstScene = Scenes.MainMenu)
    {
        EngineHost.Reset();
        ServerUrl = GameServer.Server.Start();
        EngineHost.SceneLoader = Scenes.Load;
        EngineHost.AnimatorTriggered -= Scenes.FireAnimationEvents;
        EngineHost.AnimatorTriggered += Scenes.FireAnimationEvents;
        EngineHost.LoadScene(firstScene, false);
        EngineHost.Step();
    }

    public static void Stop() => GameServer.Server.Stop();

    /// <summary>
    /// Carries out one typed line, standing for what a person does to the window; answers false
    /// once the game has quit. click PATH | key KEYCODE | axis NAME VALUE | button NAME down|up |
    /// frames N | seconds S | show PATH | quit.
    /// </summary>
    public static bool Execute(string line)
    {
        var words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return !EngineHost.QuitRequested;
        var arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "click": Click(arg); EngineHost.Step(); break;
            case "key":
                var key = (KeyCode)Enum.Parse(typeof(KeyCode), arg, true);
                EngineHost.SetKey(key, true); EngineHost.Step();
                EngineHost.SetKey(key, false); EngineHost.Step();
                break;
            case "axis":
                var axis = arg.Split(' ');
                EngineHost.SetAxis(axis[0], float.Parse(axis[1], CultureInfo.InvariantCulture));
                break;
            case "button":
                var button = arg.Split(' ');
                EngineHost.SetButton(button[0], button[1] == "down");
                break;
            case "frames": EngineHost.Run(int.Parse(arg)); break;
            case "seconds": EngineHost.Run((int)Math.Ceiling(float.Parse(arg, CultureInfo.InvariantCulture) / EngineHost.FrameTime)); break;
            case "show": Console.WriteLine(Show(arg)); break;
            case "quit": EngineHost.ApplicationQuit(); EngineHost.QuitRequested = true; break;
            default: Console.WriteLine("unknown command: " + words[0]); break;
        }
        return !EngineHost.QuitRequested;
    }

    /// <summary>Clicks the Button or Toggle at the path ("Canvas/Main/PlayButton").</summary>
    public static void Click(string path)
    {
        var go = GameObject.Find(path);
        if (!go) { Console.WriteLine("no active object " + path); return; }
        var toggle = go.GetComponent<Toggle>();
        if (toggle) toggle.OnPointerClick(null);
        else go.GetComponent<Button>().OnPointerClick(null);
    }

    /// <summary>The object at the path and its active children: one line each, with their texts.</summary>
    public static string Show(string path)
    {
        var go = GameObject.Find(path);
        if (!go) return "no active object " + path;
        return string.Join("\n", Lines(go.transform, path, 0).ToArray());
    }

    private static System.Collections.Generic.IEnumerable<string> Lines(Transform t, string path, int depth)
    {
        // GetComponents: a scene object's GetComponent would add a missing built-in one.
        var text = t.GetComponents<Text>().FirstOrDefault();
        var button = t.GetComponents<Button>().FirstOrDefault();
        yield return new string(' ', depth * 2) + path
            + (text && !string.IsNullOrEmpty(text.text) ? " \"" + text.text + "\"" : "")
            + (button ? (button.interactable ? " [button]" : " [button, not interactable]") : "");
        for (var i = 0; i < t.childCount; i++)
        {
            var child = t.GetChild(i);
            if (child.gameObject.activeSelf)
                foreach (var line in Lines(child, path + "/" + child.name, depth + 1)) yield return line;
        }
    }
}
