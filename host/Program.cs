// The host: does Unity's part for the game's scripts. It loads the scene (Scene.cs), then runs
// frames and the player's typed commands, from standard input or from a script file.
using System;
using System.IO;

public static class Program
{
    public static void Main(string[] args)
    {
        UnityEngine.EngineHost.LoadScene(Scene.Build);
        var commands = new Commands(Console.Out);
        using TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
        string line;
        while (!UnityEngine.EngineHost.QuitRequested && (line = input.ReadLine()) != null)
        {
            commands.Run(line);
        }
    }
}
