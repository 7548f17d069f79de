// Shared set-up: a fresh engine, data folder and game state for each test, the example's scenes registered.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable {
    /// <summary>
    /// A new folder name for each test, so no test reads files saved by another; Dispose deletes
    /// it.
    /// </summary>
    protected readonly string Data = Path.Combine(Path.GetTempPath(), "ewtest-" + Guid.NewGuid().ToString("N"));

    protected GameTest() {
        Host.Reset();
        Host.DataPath = Data;
        // Every test gets a local address, even one that starts no server, so the game's requests
        // fail on this machine instead of leaving it.
        ServeAt();
        // The game's static flags all start false in a new process (tutorial, arena, shop, download and init flags).
        foreach (var type in typeof(GameDirector).Assembly.GetTypes())
            foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && f.FieldType == typeof(bool)) f.SetValue(null, false);
        // The loop above clears only bool fields; these int counters are reset here.
        GlobalStats.LevelKillsCounter = GlobalStats.BonusKillCounter = GlobalStats.KillstreakCounter = 0;
        Scenes.Register();
    }

    // A returning player (content downloaded, hero chosen, tutorial done) with the given hero starts a level.
    protected void StartLevel(int level, int hero = 0, bool tutorialDone = true) {
        PlayerPrefs.SetInt(Constants.MenuSettings.ADDITIONAL_CONTENT_DOWNLAODED, 1);
        PlayerPrefs.SetInt(Constants.MenuSettings.FIRST_TIME_START_PREF, 1);
        PlayerPrefs.SetInt(Constants.MenuSettings.SELECTED_CHARACTER_PREF, hero);
        if (tutorialDone) PlayerPrefs.SetInt(Constants.InGameSettings.TUTORIAL_DONE, 1);
        Host.LoadScene(level);
        // One second lets the loaded scene start up before the test acts.
        Host.Run(1f);
    }
    // The same player opens the main menu and taps Play, then Arena: the menu loads one of the unlocked levels.
    protected void StartArena() {
        StartLevel(0);
        Player.Tap("Play", Player.Menu.OnPlayGame);
        Player.Tap("Arena", Player.Menu.OnArenaMode);
        Host.Run(1f);
    }

    // Sends the game's addresses to a free local port (where a test may start the server stand-in), so no test reaches an outside host; returns it.
    protected static int ServeAt() {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + port);
        return port;
    }
    protected static T[] All<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

    public virtual void Dispose() {
        // Any error the game logged during the test fails it, checked before the folder is
        // deleted.
        Assert.Empty(Host.Errors);
        if (Directory.Exists(Data)) Directory.Delete(Data, true);
    }
}
