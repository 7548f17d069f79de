/*
 * Tests drive the game's main menu through the GameTest base (Host, Player, Data and PlayerPrefs)
 * and check the menu's visible state, stored preferences, written files, and the requests and
 * events sent to the Android plugin. The constructor only reserves a port. Only tests that call
 * Serve start a GameServer on it, so every other test exercises the offline paths. Small helpers
 * find UI text under transforms, read PNG widths from file headers, and seed the random generator
 * so the arena's level draw is predictable. Most tests begin from Launch, while the first-launch
 * test loads scene 0 itself to follow the download and hero-selection flow.
 */
using System;
using System.IO;
using GameServerStandIn;
using Heyzap;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using G = Constants.InGameSettings;
using M = Constants.MenuSettings;
using W = Constants.WebServiceParameters;
using Plugin = com.TallaVan.ElectionWarz.AndroidPlugin;

/// <summary>
/// Extends GameTest's Dispose so that a server started by the test is stopped before the base
/// cleanup runs.
/// </summary>
public class MenuTests : GameTest {
    // Without a server of its own, a test's downloads reach a closed local port.
    readonly int port;
    /// <summary>
    /// Stays null unless the test calls Serve, which is why Dispose uses the null-conditional call.
    /// </summary>
    GameServer server;
    /// <summary>
    /// The port comes from ServeAt once per test instance, so a server started later by Serve
    /// listens on the same port the menu already downloads from.
    /// </summary>
    public MenuTests() { port = ServeAt(); }
    public override void Dispose() { server?.Dispose(); base.Dispose(); }

    /// <summary>
    /// Starting the server after the scene has loaded lets a test watch a download fail first and
    /// then succeed on a later retry.
    /// </summary>
    void Serve() { server = new GameServer(port); server.Start(); }
    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a missing key, so a fresh profile counts as not downloaded;
    /// only the stored value 1 counts as done.
    /// </summary>
    static bool Downloaded() { return PlayerPrefs.GetInt(M.ADDITIONAL_CONTENT_DOWNLAODED) == 1; }
    /// <summary>
    /// In a PNG file, bytes 16 to 19 hold the IHDR width as a big-endian 32-bit number, and this
    /// reads only the low two bytes. For example, a 512-wide frame has b[18]=2 and b[19]=0, giving
    /// 2&lt;&lt;8|0 = 512. Shift binds tighter than |, so no parentheses are needed.
    /// </summary>
    static int PngWidth(string file) { var b = File.ReadAllBytes(file); return b[18] << 8 | b[19]; }
    /// <summary>
    /// Transform.Find accepts a slash-separated child path; if nothing matches, GetComponent is
    /// called on null and the test fails with an exception rather than a false assertion.
    /// </summary>
    static Text Txt(Transform t, string path) { return t.Find(path).GetComponent<Text>(); }
    /// <summary>
    /// Builds "&lt;hero name&gt;/Buttons/&lt;button&gt;/Label" under the shop's charactersParent,
    /// with the name taken from Scenes.Heroes at the given index.
    /// </summary>
    static Text HeroLabel(CharactersShop s, int hero, string button = "BuyButton") { return Txt(s.charactersParent, Scenes.Heroes[hero] + "/Buttons/" + button + "/Label"); }
    /// <summary>
    /// Checks only whatever Player.Find returns, converted to bool; it reads no activeSelf flag
    /// itself.
    /// </summary>
    static bool Active(string name) { return Player.Find(name); }
    // Seeds the engine so that the arena's next draw, Random.Range(1, max), gives value.
    static void SeedArenaDraw(int max, int value) { int seed = 0; do Host.Seed(++seed); while (UnityEngine.Random.Range(1, max) != value); Host.Seed(seed); }

    // A returning player (content downloaded, hero chosen) opens the game.
    MainMenu Launch() {
        StartLevel(0);
        return Player.Menu;
    }
    static CharactersShop OpenHeroes(MainMenu menu) {
        // Player.Tap takes the tapped object's name and the handler that the tap runs.
        Player.Tap("Heroes", () => menu.ShowCharacterSelect());
        return Player.Get<CharactersShop>("CharacterMenu");
    }

    [Fact]
    public void FirstLaunchDownloadsContentRetryingWithoutServerThenOpensHeroSelectOnceAndTheMainMenuAfter() {
        // Volumes are stored before the scene loads so the menu's start-up reads them; they are
        // checked after the reload below.
        PlayerPrefs.SetFloat(M.MUSIC_VOLUME_PREF, 0.3f);
        PlayerPrefs.SetFloat(M.SFX_VOLUME_PREF, 0.8f);
        Host.LoadScene(0);
        var menu = Player.Menu;
        Assert.True(menu.DownloadingProgress.activeSelf);
        Assert.Equal(0f, menu.DownloadProgressImage.fillAmount);
        Assert.Equal("Downloading additional content", menu.downloaderText.text);
        // The port is still closed, so a single frame is enough for the failed download to change
        // the message.
        Host.Step();
        Assert.Equal("Check network connection", menu.downloaderText.text);
        Serve();
        // The server is up now, yet no retry happens within 2.9 s of running, while the next 0.5 s
        // does complete it. This pins down when the retry fires.
        Host.Run(2.9f);
        Assert.False(Downloaded());
        Assert.Equal("Check network connection", menu.downloaderText.text);
        Assert.True(Host.RunUntil(Downloaded, 0.5f));
        // The default screen selects the 512-wide frames; the tall-screen test gets 1024.
        Assert.Equal(512, PngWidth(Path.Combine(Data, "content/heroes/Donkey/frame0.png")));
        Assert.True(File.Exists(Path.Combine(Data, "content/levels/world2/frame3.png")));
        // Only the extracted frames remain; the downloaded archive is not left in the content
        // folder.
        Assert.False(File.Exists(Path.Combine(Data, "content/content.zip")));

        // With no hero chosen yet, the frame after the download opens hero selection instead of
        // the main menu.
        Host.Step();
        Assert.True(Active("CharacterMenu") && Active("StartButton") && Active("ChooseYourHero"));
        Assert.False(Active("MainMenuCanvas"));
        Player.ChooseHero(1);
        Assert.True(Player.Menu.homeCharacters.Find("Elephant").gameObject.activeSelf);

        // A second launch with a hero already chosen skips hero selection and goes straight to the
        // main menu.
        Host.LoadScene(0);
        Host.Step();
        menu = Player.Menu;
        Assert.True(menu.mainMenuCanvas.activeSelf);
        Assert.False(menu.selectCharCanvas.activeSelf);
        Assert.True(menu.backgroundMusic.isPlaying);
        Assert.Equal(0.3f, menu.backgroundMusic.volume);
        Assert.Equal(0.8f, menu.SfxSlider.value);
        // A fresh profile stores levels 1 to 4 as unlocked (1), while level 5 stays at 0.
        for (int i = 1; i <= 5; i++) Assert.Equal(i < 5 ? 1 : 0, PlayerPrefs.GetInt(M.LEVEL_UNLOCKED_PREF + i));
    }

    [Fact]
    public void TallScreensDownloadTheLargeContent() {
        // A 1536x2048 screen makes the menu pick the 1024-wide content and remember that width in
        // GAME_ANIM_PREFFERED_WIDTH_PREF.
        Host.SetScreen(1536, 2048);
        Serve();
        Host.LoadScene(0);
        Assert.True(Host.RunUntil(Downloaded, 0.5f));
        Assert.Equal(1024, PngWidth(Path.Combine(Data, "content/heroes/Bison/frame0.png")));
        Assert.Equal(1024, PlayerPrefs.GetInt(M.GAME_ANIM_PREFFERED_WIDTH_PREF));
    }

    [Fact]
    public void SettingsSlidersStoreTheVolumesAndPlayAndSettingsToggleTheirButtons() {
        var menu = Launch();
        menu.OnMusicValueChanged();  // a change with no slider selected (the menu's own at start) is ignored
        // The default of -1 tells a missing key apart from a stored volume of 0.
        Assert.Equal(-1f, PlayerPrefs.GetFloat(M.MUSIC_VOLUME_PREF, -1f));
        Player.Tap("Settings", menu.OnSettings);
        Assert.True(menu.settingSlidersParent.activeSelf);
        Assert.False(menu.shopButton.activeSelf);
        // The handlers read the slider's current value, so each value is set before the tap.
        menu.MusicSlider.value = 0.2f;
        Player.Tap("MusicSlider", menu.OnMusicValueChanged);
        menu.SfxSlider.value = 0.9f;
        Player.Tap("SfxSlider", menu.OnSfxValueChanged);
        Assert.Equal(0.2f, PlayerPrefs.GetFloat(M.MUSIC_VOLUME_PREF));
        Assert.Equal(0.9f, PlayerPrefs.GetFloat(M.SFX_VOLUME_PREF));
        // The music volume is applied to the playing source at once, not only stored.
        Assert.Equal(0.2f, menu.backgroundMusic.volume);

        // Play shows the Story and Arena buttons and hides the settings sliders and the shop
        // button; a second tap reverses both.
        Player.Tap("Play", menu.OnPlayGame);
        Assert.True(Active("Story") && Active("Arena"));
        Assert.False(menu.settingSlidersParent.activeSelf || menu.shopButton.activeSelf);
        Player.Tap("Play", menu.OnPlayGame);
        Assert.False(Active("Story") || Active("Arena"));
        Assert.True(menu.shopButton.activeSelf);
        // Settings toggles, so two taps return it to closed with the shop button visible.
        Player.Tap("Settings", menu.OnSettings);
        Player.Tap("Settings", menu.OnSettings);
        Assert.False(menu.settingSlidersParent.activeSelf);
        Assert.True(menu.shopButton.activeSelf);
    }

    [Fact]
    public void HeroesShopBrowsesSelectsAndSellsHeroesForEnoughBonusKillsButNotForMoney() {
        var menu = Launch();
        var shop = OpenHeroes(menu);
        Assert.False(menu.mainMenuCanvas.activeSelf);
        Assert.Equal("Donkey", shop.characterNameLbl.text);
        // Hero 0, Donkey, is the selected one for a returning player.
        Assert.Equal(M.SELECTED_STRING, HeroLabel(shop, 0).text);
        Player.Tap("CharacterMenu", shop.OnNextChar);
        Assert.Equal(M.SELECT_STRING, HeroLabel(shop, 1).text);
        // The label is set to "?" so the assertion below proves the shop rewrites it when
        // browsing: a locked hero shows an empty buy label and its kill price.
        HeroLabel(shop, 2).text = "?";
        Player.Tap("CharacterMenu", shop.OnNextChar);
        Assert.Equal("Eagle", shop.characterNameLbl.text);
        Assert.Equal("", HeroLabel(shop, 2).text);
        Assert.Equal("500", HeroLabel(shop, 2, "BonusButton").text);
        Assert.False(Active("SelectButton"));
        // Buying for money only sends the store request naming hero index 2; the unlock pref stays
        // 0.
        Player.Tap("BuyButton", shop.BuyPresident);
        Assert.Contains("buyPresident 2", Plugin.Requests);
        Assert.Equal(0, PlayerPrefs.GetInt(G.HEROES_UNLOCKED_PREF + 2));

        // 499 kills is one short of the 500 price, so nothing is unlocked and nothing is spent.
        PlayerPrefs.SetInt(G.TOTAL_ENEMY_KILLED_PREF, 499);
        Player.Tap("BonusButton", shop.BuyPresidentWithBonus);
        Assert.Equal(0, PlayerPrefs.GetInt(G.HEROES_UNLOCKED_PREF + 2));
        Assert.Equal(499, PlayerPrefs.GetInt(G.TOTAL_ENEMY_KILLED_PREF));
        PlayerPrefs.SetInt(G.TOTAL_ENEMY_KILLED_PREF, 500);
        // At exactly 500 kills the hero unlocks, the price is subtracted to 0, and the shop shows
        // the new balance and a select label.
        Player.Tap("BonusButton", shop.BuyPresidentWithBonus);
        Assert.Equal(1, PlayerPrefs.GetInt(G.HEROES_UNLOCKED_PREF + 2));
        Assert.Equal(0, PlayerPrefs.GetInt(G.TOTAL_ENEMY_KILLED_PREF));
        Assert.Equal("0", shop.BonusText.text);
        Assert.Equal(M.SELECT_STRING, HeroLabel(shop, 2).text);
        Assert.False(Active("BonusButton"));

        // Selecting stores the hero's index, closes the shop and shows that hero on the home
        // screen; reopening the shop starts at it.
        Player.Tap("SelectButton", shop.OnSelectStart);
        Assert.Equal(2, PlayerPrefs.GetInt(M.SELECTED_CHARACTER_PREF));
        Assert.False(shop.gameObject.activeSelf);
        Assert.True(menu.mainMenuCanvas.activeSelf && menu.homeCharacters.Find("Eagle").gameObject.activeSelf);
        Assert.Equal("Eagle", OpenHeroes(menu).characterNameLbl.text);
        Assert.Equal(M.SELECTED_STRING, HeroLabel(shop, 2).text);
    }

    [Fact]
    public void HeroesShopWrapsAroundAndNeverChargesForFreeOrOwnedHeroes() {
        var menu = Launch();
        // 1000 kills is enough for any bonus price, so an unchanged count proves that nothing was
        // charged.
        PlayerPrefs.SetInt(G.TOTAL_ENEMY_KILLED_PREF, 1000);
        PlayerPrefs.SetInt(G.HEROES_UNLOCKED_PREF + 3, 1);
        var shop = OpenHeroes(menu);
        // Donkey is free, so a bonus purchase on it spends nothing.
        Player.Tap("BonusButton", shop.BuyPresidentWithBonus);
        // Going back from the first hero wraps to the last one, Bison, whose index is 3.
        Player.Tap("CharacterMenu", shop.OnPrevChar);
        Assert.Equal("Bison", shop.characterNameLbl.text);
        Assert.False(Active("BonusButton"));
        // Called directly because the bonus button is hidden for an owned hero; the kill count
        // still does not change.
        shop.BuyPresidentWithBonus();
        Assert.Equal(1000, PlayerPrefs.GetInt(G.TOTAL_ENEMY_KILLED_PREF));
        Player.Tap("BuyButton", shop.BuyPresident);  // an owned hero is selected, not bought again
        Assert.Empty(Plugin.Requests);
        Assert.Equal(3, PlayerPrefs.GetInt(M.SELECTED_CHARACTER_PREF));
        Assert.True(menu.mainMenuCanvas.activeSelf && menu.homeCharacters.Find("Bison").gameObject.activeSelf);
        // Reopening starts at the selected Bison, and Next wraps from the last hero back to
        // Donkey.
        Player.Tap("Heroes", () => menu.ShowCharacterSelect());
        Player.Tap("CharacterMenu", shop.OnNextChar);
        Assert.Equal("Donkey", shop.characterNameLbl.text);
    }

    [Fact]
    public void WeaponsShopPicksUnlockedWeaponsKeepsLockedOnesForSaleAndLeadsToTheOtherShops() {
        var menu = Launch();
        // Only weapon 3 is unlocked beyond the default.
        PlayerPrefs.SetInt(G.WEAPON_UNLOCKED_PREF + 3, 1);
        Player.Tap("Shop", menu.OnShop);
        var shop = Player.Get<ShopMenu>(M.SHOP_CANVAS_NAME);
        var label = Txt(shop.shopSelectButton.transform, "Label");
        Assert.False(menu.mainMenuCanvas.activeSelf);
        Assert.Contains(Plugin.Events, e => e.Key == "ShopOpened");
        Assert.True(Active("Dual Pistols"));
        Assert.Equal(M.SELECTED_STRING, label.text);
        // Previous from the starting weapon wraps round to Laser.
        Player.Tap(M.SHOP_CANVAS_NAME, shop.OnPrevWeapon);
        Assert.True(Active("Laser"));
        Player.Tap(M.SHOP_CANVAS_NAME, shop.OnNextWeapon);
        Player.Tap(M.SHOP_CANVAS_NAME, shop.OnNextWeapon);
        Assert.True(Active("Shotgun") && !Active("Dual Pistols"));
        Assert.Equal("", label.text);
        // A locked weapon is not selected: the tap only sends one store request naming product 1,
        // and the default weapon stays 0.
        Player.Tap("SelectButton", shop.OnSelectWeapon);
        Assert.Equal(new[] { "buyProduct 1" }, Plugin.Requests);
        Assert.Equal(0, PlayerPrefs.GetInt(G.DEFAULT_WEAPON_PREF));
        Assert.Equal("", label.text);
        // Two more steps reach AKM, the weapon unlocked above, which can be selected without a
        // request.
        Player.Tap(M.SHOP_CANVAS_NAME, shop.OnNextWeapon);
        Player.Tap(M.SHOP_CANVAS_NAME, shop.OnNextWeapon);
        Assert.True(Active("AKM"));
        Assert.Equal(M.SELECT_STRING, label.text);
        Player.Tap("SelectButton", shop.OnSelectWeapon);
        Assert.Equal(3, PlayerPrefs.GetInt(G.DEFAULT_WEAPON_PREF));
        Assert.Equal(M.SELECTED_STRING, label.text);

        // Moving to the heroes shop and back keeps AKM as the current weapon.
        Player.Tap(M.SHOP_CANVAS_NAME, shop.OnHeroesShop);
        Assert.True(Active("CharacterMenu"));
        Assert.False(Active(M.SHOP_CANVAS_NAME));
        Player.Tap("Weapons", Player.Get<CharactersShop>("CharacterMenu").OnWeaponsShop);
        Assert.False(Active("CharacterMenu"));
        Assert.True(Active(M.SHOP_CANVAS_NAME) && Active("AKM"));
        Player.Tap(M.SHOP_CANVAS_NAME, shop.OnBack);
        Assert.False(Active(M.SHOP_CANVAS_NAME));
        Assert.True(menu.mainMenuCanvas.activeSelf);
    }

    [Fact]
    public void BundlesAndRemoveAdsShopsSendPurchasesToTheStoreAndHideTheBannerOnceAdsAreRemoved() {
        var menu = Launch();
        // The 42 kills appear as the bonus balance in both the bundles shop and the remove-ads
        // shop.
        PlayerPrefs.SetInt(G.TOTAL_ENEMY_KILLED_PREF, 42);
        PlayerPrefs.SetInt(G.BUNDLES_UNLOCKED_PREF + 1, 1);
        // The banner is shown first so the test can see the shop hide it once ads are removed.
        HZBannerAd.ShowWithOptions(new HZBannerShowOptions());
        Player.Tap("Shop", menu.OnShop);
        var weapons = Player.Get<ShopMenu>(M.SHOP_CANVAS_NAME);
        var bundles = weapons.bundlezShopCanvas.GetComponent<BundlezShop>();
        var ads = weapons.removeAdzShopCanvas.GetComponent<RemoveAdz>();
        var adsLabel = Txt(ads.shopSelectButton.transform, "Price");
        // Both price labels are set to "?" so the later assertions prove the shops rewrite them on
        // opening.
        Txt(bundles.shopImagesParent, "AllWeapons/BuyButton/Price").text = adsLabel.text = "?";

        Player.Tap(M.SHOP_CANVAS_NAME, weapons.OnBundlezShop);
        Assert.False(Active(M.SHOP_CANVAS_NAME));
        Assert.True(Active("BundlezCanvas") && Active("AllWeapons"));
        Assert.Equal("", Txt(bundles.shopImagesParent, "AllWeapons/BuyButton/Price").text);
        Assert.Equal("42", bundles.BonusText.text);
        Player.Tap("BuyButton", bundles.BuyBundle);
        Player.Tap("BundlezCanvas", bundles.OnNextWeapon);
        Assert.True(Active("AllHeroes") && !Active("AllWeapons"));
        Assert.Equal(M.BUNDLE_BOUGHT, Txt(bundles.shopImagesParent, "AllHeroes/BuyButton/Price").text);
        // Bundle 1 is already owned, so this tap sends nothing; the only request is the one for
        // bundle 0.
        Player.Tap("BuyButton", bundles.BuyBundle);
        Assert.Equal(new[] { "buyBundle 0" }, Plugin.Requests);
        // The purchase request alone does not unlock the bundle.
        Assert.Equal(0, PlayerPrefs.GetInt(G.BUNDLES_UNLOCKED_PREF + 0));

        Player.Tap("BundlezCanvas", bundles.OnRemoveAdzShop);
        Assert.True(Active("RemoveAdzCanvas") && !Active("BundlezCanvas"));
        Assert.Equal("", adsLabel.text);
        Assert.Equal("42", ads.BonusText.text);
        // The request is sent, but the banner stays up until "AdsRemoved" is stored.
        Player.Tap("RemoveAdsButton", ads.OnRemoveAd);
        Assert.Equal("removeAds", Plugin.Requests[1]);
        Assert.True(HZBannerAd.IsShowing);
        PlayerPrefs.SetInt("AdsRemoved", 1);
        // UpdateShopSelection rereads "AdsRemoved", hides the banner and marks the button as
        // removed; later taps send no further request.
        ads.UpdateShopSelection("");
        Assert.False(HZBannerAd.IsShowing);
        Assert.Equal(M.AD_REMOVED, adsLabel.text);
        Player.Tap("RemoveAdsButton", ads.OnRemoveAd);
        Assert.Equal(2, Plugin.Requests.Count);
    }

    [Fact]
    public void StoreUnlockCallbacksOpenEveryWeaponAndThePricedHeroes() {
        var menu = Launch();
        Player.Tap("Shop", menu.OnShop);
        var weapons = Player.Get<ShopMenu>(M.SHOP_CANVAS_NAME);
        var bundles = weapons.bundlezShopCanvas.GetComponent<BundlezShop>();
        // After UnlockAll, every weapon and the priced heroes can be selected without any store
        // request, as the empty request list at the end shows.
        bundles.UnlockAll("everything");
        // Previous from the default weapon wraps to the last one, index 6.
        Player.Tap(M.SHOP_CANVAS_NAME, weapons.OnPrevWeapon);
        Player.Tap("SelectButton", weapons.OnSelectWeapon);
        Assert.Equal(6, PlayerPrefs.GetInt(G.DEFAULT_WEAPON_PREF));
        Player.Tap(M.SHOP_CANVAS_NAME, weapons.OnHeroesShop);
        var heroes = Player.Get<CharactersShop>("CharacterMenu");
        Player.Tap("CharacterMenu", heroes.OnPrevChar);
        Assert.Equal(M.SELECT_STRING, HeroLabel(heroes, 3).text);
        Assert.False(Active("BonusButton"));
        Assert.Empty(Plugin.Requests);
    }

    [Fact]
    public void StoryModeShowsLockedAndUnlockedLevelsPerWorldAndLoadsOnlyUnlockedOnes() {
        var menu = Launch();
        Player.Tap("Play", menu.OnPlayGame);
        Player.Tap("Story", menu.OnStoryMode);
        Assert.False(menu.mainMenuCanvas.activeSelf);
        Assert.True(Active("World1") && Active("NextWorld"));
        Assert.False(Active("World2") || Active("PreviousWorld"));
        // A level button is enabled when the previous level is stored as unlocked. With levels 1
        // to 4 stored, Level5 is enabled and its first child is hidden, while Level6 is the
        // reverse.
        Assert.True(Player.Get<Image>("Level5").enabled);
        Assert.False(Player.Find("Level5").transform.GetChild(0).gameObject.activeSelf);
        Assert.False(Player.Get<Image>("Level6").enabled);
        Assert.True(Player.Find("Level6").transform.GetChild(0).gameObject.activeSelf);
        // Tapping a locked level leaves the scene at 0.
        Player.Tap("Level6", menu.OnLoadLevel);
        Assert.Equal(0, Application.loadedLevel);

        Player.Tap("NextWorld", menu.OnNextWorld);
        Assert.True(Active("World2") && Active("PreviousWorld"));
        Assert.False(Active("World1") || Active("NextWorld"));
        // World 2's first button stands for level 11 and stays disabled until level 10 is stored.
        Assert.False(Player.Get<Image>("Level1").enabled);
        Player.Tap("PreviousWorld", menu.OnPreviousWorld);
        Assert.True(Active("World1"));
        G.IsArenaModeEnabled = true;  // left over from an arena game
        // Loading a story level clears the arena flag and loads the level's own scene, and the
        // next frame has a Director.
        Player.Tap("Level3", menu.OnLoadLevel);
        Assert.Equal(3, Application.loadedLevel);
        Assert.False(G.IsArenaModeEnabled);
        Host.Step();
        Assert.NotNull(Player.Director);
    }

    [Fact]
    public void StoryModeOpensOnTheLastPlayedWorldWhoseFirstLevelOpensAfterTheBoss() {
        var menu = Launch();
        // A last-played level of 11 opens story mode on World 2; storing level 10 enables its
        // first button, which loads scene 11.
        PlayerPrefs.SetInt("LastPlayedLevel", 11);
        PlayerPrefs.SetInt(M.LEVEL_UNLOCKED_PREF + 10, 1);
        Player.Tap("Play", menu.OnPlayGame);
        Player.Tap("Story", menu.OnStoryMode);
        Assert.True(Active("World2") && !Active("World1"));
        Assert.True(Player.Get<Image>("Level1").enabled);
        Assert.False(Player.Get<Image>("Level2").enabled);
        Player.Tap("Level1", menu.OnLoadLevel);
        Assert.Equal(11, Application.loadedLevel);
    }

    [Fact]
    public void ArenaModeLoadsAnUnlockedLevelWithArenaRules() {
        var menu = Launch();
        Player.Tap("Play", menu.OnPlayGame);
        // With levels 1 to 4 unlocked, the draw is Range(1, 5), and the seed forces a 4.
        SeedArenaDraw(5, 4);
        Player.Tap("Arena", menu.OnArenaMode);
        Assert.Equal(4, Application.loadedLevel);  // the highest of the unlocked levels 1-4 can be drawn
        Assert.True(G.IsArenaModeEnabled);
        Assert.Contains(Plugin.Events, e => e.Key == "ArenaModeSelected");
        Host.Step();
        Assert.NotNull(Player.Director);
    }

    [Fact]
    public void ArenaPlaysTheLevelBeforeABossLevelInstead() {
        // Twenty stored levels make the draw Range(1, 21), and the seed below forces a 20.
        for (int i = 1; i <= 20; i++) PlayerPrefs.SetInt(M.LEVEL_UNLOCKED_PREF + i, 1);
        var menu = Launch();
        Player.Tap("Play", menu.OnPlayGame);
        SeedArenaDraw(21, 20);
        Player.Tap("Arena", menu.OnArenaMode);
        Assert.Equal(19, Application.loadedLevel);  // all levels unlocked: the last, a boss level, gives way to the one before
    }

    [Fact]
    public void ZombipediaBrowsesZombiesSkippingTheHerosOwnAndPlaysTheirSound() {
        var menu = Launch();
        Player.Tap("Zombipedia", menu.OnZombipedia);
        Assert.False(menu.mainMenuCanvas.activeSelf);
        // The list starts at Walker. Previous wraps to ElephantZombie and then Shoop, and Next
        // retraces the same steps.
        Assert.Equal("Walker", menu.zpHeroTitleLbl.text);
        Assert.True(Active("Walker"));
        Player.Tap("ZombipediaCanvas", menu.OnZombipediaPrev);
        Assert.Equal("ElephantZombie", menu.zpHeroTitleLbl.text);
        Player.Tap("ZombipediaCanvas", menu.OnZombipediaPrev);
        Assert.Equal("Shoop", menu.zpHeroTitleLbl.text);
        Assert.True(Active("Shoop") && !Active("Walker"));
        Player.Tap("ZombipediaCanvas", menu.OnZombipediaNext);
        Assert.Equal("ElephantZombie", menu.zpHeroTitleLbl.text);
        Player.Tap("ZombipediaCanvas", menu.OnZombipediaNext);
        Assert.Equal("Walker", menu.zpHeroTitleLbl.text);
        Player.Tap("ZombipediaCanvas", menu.OnZombipediaSound);
        // The growl is played as a one-shot on the main camera's AudioSource.
        Assert.Equal("WalkerGrowl", Camera.main.GetComponent<AudioSource>().lastOneShot.name);
        Player.Tap("ZombipediaCanvas", menu.OnBackFromZombipedia);
        Assert.False(Active("ZombipediaCanvas"));
        Assert.True(menu.mainMenuCanvas.activeSelf);
    }

    [Fact]
    public void InfoFacebookPollsAndScoresOpenTheirPages() {
        var menu = Launch();
        Player.Tap("Info", menu.OnShowInfo);
        Assert.True(Active("InfoCanvas") && !menu.mainMenuCanvas.activeSelf);
        Player.Tap("InfoCanvas", menu.OnBackFromInfo);
        Assert.True(menu.mainMenuCanvas.activeSelf && !Active("InfoCanvas"));
        Player.Tap("Facebook", menu.OnFacebookLike);
        Player.Tap("Pollz", menu.OnPollz);
        // Each link button opens its page once, in tap order.
        Assert.Equal(new[] { "https://www.facebook.com/gamepage", "http://gamesite.example/zombie-polls" }, Host.OpenedUrls);
        Player.Tap("Scores", menu.OnScores);
        Assert.Equal(1, Plugin.LeaderboardShows);
    }

    [Fact]
    public void MenuStartDownloadsTheJokesAndUnlockDataOncePerRun() {
        // Downloads of the jokes and unlock data start when the menu starts, so the server must be
        // up before Launch.
        Serve();
        Launch();
        string jokes = Path.Combine(Data, W.DOWNLOADED_XML_NAME), unlocks = Path.Combine(Data, W.DOWNLOADED_UNLOCK_DATA);
        Assert.Equal(server.JokesXml, File.ReadAllText(jokes));
        Assert.Contains("UnlockedLevels", File.ReadAllText(unlocks));
        Assert.True(W.ZombiezJokesDownloaded && W.UnlockDataDownloaded);
        Assert.Equal(jokes, W.ZOMBIEZ_XML_DATA_PATH);
        Assert.Equal(unlocks, W.UNLOCK_DATA_PATH);
        // After the jokes file is deleted and the scene reloaded, the file is not written again
        // and only one instance of each download object exists, so the downloads run once per run
        // rather than once per scene load.
        File.Delete(jokes);
        Host.LoadScene(0);
        Host.Step();
        Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(ServerActions)));
        Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(ServerActionsUnlocks)));
        Assert.False(File.Exists(jokes));
    }

    [Fact]
    public void WithoutTheServerTheMenuStoresNoServerData() {
        Launch();
        // The extra frame lets the failed requests finish; the flags stay false, no files are
        // written, and the main menu is still shown.
        Host.Step();
        Assert.False(W.ZombiezJokesDownloaded || W.UnlockDataDownloaded);
        Assert.False(File.Exists(Path.Combine(Data, W.DOWNLOADED_XML_NAME)) || File.Exists(Path.Combine(Data, W.DOWNLOADED_UNLOCK_DATA)));
        Assert.True(Player.Menu.mainMenuCanvas.activeSelf);
    }
}
