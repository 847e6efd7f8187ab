// The start: `dotnet run --project player [-- SCENE] [--refuse-login]` plays the game from its first scene (Loading), one typed line at a time; --refuse-login makes the server stand-in refuse the first log-in.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        var scene = Array.Find(args, a => !a.StartsWith("--")) ?? Scenes.Loading;
        // A game scene needs a logged-in player: the log-in scene (as the menu would have logged in) loads it.
        if (scene == Scenes.Targeting || scene == Scenes.PartyMode) { Scenes.AfterLogin = scene; scene = Scenes.Login; }
        Game.Start(scene, Array.IndexOf(args, "--refuse-login") >= 0);
        try
        {
            string line;
            while ((line = Console.ReadLine()) != null && Game.Execute(line))
            {
            }
        }
        finally
        {
            Game.Stop();
        }
        Console.WriteLine("Application quit");
        return 0;
    }
}
