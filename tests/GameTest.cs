using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays the game as the player starts it: the server stand-in, the first scene, typed input.</summary>
public abstract class GameTest : IDisposable
{
    protected GameTest(string firstScene = Scenes.MainMenu, int frames = 60)
    {
        Game.Start(firstScene);
        EngineHost.Run(frames);
    }

    public void Dispose() => Game.Stop();

    protected static void Type(params string[] lines)
    {
        foreach (var line in lines) Game.Execute(line);
    }

    /// <summary>Types the lines; answers what the game printed meanwhile (its log).</summary>
    protected static string Logged(params string[] lines)
    {
        var output = new System.IO.StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try { Type(lines); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    protected static GameObject Find(string path) => Game.Find(path);

    protected static T Root<T>(string name) where T : class => uFrame.MVVM.GameManager.Container.Resolve<T>(name);
}
