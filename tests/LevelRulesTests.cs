/*
 * xUnit tests of the rules a level enforces while it is played: rage, pausing and the pause menu,
 * the pause shop, the first-play tutorial, arena pacing, banner ads, screen-aspect layouts and the
 * game-over joke fallback. Each test builds on GameTest's fresh engine and data folder and starts
 * a level with StartLevel or StartArena. It then acts through Player (taps, aiming, sliding,
 * rage), advances simulated time with Host.Run, Step or RunUntil, and asserts on components,
 * PlayerPrefs, GlobalStats and the Heyzap ad state. The tests run one at a time because they share
 * statics such as GlobalStats, Time.timeScale and the camera-plane flags that FreshCameraPlanes
 * clears.
 */
using System;
using System.IO;
using System.Linq;
using Heyzap;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelRulesTests : GameTest {
    /// <summary>
    /// Calls Player.PlayFrame once per frame and counts 1/60 s for each call, until done holds or
    /// maxSeconds of frames have passed, so a limit of 1 allows about 60 frames. The result comes
    /// from one last call to done(), so a condition first met on the final frame still counts as
    /// reached.
    /// </summary>
    static bool PlayUntil(Func<bool> done, float maxSeconds) {
        for (float t = 0; t < maxSeconds && !done(); t += 1f / 60f) Player.PlayFrame();
        return done();
    }
    // A flying zombie's bomb dropped on the hero; returns the hero's health loss.
    static float ShotHits() {
        // Takes the bullet prefab from enemy prefab index 3, whose FlyingRage component carries
        // it, and spawns it exactly at the hero's position. It then runs 0.1 s so the bomb can
        // collide. A result of 0 means the hit did no damage, as the rage test expects while rage
        // is on.
        var hero = Player.Hero;
        float before = hero.Health;
        var bomb = Player.Director.enemyManager.PrefabObjects[3].GetComponent<FlyingRage>().bulletPrefab;
        UnityEngine.Object.Instantiate(bomb, hero.transform.position, Quaternion.identity);
        Host.Run(0.1f);
        return before - hero.Health;
    }

    [Fact]
    public void RageDoublesDamageIgnoresZombieShotsShakesTheCameraThenDrainsAndRefills() {
        StartLevel(1);
        var hud = Player.Hud;
        var cam = Camera.main.transform;
        Vector3 camStart = cam.localPosition;
        // Before rage, pistol bullets fired over half a second must carry the base damage of 25.
        Player.Aim(Vector2.right);
        Host.Run(0.5f);
        Assert.All(All<PistolBullet>(), b => Assert.Equal(25f, b.Damage));
        Player.StopAiming();
        // This second lets the unraged bullets leave. The check after rage requires every
        // PistolBullet still in the scene to carry 50, so any leftover 25-damage bullet would fail
        // it.
        Host.Run(1f);

        Player.Rage();
        Assert.True(Player.Hero.IsInRage);
        Assert.Equal("Raaaaaaaaage!!!", hud.RageText.text);
        Player.Aim(Vector2.right);
        bool shook = false;
        // Steps 30 single frames and records whether the camera sat off its start position in any
        // of them. A shake can pass back through the start between frames, so the last frame alone
        // cannot show it.
        for (int i = 0; i < 30; i++) { Host.Step(); shook |= cam.localPosition != camStart; }
        Assert.True(shook);
        Assert.NotEmpty(All<PistolBullet>());
        // Rage doubles bullet damage: 25 becomes 50.
        Assert.All(All<PistolBullet>(), b => Assert.Equal(50f, b.Damage));
        Player.StopAiming();
        // While rage is on, a flying zombie's bomb landing on the hero takes away no health.
        Assert.Equal(0f, ShotHits());
        Assert.True(hud.RageBarProgressImage.fillAmount < 1f);

        // Rage ends on its own within 10 s. Afterwards the bar is empty, the camera is back at its
        // start position and bombs hurt again.
        Assert.True(Host.RunUntil(() => !Player.Hero.IsInRage, 10f));
        Assert.True(hud.RageBarProgressImage.fillAmount <= 0f);
        Assert.Equal(camStart, cam.localPosition);
        Assert.True(ShotHits() > 0f);
        // Below 0.1 the button does nothing; the bar refills after the delay, and rage from a part-filled bar stops the refill.
        Player.Rage();
        Assert.False(Player.Hero.IsInRage);
        // Running to half a second before RAGE_BAR_MAXIMIZE_DELAY ends, the bar must still be
        // empty, because the refill starts only after that delay.
        Host.Run(Constants.InGameSettings.RAGE_BAR_MAXIMIZE_DELAY - 0.5f);
        Assert.True(hud.RageBarProgressImage.fillAmount <= 0f);
        // The bar is let refill past 0.3, below a full bar. Rage started from that part-filled bar
        // must then lower it within half a second, which shows the refill stopped.
        Assert.True(Host.RunUntil(() => hud.RageBarProgressImage.fillAmount > 0.3f, 10f));
        float part = hud.RageBarProgressImage.fillAmount;
        Player.Rage();
        Assert.True(Player.Hero.IsInRage);
        Host.Run(0.5f);
        Assert.True(hud.RageBarProgressImage.fillAmount < part);
    }

    [Fact]
    public void PauseStopsTimeWorldAndSoundsAndResumeRestoresThem() {
        StartLevel(1);
        // Waits for a walker so there is an enemy whose position can be checked while the game is
        // frozen.
        Assert.True(Host.RunUntil(() => All<Walker>().Length > 0, 10f));
        // Starting rage gets the hero's AudioSource playing, as asserted below, which gives the
        // pause a sound to pause.
        Player.Rage();
        Host.Step();
        var tiles = Player.Find("Backgrounds").transform;
        var hero = Player.Hero.GetComponent<AudioSource>();
        var music = Player.Get<AudioSource>("BackgroundMusic");
        Assert.True(hero.isPlaying);
        // Pausing sets Time.timeScale to 0, sets the world's MoveSpeed to 0, opens PauseMenuCanvas
        // and pauses the hero's sound. The background music keeps playing.
        Player.Pause();
        Host.Step();
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0f, Player.Get<GameWorld>("GameWorld").MoveSpeed);
        Assert.True(Player.Find("PauseMenuCanvas"));
        Assert.True(hero.isPaused);
        Assert.True(music.isPlaying);
        // Records the background x, the rage bar and the zombie's position. A further second under
        // pause must leave all three exactly unchanged.
        float x = tiles.position.x, rage = Player.Hud.RageBarProgressImage.fillAmount;
        var zombie = All<Walker>()[0].transform;
        Vector3 at = zombie.position;
        Host.Run(1f);
        Assert.Equal(x, tiles.position.x);
        Assert.Equal(at, zombie.position);
        Assert.Equal(rage, Player.Hud.RageBarProgressImage.fillAmount);

        // The Resume tap takes effect at once: time scale and MoveSpeed go back to 1, the canvas
        // closes and the hero's sound plays again.
        Player.Tap("Resume", Player.Get<PauseMenu>("PauseMenuCanvas").ResumeGame);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, Player.Get<GameWorld>("GameWorld").MoveSpeed);
        Assert.False(Player.Find("PauseMenuCanvas"));
        Assert.True(hero.isPlaying);
        Host.Run(0.5f);
        // Once running, the tiles scroll toward negative x and the zombie moves again.
        Assert.True(tiles.position.x < x);
        Assert.NotEqual(at, zombie.position);
    }

    [Fact]
    public void CancelPausesAndThePauseMenuRestartsTheLevelOrGoesToTheMenu() {
        StartLevel(3);
        // Plays until more than one enemy has been killed, so the level has kills for the pause to
        // bank.
        Assert.True(PlayUntil(() => GlobalStats.LevelKillsCounter > 1, 30f));
        var director = Player.Director;
        // Keeps the bonus kill count from before the pause. No total was stored beforehand, so the
        // stored total read afterwards must equal this count exactly.
        int kills = GlobalStats.BonusKillCounter;
        // The Cancel input pauses the game just as the pause button does.
        Host.PressButton("Cancel");
        Host.Run(0.1f);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Player.Find("PauseMenuCanvas"));
        // Pausing banks the level's kills into the bonus total.
        Assert.Equal(kills, PlayerPrefs.GetInt(Constants.InGameSettings.TOTAL_ENEMY_KILLED_PREF));
        // The banked bonus counter is cleared.
        Assert.Equal(0, GlobalStats.BonusKillCounter);

        // Restart reloads scene 3 with a new GameDirector, the level kill count at 0, time running
        // and no pause canvas.
        Player.Tap("Restart", Player.Get<PauseMenu>("PauseMenuCanvas").RestartGame);
        Assert.Equal(3, Application.loadedLevel);
        Assert.NotSame(director, Player.Director);
        Assert.Equal(0, GlobalStats.LevelKillsCounter);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Player.Find("PauseMenuCanvas"));

        Host.Run(0.5f);
        // The test pauses again after half a second of play, and the Menu button then loads scene
        // 0 with the main menu showing and time running.
        Player.Pause();
        Host.Step();
        Player.Tap("Menu", Player.Get<PauseMenu>("PauseMenuCanvas").GoToMenu);
        Assert.Equal(0, Application.loadedLevel);
        Assert.True(Player.Find("MainMenu"));
        Assert.Equal(1f, Time.timeScale);
    }

    /// <summary>
    /// Pauses, then steps one frame before taking PauseMenuCanvas, as the other tests do, and taps
    /// its Shop button.
    /// </summary>
    static void OpenPauseShop() {
        Player.Pause();
        Host.Step();
        Player.Tap("Shop", Player.Get<PauseMenu>("PauseMenuCanvas").GoToShop);
    }

    [Fact]
    public void AWeaponOrHeroPickedInThePauseShopsAppliesOnResume() {
        // Marks weapon 3 as unlocked, so selecting it needs no purchase.
        PlayerPrefs.SetInt(Constants.InGameSettings.WEAPON_UNLOCKED_PREF + "3", 1);
        StartLevel(2);
        OpenPauseShop();
        var shop = Player.Get<ShopMenu>(Constants.MenuSettings.SHOP_CANVAS_NAME);
        // One step on from the first weapon reaches weapon 1, which is not unlocked. Selecting it
        // sends "buyProduct 1" through the Android plugin, and the game stays paused.
        Player.Tap(shop.shopSelectButton, shop.OnNextWeapon);
        Player.Tap(shop.shopSelectButton, shop.OnSelectWeapon);
        Assert.Equal("buyProduct 1", com.TallaVan.ElectionWarz.AndroidPlugin.Requests.Last());
        Assert.Equal(0f, Time.timeScale);
        // Two more steps, from 1 to 3, reach the unlocked weapon. Selecting it stores 3 as the
        // default weapon, resumes the game and closes both the pause canvas and the shop.
        Player.Tap(shop.shopSelectButton, shop.OnNextWeapon);
        Player.Tap(shop.shopSelectButton, shop.OnNextWeapon);
        Player.Tap(shop.shopSelectButton, shop.OnSelectWeapon);
        Host.Step();
        Assert.Equal(3, PlayerPrefs.GetInt(Constants.InGameSettings.DEFAULT_WEAPON_PREF));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Player.Find("PauseMenuCanvas"));
        Assert.False(Player.Find(Constants.MenuSettings.SHOP_CANVAS_NAME));
        // The hero carries exactly one weapon, the AKM clone. The old weapon is replaced, not
        // added to.
        Assert.Equal(3, Player.Hero.CurrentWeaponNumber);
        Assert.Single(Player.Hero.GetComponentsInChildren<Weapon>());
        Assert.Equal("AKM(Clone)", Player.Hero.GetComponentInChildren<Weapon>().name);

        OpenPauseShop();
        shop = Player.Get<ShopMenu>(Constants.MenuSettings.SHOP_CANVAS_NAME);
        // A second visit goes on to the heroes shop. Selecting the next hero swaps in Elephant as
        // the only MainCharacter, keeps the AKM, resumes the game and closes the character menu.
        Player.Tap(shop.shopSelectButton, shop.OnHeroesShop);
        var heroes = Player.Get<CharactersShop>("CharacterMenu");
        Player.Tap("CharacterMenu", heroes.OnNextChar);
        Player.Tap(heroes.SelectButton, heroes.OnSelectStart);
        Host.Step();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("Elephant", Player.Hero.HeroName);
        Assert.Single(All<MainCharacter>());
        Assert.Equal("AKM(Clone)", Player.Hero.GetComponentInChildren<Weapon>().name);
        Assert.False(Player.Find("CharacterMenu"));
    }

    [Fact]
    public void FirstPlayTeachesJumpMoveShootAndRageThenReloadsAsANormalLevel() {
        // With tutorialDone false, TUTORIAL_DONE stays unset, so level 1 starts as the tutorial.
        StartLevel(1, 0, false);
        var hud = Player.Hud;
        var text = hud.TutorialTextObject.GetComponent<Text>();
        // shows(i) holds when the tutorial text object is active and shows TutorialTexts[i].
        Func<int, bool> shows = i => hud.TutorialTextObject.activeSelf && text.text == hud.TutorialTexts[i];
        Assert.True(shows(0));
        // At first the slider, joystick, rage button and level name are hidden, and no enemy
        // appears over 3 s.
        Assert.False(hud.slider.activeSelf || hud.joystick.activeSelf || hud.rageButton.activeSelf || hud.LevelNameText.gameObject.activeSelf);
        Host.Run(3f);
        Assert.Empty(All<Enemy>());

        // Each stage is a static flag in Constants.InGameSettings. The test waits for the flag,
        // then for the matching text and control: left joystick gives text 1 and the slider, right
        // joystick gives text 2 and the joystick, rage gives text 3 and the rage button, and
        // ending gives text 4.
        Assert.True(PlayUntil(() => Constants.InGameSettings.TUTORIAL_LEFT_JOYSTICK, 1f));
        Assert.True(PlayUntil(() => shows(1) && hud.slider.activeSelf, 4f));
        Assert.True(PlayUntil(() => Constants.InGameSettings.TUTORIAL_RIGHT_JOYSTICK, 1f));
        Assert.True(PlayUntil(() => shows(2) && hud.joystick.activeSelf, 4f));
        // The rage stage comes only after kills: at least 5, asserted next. It is given up to 60 s
        // of play.
        Assert.True(PlayUntil(() => Constants.InGameSettings.TUTORIAL_RAGE, 60f));
        Assert.True(GlobalStats.LevelKillsCounter >= 5);
        Assert.True(PlayUntil(() => shows(3) && hud.rageButton.activeSelf, 3f));
        Assert.True(PlayUntil(() => Constants.InGameSettings.TUTORIAL_ENDING, 1f));
        Assert.True(PlayUntil(() => shows(4), 15f));
        // TUTORIAL_DONE is still unset while the ending text shows.
        Assert.Equal(0, PlayerPrefs.GetInt(Constants.InGameSettings.TUTORIAL_DONE));

        // When TUTORIAL_MODE clears, TUTORIAL_DONE becomes 1 and level 1 reloads with kills at 0.
        // The HUD is fetched again because the reload made a new one.
        Assert.True(PlayUntil(() => !Constants.InGameSettings.TUTORIAL_MODE, 4f));
        Host.Step();
        hud = Player.Hud;
        Assert.Equal(1, PlayerPrefs.GetInt(Constants.InGameSettings.TUTORIAL_DONE));
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(0, GlobalStats.LevelKillsCounter);
        // One more frame later the tutorial text is hidden and every control and the level name
        // show. Enemies then arrive within 5 s, as in a normal level.
        Host.Step();
        Assert.False(hud.TutorialTextObject.activeSelf);
        Assert.True(hud.slider.activeSelf && hud.joystick.activeSelf && hud.rageButton.activeSelf && hud.LevelNameText.gameObject.activeSelf);
        Assert.True(Host.RunUntil(() => All<Enemy>().Length > 0, 5f));
    }

    [Fact]
    public void ArenaSpeedsUpAndWidensTheEnemyMixOverTimeWithoutWinningByCountOrScrolling() {
        StartArena();
        var enemies = Player.Director.enemyManager;
        var tiles = Player.Find("Backgrounds").transform;
        // Keeps the start background x and the spawn interval limit to compare with later.
        float x = tiles.position.x, limit = enemies.enemiesCreateTimerLimit;
        // The arena hides the level progress bar.
        Assert.False(Player.Hud.GameProgressBarImage.transform.parent.gameObject.activeSelf);
        var kinds = new System.Collections.Generic.HashSet<string>();
        Action seen = () => { foreach (var e in All<Enemy>()) kinds.Add(e.name); };
        // The test runs four periods of ENEMIES_SPEED_UP_TIME. After period n the spawn limit must
        // have dropped by n × ENEMY_SPEED_UP_STEP, to 3 decimals; for example, after period 2 it
        // is limit − 2 × ENEMY_SPEED_UP_STEP.
        for (int step = 1; step <= 4; step++) {
            // The condition records every enemy's name and always returns false, so each period
            // plays in full.
            PlayUntil(() => { seen(); return false; }, Constants.InGameSettings.ENEMIES_SPEED_UP_TIME);
            // In the first period only walkers and jumpers appear.
            if (step == 1) {
                Assert.NotEmpty(kinds);
                Assert.Subset(new[] { "Walker(Clone)", "Jumper(Clone)" }.ToHashSet(), kinds);
            }
            Assert.Equal(limit - step * Constants.InGameSettings.ENEMY_SPEED_UP_STEP, enemies.enemiesCreateTimerLimit, 3);
        }
        Assert.False(Player.Lost);
        // By the end a third kind has joined. Both the enemies made and the kills exceed
        // TotalEnemyCount, yet the level is neither done nor won, and the background has not
        // scrolled.
        Assert.Contains(kinds, k => k != "Walker(Clone)" && k != "Jumper(Clone)");
        Assert.True(enemies.GetTotalEnemiesCounter() > enemies.TotalEnemyCount);
        Assert.True(GlobalStats.LevelKillsCounter > enemies.TotalEnemyCount);
        Assert.False(enemies.IsDone);
        Assert.False(Player.Won);
        Assert.Equal(x, tiles.position.x);
        // The hero runs (animated) only in arena and boss levels.
        Player.Slide(0.9f);
        // Sliding right gives the hero's animator a positive run value.
        Host.Run(0.2f);
        Assert.True(Player.Hero.GetComponentInChildren<Animator>().GetFloat(Constants.AnimationStrings.CHARACTER_RUN_ANIM_TRIGGER) > 0f);
        Player.StopSliding();
    }

    [Fact]
    public void TheBannerShowsAtLevelStartAndHidesOnPauseAndGameOver() {
        // Level 5 starts with the Heyzap banner showing at the bottom.
        StartLevel(5);
        Assert.True(HZBannerAd.IsShowing);
        Assert.Equal("bottom", HZBannerAd.Position);
        // Pausing hides the banner, and Resume shows it again.
        Player.Pause();
        Host.Step();
        Assert.False(HZBannerAd.IsShowing);
        Player.Tap("Resume", Player.Get<PauseMenu>("PauseMenuCanvas").ResumeGame);
        Assert.True(HZBannerAd.IsShowing);
        // Without any input the level reaches gameOver within 120 s.
        Assert.True(Host.RunUntil(() => Player.Director.gameOver, 120f));
        // The pause button does nothing once the game is over.
        Player.Pause();
        // After the loss no pause canvas opens and the banner stays hidden.
        Assert.True(Host.RunUntil(() => Player.Lost, 1f));
        Assert.False(Player.Find("PauseMenuCanvas"));
        Assert.False(HZBannerAd.IsShowing);
    }

    [Fact]
    public void WithAdsRemovedNoBannerShowsAtStartOrOnResume() {
        // With the AdsRemoved pref at 1, the banner is never shown, either at start or on resume,
        // so ShowCount stays 0.
        PlayerPrefs.SetInt("AdsRemoved", 1);
        StartLevel(1);
        Player.Pause();
        Host.Step();
        Player.Tap("Resume", Player.Get<PauseMenu>("PauseMenuCanvas").ResumeGame);
        Host.Run(1f);
        Assert.Equal(0, HZBannerAd.ShowCount);
        Assert.False(HZBannerAd.IsShowing);
    }

    // Enemies and bonuses keep the camera's planes in statics: recomputed for each screen, and after the test.
    static void FreshCameraPlanes() {
        // Clears the private static camPlanesCalculated of Enemy and BonusObject through
        // reflection. If that field is renamed, GetField returns null and SetValue throws.
        foreach (var t in new[] { typeof(Enemy), typeof(BonusObject) })
            t.GetField("camPlanesCalculated", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
    }

    [Fact]
    public void TheScreenAspectPicksTheIpadOrIphone4ScalesBordersAndGameOverLayout() {
        // Each tuple holds width, height, the expected game-over panel, border collider width,
        // hero scale, HUD scale and walker scale. 960×640 has aspect 1.5 and gets the Iphone4
        // values; 1024×768 has aspect about 1.33 and gets the Ipad ones.
        var screens = new[] { (960, 640, "Iphone4Panel", 4f, 1f, 1f, 1f), (1024, 768, "IpadPanel", 5f, 0.9f, 1.3f, 0.8f) };
        foreach (var (w, h, panel, border, hero, hud, zombie) in screens) {
            Host.SetScreen(w, h);
            // Cleared before each level so the planes are computed for the screen just set.
            FreshCameraPlanes();
            StartLevel(9);
            Assert.Equal(border, Player.Find("WorldBounders").transform.GetChild(1).GetComponent<BoxCollider2D>().size.x);
            Assert.Equal(hero, Player.Hero.transform.localScale.x);
            Assert.Equal(hud, Player.Hud.LifeBarObject.transform.localScale.x);
            Assert.Equal(hud, Player.Hud.PauseButtonObject.transform.localScale.x);
            // The HUD's initial text x is 160 with the enlarged HUD (scale 1.3) and 120 otherwise.
            Assert.Equal(hud > 1f ? 160f : 120f, Player.Hud.textAlignmentInitialPos);
            Assert.True(Host.RunUntil(() => All<Walker>().Length > 0, 10f));
            // One more frame passes after the walker appears before its scale is read.
            Host.Step();
            Assert.Equal(zombie, All<Walker>()[0].transform.localScale.x);
            Assert.True(Host.RunUntil(() => Player.Lost, 120f));
            var over = Player.Find("GameOverCanvas").transform;
            // Exactly one of the three game-over panels is active, and it is the expected one.
            Assert.Equal(new[] { panel }, new[] { "PhonePanel", "Iphone4Panel", "IpadPanel" }.Where(p => over.Find(p).gameObject.activeSelf));
            var layout = over.Find(panel);
            // The RedBc found by name is the one under the chosen panel, and that panel's walker
            // and donkey animations are active.
            Assert.True(Player.Find("RedBc") == layout.Find("RedBc").gameObject);
            Assert.True(layout.Find("ZombieAnimation/Walker").gameObject.activeInHierarchy);
            Assert.True(layout.Find("CharacterAnimation/Donkey").gameObject.activeInHierarchy);
        }
        // Cleared again so later tests do not start with planes computed for 1024×768.
        FreshCameraPlanes();
    }

    [Fact]
    public void TheGameOverJokeFallsBackWhenTheLevelHasNoneForTheHero() {
        // Writes a jokes plist into the data folder whose level 9 entry covers only Elephant. It
        // then points the game at that file and marks it as downloaded.
        string path = Path.Combine(Host.DataPath, Constants.WebServiceParameters.DOWNLOADED_XML_NAME);
        Directory.CreateDirectory(Host.DataPath);
        File.WriteAllText(path, "<plist version=\"1.0\"><dict><key>Level9</key><dict><key>Elephant</key><dict><key>Zombie</key><string>Troll</string>"
            + "<key>Intro</key><string>hi</string><key>Outro</key><string>trunk says no</string></dict></dict></dict></plist>");
        Constants.WebServiceParameters.ZOMBIEZ_XML_DATA_PATH = path;
        Constants.WebServiceParameters.ZombiezJokesDownloaded = true;
        // Level 9 is played with the default hero 0, Donkey, which has no entry. After the loss no
        // speech bubble shows, and the only active game-over zombie is Walker rather than the
        // file's Troll.
        StartLevel(9);
        Assert.True(Host.RunUntil(() => Player.Lost, 120f));
        Assert.False(Player.Find("SpeakBubble"));
        var zombies = Player.Get<GameOver>("GameOverCanvas").zombiesParent;
        Assert.Equal(new[] { "Walker" }, zombies.Cast<Transform>().Where(z => z.gameObject.activeSelf).Select(z => z.name));
    }
}
