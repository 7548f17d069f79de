// The game's scenes, built in code as Unity's editor would have laid them out: only the objects, components, names,
// child layouts and inspector values the scripts look up. Art and sound are blank placeholders.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Builds the game's menu scene and its twenty level scenes in code, by giving Host one builder
/// callback per scene. Register must run before any scene loads; BuildMenu then makes scene 0, and
/// BuildLevel makes each level from its number, which sets the boss flag, enemy mix, enemy count
/// and level time. Small helpers create positioned objects, images, labels, buttons, sounds and
/// colliders; prefabs are built as live objects and handed to Host.Prefab. The static shopPrefabs
/// array is shared state: BuildLevel clears it, and the first level canvas to call ShopPrefabs
/// fills it, so the HUD, pause, game-over and win canvases all point at one set. The Heroes,
/// Zombies and WeaponNames arrays are index-keyed lists used across the builders and by Player.
/// </summary>
public static class Scenes {
    /// <summary>
    /// The order is an index used everywhere. Hero i is child i of the shop's charactersParent,
    /// which Player.ChooseHero reaches with GetChild(hero). It is also CharacterManager prefab i.
    /// Hero(i) gives only indexes 0 and 1 a zombie twin, at Zombies 6 + i.
    /// </summary>
    public static readonly string[] Heroes = { "Donkey", "Elephant", "Eagle", "Bison" };
    /// <summary>
    /// Indexes 0 to 5 are the zombie kinds built by Enemy. Indexes 6 and 7 are the twins, which
    /// Enemy builds as kind 0 (Walker). The Mixes rows and heroZombieIndices hold indexes into this
    /// array.
    /// </summary>
    public static readonly string[] Zombies = { "Walker", "Jumper", "BushMan", "Flyer", "Troll", "Shoop", "DonkeyZombie", "ElephantZombie" };
    /// <summary>
    /// Weapon(i) and Projectile(i) key their per-weapon values on this order. The HUD copies
    /// entries 1 to 6, leaving out the first.
    /// </summary>
    public static readonly string[] WeaponNames = { "Dual Pistols", "Shotgun", "Rocket Launcher", "AKM", "Chainsaw", "Flamethrower", "Laser" };
    /// <summary>
    /// Register adds this many level scenes. Player.StartStoryLevel splits them ten per world:
    /// level 13 becomes World2, Level3.
    /// </summary>
    public const int LevelCount = 20;

    // Scene 0 is the menu, scenes 1-20 the levels of two worlds of ten, with the boss at 10 and 20.
    public static void Register() {
        // The menu is added before the loop, so the levels follow it in number order.
        Host.AddScene("MenuScene", BuildMenu);
        // Each pass copies i into its own level variable so that each lambda captures its own
        // number. Capturing the shared loop variable would make every builder see 21, the value i
        // holds once the loop ends.
        for (int i = 1; i <= LevelCount; i++) { int level = i; Host.AddScene("Level" + level, () => BuildLevel(level)); }
    }

    // ---- building blocks ----
    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0) {
        // Obj parents with worldPositionStays false and then sets localPosition, so x and y are
        // relative to the parent and z is always 0. Camera sets z afterwards.
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }
    /// <summary>
    /// The RectTransform is given to the constructor so the object has one from the start.
    /// Positions and sizes are in pixels, 100 by 50 by default.
    /// </summary>
    static GameObject UI(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 50) {
        var go = new GameObject(name, typeof(RectTransform));
        var rt = (RectTransform)go.transform;
        if (parent != null) rt.SetParent(parent, false);
        rt.anchoredPosition = new Vector2(x, y);
        rt.sizeDelta = new Vector2(w, h);
        return go;
    }
    /// <summary>
    /// Hidden returns the same object, so it can wrap a build call inline and keep the result.
    /// </summary>
    static GameObject Hidden(GameObject go) { go.SetActive(false); return go; }
    /// <summary>
    /// Each image gets a new sprite named after its object.
    /// </summary>
    static Image Img(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 50) {
        var image = UI(name, parent, x, y, w, h).AddComponent<Image>();
        image.sprite = new Sprite(name);
        return image;
    }
    /// <summary>
    /// Labels are 300 by 40. With raycastTarget off, a label placed on a button does not catch the
    /// pointer meant for the button.
    /// </summary>
    static Text Label(string name, Transform parent, float x = 0, float y = 0, string text = "") {
        var label = UI(name, parent, x, y, 300, 40).AddComponent<Text>();
        label.text = text;
        label.raycastTarget = false;
        return label;
    }
    /// <summary>
    /// No OnClick listener is added here. Player.Tap passes the callback itself when it taps a
    /// button.
    /// </summary>
    static GameObject Button(string name, Transform parent, float x = 0, float y = 0) {
        var go = Img(name, parent, x, y, 120, 60).gameObject;
        go.AddComponent<Button>();
        return go;
    }
    /// <summary>
    /// The i-th name goes at (x + dx*i, y + dy*i). Pause uses (0, 150) with a step of -70: Resume
    /// at 150, Restart at 80, Menu at 10, Shop at -60 and RemoveAds at -130.
    /// </summary>
    static void Buttons(Transform parent, float x, float y, float dx, float dy, params string[] names) {
        for (int i = 0; i < names.Length; i++) Button(names[i], parent, x + dx * i, y + dy * i);
    }
    /// <summary>
    /// Canvases have no parent. Each is screen-sized and anchored at the screen's centre.
    /// </summary>
    static GameObject Canvas(string name) {
        var go = UI(name, null, Screen.width / 2f, Screen.height / 2f, Screen.width, Screen.height);
        go.AddComponent<Canvas>();
        return go;
    }
    /// <summary>
    /// Each call adds a new AudioSource, so one object may carry several; Enemy gives each zombie
    /// two or three. The clip length defaults to 0.3.
    /// </summary>
    static AudioSource Sound(GameObject go, string clip, float length = 0.3f) {
        var source = go.AddComponent<AudioSource>();
        source.clip = new AudioClip(clip, length);
        return source;
    }
    /// <summary>
    /// Names run from prefix + 0 upward; Sprites("RageIcon", 4) gives RageIcon0 to RageIcon3.
    /// </summary>
    static Sprite[] Sprites(string prefix, int count) {
        var sprites = new Sprite[count];
        for (int i = 0; i < count; i++) sprites[i] = new Sprite(prefix + i);
        return sprites;
    }
    /// <summary>
    /// The caller decides isTrigger. Box defaults to a trigger, and solid colliders such as the
    /// ground and the borders pass false.
    /// </summary>
    static T Collider<T>(GameObject go, bool trigger) where T : Collider2D { var c = go.AddComponent<T>(); c.isTrigger = trigger; return c; }
    static BoxCollider2D Box(GameObject go, float w, float h, bool trigger = true) { var c = Collider<BoxCollider2D>(go, trigger); c.size = new Vector2(w, h); return c; }
    static Rigidbody2D Body(GameObject go, float gravity) { var b = go.AddComponent<Rigidbody2D>(); b.gravityScale = gravity; return b; }
    /// <summary>
    /// Builds the camera and the EventSystem; the extra types are added to the camera, as
    /// CameraShake is in the levels. BuildMenu looks up the EventSystem by name, so this must run
    /// first.
    /// </summary>
    static void Camera(params Type[] extra) {
        var cam = Obj("Main Camera", null, 0, 0);
        // This replaces the z of 0 that Obj set, placing the camera 10 units in front of the z = 0
        // plane.
        cam.transform.localPosition = new Vector3(0, 0, -10);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        Sound(cam, "ButtonClick");
        cam.AddComponent<Blur>().blurShader = new Shader("BlurEffectConeTap");
        foreach (var t in extra) cam.AddComponent(t);
        Obj("EventSystem").AddComponent<EventSystem>();
    }

    // ---- shops, shared by the menu (scene objects) and the levels (prefabs the pause menu instantiates) ----
    static Text BonusLabel(Transform canvas) { return Label("BonusKills", canvas, 500, 300); }
    /// <summary>
    /// Makes one image per weapon in WeaponNames order. It is called twice, for ShopCanvas and
    /// UnlockCanvas, which get identical layouts.
    /// </summary>
    static ShopMenu WeaponsShop(string name) {
        var canvas = Canvas(name);
        var shop = canvas.AddComponent<ShopMenu>();
        shop.shopImagesParent = UI("Weapons", canvas.transform).transform;
        foreach (var weapon in WeaponNames) Img(weapon, shop.shopImagesParent, 0, 50, 300, 200);
        shop.shopSelectButton = Button("SelectButton", canvas.transform, 0, -200);
        Label("Label", shop.shopSelectButton.transform);
        shop.BonusText = BonusLabel(canvas.transform);
        return shop;
    }
    /// <summary>
    /// Each of the three bundles gets a Picture and a BuyButton, and the button holds its Price
    /// label.
    /// </summary>
    static BundlezShop BundlesShop() {
        var canvas = Canvas("BundlezCanvas");
        var shop = canvas.AddComponent<BundlezShop>();
        shop.shopImagesParent = UI("Bundles", canvas.transform).transform;
        foreach (var bundle in new[] { "AllWeapons", "AllHeroes", "Everything" }) {
            var item = Img(bundle, shop.shopImagesParent, 0, 50, 300, 200).transform;
            Img("Picture", item);
            Label("Price", Button("BuyButton", item, 0, -150).transform);
        }
        shop.BonusText = BonusLabel(canvas.transform);
        return shop;
    }
    /// <summary>
    /// Only a buy button with a price and the bonus label; there are no item images.
    /// </summary>
    static RemoveAdz RemoveAdsShop() {
        var canvas = Canvas("RemoveAdzCanvas");
        var shop = canvas.AddComponent<RemoveAdz>();
        shop.shopSelectButton = Button("RemoveAdsButton", canvas.transform, 0, -200);
        Label("Price", shop.shopSelectButton.transform);
        shop.BonusText = BonusLabel(canvas.transform);
        return shop;
    }
    /// <summary>
    /// The levels call this with four nulls (see ShopPrefabs), so only the menu copy has its menu
    /// references set.
    /// </summary>
    static CharactersShop HeroesShop(MainMenu mainMenu, GameObject mainMenuCanvas, Transform home, Transform second) {
        var canvas = Canvas("CharacterMenu");
        Sound(canvas, "ButtonClick");
        var shop = canvas.AddComponent<CharactersShop>();
        shop.mainMenu = mainMenu; shop.mainMenuCanvas = mainMenuCanvas; shop.homeCharacters = home; shop.secondCharacters = second;
        shop.selectCharCanvas = canvas;
        shop.charactersParent = UI("Characters", canvas.transform).transform;
        shop.backgrounds = UI("Backgrounds", canvas.transform).transform;
        foreach (var hero in Heroes) {
            // Each hero item holds a Picture and Buttons/BuyButton and Buttons/BonusButton.
            // Player.ChooseHero reaches the bonus button by that path.
            var item = UI(hero, shop.charactersParent).transform;
            Img("Picture", item, 0, 50, 200, 300);
            var buttons = UI("Buttons", item, 0, -200).transform;
            Label("Label", Button("BuyButton", buttons, -100, 0).transform);
            Label("Label", Button("BonusButton", buttons, 100, 0).transform);
            // The full-screen backgrounds do not take raycasts, so they cannot block the buttons
            // drawn over them.
            Img(hero + "Background", shop.backgrounds, 0, 0, Screen.width, Screen.height).raycastTarget = false;
        }
        shop.characterNameLbl = Label("CharacterName", canvas.transform, 0, 250);
        shop.heroesCount = Heroes.Length; shop.heroesStartIndexWithPrice = 1; shop.heroesStartIndexWithBonusPrice = 1;
        // SelectButton and StartButton sit on the same spot. Player.ChooseHero taps whichever is
        // active and treats a hero as locked when neither is.
        shop.SelectButton = Button("SelectButton", canvas.transform, 0, -300);
        shop.StartButton = Button("StartButton", canvas.transform, 0, -300);
        shop.BackButton = Button("BackButton", canvas.transform, -550, 300);
        shop.UnlockButton = Button("UnlockButton", canvas.transform, 550, -300);
        shop.BonusText = BonusLabel(canvas.transform);
        shop.charactersMenuBottomTitle = Label("ChooseYourHero", canvas.transform, 0, -250, "CHOOSE YOUR HERO").gameObject;
        shop.charactersMenuShopButtons = UI("ShopButtons", canvas.transform, 0, 300);
        // The four shop buttons are all at the ShopButtons origin; Button is called with no
        // offset.
        foreach (var b in new[] { "Weapons", "Bundles", "RemoveAds", "Restore" }) Button(b, shop.charactersMenuShopButtons.transform);
        return shop;
    }
    // The five shop canvases join each other as the menu scene's inspector joins them.
    static void JoinShops(CharactersShop heroes, ShopMenu weapons, ShopMenu bundles, ShopMenu removeAds, ShopMenu unlock) {
        heroes.weaponsShopCanvas = weapons.gameObject; heroes.bundlesShopCanvas = bundles.gameObject;
        heroes.removeAdzShopCanvas = removeAds.gameObject; heroes.unlockShopCanvas = unlock.gameObject;
        foreach (var shop in new[] { weapons, bundles, removeAds, unlock }) {
            shop.heroesShopCanvas = heroes.gameObject; shop.weaponsShopCanvas = weapons.gameObject; shop.bundlezShopCanvas = bundles.gameObject;
            shop.removeAdzShopCanvas = removeAds.gameObject; shop.unlockShopCanvas = unlock.gameObject;
        }
    }

    // ---- scene 0: the menu ----
    static void BuildMenu() {
        // The camera comes first because it also creates the EventSystem, which is found by name a
        // few lines below.
        Camera();
        Obj("ServerActions").AddComponent<ServerActions>();
        Obj("ServerActionsUnlocks").AddComponent<ServerActionsUnlocks>();
        // The music clip is 60 long. It is not played here; the menu is only given the source.
        var music = Sound(Obj("BackgroundMusic"), "MenuMusic", 60f);
        var menuObject = Obj("MainMenu");
        Sound(menuObject, "ButtonTap");
        var menu = menuObject.AddComponent<MainMenu>();
        menu.buttonTapClip = new AudioClip("ButtonTap", 0.2f);
        menu.backgroundMusic = music;
        menu.EventSystemObject = GameObject.Find("EventSystem");

        // The main menu canvas starts hidden. Every menu panel below is also built hidden or under
        // a hidden parent.
        var main = Hidden(Canvas("MainMenuCanvas")).transform;
        menu.mainMenuCanvas = main.gameObject;
        string[] buttons = { "Play", "Settings", "Shop", "Zombipedia", "Info" };
        menu.mainMenuButtons = new RectTransform[buttons.Length];
        // The five buttons are spaced 200 apart from x = -400: Play at -400, Settings at -200,
        // Shop at 0, Zombipedia at 200 and Info at 400, all at y = -250.
        for (int i = 0; i < buttons.Length; i++) menu.mainMenuButtons[i] = (RectTransform)Button(buttons[i], main, -400 + 200 * i, -250).transform;
        menu.shopButton = main.Find("Shop").gameObject;
        // Story and Arena are stacked above Play at x = -400, and Player taps them after Play.
        menu.playSubButtons = new[] { Hidden(Button("Story", main, -400, -150)), Hidden(Button("Arena", main, -400, -50)) };
        menu.settingSlidersParent = Hidden(UI("SettingSliders", main, -200, -100));
        menu.MusicSlider = Img("MusicSlider", menu.settingSlidersParent.transform, 0, 40, 300, 30).gameObject.AddComponent<Slider>();
        menu.SfxSlider = Img("SfxSlider", menu.settingSlidersParent.transform, 0, -40, 300, 30).gameObject.AddComponent<Slider>();
        // A right-hand column starting at (550, 300) and stepping down by 70, which puts Heroes at
        // y = 20. Program taps it to open the hero shop.
        Buttons(main, 550, 300, 0, -70, "Scores", "Facebook", "Pollz", "StorePage", "Heroes");
        menu.homeCharacters = UI("HomeCharacters", main, -300, 50).transform;
        menu.secondCharacters = UI("SecondCharacters", main, 300, 50).transform;
        // Each hero image appears twice with the same name, once under each parent. A lookup made
        // through a parent's transform tells them apart.
        foreach (var hero in Heroes) { Img(hero, menu.homeCharacters, 0, 0, 200, 300); Img(hero, menu.secondCharacters, 0, 0, 200, 300); }

        // The hero shop is built against the menu, then hidden. MainMenu is handed the same shop
        // objects, so both scripts drive one set of buttons and labels.
        var heroes = HeroesShop(menu, main.gameObject, menu.homeCharacters, menu.secondCharacters);
        heroes.gameObject.SetActive(false);
        menu.selectCharCanvas = heroes.gameObject;
        menu.charactersParent = heroes.charactersParent;
        menu.characterNameLbl = heroes.characterNameLbl;
        menu.selectBtns = new[] { heroes.SelectButton, heroes.StartButton };
        menu.charactersMenuBottomTitle = heroes.charactersMenuBottomTitle;
        menu.charactersMenuShopButtons = heroes.charactersMenuShopButtons;

        // Player.StartStoryLevel taps NextWorld until GameObject.Find sees the wanted World
        // object. Find only returns active objects, so it tells which world is on show.
        var selector = Hidden(Canvas("WorldSelectorCanvas")).transform;
        menu.worldSelectorCanvas = selector.gameObject;
        menu.worldSelectionBtns = new[] { Button("PreviousWorld", selector, -550, 0), Button("NextWorld", selector, 550, 0) };
        menu.worldParents = new GameObject[2];
        // World w begins at level levelStartIndices[w]: World 1 at level 1, World 2 at level 11.
        menu.levelStartIndices = new[] { 1, 11 };
        for (int w = 0; w < 2; w++) {
            var world = UI("World" + (w + 1), selector).transform;
            menu.worldParents[w] = world.gameObject;
            Label("Title", world, 0, 300, "World " + (w + 1));
            Img("Background", world, 0, 0, Screen.width, Screen.height).raycastTarget = false;
            Img("Map", world, 0, 0, 1000, 500).raycastTarget = false;
            for (int i = 1; i <= 10; i++) {
                // Level icons run from x = -450 in steps of 100. Odd icons sit at y = 50 and even
                // ones at y = -50, so Level1 is at (-450, 50) and Level2 at (-350, -50).
                var level = Img("Level" + i, world, -450 + 100 * (i - 1), (i % 2) * 100 - 50, 80, 80);
                // Each icon's animator gets a folder per world and is added disabled.
                level.gameObject.AddComponent<SpritesAnimator>().folder = "levels/world" + (w + 1);
                level.gameObject.GetComponent<SpritesAnimator>().enabled = false;
                Img("Lock", level.transform, 0, 0, 40, 40);
            }
        }

        var weapons = WeaponsShop("ShopCanvas");
        var bundles = BundlesShop();
        var removeAds = RemoveAdsShop();
        // UnlockCanvas is a second weapons shop, built with the same layout as ShopCanvas.
        var unlock = WeaponsShop("UnlockCanvas");
        JoinShops(heroes, weapons, bundles, removeAds, unlock);
        // The four non-hero shops share the main menu canvas as parentObject and start hidden.
        foreach (var shop in new ShopMenu[] { weapons, bundles, removeAds, unlock }) { shop.parentObject = main.gameObject; shop.gameObject.SetActive(false); }
        menu.shopCanvas = weapons.gameObject;

        var zombipedia = Hidden(Canvas("ZombipediaCanvas")).transform;
        menu.zombipediaCanvas = zombipedia.gameObject;
        menu.zpHeroTitleLbl = Label("ZombieName", zombipedia, 0, 250);
        menu.zpHeroImgsParent = UI("Zombies", zombipedia).transform;
        menu.zombieSounds = new AudioClip[Zombies.Length];
        for (int i = 0; i < Zombies.Length; i++) { Img(Zombies[i], menu.zpHeroImgsParent, 0, 0, 300, 300); menu.zombieSounds[i] = new AudioClip(Zombies[i] + "Growl", 1f); }
        // Indexes into Zombies by hero: Donkey maps to 6 (DonkeyZombie), Elephant to 7
        // (ElephantZombie), and the other two to -1. These match SameEnemyIndex in Hero.
        menu.heroZombieIndices = new[] { 6, 7, -1, -1 };

        menu.infoCanvas = Hidden(Canvas("InfoCanvas"));
        menu.VideoPlayerPlane = Hidden(Obj("VideoPlayerPlane"));
        menu.loadingObject = Hidden(Canvas("Loading"));
        var download = Hidden(Canvas("DownloadingProgress")).transform;
        menu.DownloadingProgress = download.gameObject;
        // The progress bar and its text live under a canvas that starts hidden.
        menu.DownloadProgressImage = Img("ProgressBar", download, 0, -100, 600, 30);
        menu.downloaderText = Label("DownloadText", download, 0, 0);
    }

    // ---- scenes 1-20: the levels ----
    // Enemy prefabs by index: the kinds, then the heroes' own zombie twins.
    static readonly int[][] Mixes = {
        new[] { 0, 0, 1 }, new[] { 0, 1, 2 }, new[] { 0, 1, 2, 3 }, new[] { 0, 1, 3, 4 }, new[] { 0, 2, 3, 5 },
        new[] { 0, 1, 2, 3, 4, 6 }, new[] { 0, 1, 2, 4, 5, 7 }, new[] { 1, 2, 3, 4, 5, 6 }, new[] { 0, 1, 2, 3, 4, 5, 6, 7 }
    };

    /// <summary>
    /// Worked example for level 13, where 13 % 10 = 3: not a boss level, mix Mixes[2] = {0, 1, 2,
    /// 3}, 9 enemies and a level time of 39. For level 20, where the remainder is 0: a boss level,
    /// mix Mixes[8] with all eight kinds, 6 enemies, time 30, and Boss(2).
    /// </summary>
    static void BuildLevel(int level) {
        // Clearing the cache makes the first canvas built for this level create a fresh shared set
        // of shop prefabs instead of reusing the previous level's.
        shopPrefabs = null;
        int layerEnemy = LayerMask.NameToLayer("enemy"), layerBorder = LayerMask.NameToLayer("border");
        LayerMask.NameToLayer("bonus"); LayerMask.NameToLayer("zombiebullet");
        // Enemies pass through the left and right borders. The hero, on its default layer, is
        // still stopped by them.
        Physics2D.IgnoreLayerCollision(layerEnemy, layerBorder, true);
        Camera(typeof(CameraShake));
        // Level music starts playing at once; the menu's music is only assigned.
        Sound(Obj("BackgroundMusic"), "LevelMusic", 120f).Play();

        var world = Obj("GameWorld").AddComponent<GameWorld>();
        world.MoveSpeed = 1f;
        var tiles = Obj("Backgrounds", world.transform).transform;
        // Three background tiles are spaced 20.48 apart, at x = 0, 20.48 and 40.96, all under
        // GameWorld.
        for (int i = 0; i < 3; i++) Obj("Tile" + i, tiles, 20.48f * i).AddComponent<WorldBackground>();
        // The ground is a solid, 40-wide box at y = -4, tagged so the scripts can recognise it.
        var ground = Obj("Ground", world.transform, 0, -4);
        ground.tag = Constants.ObjectTags.GROUND_TAG;
        Box(ground, 40, 1, false);
        var borders = Obj("WorldBounders").transform;
        // Solid borders stand at x = -9.4 and 9.4. Player only targets enemies with |x| < 8.5,
        // which lies inside them.
        foreach (var x in new[] { -9.4f, 9.4f }) { var b = Obj(x < 0 ? "Left" : "Right", borders, x); b.layer = layerBorder; Box(b, 1, 20, false); }

        var directorObject = Obj("GameDirector");
        var director = directorObject.AddComponent<GameDirector>();
        director.characterManager = Obj("CharacterManager", directorObject.transform).AddComponent<CharacterManager>();
        director.enemyManager = Obj("EnemyManager", directorObject.transform).AddComponent<EnemyManager>();
        director.bonusObjectManager = Obj("BonusObjectManager", directorObject.transform).AddComponent<BonusObjectManager>();
        director.characterManager.PrefabObjects = new GameObject[Heroes.Length];
        // Each hero prefab is built whole, weapons included, in Heroes order.
        for (int i = 0; i < Heroes.Length; i++) director.characterManager.PrefabObjects[i] = Host.Prefab(Hero(i));

        var enemies = director.enemyManager;
        enemies.PrefabObjects = new GameObject[Zombies.Length];
        for (int i = 0; i < Zombies.Length; i++) enemies.PrefabObjects[i] = Host.Prefab(Enemy(i, layerEnemy));
        enemies.IsBossLevel = level % 10 == 0;
        enemies.EnemiesRandomerArray = Mixes[level % 10 == 0 ? 8 : level % 10 - 1];
        enemies.TotalEnemyCount = 6 + level % 10;
        enemies.TotalLevelTime = 30f + 3f * (level % 10);
        // Level 10 builds Boss(1) and level 20 builds Boss(2). The boss is a scene object, not a
        // prefab.
        if (enemies.IsBossLevel) Boss(level / 10, layerEnemy);

        var bonuses = director.bonusObjectManager;
        bonuses.BonusTimer = 10f;
        bonuses.PrefabObjects = new[] { Host.Prefab(WeaponBox()), Host.Prefab(PowerUp(BonusObject.BonusType.HealthBonus)),
            Host.Prefab(PowerUp(BonusObject.BonusType.MinimizeEnemiesBonus)), Host.Prefab(PowerUp(BonusObject.BonusType.MinimizeCharacterBonus)) };

        // The HUD is built first because the director takes its slider and joystick components.
        // The end canvases are built hidden, and the HUD is handed the same win and game-over
        // objects as the director.
        var hud = Hud(level);
        director.InGameHudCanvasPrefab = hud.gameObject;
        director.MovementSlider = hud.slider.GetComponent<Slider>();
        director.ShootJoystick = hud.joystick.GetComponent<Joystick>();
        director.PauseMenuCanvasPrefab = Hidden(Pause().gameObject);
        director.GameOverCanvasPrefab = Hidden(GameOverCanvas(hud).gameObject);
        director.GameWinCanvasPrefab = Hidden(WinCanvas());
        hud.GameWinObject = director.GameWinCanvasPrefab;
        hud.GameOverObject = director.GameOverCanvasPrefab;
    }

    /// <summary>
    /// SameEnemyIndex is 6 + index for heroes 0 and 1 (6 and 7), and -1 for the rest.
    /// AlternateEnemyIndex is 0 for every hero.
    /// </summary>
    static GameObject Hero(int index) {
        var hero = Obj(Heroes[index]);
        hero.tag = Constants.ObjectTags.CHARACTER_TAG;
        var c = hero.AddComponent<MainCharacter>();
        c.HeroName = Heroes[index];
        c.SameEnemyIndex = index < 2 ? 6 + index : -1;
        c.AlternateEnemyIndex = 0;
        c.Health = 100f; c.MaxMoveSpeed = 5f; c.JumpVelocity = 500f; c.hitAnimationFadeSpeed = 5f;
        Body(hero, 2f);
        // The solid box is 1.6 tall, so it reaches 0.8 below the centre. The two ground-check
        // points sit at 0.7 and 1.0 below the centre.
        Box(hero, 0.8f, 1.6f, false);
        Sound(hero, "RageRoar", 1f);
        var upper = Obj("Upper", hero.transform, 0, 0.3f);
        c.HeadSprite = Obj("Head", upper.transform, 0, 0.4f);
        c.HeadSprite.AddComponent<SpriteRenderer>();
        c.HeadsArray = Sprites(Heroes[index] + "Head", 4);
        c.BodySprite = Obj("Body", hero.transform);
        c.BodySprite.AddComponent<SpriteRenderer>();
        c.BodySprite.AddComponent<Animator>();
        c.RageObject = Hidden(Obj("Rage", hero.transform));
        c.GroundRayCastTransform_1 = Obj("GroundCheck1", hero.transform, 0, -0.7f).transform;
        c.GroundRayCastTransform_2 = Obj("GroundCheck2", hero.transform, 0, -1f).transform;
        c.WeaponsArray = new GameObject[WeaponNames.Length];
        // Every hero prefab gets its own prefab of each of the seven weapons, in WeaponNames
        // order.
        for (int w = 0; w < WeaponNames.Length; w++) c.WeaponsArray[w] = Host.Prefab(Weapon(w));
        return hero;
    }

    // Weapon order follows BonusObject.BonusType: 0 dual pistols (default), 1 shotgun, 2 rocket launcher, 3 AKM, 4 chainsaw, 5 flamethrower, 6 laser.
    static GameObject Weapon(int index) {
        // Weapon objects take the name with its spaces removed, for example "DualPistols".
        var go = Obj(WeaponNames[index].Replace(" ", ""));
        // Index 4 gets ChainSaw, index 6 gets Laser, and every other index gets the base Weapon.
        Weapon weapon = index == 4 ? go.AddComponent<ChainSaw>() : index == 6 ? go.AddComponent<Laser>() : go.AddComponent<Weapon>();
        weapon.WeaponStartPosition = new Vector2(0.2f, 0.3f);
        // FireRate is the entry at the weapon's index, for example 0.12 for the AKM (3). The
        // chainsaw and the laser get 0.
        weapon.FireRate = new[] { 0.3f, 0.6f, 0.8f, 0.12f, 0f, 0.08f, 0f }[index];
        Sound(go, WeaponNames[index] + "Shot", 0.2f);
        var arms = Obj("Arms", go.transform);
        arms.AddComponent<SpriteRenderer>();
        // The hand hangs under Arms 0.3 out, and the muzzle sits 0.8 out. The chainsaw branch
        // replaces the hand.
        weapon.HandObjectsTransforms = new[] { Obj("Hand", arms.transform, 0.3f).transform };
        weapon.BulletSpawnObjectTransform = Obj("Muzzle", arms.transform, 0.8f).transform;
        Obj("Gun", go.transform).AddComponent<SpriteRenderer>();
        if (index == 4) {
            // The blade is the ChainSaw's own child (Bullet finds the ChainSaw on its parent), so the aim turns the whole saw.
            weapon.HandObjectsTransforms = new[] { Obj("Hand", go.transform, 0.3f).transform };
            // The blade's trigger box is built disabled, with 4 damage.
            var blade = Obj("Blade", go.transform, 0.6f);
            blade.tag = Constants.ObjectTags.CHAINSAW_TAG;
            blade.AddComponent<Bullet>().Damage = 4f;
            Box(blade, 1.2f, 0.5f).enabled = false;
            blade.AddComponent<SpriteRenderer>();
            ((ChainSaw)weapon).HitClip = new AudioClip("ChainsawHit", 0.3f);
        } else if (index == 6) {
            // The beam's 10-long box is offset by 5 so it spans from the beam's origin to 10
            // ahead. That matches the line positions from 0 to 10 given to the Laser.
            var beam = Obj("Beam", arms.transform, 0.8f);
            beam.tag = Constants.ObjectTags.LASER_TAG;
            var cartridge = beam.AddComponent<LaserCartridge>();
            cartridge.Damage = 2f; cartridge.bulletAnimFps = 10f;
            cartridge.bulletImages = new Texture[] { new Texture("Laser0"), new Texture("Laser1") };
            var beamBox = Box(beam, 10f, 0.3f);
            beamBox.offset = new Vector2(5f, 0); beamBox.enabled = false;
            beam.AddComponent<MeshRenderer>().enabled = false;
            ((Laser)weapon).linePositions = new[] { Vector3.zero, new Vector3(10f, 0, 0) };
        } else {
            // Only the projectile weapons get a box on the weapon itself and a bullet prefab.
            // Indexes 4 and 6 never reach Projectile.
            Box(go, 0.6f, 0.3f);
            weapon.ShootBulletPrefab = Host.Prefab(Projectile(index));
        }
        return go;
    }

    /// <summary>
    /// Only weapons 0, 1, 2, 3 and 5 come here, so slot 4 of the speed and damage arrays is never
    /// read. The rocket (2), for example, gets speed 10 and damage 100.
    /// </summary>
    static GameObject Projectile(int weapon) {
        var go = Obj(WeaponNames[weapon].Replace(" ", "") + "Bullet");
        // The rocket and flame bullets get their own tags; the rest share the bullet tag.
        go.tag = weapon == 2 ? Constants.ObjectTags.ROCKET_TAG : weapon == 5 ? Constants.ObjectTags.FLAME_TAG : Constants.ObjectTags.BULLET_TAG;
        Bullet bullet = weapon == 0 ? go.AddComponent<PistolBullet>() : weapon == 1 ? go.AddComponent<ShotgunBullet>() : weapon == 2 ? go.AddComponent<Rocket>()
            : weapon == 3 ? go.AddComponent<AkmBullet>() : (Bullet)go.AddComponent<FlameThrowerBullet>();
        bullet.BulletSpeed = new[] { 15f, 12f, 10f, 18f, 0f, 9f }[weapon];
        bullet.Damage = new[] { 25f, 50f, 100f, 20f, 0f, 6f }[weapon];
        // Rockets fall with a gravity scale of 0.3, and flames slow with a drag of 3. The other
        // bullets fly straight without gravity.
        var body = Body(go, weapon == 2 ? 0.3f : 0f);
        if (weapon == 5) body.drag = 3f;
        Collider<CircleCollider2D>(go, true).radius = 0.15f;
        go.AddComponent<SpriteRenderer>();
        if (weapon == 2) {
            // The rocket's blast is a hidden child: a 1.5-radius trigger dealing 100 damage, next
            // to an Explosion child.
            var blast = Hidden(Obj("Blast", go.transform));
            blast.tag = Constants.ObjectTags.ROCKET_BLAST_TAG;
            blast.AddComponent<RocketBlast>().Damage = 100f;
            Collider<CircleCollider2D>(blast, true).radius = 1.5f;
            Explosion(go.transform);
        } else if (weapon != 5) {
            // Blood is the bullet's first child because it is the first child added, so
            // GetChild(0) reaches it.
            Obj("Blood", go.transform).AddComponent<ParticleSystem>();
            go.transform.GetChild(0).gameObject.AddComponent<BloodParticle>();
        }
        return go;
    }
    static void Explosion(Transform parent) {
        var boom = Obj("Explosion", parent);
        boom.AddComponent<ParticleSystem>();
        Sound(boom, "Explosion", 1f);
        boom.AddComponent<RocketExplosion>();
    }

    // Zombie bullets: tagged Bullet on layer "zombiebullet", each with its explosion as first child.
    static GameObject ZombieShot<T>(string name) where T : Bullet {
        // Zombie shots share the player's bullet tag and are kept apart from it by the
        // zombiebullet layer.
        var go = Obj(name);
        go.tag = Constants.ObjectTags.BULLET_TAG;
        go.layer = LayerMask.NameToLayer("zombiebullet");
        var shot = go.AddComponent<T>();
        bool laser = shot is ShoopLaser;
        shot.Damage = 15f;
        // Lasers move at 6 with no gravity. Other shots have speed 0 and a gravity scale of 1, and
        // the flyer's bomb is pushed with (0, -100).
        shot.BulletSpeed = laser ? 6f : 0f;
        if (shot is FLyingZombieBullet bomb) bomb.ShootForceMultiplier = new Vector2(0, -100f);
        Body(go, laser ? 0f : 1f);
        Collider<CircleCollider2D>(go, true).radius = 0.2f;
        go.AddComponent<SpriteRenderer>();
        // The Explosion is the shot's first and only child, since nothing is added under it
        // before.
        Explosion(go.transform);
        return go;
    }

    static GameObject Enemy(int index, int layer) {
        var go = Obj(Zombies[index]);
        go.tag = Constants.ObjectTags.ENEMY_TAG;
        go.layer = layer;
        // The twins (6 and 7) map to kind 0. The stats and component below are chosen by kind, so
        // a twin is a Walker with Walker stats.
        int kind = index >= 6 ? 0 : index;
        // Kinds 0 and 1 are Walker, 2 is BushMan, 3 is FlyingRage, 4 is Troll and 5 is Shoop. The
        // later cast for kind 3 and above treats Troll and Shoop as FlyingRage as well.
        Enemy enemy = kind == 2 ? go.AddComponent<BushMan>() : kind == 3 ? go.AddComponent<FlyingRage>() : kind == 4 ? go.AddComponent<Troll>()
            : kind == 5 ? go.AddComponent<Shoop>() : (Enemy)go.AddComponent<Walker>();
        enemy.Health = new[] { 50f, 50f, 75f, 40f, 60f, 80f }[kind];
        enemy.MoveSpeed = new[] { 2f, 2f, 1.2f, 2.5f, 2f, 1.5f }[kind];
        // For kind 3 and above, startPositionY is picked from the short array by kind - 3: Flyer
        // 2.5, Troll 1.5, Shoop 2.8. All other kinds start at -2.7.
        enemy.startPositionY = kind >= 3 ? new[] { 2.5f, 1.5f, 2.8f }[kind - 3] : -2.7f;
        // Only the ground kinds (0 to 2) are set to minimize.
        enemy.MinimizeNewPositionY = -3.1f; enemy.ShouldMinimize = kind < 3;
        enemy.IphoneScaleConst = 1f; enemy.IpadScaleConst = 0.8f;
        enemy.HitDamage = 10f; enemy.AlternateZombieIndex = -1;
        var box = Box(go, 0.8f, 1.6f);
        var sprite = Obj("Sprite", go.transform);
        Sound(go, Zombies[index] + "Appear", 1f);
        Sound(go, "Stomp", 0.3f);
        if (kind == 5) Sound(sprite, "ShoopShot");
        sprite.AddComponent<SpriteRenderer>();
        var animator = sprite.AddComponent<Animator>();
        // All five death triggers get the same 0.5-long clip naming DeathAnimationCallback, which
        // the ZombieAnimationCallback added below sits next to.
        foreach (var trigger in new[] { "death", "explodeDeath", "flameDeath", "laserDeath", "chainsawDeath" }) animator.AddClip(trigger, 0.5f, "DeathAnimationCallback");
        sprite.AddComponent<ZombieAnimationCallback>();
        if (kind == 1) {
            ((Walker)enemy).Jumper = true;
            // The Jumper is a Walker with its flag set, a body with a gravity scale of 0.7 and
            // mass 2, and a solid feet box on the enemy layer.
            Body(go, 0.7f).mass = 2f;
            var feet = Obj("Feet", go.transform, 0, -0.7f);
            feet.layer = layer;
            Box(feet, 0.6f, 0.2f, false);
        } else if (kind == 2) {
            var bush = (BushMan)enemy;
            bush.shootInterval = 2f; bush.FirstShootTime = 0.5f;
            // The BushMan fires the same ShoopLaser shot type as Shoop. Its own trigger box starts
            // disabled.
            bush.shootBullet = Host.Prefab(ZombieShot<ShoopLaser>("BushShot"));
            bush.bulletSpawnPos = Obj("Gun", go.transform, 0.5f, 0.2f).transform;
            box.enabled = false;
        } else if (kind >= 3) {
            var flyer = (FlyingRage)enemy;
            // Shoop fires every 1.5 with lasers; the Flyer and the Troll fire every 2.5 with
            // bombs. Each flyer gets a body without gravity and an Explosion child.
            flyer.shootInterval = kind == 5 ? 1.5f : 2.5f;
            flyer.bulletPrefab = Host.Prefab(kind == 5 ? ZombieShot<ShoopLaser>("ShoopLaser") : ZombieShot<FLyingZombieBullet>("ZombieBomb"));
            Body(go, 0f);
            Explosion(go.transform);
        }
        return go;
    }

    static void Boss(int number, int layer) {
        // The boss is placed at (5, -2). Boss 1 has 1500 health and boss 2 has 3000.
        var go = Obj("Boss" + number, null, 5f, -2f);
        go.tag = Constants.ObjectTags.ENEMY_TAG;
        go.layer = layer;
        var boss = go.AddComponent<Boss>();
        boss.BossNumber = number; boss.Health = 1500f * number; boss.MoveSpeed = 0.5f; boss.HitDamage = 20f;
        boss.ShootInterval = 2f; boss.ShootForce = new Vector2(250f, 300f);
        boss.IdleDistance = 4f; boss.CharacterDistanceToStop = 5f; boss.EvadeDistance = 2.5f; boss.EvadeSpeed = 3f;
        // Only boss 2 gets a shield, 1.2 to its left. Player.PlayFrame sees the shield on the left
        // and aims for boss x + 3, clamped to at most 7.
        boss.HasShield = number == 2;
        Body(go, 0f).isKinematic = true;
        // The boss body is kinematic, and its box starts disabled.
        Box(go, 1.6f, 2.6f).enabled = false;
        Sound(go, "BossEvade", 1f);
        var sprite = Obj("Sprite", go.transform);
        sprite.AddComponent<SpriteRenderer>();
        sprite.AddComponent<Animator>();
        var arms = Obj("Arms", go.transform);
        Obj("LeftArm", arms.transform).AddComponent<SpriteRenderer>();
        Obj("RightArm", arms.transform).AddComponent<SpriteRenderer>();
        if (boss.HasShield) {
            var shield = Obj("Shield", go.transform, -1.2f);
            shield.tag = Constants.ObjectTags.BOSS_SHIELD_TAG;
            Box(shield, 0.3f, 2.6f);
            Sound(shield, "ShieldHit", 0.3f);
            shield.AddComponent<BossShield>();
        }
        Explosion(go.transform);
        boss.BulletStartPosObject = Obj("GrenadeStart", go.transform, -0.8f, 1f);
        boss.BulletObject = Host.Prefab(ZombieShot<BossGrenade>("BossGrenade"));
        // The life bar is a parentless UI object at the top centre of the screen.
        var bar = UI("BossLifeBar", null, Screen.width / 2f, Screen.height - 80, 400, 20);
        boss.LifeBarOn = Img("LifeBarOn", bar.transform, 0, 0, 400, 20).gameObject;
    }

    static GameObject WeaponBox() {
        var go = Obj("WeaponBonus");
        go.layer = LayerMask.NameToLayer("bonus");
        go.AddComponent<SpriteRenderer>();
        var box = go.AddComponent<BonusObject>();
        // The weapon box carries nine animation frames and sits on the bonus layer, like every
        // power-up.
        box.BonusFramesArray = Sprites("WeaponBonusFrame", 9);
        Box(go, 0.8f, 0.8f);
        return go;
    }
    static GameObject PowerUp(BonusObject.BonusType type) {
        // Each power-up, its sprite and its currentBonusType are named after the bonus type.
        var go = Obj(type.ToString());
        go.layer = LayerMask.NameToLayer("bonus");
        go.AddComponent<SpriteRenderer>().sprite = new Sprite(type.ToString());
        go.AddComponent<PowerUpBonus>().currentBonusType = type;
        Box(go, 0.8f, 0.8f);
        return go;
    }

    // ---- level canvases ----
    // Every level canvas shares one set of shop and loading prefabs, built with the level.
    static GameObject[] shopPrefabs;
    /// <summary>
    /// The first call in a level builds six objects and registers each with Host.Prefab: the hero
    /// shop with no menu references, the weapons, bundles and remove-ads shops, the unlock shop,
    /// and a blurred loading canvas. Later calls only assign the cached objects, so the HUD, pause,
    /// game-over and win canvases share them.
    /// </summary>
    static void ShopPrefabs(InGameCanvas canvas) {
        if (shopPrefabs == null) {
            var loading = Canvas("Loading");
            loading.AddComponent<Blur>().blurShader = new Shader("BlurEffectConeTap");
            shopPrefabs = new[] { HeroesShop(null, null, null, null).gameObject, WeaponsShop("ShopCanvas").gameObject, BundlesShop().gameObject,
                RemoveAdsShop().gameObject, WeaponsShop("UnlockCanvas").gameObject, loading };
            foreach (var prefab in shopPrefabs) Host.Prefab(prefab);
        }
        canvas.HeroesShopCanvasPrefab = shopPrefabs[0]; canvas.ShopCanvasPrefab = shopPrefabs[1]; canvas.BundlesShopCanvasPrefab = shopPrefabs[2];
        canvas.RemoveAdzShopCanvasPrefab = shopPrefabs[3]; canvas.UnlockShopCanvasPrefab = shopPrefabs[4]; canvas.loadingObjectPrefab = shopPrefabs[5];
        canvas.characterNamesInXml = Heroes;
        // Only the six zombie kinds are listed here, without the two twins.
        canvas.zombieNamesInXml = new[] { "Walker", "Jumper", "BushMan", "Flyer", "Troll", "Shoop" };
    }

    /// <summary>
    /// Every status text sits at (0, 120). With onEnable, the clip is tied to enabling and the
    /// animator starts disabled. Otherwise the animator runs "showstatus" from the start, as the
    /// level name does.
    /// </summary>
    static Text StatusText(string name, Transform hud, bool onEnable) {
        var text = Label(name, hud, 0, 120);
        Sound(text.gameObject, name + "Sound", 0.5f);
        var animator = text.gameObject.AddComponent<Animator>();
        animator.AddClip(onEnable ? Animator.OnEnableClip : "showstatus", 1.5f, "AnimationEndCallback");
        animator.enabled = !onEnable;
        text.gameObject.AddComponent<StatusAnimatorCallback>();
        return text;
    }

    static InGameCanvas Hud(int level) {
        var go = Canvas("InGameHud");
        Sound(go, "ButtonClick");
        var hud = go.AddComponent<InGameCanvas>();
        var t = go.transform;
        hud.IpadHudScaleConst = 1.3f;
        hud.LifeBarObject = UI("LifeBar", t, -480, 320, 300, 30);
        hud.HealthProgressImage = Img("Health", hud.LifeBarObject.transform, 0, 0, 300, 30);
        hud.WeaponMeterObject = Hidden(UI("WeaponMeter", t, -480, 270, 300, 30));
        hud.WeaponBarProgressImage = Img("WeaponBar", hud.WeaponMeterObject.transform, 0, 0, 300, 30);
        hud.BonusIconImg = Img("WeaponIcon", hud.WeaponMeterObject.transform, -180, 0, 40, 40);
        hud.WeaponNameTextObject = Label("WeaponName", hud.WeaponMeterObject.transform, 0, -30);
        hud.HudBonusIconArray = Sprites("HudWeapon", 6);
        hud.WeaponNamesArray = new string[6];
        // The HUD names skip Dual Pistols, so HUD entry i is weapon i + 1, from Shotgun to Laser.
        // This matches the six HUD weapon sprites.
        Array.Copy(WeaponNames, 1, hud.WeaponNamesArray, 0, 6);
        hud.RageMeter = UI("RageMeter", t, 480, 320, 300, 30);
        hud.RageBarProgressImage = Img("RageBar", hud.RageMeter.transform, 0, 0, 300, 30);
        hud.RageIconImg = Img("RageIcon", hud.RageMeter.transform, -180, 0, 40, 40);
        hud.HudCharacterRageIconArray = Sprites("RageIcon", Heroes.Length);
        hud.rageButton = Button("RageButton", t, 300, -280);
        hud.RageButton = hud.rageButton.GetComponent<Button>();
        hud.RageButtonImgOn = new Sprite("RageOn"); hud.RageButtonImgOff = new Sprite("RageOff");
        // Both pause fields hold the same button object.
        hud.PauseButton = hud.PauseButtonObject = Button("PauseButton", t, 600, 320);
        hud.gameProgressBar = UI("GameProgress", t, 0, 330, 400, 20);
        hud.GameProgressBarImage = Img("Progress", hud.gameProgressBar.transform, 0, 0, 400, 20);
        // Player.Slide presses this slider and sets its value to 0.1 or 0.9. The EventTrigger lets
        // it receive those pointer events.
        hud.slider = Img("MoveSlider", t, -450, -280, 300, 80).gameObject;
        hud.slider.AddComponent<Slider>();
        hud.slider.AddComponent<EventTrigger>();
        Img("Thumb", hud.slider.transform, 0, 0, 60, 60).gameObject.AddComponent<MoveSliderThumb>();
        // Player.Aim presses and drags this joystick at a point 60 out from its position, in the
        // aim direction.
        hud.joystick = Img("ShootJoystick", t, 480, -240, 200, 200).gameObject;
        hud.joystick.AddComponent<Joystick>();
        // The arrow, ring and glow fades are built disabled, as Anim builds every fade.
        hud.sliderImage1Animation = Anim(hud.slider.transform, "SliderArrowLeft"); hud.sliderImage2Animation = Anim(hud.slider.transform, "SliderArrowRight");
        hud.joystickImage1Animation = Anim(hud.joystick.transform, "StickArrow"); hud.joystickImage2Animation = Anim(hud.joystick.transform, "StickRing");
        hud.rageImage1Animation = Anim(hud.rageButton.transform, "RageGlow");
        hud.KillStreakText = StatusText("KillStreakText", t, true);
        hud.RageText = StatusText("RageText", t, true);
        hud.LevelNameText = StatusText("LevelNameText", t, false);
        hud.LevelNameText.text = "Level " + level;
        hud.textAnimObjects = new[] { hud.KillStreakText.gameObject, hud.RageText.gameObject, hud.LevelNameText.gameObject };
        hud.TrueStoryMeme = UI("TrueStoryMeme", t, 0, 0, 300, 300);
        hud.TrueStoryMeme.AddComponent<Animator>().AddClip("show", 2f);
        Sound(hud.TrueStoryMeme, "TrueStory", 2f);
        hud.GameOverText = Hidden(Label("GameOverText", t, 0, 0, "GAME OVER").gameObject).GetComponent<Text>();
        hud.TutorialTextObject = Label("TutorialText", t, 0, 200).gameObject;
        // There are five tutorial lines. The label shows none until the scripts set it.
        hud.TutorialTexts = new[] { "Tap the screen to jump", "Slide to move", "Drag the stick to shoot: kill five zombies", "Tap RAGE when the bar is full", "Now you're ready!" };
        ShopPrefabs(hud);
        return hud;
    }
    /// <summary>
    /// Each fade is a 40 by 40 image that ignores raycasts, so it does not block the control it
    /// sits on.
    /// </summary>
    static AlphaAnimation Anim(Transform parent, string name) {
        var image = Img(name, parent, 0, 0, 40, 40);
        image.raycastTarget = false;
        var anim = image.gameObject.AddComponent<AlphaAnimation>();
        anim.image = image;
        anim.enabled = false;
        return anim;
    }

    static PauseMenu Pause() {
        var go = Canvas("PauseMenuCanvas");
        Sound(go, "ButtonClick");
        var pause = go.AddComponent<PauseMenu>();
        // The five pause buttons are stacked down from y = 150 in steps of 70.
        Buttons(go.transform, 0, 150, 0, -70, "Resume", "Restart", "Menu", "Shop", "RemoveAds");
        ShopPrefabs(pause);
        // This is assigned after ShopPrefabs, which fills ShopCanvasPrefab, so the two fields
        // share one weapons shop prefab.
        pause.WeaponShopCanvasPrefab = pause.ShopCanvasPrefab;
        return pause;
    }

    // The game-over and win canvases end with the iPhone 4 and iPad layouts (second to last, last) that the scripts pick by aspect.
    static readonly string[] DevicePanels = { "Iphone4Panel", "IpadPanel" };
    /// <summary>
    /// Only the top-level layout is wired to GameOver. PhonePanel is an empty hidden panel, and the
    /// two device panels are hidden copies built with null. Because GameObject.Find skips inactive
    /// objects, Program's tap on "Restart" finds the top-level button.
    /// </summary>
    static GameOver GameOverCanvas(InGameCanvas hud) {
        var go = Canvas("GameOverCanvas");
        Sound(go, "GameOverSound", 2f);
        Sound(go, "ButtonClick");
        var over = go.AddComponent<GameOver>();
        var t = go.transform;
        Hidden(UI("PhonePanel", t));
        GameOverLayout(t, over);
        foreach (var panel in DevicePanels) GameOverLayout(Hidden(UI(panel, t)).transform, null);
        over.MainMenuMusic = new AudioClip("MenuMusic", 60f);
        ShopPrefabs(over);
        return over;
    }
    /// <summary>
    /// When over is null, the layout is built without being wired to the script.
    /// </summary>
    static void GameOverLayout(Transform t, GameOver over) {
        Img("RedBc", t, 0, 0, Screen.width * 0.8f, Screen.height);
        // The speech bubble starts hidden, with its image disabled as well.
        var bubble = Hidden(Img("SpeakBubble", t, 200, 150, 400, 150).gameObject);
        bubble.GetComponent<Image>().enabled = false;
        Label("Joke", bubble.transform);
        var heroes = CharacterAnimation(t);
        var zombies = UI("ZombieAnimation", t, 300, 0).transform;
        // The six kind images start hidden.
        foreach (var zombie in new[] { "Walker", "Jumper", "BushMan", "Flyer", "Troll", "Shoop" }) Hidden(Img(zombie, zombies, 0, 0, 200, 300).gameObject);
        var killed = UI("ZombiesKilled", t, 0, -150);
        Label("Title", killed.transform, 0, 0, "Zombies killed");
        Label("Count", killed.transform, 0, -40, "0");
        // The kill-bonus label sits inside EnemiesArenaKillcount, and GameOver gets it as its
        // BonusText.
        var bonus = Label("KillBonus", UI("EnemiesArenaKillcount", t, 0, -250).transform);
        Buttons(t, -300, -300, 300, 0, "Restart", "Menu", "Share");
        if (over == null) return;
        over.charZombiesParent = heroes; over.zombiesParent = zombies; over.ZombiesKilledTextObject = killed; over.BonusText = bonus;
    }
    /// <summary>
    /// Player.MenuAfterWin looks for a direct child named "Menu" on this canvas. That is the
    /// top-level button, not the copies made in the hidden device panels.
    /// </summary>
    static GameObject WinCanvas() {
        var go = Canvas("GameWinCanvas");
        ShopPrefabs(go.AddComponent<PauseMenu>());  // its Menu button's OnClick is PauseMenu.GoToMenu, as on the pause canvas
        Label("LevelCompleted", go.transform, 0, 250, "LEVEL COMPLETED");
        CharacterAnimation(go.transform);
        Button("Menu", go.transform, 0, -300);
        foreach (var panel in DevicePanels) CharacterAnimation(Hidden(UI(panel, go.transform)).transform);
        return go;
    }
    /// <summary>
    /// Every hero gets an animated image whose folder is named after the hero. The parent is
    /// returned so GameOver can use it as charZombiesParent.
    /// </summary>
    static Transform CharacterAnimation(Transform canvas) {
        var parent = UI("CharacterAnimation", canvas, -300, 0).transform;
        foreach (var hero in Heroes) Img(hero, parent, 0, 0, 300, 400).gameObject.AddComponent<SpritesAnimator>().folder = "heroes/" + hero;
        return parent;
    }
}
