// The start: does Unity's part (the scenes, the frames) and plays a session as a player would.
// Arguments: none for story mode from level 1, "level N" to start story level N, "arena" for arena mode, "hero N" to pick a hero.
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

        Scenes.Register();
        Host.LoadScene(0);
        bool downloaded = Host.RunUntil(() => PlayerPrefs.GetInt(Constants.MenuSettings.ADDITIONAL_CONTENT_DOWNLAODED, 0) == 1, 10f);
        if (!downloaded) { Console.WriteLine("[player] the content download did not finish: is the server stand-in running?"); return 1; }
        Host.Run(0.5f);

        if (!Player.Find("CharacterMenu") && at >= 0) Player.Tap("Heroes", () => Player.Menu.ShowCharacterSelect());
        if (Player.Find("CharacterMenu")) Player.ChooseHero(hero);
        Console.WriteLine("[player] hero: " + Scenes.Heroes[PlayerPrefs.GetInt(Constants.MenuSettings.SELECTED_CHARACTER_PREF, 0)]);
        for (int i = 1; i < level; i++) PlayerPrefs.SetInt(Constants.MenuSettings.LEVEL_UNLOCKED_PREF + i, 1);
        if (arena) { Player.Tap("Play", Player.Menu.OnPlayGame); Player.Tap("Arena", Player.Menu.OnArenaMode); }
        else Player.StartStoryLevel(level);
        Host.Step();

        if (Constants.InGameSettings.TUTORIAL_MODE) {
            Console.WriteLine("[player] first play: the tutorial");
            Host.RunUntil(() => { Player.PlayFrame(); return !Constants.InGameSettings.TUTORIAL_MODE; }, 120f);
            Host.Step();
        }
        bool won = Player.PlayLevel();
        var health = Player.Hero ? Player.Hero.Health : 0f;
        Console.WriteLine(string.Format("[player] level {0} {1}: {2} zombies killed, health {3}, bonus kills total {4}",
            Application.loadedLevel, won ? "won" : "lost", GlobalStats.LevelKillsCounter, health,
            PlayerPrefs.GetInt(Constants.InGameSettings.TOTAL_ENEMY_KILLED_PREF, 0)));
        Host.Run(3f);
        return Host.Errors.Count == 0 ? 0 : 2;
    }
}
