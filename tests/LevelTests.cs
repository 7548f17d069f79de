using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using GameServerStandIn;
using Heyzap;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using G = Constants.InGameSettings;
using Plugin = com.TallaVan.ElectionWarz.AndroidPlugin;

public class LevelTests : GameTest {
    /// <summary>
    /// Only the lost-arena test starts a server; in every other test this stays null.
    /// </summary>
    GameServer server;
    /// <summary>
    /// The server is disposed first, because the base Dispose may throw on its error assertion and
    /// would then skip anything after it.
    /// </summary>
    public override void Dispose() { server?.Dispose(); base.Dispose(); }

    /// <summary>
    /// Counts every transform in the scene named exactly name, so clones must be passed with their
    /// "(Clone)" suffix.
    /// </summary>
    static int Count(string name) { return All<Transform>().Count(t => t.name == name); }
    /// <summary>
    /// The same frame loop as PlayUntil in LevelRulesTests: 1/60 s per Player.PlayFrame call, with
    /// the final done() as the result.
    /// </summary>
    static bool Play(Func<bool> done, float maxSeconds) {
        for (float t = 0; t < maxSeconds && !done(); t += 1f / 60f) Player.PlayFrame();
        return done();
    }
    // A level whose enemy timer waits until the test asks for an enemy.
    InGameCanvas Quiet(int level) {
        StartLevel(level);
        // The spawn timer can never reach float.MaxValue, so no enemy comes unless Next asks for
        // one.
        Player.Director.enemyManager.enemiesCreateTimerLimit = float.MaxValue;
        return Player.Hud;
    }
    // The level's EnemyManager, its mix narrowed to one kind and its timer run out, makes the next enemy.
    static Enemy Next(int kind) {
        // Snapshots the existing enemies and narrows EnemiesRandomerArray to kind. It sets the
        // limit to 0 for a single frame, then restores float.MaxValue. Single throws unless that
        // frame made exactly one new enemy. The mix stays narrowed afterwards.
        var enemies = Player.Director.enemyManager;
        var before = All<Enemy>();
        enemies.EnemiesRandomerArray = new[] { kind };
        enemies.enemiesCreateTimerLimit = 0f;
        Host.Step();
        enemies.enemiesCreateTimerLimit = float.MaxValue;
        return All<Enemy>().Except(before).Single();
    }
    /// <summary>
    /// Spawns bonus prefab bonus at the given point. As these tests use them, 0 is the weapon box,
    /// 1 restores health, 2 shrinks enemies and 3 shrinks the hero.
    /// </summary>
    static GameObject Drop(int bonus, Vector3 at) {
        return (GameObject)UnityEngine.Object.Instantiate(Player.Director.bonusObjectManager.PrefabObjects[bonus], at, Quaternion.identity);
    }
    // The joystick held toward the enemy until it is killed.
    static bool Shoot(Enemy e, float maxSeconds = 4f) {
        bool killed = Host.RunUntil(() => {
            // Re-aims every frame, because both hero and enemy move. The aim is the enemy's
            // position minus the hero's, lowered by 0.3. Aiming stops afterwards whether or not
            // the enemy died.
            if (!e.Killed) Player.Aim(e.transform.position - Player.Hero.transform.position - new Vector3(0, 0.3f));
            return e.Killed;
        }, maxSeconds);
        Player.StopAiming();
        return killed;
    }
    /// <summary>
    /// The first Weapon under the hero, named as its clone, for example "AKM(Clone)".
    /// </summary>
    static string WeaponName() { return Player.Hero.GetComponentInChildren<Weapon>().name; }

    [Fact]
    public void WinningALevelShowsTheWinCanvasAndUnlocksTheNextLevel() {
        StartLevel(6);
        var hud = Player.Hud;
        // Player.PlayLevel must win level 6 within 120 s, and the win takes exactly 12 kills.
        Assert.True(Player.PlayLevel(120f));
        Assert.Equal("Level Completed!!!", hud.LevelNameText.text);
        Assert.Equal(12, GlobalStats.LevelKillsCounter);
        // Back in the story menu, Level7's image is enabled (unlocked) while Level8's is not.
        Player.MenuAfterWin();
        Player.Tap("Play", Player.Menu.OnPlayGame);
        Player.Tap("Story", Player.Menu.OnStoryMode);
        Assert.True(Player.Get<Image>("Level7").enabled);
        Assert.False(Player.Get<Image>("Level8").enabled);
    }

    [Fact]
    public void TheChosenHeroWithTheDefaultWeaponStandsOnTheGroundMovesJumpsAndFiresAtTheWeaponRate() {
        // Default weapon 3 is the AKM, and hero 1 is Elephant.
        PlayerPrefs.SetInt(G.DEFAULT_WEAPON_PREF, 3);
        StartLevel(2, 1);
        var hero = Player.Hero;
        var body = hero.GetComponent<Rigidbody2D>();
        var animator = hero.BodySprite.GetComponent<Animator>();
        Assert.Equal("Elephant", hero.HeroName);
        Assert.Equal("AKM(Clone)", WeaponName());
        // The ground height is y = -2.7, checked to 2 decimals.
        Assert.Equal(-2.7f, hero.transform.position.y, 2);
        Assert.True(animator.GetBool(Constants.AnimationStrings.CHARACTER_GROUNDED_TRIGGER));

        // Slide 0.9 moves the hero right at velocity 5, and releasing stops him at once between x
        // 1.5 and 2.5. Slide 0.1 then moves him more than 1 unit left in 0.4 s.
        Player.Slide(0.9f);
        Host.Run(0.5f);
        Assert.Equal(5f, body.velocity.x);
        Player.StopSliding();
        Host.Step();
        Assert.Equal(0f, body.velocity.x);
        float x = hero.transform.position.x;
        Assert.InRange(x, 1.5f, 2.5f);
        Player.Slide(0.1f);
        Host.Run(0.4f);
        Player.StopSliding();
        Assert.True(hero.transform.position.x < x - 1f);

        // A touch on the pause button does not make the hero jump, so he stays at ground height.
        Host.Touch(Player.Hud.PauseButton.transform.position);
        Host.Run(0.2f);
        Assert.Equal(-2.7f, hero.transform.position.y, 2);
        Player.Jump();
        Host.Run(0.2f);
        Assert.True(hero.transform.position.y > -1.5f);
        Assert.False(animator.GetBool(Constants.AnimationStrings.CHARACTER_GROUNDED_TRIGGER));
        // A second jump in the air adds no lift: a frame later the upward velocity is lower than
        // before.
        float rising = body.velocity.y;
        Player.Jump();
        Host.Step();
        Assert.True(body.velocity.y < rising);
        Host.Run(1f);
        Assert.True(animator.GetBool(Constants.AnimationStrings.CHARACTER_GROUNDED_TRIGGER));

        // Aiming at (1, 1) sends bullets with a direction y of 0.7071. Over 2 s the count must lie
        // between 2/0.12 − 2 ≈ 14.7 and 2/0.12 ≈ 16.7, which matches one shot per 0.12 s.
        var bullets = new HashSet<AkmBullet>();
        Player.Aim(new Vector2(1, 1));
        Host.RunUntil(() => {
            foreach (var b in All<AkmBullet>()) if (bullets.Add(b)) Assert.Equal(0.7071f, b.GetComponent<Rigidbody2D>().velocity.normalized.y, 3);
            return false;
        }, 2f);
        Assert.InRange(bullets.Count, 2f / 0.12f - 2, 2f / 0.12f);
        // Aiming left turns the hero 180° about y.
        Player.Aim(new Vector2(-1, 0));
        Host.Step();
        Assert.Equal(180f, hero.transform.rotation.eulerAngles.y, 1);
        Player.StopAiming();
        // With the hero idle, the background moves 1 unit left per second, checked to 1 decimal.
        float tiles = Player.Find("Backgrounds").transform.position.x;
        Host.Run(1f);
        Assert.Equal(tiles - 1f, Player.Find("Backgrounds").transform.position.x, 1);
    }

    [Fact]
    public void TheBackgroundWrapsItsTilesInStoryLevels() {
        StartLevel(1);
        var tile = Player.Find("Tile0").transform;
        // Tile0 stays at or below local x 0 while it scrolls. The first positive value, reached by
        // wrapping, must be 3 × 20.48 = 61.44.
        Assert.True(Play(() => tile.localPosition.x > 0f, 25f));
        Assert.Equal(3 * 20.48f, tile.localPosition.x, 2);
    }

    [Fact]
    public void EnemiesOfTheMixComeFromBothSidesOverTheLevelTimeDieByTheirAnimationAndLeave() {
        StartLevel(1);
        var arrivals = new List<float>();
        var sides = new HashSet<float>();
        var dead = new List<Enemy>();
        var deaths = new List<Animator>();
        var seen = new HashSet<Enemy>();
        // Each frame records every new enemy's kind, side and arrival time, and every newly killed
        // enemy with its animator. The loop ends once enemies have come from both sides and at
        // least 3 dead ones are destroyed; !d holds once Unity has destroyed d.
        Assert.True(Play(() => {
            foreach (var e in All<Enemy>()) {
                if (seen.Add(e)) { Assert.Contains(e.name, new[] { "Walker(Clone)", "Jumper(Clone)" }); sides.Add(Mathf.Sign(e.transform.position.x)); arrivals.Add(Time.time); }
                if (e.Killed && !dead.Contains(e)) { dead.Add(e); deaths.Add(e.GetComponentInChildren<Animator>()); }
            }
            return sides.Count == 2 && dead.Count >= 3 && dead.All(d => !d);
        }, 30f));
        // The first two arrivals are 33 / ENEMY_GENERATE_TIME / 7 seconds apart, within 0.05 s.
        Assert.InRange(arrivals[1] - arrivals[0], 33f / G.ENEMY_GENERATE_TIME / 7f - 0.05f, 33f / G.ENEMY_GENERATE_TIME / 7f + 0.05f);
        // Every death is counted once in the level, bonus and killstreak counters alike.
        Assert.Equal(dead.Count, GlobalStats.LevelKillsCounter);
        Assert.Equal(dead.Count, GlobalStats.BonusKillCounter);
        Assert.Equal(dead.Count, GlobalStats.KillstreakCounter);
        // Each dying enemy's animator had a trigger set, so death goes through its animation.
        Assert.All(deaths, a => Assert.NotEmpty(a.setTriggers));
    }

    [Fact]
    public void EachEnemyKindMovesAndShootsAsItsScriptSays() {
        Quiet(5);
        var hero = Player.Hero;
        // Slides the hero left past x -6.5, away from the right side where the enemies enter.
        Host.RunUntil(() => { Player.Slide(0.1f); return hero.transform.position.x < -6.5f; }, 3f);
        Player.StopSliding();
        // Every kind enters from the right, as one-sided ones do.
        foreach (var prefab in Player.Director.enemyManager.PrefabObjects) prefab.GetComponent<Enemy>().OneSidedMovement = true;
        // The prefabs were changed in place for the rest of the test. Mix indices: 0 walker, 1
        // jumper, 2 bush, 3 flyer, 5 shoop, 4 troll.
        var walker = Next(0);
        var jumper = Next(1);
        var bush = Next(2);
        var flyer = Next(3);
        var shoop = Next(5);
        var troll = Next(4);
        float top = -9f;
        // Tracks the jumper's highest y while waiting for a flying bomb within 0.2 of the flyer's
        // x.
        Host.RunUntil(() => { top = Mathf.Max(top, jumper.transform.position.y); return All<FLyingZombieBullet>().Any(b => Mathf.Abs(b.transform.position.x - flyer.transform.position.x) < 0.2f); }, 3f);
        // By then the walker is on the ground between x 5.5 and 6.5, the jumper has risen above
        // -1.5, and the bush's collider is off.
        Assert.InRange(walker.transform.position.x, 5.5f, 6.5f);
        Assert.Equal(-2.7f, walker.transform.position.y, 2);
        Assert.True(top > -1.5f);
        Assert.False(bush.GetComponent<Collider2D>().enabled);
        // The bomb nearest the flyer is falling, with negative y velocity, a frame later.
        var bomb = All<FLyingZombieBullet>().OrderBy(b => Mathf.Abs(b.transform.position.x - flyer.transform.position.x)).First();
        Host.Step();
        Assert.True(bomb.GetComponent<Rigidbody2D>().velocity.y < 0f);

        var boom = flyer.GetComponentInChildren<ParticleSystem>();
        // A flyer that is shot down gets gravity scale 1 and falls. It is destroyed with its
        // explosion playing below y -2, and this counts one kill.
        Assert.True(Shoot(flyer));
        Assert.Equal(1f, flyer.GetComponent<Rigidbody2D>().gravityScale);
        Assert.True(Host.RunUntil(() => !flyer, 3f));
        Assert.True(boom.transform.position.y < -2f);
        Assert.True(boom.isPlaying);
        Assert.Equal(1, GlobalStats.LevelKillsCounter);

        float trollMin = 9f;
        var shoopAt = new List<float>();
        // Each frame records the troll's lowest x and the shoop's x. The wait ends once both the
        // bush and the shoop have fired and the troll has passed below -5.9 and come back beyond
        // -5.
        Assert.True(Host.RunUntil(() => {
            trollMin = Mathf.Min(trollMin, troll.transform.position.x);
            shoopAt.Add(shoop.transform.position.x);
            return Count("BushShot(Clone)") > 0 && Count("ShoopLaser(Clone)") > 0 && trollMin < -5.9f && troll.transform.position.x > -5f;
        }, 10f));
        // The troll turns at about x -6 (0 decimals) and is still alive, not marked for
        // destroying.
        Assert.Equal(-6f, trollMin, 0);
        Assert.True(troll && !troll.MustDestroy);
        // The bush got its "ready" trigger, its collider is on, and its shot flies left.
        Assert.Contains("ready", bush.GetComponentInChildren<Animator>().setTriggers);
        Assert.True(bush.GetComponent<Collider2D>().enabled);
        Assert.True(All<ShoopLaser>().First(s => s.name == "BushShot(Clone)").GetComponent<Rigidbody2D>().velocity.x < 0f);
        // shoopAt's last entry is the current frame, so index Count − 60 is 59 frames earlier. The
        // shoop has not moved since, and it is rotated while it fires.
        Assert.Equal(shoopAt[shoopAt.Count - 60], shoop.transform.position.x);
        Assert.NotEqual(0f, shoop.transform.rotation.eulerAngles.z);
        // Once ready, the bush can be killed: the second kill.
        Assert.True(Shoot(bush));
        Assert.Equal(2, GlobalStats.LevelKillsCounter);
    }

    [Fact]
    public void EnemiesAndTheirShotsHurtTheHeroWhoBlinksUnharmableAndLosesTheStreak() {
        Quiet(1);
        var hero = Player.Hero;
        var head = hero.HeadSprite.GetComponent<SpriteRenderer>();
        // A streak of 5 is set so its reset to 0 on a hit can be seen.
        GlobalStats.KillstreakCounter = 5;
        var walker = Next(0);
        // A walker's touch costs 10 health (100 → 90) and sets the head to HeadsArray[3].
        Assert.True(Host.RunUntil(() => hero.Health < 100f, 6f));
        Assert.Equal(90f, hero.Health);
        Assert.Equal(0, GlobalStats.KillstreakCounter);
        Assert.Same(hero.HeadsArray[3], head.sprite);
        // Tracks the head's lowest alpha. Within 1 s the blink must reach 0 and return to 1.
        // Health stays 90 meanwhile, and the head goes back to HeadsArray[0].
        float lowest = 1f;
        Assert.True(Host.RunUntil(() => { lowest = Mathf.Min(lowest, head.color.a); return lowest <= 0f && head.color.a >= 1f; }, 1f));
        Assert.Equal(90f, hero.Health);
        Assert.Same(hero.HeadsArray[0], head.sprite);
        // After 2 more seconds the walker hurts the hero again.
        Host.Run(2f);
        float health = hero.Health;
        Assert.True(health < 90f);
        // Once the walker has left, the hero keeps under a flying zombie, then under its bomb.
        Assert.True(Host.RunUntil(() => !walker, 6f));
        var flyer = Next(3);
        // Each frame the hero slides toward the bomb if one exists, else toward the flyer. A bomb
        // hit costs exactly 15, and the single bomb left has its sprite hidden.
        Assert.True(Host.RunUntil(() => {
            var under = All<FLyingZombieBullet>().Select(b => b.transform).FirstOrDefault() ?? flyer.transform;
            Player.Slide(under.position.x > hero.transform.position.x ? 0.9f : 0.1f);
            return hero.Health < health;
        }, 4f));
        Player.StopSliding();
        Assert.Equal(health - 15f, hero.Health);
        Assert.False(All<FLyingZombieBullet>().Single().GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void EveryTenthKillOfAStreakShowsItsTextAndTheFiftiethTheMemeOnce() {
        var hud = Quiet(1);
        var text = hud.KillStreakText;
        var animator = text.GetComponent<Animator>();
        var meme = hud.TrueStoryMeme.GetComponent<Animator>();
        // With the counter at 9, the next kill is the 10th. The text reads "Killstreak  10X", its
        // animator is on and the sound plays, and the animator is off again after 1.6 s.
        GlobalStats.KillstreakCounter = 9;
        Assert.True(Shoot(Next(0)));
        Assert.Equal("Killstreak  10X", text.text);
        Assert.True(animator.enabled && text.GetComponent<AudioSource>().isPlaying);
        Host.Run(1.6f);
        Assert.False(animator.enabled);
        // 15 is not a multiple of 10, so the text does not animate and the meme gets no trigger.
        GlobalStats.KillstreakCounter = 14;
        Assert.True(Shoot(Next(0)));
        Assert.Equal(15, GlobalStats.KillstreakCounter);
        Assert.False(animator.enabled);
        Assert.Empty(meme.setTriggers);
        // The 50th kill shows the streak text and sets the meme's "show" trigger.
        GlobalStats.KillstreakCounter = 49;
        Assert.True(Shoot(Next(0)));
        Assert.Equal("Killstreak  50X", text.text);
        Assert.Equal(new[] { "show" }, meme.setTriggers);
        // The 60th kill uses a different text. The meme, already shown, gets no second trigger.
        GlobalStats.KillstreakCounter = 59;
        Assert.True(Shoot(Next(0)));
        Assert.Equal("U MAD BRO??  60X", text.text);
        Assert.Single(meme.setTriggers);
    }

    [Fact]
    public void LosingAnArenaLevelShowsTheGameOverCanvasWithKillsJokeAdScoreAndShareThenRestarts() {
        // A second ServeAt picks a new free port and points GAME_SERVER there, so the game reaches
        // this server.
        server = new GameServer(ServeAt());
        server.Start();
        // A stored total of 100 kills, so after the loss the total must be 100 + kills.
        PlayerPrefs.SetInt(G.TOTAL_ENEMY_KILLED_PREF, 100);
        StartArena();
        int level = Application.loadedLevel;
        // The arena loads one of levels 1 to 3.
        Assert.True(level >= 1 && level <= 3 && G.IsArenaModeEnabled);

        var hud = Player.Hud;
        bool gameOverText = false;
        // Keeps firing right while the in-game HUD exists, and notes whether the game-over text
        // ever showed, until the hero loses.
        Assert.True(Host.RunUntil(() => {
            if (Player.Find("InGameHud")) Player.Aim(Vector2.right);
            gameOverText |= hud.GameOverText.gameObject.activeInHierarchy;
            return Player.Lost;
        }, 120f));
        int kills = GlobalStats.LevelKillsCounter;
        Assert.True(gameOverText && kills > 0);
        Assert.False(hud.GameOverText.gameObject.activeSelf || Player.Find("InGameHud"));
        Host.Step();
        var over = Player.Get<GameOver>("GameOverCanvas");
        // The canvas shows the level kills and the new total. The leaderboard receives the kills
        // exactly once.
        Assert.Equal(kills.ToString(), over.ZombiesKilledTextObject.transform.GetChild(1).GetComponent<Text>().text);
        Assert.Equal(100 + kills, PlayerPrefs.GetInt(G.TOTAL_ENEMY_KILLED_PREF));
        Assert.Equal((100 + kills).ToString(), over.BonusText.text);
        Assert.Equal(new[] { kills }, Plugin.Leaderboard);
        // value(dict, key) finds the plist <key> element with that text and returns the element
        // right after it.
        Func<XElement, string, XElement> value = (dict, key) => dict.Elements("key").First(k => k.Value == key).ElementsAfterSelf().First();
        // The server's joke for this level and for Donkey, the default hero.
        var joke = value(value(XDocument.Parse(server.JokesXml).Root.Element("dict"), "Level" + level), "Donkey");
        string outro = value(joke, "Outro").Value;
        // The bubble shows the Outro, upper-cased when it is at most SMALL_TEXT_LENGTH characters
        // long.
        Assert.Equal(outro.Length <= G.SMALL_TEXT_LENGTH ? outro.ToUpper() : outro, Player.Find("SpeakBubble").GetComponentInChildren<Text>().text);
        // Among the game-over zombies, only the joke's one is active.
        Assert.Equal(new[] { value(joke, "Zombie").Value }, over.zombiesParent.Cast<Transform>().Where(z => z.gameObject.activeSelf).Select(z => z.name));
        // Exactly one score post, carrying the device id, the hero, the editor location text and
        // the kills.
        var post = server.ScorePosts.Single();
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, post["device_id"]);
        Assert.Equal("Donkey", post["hero_name"]);
        Assert.Equal("test location from editor", post["location"]);
        Assert.Equal(kills.ToString(), post["enemies_killed"]);

        // The interstitial shows between 1.3 and 1.5 s after the frame that brought up the
        // game-over canvas.
        Host.Run(1.3f);
        Assert.Equal(0, HZInterstitialAd.ShowCount);
        Host.Run(0.2f);
        Assert.Equal(1, HZInterstitialAd.ShowCount);
        // Share writes Capture.png into the data folder at once, but hands it and the message to
        // the plugin only about a second later.
        Player.Tap("Share", over.Share);
        Assert.True(File.Exists(Path.Combine(Data, "Capture.png")));
        Assert.Null(Plugin.LastShare);
        Host.Run(1f);
        Assert.Equal(Path.Combine(Data, "Capture.png"), Plugin.LastShare.Value.imagePath);
        Assert.Contains("I've killed " + kills + " zombies", Plugin.LastShare.Value.message);

        // Restart reloads the same arena level with kills 0, health 100, no loss and time running.
        Player.Tap("Restart", over.Restart);
        Host.Step();
        Assert.Equal(level, Application.loadedLevel);
        Assert.Equal(0, GlobalStats.LevelKillsCounter);
        Assert.Equal(100f, Player.Hero.Health);
        Assert.False(Player.Lost);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void LosingAStoryLevelWithAdsRemovedAndNoServerShowsNoAdNorScoreAndTheMenuButtonGoesHome() {
        PlayerPrefs.SetInt("AdsRemoved", 1);
        // The ad SDK started, as the menu starts it.
        HeyzapAds.Start(Constants.AdsKeys.HEYZAPP_KEY, HeyzapAds.FLAG_NO_OPTIONS);
        // After the loss and 2 more seconds, no interstitial has shown and the leaderboard has
        // received nothing.
        StartLevel(2);
        Assert.True(Host.RunUntil(() => Player.Lost, 60f));
        Host.Run(2f);
        Assert.Equal(0, HZInterstitialAd.ShowCount);
        Assert.Empty(Plugin.Leaderboard);
        // The Menu button loads scene 0. A frame later the main menu shows and the kills are
        // reset.
        Player.Tap("Menu", Player.Get<GameOver>("GameOverCanvas").GoToMenu);
        Assert.Equal(0, Application.loadedLevel);
        Host.Step();
        Assert.True(Player.Find("MainMenu"));
        Assert.Equal(0, GlobalStats.LevelKillsCounter);
    }

    [Fact]
    public void TheBossPatrolsIdlesEvadesThrowsGrenadesShrinksItsBarFallsAndExplodesAndTheLevelIsWon() {
        StartLevel(10);
        var boss = Player.Get<Boss>("Boss1");
        var body = boss.GetComponent<Rigidbody2D>();
        var bar = boss.LifeBarOn.transform;
        var boom = boss.GetComponentInChildren<ParticleSystem>();
        // Within 1 s the boss has come left of x 5. It then holds still for 1.5 s and throws one
        // grenade, which flies left.
        Host.Run(1f);
        float x = boss.transform.position.x;
        Assert.True(x < 5f);
        Host.Run(1.5f);
        Assert.Equal(x, boss.transform.position.x);
        var grenade = All<BossGrenade>().Single();
        Assert.True(grenade.GetComponent<Rigidbody2D>().velocity.x < 0f);

        // The hero slides right and fires until the boss moves right at exactly (3, 0). Sliding
        // then goes on until it moves left at (-6, 0).
        Assert.True(Host.RunUntil(() => { Player.Slide(0.9f); Player.Aim(Vector2.right); return body.velocity.x > 0f; }, 3f));
        Assert.Equal(new Vector2(3f, 0f), body.velocity);
        Assert.True(Host.RunUntil(() => { Player.Slide(0.9f); return body.velocity.x < 0f; }, 3f));
        Player.StopSliding();
        Player.StopAiming();
        Assert.Equal(new Vector2(-6f, 0f), body.velocity);
        // Hits play the boss's sound and lower its health from 1500. The life bar scales to health
        // / 1500, so 1200 would give 0.8.
        Assert.True(boss.GetComponent<AudioSource>().isPlaying);
        Assert.True(boss.Health < 1500f);
        Assert.Equal(boss.Health / 1500f, bar.localScale.x, 2);

        // When the level is won, the bar is at 0 or below, the boss has fallen below y -3 with its
        // explosion playing and its sprite hidden, one kill is counted, and LEVEL_UNLOCKED_PREF +
        // "10" is 1.
        Assert.True(Player.PlayLevel(60f));
        Assert.True(bar.localScale.x <= 0f);
        Assert.True(boss.transform.position.y < -3f);
        Assert.True(boom.isPlaying);
        Assert.False(boss.transform.Find("Sprite").GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(1, GlobalStats.LevelKillsCounter);
        Assert.Equal(1, PlayerPrefs.GetInt(Constants.MenuSettings.LEVEL_UNLOCKED_PREF + "10"));
    }

    [Fact]
    public void TheBossShieldStopsBulletsFromTheFrontButNotInTheBackAndTurnsWithTheBoss() {
        StartLevel(20);
        var boss = Player.Get<Boss>("Boss2");
        var shield = boss.transform.Find("Shield");
        var body = boss.GetComponent<Rigidbody2D>();
        // Two seconds of fire at the boss from the front leave its health at 3000, and the
        // shield's sound plays.
        Player.Aim(Vector2.right);
        Host.Run(2f);
        Player.StopAiming();
        Assert.Equal(3000f, boss.Health);
        Assert.True(shield.GetComponent<AudioSource>().isPlaying);
        // The hero slides right until the boss moves left.
        Assert.True(Host.RunUntil(() => { Player.Slide(0.9f); return body.velocity.x < 0f; }, 5f));
        Player.StopSliding();
        // Rushing past the hero, the boss shows its back.
        Assert.True(Host.RunUntil(() => {
            // Fires only while the boss is more than 1 unit left of the hero, and waits until the
            // boss stops.
            Vector2 at = boss.transform.position - Player.Hero.transform.position;
            if (at.x < -1f) Player.Aim(at);
            return body.velocity.x == 0f;
        }, 5f));
        Player.StopAiming();
        // Shots from that side hurt the boss, and the shield now sits at local x 1.2.
        Assert.True(boss.Health < 3000f);
        Assert.Equal(1.2f, shield.localPosition.x, 3);
    }

    [Fact]
    public void WeaponBoxesCycleAndGiveTheShownWeaponShotOrTouchedUntilTheMeterRunsDownToTheDefault() {
        // The AKM, weapon 3, is the default the hero returns to.
        PlayerPrefs.SetInt(G.DEFAULT_WEAPON_PREF, 3);
        var hud = Quiet(1);
        var box = Drop(0, new Vector3(7f, -2.4f));
        var sprite = box.GetComponent<SpriteRenderer>();
        Host.Step();
        var shown = new List<string>();
        // Records each change of the box's sprite. Once Time.time passes 4, the hero fires right
        // until the box is gone.
        Assert.True(Host.RunUntil(() => {
            if (shown.Count == 0 || shown[shown.Count - 1] != sprite.sprite.name) shown.Add(sprite.sprite.name);
            if (Time.time > 4f) Player.Aim(Vector2.right);
            return !box;
        }, 6f));
        Player.StopAiming();
        // frame reads the number after "WeaponBonusFrame", for example 4 from "WeaponBonusFrame4".
        // Frames step by one and wrap from 5 to 0.
        Func<string, int> frame = name => int.Parse(name.Substring("WeaponBonusFrame".Length));
        for (int i = 1; i < shown.Count; i++) Assert.Equal((frame(shown[i - 1]) + 1) % 6, frame(shown[i]));
        // The weapon given is the shown frame + 1. Frame 4 gives Scenes.WeaponNames[5], its clone
        // named without spaces, with HUD icon HudWeapon4 and the name text.
        int got = frame(shown.Last()) + 1;
        Assert.Equal(Scenes.WeaponNames[got].Replace(" ", "") + "(Clone)", WeaponName());
        Assert.True(hud.WeaponMeterObject.activeSelf);
        Assert.Equal("HudWeapon" + (got - 1), hud.BonusIconImg.sprite.name);
        Assert.Equal(Scenes.WeaponNames[got], hud.WeaponNameTextObject.text);

        Host.Run(2f);
        // Two seconds later the weapon meter has fallen below 0.9.
        Assert.True(hud.WeaponBarProgressImage.fillAmount < 0.9f);
        // A second box is caught by jumping into it. The last sprite before it vanished decides
        // the weapon, and the meter refills above 0.99.
        box = Drop(0, new Vector3(1f, G.BONUS_CREATE_Y));
        sprite = box.GetComponent<SpriteRenderer>();
        Host.Step();
        Player.Jump();
        string last = null;
        Assert.True(Host.RunUntil(() => { if (box) last = sprite.sprite.name; return !box; }, 2f));
        got = frame(last) + 1;
        Assert.Equal(Scenes.WeaponNames[got].Replace(" ", "") + "(Clone)", WeaponName());
        Assert.True(hud.WeaponBarProgressImage.fillAmount > 0.99f);
        // The meter still shows 5 s later and goes within 10 s more. The hero then holds the
        // default AKM again.
        Host.Run(5f);
        Assert.True(hud.WeaponMeterObject.activeSelf);
        Assert.True(Host.RunUntil(() => !hud.WeaponMeterObject.activeSelf, 10f));
        Host.Step();
        Assert.Equal("AKM(Clone)", WeaponName());
    }

    [Fact]
    public void PowerUpsHealUpToTheStartHealthShrinkEnemiesForStompingAndShrinkTheHeroUnharmable() {
        StartLevel(1);
        var hero = Player.Hero;
        Assert.True(Host.RunUntil(() => All<Enemy>().Length > 0, 5f));
        var first = All<Enemy>()[0];
        // Bonus 2 dropped on the hero shrinks the enemy present to half scale and health 1. That
        // enemy dies stomped, its second AudioSource playing, without hurting the hero. The one
        // other enemy comes already shrunk.
        Drop(2, hero.transform.position);
        Host.Step();
        Assert.True(first.Minimized);
        Assert.Equal(1f, first.Health);
        Assert.Equal(0.5f, first.transform.localScale.x);
        Assert.True(Host.RunUntil(() => first.Killed, 8f));
        Assert.True(first.Stomped);
        Assert.True(first.GetComponents<AudioSource>()[1].isPlaying);
        Assert.Equal(100f, hero.Health);
        Assert.Equal(1, GlobalStats.LevelKillsCounter);
        var next = All<Enemy>().Single(e => e != first);
        Assert.True(next.Minimized);
        Assert.Equal(1f, next.Health);

        // Bonus 3 shrinks the hero to half scale. The enemy that reaches him within 0.3 returns to
        // full size, and the hero takes no damage. He regrows within 8 s.
        Drop(3, hero.transform.position);
        Host.Step();
        Assert.True(hero.Minimized);
        Assert.Equal(0.5f, hero.transform.localScale.x);
        Assert.True(Host.RunUntil(() => Mathf.Abs(next.transform.position.x - hero.transform.position.x) < 0.3f, 6f));
        Assert.False(next.Minimized);
        Assert.Equal(1f, next.transform.localScale.x);
        Host.Run(0.5f);
        Assert.Equal(100f, hero.Health);
        Assert.True(Host.RunUntil(() => !hero.Minimized, 8f));
        Assert.Equal(1f, hero.transform.localScale.x);

        // Once the hero is hurt, bonus 1 restores health to 100 and no higher, and fills the
        // health bar.
        Assert.True(Host.RunUntil(() => hero.Health < 100f, 20f));
        Drop(1, hero.transform.position);
        Host.Step();
        Assert.Equal(100f, hero.Health);
        Assert.Equal(1f, Player.Hud.HealthProgressImage.fillAmount);
    }

    [Fact]
    public void ArenaBonusesComeEveryTenSecondsHealthAtTwentyAndASpecialOneAtForty() {
        StartArena();
        var names = new List<string>();
        var seen = new HashSet<BonusObject>();
        // Records bonus names in order of appearance until four have come, within 45 s: weapon,
        // health, weapon, then one of the two minimize bonuses.
        Assert.True(Play(() => {
            foreach (var b in All<BonusObject>()) if (seen.Add(b)) names.Add(b.name);
            return names.Count == 4;
        }, 45f));
        Assert.Equal(new[] { "WeaponBonus(Clone)", "HealthBonus(Clone)", "WeaponBonus(Clone)" }, names.Take(3));
        Assert.Contains(names[3], new[] { "MinimizeEnemiesBonus(Clone)", "MinimizeCharacterBonus(Clone)" });
    }
}
