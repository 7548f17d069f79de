// Shared set-up: a fresh engine, data folder and game state for each test, the example's scenes registered.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable {
    protected readonly string Data = Path.Combine(Path.GetTempPath(), "ewtest-" + Guid.NewGuid().ToString("N"));

    protected GameTest() {
        Host.Reset();
        Host.DataPath = Data;
        Environment.SetEnvironmentVariable("GAME_SERVER", null);
        foreach (var f in typeof(Constants.InGameSettings).GetFields())
            if (f.IsStatic && !f.IsLiteral && f.FieldType == typeof(bool)) f.SetValue(null, false);
        Constants.WebServiceParameters.ZombiezJokesDownloaded = Constants.WebServiceParameters.UnlockDataDownloaded = false;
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
