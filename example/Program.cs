// The start: does Unity's part (the scenes, the frames) and plays a session as a player would.
// Arguments: none for story level 1, "level N" to play the story from the first level not yet won up to level N,
// "arena" for arena mode, "hero N" to pick a hero.
using System;
using UnityEngine;

public static class Program {
    public static int Main(string[] args) {
        int level = 1, hero = 0;
        bool arena = Array.IndexOf(args, "arena") >= 0;
        int at = Array.IndexOf(args, "level");
        if (at >= 0) level = int.Parse(args[at + 1]);
        at = Array.IndexOf(args, "hero");
        if (at >= 0) hero = int.Parse(args[at + 1]);
        Console.WriteLine("ElectionWarz on the Unity stand-in. Data folder: " + Host.DataPath
            + ". Server: " + (Environment.GetEnvironmentVariable("GAME_SERVER") ?? "none (GAME_SERVER unset)"));

        // The game's own record of the story: a won level has unlocked the next one.
        int from = 1;
        while (from < level && PlayerPrefs.GetInt(Constants.MenuSettings.LEVEL_UNLOCKED_PREF + from, 0) == 1) from++;

        Scenes.Register();
        Host.LoadScene(0);
        bool downloaded = Host.RunUntil(() => PlayerPrefs.GetInt(Constants.MenuSettings.ADDITIONAL_CONTENT_DOWNLAODED, 0) == 1, 10f);
        if (!downloaded) { Console.WriteLine("[player] the content download did not finish: is the server stand-in running?"); return 1; }
        Host.Run(0.5f);

        if (!Player.Find("CharacterMenu") && at >= 0) Player.Tap("Heroes", () => Player.Menu.ShowCharacterSelect());
        if (Player.Find("CharacterMenu")) Player.ChooseHero(hero);
        Console.WriteLine("[player] hero: " + Scenes.Heroes[PlayerPrefs.GetInt(Constants.MenuSettings.SELECTED_CHARACTER_PREF, 0)]);
        if (arena) {
            Player.Tap("Play", Player.Menu.OnPlayGame);
            Player.Tap("Arena", Player.Menu.OnArenaMode);
            Play();
        }
        for (int current = from; !arena && current <= level; current++) {
            Player.StartStoryLevel(current);
            for (int tries = 1; !Play(); tries++) {
                if (tries == 3) { Console.WriteLine("[player] level " + current + " lost " + tries + " times: the session gives up"); return 3; }
                Player.Tap("Restart", Player.Get<GameOver>("GameOverCanvas").Restart);
            }
            Player.MenuAfterWin();
        }
        Host.Run(3f);
        return Host.Errors.Count == 0 ? 0 : 2;
    }

    // Plays the loaded level (the tutorial first on a first play) until it is won or lost, and prints the result.
    static bool Play() {
        Host.Step();
        if (Constants.InGameSettings.TUTORIAL_MODE) {
            Console.WriteLine("[player] first play: the tutorial");
            Host.RunUntil(() => { Player.PlayFrame(); return !Constants.InGameSettings.TUTORIAL_MODE; }, 120f);
            Host.Step();
        }
        bool won = Player.PlayLevel();
        var health = Player.Hero ? Player.Hero.Health : 0f;
        Console.WriteLine(string.Format("[player] level {0}{1} {2}: {3} zombies killed, health {4}, bonus kills total {5}",
            Application.loadedLevel, Constants.InGameSettings.IsArenaModeEnabled ? " (arena)" : "", won ? "won" : "lost",
            GlobalStats.LevelKillsCounter, health, PlayerPrefs.GetInt(Constants.InGameSettings.TOTAL_ENEMY_KILLED_PREF, 0)));
        return won;
    }
}
