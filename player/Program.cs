// The start: `dotnet run --project player [-- SCENE]` plays the game from its first scene, one typed line at a time.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        Game.Start(args.Length > 0 ? args[0] : Scenes.MainMenu);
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
