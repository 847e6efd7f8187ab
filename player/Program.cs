// The start: `dotnet run --project player [-- SCENE] [--refuse-login]` plays the game from its first scene (Loading), one typed line at a time; --refuse-login makes the server stand-in refuse the first log-in.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        var scene = Array.Find(args, a => !a.StartsWith("--")) ?? Scenes.Loading;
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
