using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game as the host starts it: a fresh data folder, the scene loaded anew, and the
/// host's commands; everything the game logs is kept.
/// </summary>
public sealed class GameSession : IDisposable
{
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly Commands commands;
    public readonly string DataDir;

    public GameSession(string dataDir = null, bool tutorialDone = true)
    {
        DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Application.SetPersistentDataPath(DataDir);
        if (tutorialDone) PlayerPrefs.SetString("Tutorial", "true");
        Console.SetOut(log);
        ClearStaticEvents();
        EngineHost.LoadScene(Scene.Build);
        commands = new Commands(log);
    }

    /// <summary>Runs the commands and returns what was printed meanwhile.</summary>
    public string Run(params string[] lines)
    {
        int start = log.GetStringBuilder().Length;
        foreach (string line in lines) commands.Run(line);
        return log.ToString().Substring(start);
    }

    public string Log => log.ToString();

    public GameMasterModel Model => (GameMasterModel)GetScripts.GetGameMasterView().Model;

    /// <summary>
    /// From the menu through the intro into the first desert, as a player clicks it. The seed is
    /// fixed, so that what stands on the player's way is the same at every run.
    /// </summary>
    public string StartNewGame(int seed = 4242)
    {
        string menu = Run("wait 3");
        Model.GeneratManager.GameSeed = seed;
        return menu + Run("click ButtonRequestStart", "wait 1", "click NextButton", "wait 1", "click NextButton", "wait 1",
            "click NextButton", "wait 2");
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    /// <summary>
    /// As in a fresh start of the program: the game's static events lose the listeners that the
    /// objects of an earlier scene left on them.
    /// </summary>
    static void ClearStaticEvents()
    {
        const System.Reflection.BindingFlags Static = System.Reflection.BindingFlags.Static
            | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
        foreach (Type type in typeof(GameMasterModel).Assembly.GetTypes())
            foreach (System.Reflection.EventInfo e in type.GetEvents(Static))
                type.GetField(e.Name, Static)?.SetValue(null, null);
    }
}
