// Shared set-up: a fresh engine, data folder and game state for each test, the example's scenes registered.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable {
    protected readonly string Data = Path.Combine(Path.GetTempPath(), "ewtest-" + Guid.NewGuid().ToString("N"));

    protected GameTest() {
        Host.Reset();
        Host.DataPath = Data;
        Environment.SetEnvironmentVariable("GAME_SERVER", null);
        // The game's static flags all start false in a new process (tutorial, arena, shop, download and init flags).
        foreach (var type in typeof(GameDirector).Assembly.GetTypes())
            foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && f.FieldType == typeof(bool)) f.SetValue(null, false);
        GlobalStats.LevelKillsCounter = GlobalStats.BonusKillCounter = GlobalStats.KillstreakCounter = 0;
        Scenes.Register();
    }

    // A returning player (content downloaded, tutorial done) with the given hero starts a level.
    protected void StartLevel(int level, int hero = 0, bool tutorialDone = true) {
        PlayerPrefs.SetInt(Constants.MenuSettings.ADDITIONAL_CONTENT_DOWNLAODED, 1);
        PlayerPrefs.SetInt(Constants.MenuSettings.SELECTED_CHARACTER_PREF, hero);
        if (tutorialDone) PlayerPrefs.SetInt(Constants.InGameSettings.TUTORIAL_DONE, 1);
        Host.LoadScene(level);
        Host.Run(1f);
    }

    public virtual void Dispose() {
        Assert.Empty(Host.Errors);
        if (Directory.Exists(Data)) Directory.Delete(Data, true);
    }
}
