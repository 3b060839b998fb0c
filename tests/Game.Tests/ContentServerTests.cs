/*
 * Runs a local HttpListener as the game's content server and points the game at it through the
 * GAME_CONTENT_URL environment variable, then checks which language files the game fetches, stores
 * in its data folder and offers. The constructor finds the folder holding Game.sln, picks a free
 * loopback port, and answers each request from the served dictionary first and the
 * stubs/ContentServer folder second, recording every path and query. Dispose clears the variable
 * and stops the listener, which ends the serving loop. Tests wait through WaitFor, because the
 * downloads take real time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>The game's content server, as the stand-in's static files served on 127.0.0.1 by the test.</summary>
public sealed class ContentServerTests : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    /// <summary>
    /// Path and query of each request in arrival order, written on the serving task under a lock.
    /// </summary>
    readonly List<string> requests = new List<string>();
    /// <summary>What a test serves beside the stand-in's files, by path.</summary>
    readonly Dictionary<string, string> served = new Dictionary<string, string>();
    readonly string folder;

    public ContentServerTests()
    {
        // Walks up from the test output folder to the folder that holds Game.sln.
        folder = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(folder, "Game.sln"))) folder = Path.GetDirectoryName(folder);
        folder = Path.Combine(folder, "stubs", "ContentServer");
        // Binding port 0 lets the system pick a free port; the probe is stopped again so the
        // listener can take that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        listener.Prefixes.Add(url);
        listener.Start();
        Task.Run(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                // Stopping the listener makes GetContext throw, which ends the task.
                try { context = listener.GetContext(); } catch (HttpListenerException) { return; }
                lock (requests) requests.Add(context.Request.Url.PathAndQuery);
                string file = Path.Combine(folder, context.Request.Url.AbsolutePath.TrimStart('/'));
                // A body set by the test wins over a file at the same path.
                served.TryGetValue(context.Request.Url.AbsolutePath, out string body);
                body ??= File.Exists(file) ? File.ReadAllText(file) : null;
                // As a web server does, a missing file is answered with an error page.
                context.Response.StatusCode = body != null ? 200 : 404;
                context.Response.OutputStream.Write(System.Text.Encoding.UTF8.GetBytes(body ?? "<html><body>404 Not Found</body></html>"));
                context.Response.Close();
            }
        });
        // Set only once the listener runs, so a game made in a test already finds the server
        // answering.
        Environment.SetEnvironmentVariable("GAME_CONTENT_URL", url);
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("GAME_CONTENT_URL", null);
        listener.Stop();
    }

    /// <summary>Runs the game until the condition holds: the downloads take real time.</summary>
    static void WaitFor(GameSession game, Func<bool> condition)
    {
        // At most 100 rounds of 0.1 s game time plus 50 ms real sleep, about 5 s of real time; it
        // then returns without failing, leaving the test's asserts to fail.
        for (int i = 0; i < 100 && !condition(); i++)
        {
            game.Run("wait 0.1");
            Thread.Sleep(50);
        }
    }

    [Fact]
    public void AViableNewLanguageIsDownloadedAndOfferedAndOthersAreNot()
    {
        // The server also has a language that the game knows no entry for (its texts here are the English ones).
        string list = File.ReadAllText(Path.Combine(folder, "initial-languages.json"));
        // Puts an Italian entry at the head of the server's language list, with the strings
        // version 1.0 and 135 quests.
        served["/initial-languages.json"] = list.Replace("\"languages\":[", "\"languages\":[\n{\"key\":\"it\",\"name\":\"Italiano\",\"strings\":1.0,\"quests\":135,\"version\":1},");
        served["/initial.it.json"] = File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "JSON", "localize_en.json"));
        using var game = new GameSession();
        string french = Path.Combine(game.DataDir, "localize_fr.json");
        // Waits until the French file is stored and four languages are loaded.
        WaitFor(game, () => File.Exists(french) && JsonGetter.CurrentLanguageContainer.Count == 4);
        Assert.False(File.Exists(Path.Combine(game.DataDir, "localize_es.json")));
        Assert.DoesNotContain("/initial.de.json?v=0", requests);
        // No new English content: the server's error page is no language file.
        Assert.Contains("/initial.en.json?v=1", requests);
        Assert.False(File.Exists(Path.Combine(game.DataDir, "localize_en.json")));

        string offered = game.Run("wait 3", "click ButtonSettings", "click Language/ButtonToggleDropdown", "screen");
        Assert.Contains("ButtonChoseLanguage(Clone)/Text: FRANÇAIS", offered);
        Assert.Contains("ButtonChoseLanguage(Clone)/Text: DEUTSCH", offered);
        Assert.Contains("ButtonChoseLanguage(Clone)/Text: ITALIANO", offered);
        Assert.DoesNotContain("ESPAÑOL", offered);

        string menu = game.Run("click FRANÇAIS", "click ButtonBack(true)", "screen");
        Assert.Contains("text UIs/UITabletDesktop/MainMenu/MainPanel/ButtonRequestStart/Text: Nouvelle partie", menu);
        Assert.StartsWith("Un vieil homme", game.Model.QuestDatabase.QuestByID(67).eventText);
        Assert.Equal(0, EngineHost.ExceptionCount);
    }

    [Fact]
    public void NewContentForTheCurrentLanguageIsFetchedWithTheStoredVersionAndReloaded()
    {
        // An older French file (still in English) is the one stored.
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-content-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        File.Copy(Path.Combine(Application.streamingAssetsPath, "JSON", "localize_en.json"), Path.Combine(dir, "localize_fr.json"));
        // Prefs with the tutorial done and French chosen, so the session starts in French from the
        // older file.
        File.WriteAllText(Path.Combine(dir, "PlayerPrefs.json"), "{\"Tutorial\":\"true\",\"Language\":\"fr\"}");

        using var game = new GameSession(dir);
        Assert.StartsWith("An old man", game.Model.QuestDatabase.QuestByID(67).eventText);
        // Waits until the stored JsonTimestamp becomes 2.
        WaitFor(game, () => PlayerPrefs.GetString("JsonTimestamp") == "2");

        // The French file is asked for with the stored version 1.
        Assert.Contains("/initial.fr.json?v=1", requests);
        Assert.StartsWith("Un vieil homme", game.Model.QuestDatabase.QuestByID(67).eventText);
        Assert.Contains("ButtonRequestStart/Text: Nouvelle partie", game.Run("wait 3", "screen"));
    }
}
