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

    /// <summary>Starts the game-server stand-in (refusing its first log-in when told; with other game data when given) and loads the first scene, as Unity's player starts a build.</summary>
    public static void Start(string firstScene = Scenes.Loading, bool refuseFirstLogin = false, string gameDataPath = null)
    {
        EngineHost.Reset();
        ServerUrl = GameServer.Server.Start(0, gameDataPath);
        GameServer.Server.RefuseNextLogin = refuseFirstLogin;
        EngineHost.SceneLoader = Scenes.Load;
        EngineHost.AnimatorTriggered -= Scenes.FireAnimationEvents;
        EngineHost.AnimatorTriggered += Scenes.FireAnimationEvents;
        EngineHost.FrameUpdated -= Scenes.UpdateAnimators;
        EngineHost.FrameUpdated += Scenes.UpdateAnimators;
        EngineHost.LoadScene(firstScene, false);
        EngineHost.Step();
    }

    public static void Stop() => GameServer.Server.Stop();

    /// <summary>
    /// Carries out one typed line, standing for what a person does to the window; answers false
    /// once the game has quit (then OnApplicationQuit has been sent). click PATH | key KEYCODE |
    /// axis NAME VALUE | button NAME down|up | frames N | seconds S | show PATH | joysticks N (connected gamepads) | focus on|off | touch PATH down|drag|up X Y | quit;
    /// and what the outside world does: invite NAME (a Facebook friend's request) | quest NAME KILLS CRYSTALS (a Play Games quest).
    /// </summary>
    public static bool Execute(string line)
    {
        if (EngineHost.QuitRequested) return false;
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
            case "joysticks": EngineHost.SetJoysticks(Enumerable.Range(1, int.Parse(arg)).Select(i => "Gamepad " + i).ToArray()); break;
            case "focus": EngineHost.ApplicationFocus(arg != "off"); EngineHost.Step(); break;
            case "touch": Touch(arg.Split(' ')); EngineHost.Step(); break;
            case "quit": Application.Quit(); break;
            case "invite": Invite(arg); break;
            case "quest": Quest(arg.Split(' ')); break;
            default: Console.WriteLine("unknown command: " + words[0]); break;
        }
        if (EngineHost.QuitRequested) EngineHost.ApplicationQuit();
        return !EngineHost.QuitRequested;
    }

    /// <summary>invite NAME: Facebook friend NAME sends this player a request; the game server holds it until the player's Facebook log-in accepts it.</summary>
    private static void Invite(string name)
    {
        FB.Friends.Add(name);
        // Addressed by the player's Facebook access token (the Facebook stand-in's, once logged in); no user of this server invited.
        GameServer.Server.FacebookRequests.Add(("local-facebook-token", name, null));
        Console.WriteLine("Facebook: " + name + " invites you (the request waits for your Facebook log-in)");
    }

    /// <summary>The Play Games event the game reports a kill under (ThisObvador.GetEventId).</summary>
    private const string KillEventId = "YOUR_PLAY_GAMES_KILL_EVENT_ID";

    /// <summary>quest NAME KILLS CRYSTALS: Play Games offers a quest of KILLS kills, its milestone worth CRYSTALS.</summary>
    private static void Quest(string[] a)
    {
        var playGames = GooglePlayGames.PlayGamesPlatform.Instance;
        if (playGames == null) { Console.WriteLine("Google Play Games is not started yet"); return; }
        var name = string.Join(" ", a.Take(a.Length - 2));
        playGames.Quests.Offered.Add(new GooglePlayGames.BasicApi.Quests.Quest("quest-" + (playGames.Quests.Offered.Count + 1), name, KillEventId,
            ulong.Parse(a[a.Length - 2]), "{\"Currencies\":" + int.Parse(a[a.Length - 1]) + "}"));
        Console.WriteLine("Google Play Games: quest " + name + " offered (" + a[a.Length - 2] + " kills, " + a[a.Length - 1] + " crystals)");
    }

    /// <summary>touch PATH down|drag|up X Y: a finger's pointer event at screen point (X, Y) on the object's EventTrigger.</summary>
    private static void Touch(string[] a)
    {
        var type = a[1] == "down" ? UnityEngine.EventSystems.EventTriggerType.PointerDown : a[1] == "up" ? UnityEngine.EventSystems.EventTriggerType.PointerUp : UnityEngine.EventSystems.EventTriggerType.Drag;
        var data = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) { position = new Vector2(float.Parse(a[2], CultureInfo.InvariantCulture), float.Parse(a[3], CultureInfo.InvariantCulture)) };
        foreach (var entry in Find(a[0]).GetComponent<UnityEngine.EventSystems.EventTrigger>().triggers.Where(e => e.eventID == type).ToArray()) entry.callback.Invoke(data);
    }

    /// <summary>Clicks the Button or Toggle at the path ("Canvas/Main/PlayButton").</summary>
    public static void Click(string path)
    {
        var go = Find(path);
        if (!go) { Console.WriteLine("no active object " + path); return; }
        var toggle = go.GetComponents<Toggle>().FirstOrDefault(); // GetComponent would add one to a scene object
        if (toggle) toggle.OnPointerClick(null);
        else go.GetComponent<Button>().OnPointerClick(null);
    }

    /// <summary>The object at the path and its active children: one line each, with their texts.</summary>
    public static string Show(string path)
    {
        var go = Find(path);
        if (!go) return "no active object " + path;
        return string.Join("\n", Lines(go.transform, path, 0).ToArray());
    }

    private static System.Collections.Generic.IEnumerable<string> Lines(Transform t, string path, int depth)
    {
        // GetComponents: a scene object's GetComponent would add a missing built-in one.
        var text = t.GetComponents<Text>().FirstOrDefault();
        var button = t.GetComponents<Selectable>().FirstOrDefault(s => s is Button || s is Toggle);
        // An empty label shows nothing.
        if (text && string.IsNullOrEmpty(text.text) && !button && t.childCount == 0) yield break;
        yield return new string(' ', depth * 2) + path
            + (text && !string.IsNullOrEmpty(text.text) ? " \"" + text.text + "\"" : "")
            + (button is Toggle toggle ? (toggle.isOn ? " [toggle, on]" : " [toggle, off]") : button ? " [button]" : "")
            + (button && !button.interactable ? " (not interactable)" : "");
        for (var i = 0; i < t.childCount; i++)
        {
            var child = t.GetChild(i);
            if (child.gameObject.activeSelf)
                foreach (var line in Lines(child, path + "/" + Segment(child), depth + 1)) yield return line;
        }
    }

    /// <summary>The child's name, with "[n]" (from 1) among its active namesakes when it has some, as Find reads it.</summary>
    private static string Segment(Transform child)
    {
        var namesakes = Enumerable.Range(0, child.parent.childCount).Select(child.parent.GetChild).Where(c => c.name == child.name && c.gameObject.activeSelf).ToList();
        return namesakes.Count > 1 ? child.name + "[" + (namesakes.IndexOf(child) + 1) + "]" : child.name;
    }

    /// <summary>GameObject.Find, where a segment "Name[n]" is the n-th active child of that name (shop items share one name).</summary>
    public static GameObject Find(string path)
    {
        if (!path.Contains('[')) return GameObject.Find(path);
        GameObject go = null;
        foreach (var segment in path.Split('/'))
        {
            var open = segment.IndexOf('[');
            var name = open < 0 ? segment : segment.Substring(0, open);
            var n = open < 0 ? 1 : int.Parse(segment.Substring(open + 1, segment.Length - open - 2));
            go = go == null ? GameObject.Find(name) : Enumerable.Range(0, go.transform.childCount).Select(go.transform.GetChild)
                .Where(c => c.name == name && c.gameObject.activeSelf).Skip(n - 1).Select(c => c.gameObject).FirstOrDefault();
            if (!go) return null;
        }
        return go;
    }
}
