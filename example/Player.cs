// The player's hands: taps the buttons (calling what their OnClick would call), moves the slider, drags the joystick and
// touches the screen, as a person playing on the phone would. Only the scripts decide what happens.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Player {
    public static GameObject Find(string name) { return GameObject.Find(name); }
    public static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
    public static MainMenu Menu { get { return Get<MainMenu>("MainMenu"); } }
    public static InGameCanvas Hud { get { return Get<InGameCanvas>("InGameHud"); } }
    public static GameDirector Director { get { return Get<GameDirector>("GameDirector"); } }
    public static MainCharacter Hero { get { var go = GameObject.FindGameObjectWithTag(Constants.ObjectTags.CHARACTER_TAG); return go ? go.GetComponent<MainCharacter>() : null; } }

    // A tap on a button: it becomes the selected object, its OnClick callback runs, and a frame passes.
    public static void Tap(GameObject button, Action onClick) { Debug.Log("[player] taps " + button.name); Host.Click(button, onClick); Host.Step(); }
    public static void Tap(string button, Action onClick) { Tap(Find(button), onClick); }

    // ---- menu ----
    // Picks a hero with the button on show. A locked one is bought with bonus kills through its bonus button, when that is
    // shown and the game takes the kills; one still locked is left for the hero the shop offered.
    public static void ChooseHero(int hero) {
        var shop = Get<CharactersShop>("CharacterMenu");
        string offered = shop.characterNameLbl.text;
        while (shop.characterNameLbl.text != Scenes.Heroes[hero]) Tap("CharacterMenu", shop.OnNextChar);
        Func<bool> locked = () => !shop.StartButton.activeSelf && !shop.SelectButton.activeSelf;
        var bonus = shop.charactersParent.GetChild(hero).Find("Buttons/BonusButton").gameObject;
        if (locked() && bonus.activeInHierarchy) Tap(bonus, shop.BuyPresidentWithBonus);
        if (locked()) {
            Console.WriteLine("[player] " + Scenes.Heroes[hero] + " is locked (not bought, not enough bonus kills): playing " + offered);
            while (shop.characterNameLbl.text != offered) Tap("CharacterMenu", shop.OnNextChar);
        }
        Tap(shop.StartButton.activeSelf ? shop.StartButton : shop.SelectButton, shop.OnSelectStart);
    }
    public static void StartStoryLevel(int level) {
        var menu = Menu;
        Tap("Play", menu.OnPlayGame);
        Tap("Story", menu.OnStoryMode);
        while (!Find("World" + ((level - 1) / 10 + 1))) Tap("NextWorld", menu.OnNextWorld);
        Tap("Level" + ((level - 1) % 10 + 1), menu.OnLoadLevel);
    }

    // ---- level controls ----
    static GameObject slider, stick;
    public static void Jump() { Host.Touch(new Vector2(Screen.width * 0.15f, Screen.height * 0.55f)); }
    public static void Slide(float value) {
        if (!slider && Hud.slider.activeInHierarchy) Host.PointerDown(slider = Hud.slider, Hud.slider.transform.position);
        if (slider) slider.GetComponent<Slider>().value = value;
    }
    public static void StopSliding() { if (slider) Host.PointerUp(slider, slider.transform.position); slider = null; }
    public static void Aim(Vector2 direction) {
        Vector2 at = (Vector2)Hud.joystick.transform.position + direction.normalized * 60f;
        if (stick) Host.Drag(stick, at); else if (Hud.joystick.activeInHierarchy) Host.PointerDown(stick = Hud.joystick, at);
    }
    public static void StopAiming() { if (stick) Host.PointerUp(stick, stick.transform.position); stick = null; }
    public static void Rage() { if (Hud.rageButton.activeInHierarchy) Hud.CanvasButtonCallback(0); }
    public static void Pause() { Hud.CanvasButtonCallback(1); }

    public static bool Won { get { return Find("GameWinCanvas"); } }
    // A second on the win canvas, then its Menu button: its OnClick is the canvas's PauseMenu.GoToMenu. A frame later the menu is loaded.
    public static void MenuAfterWin() { Host.Run(1f); Tap(Find("GameWinCanvas").transform.Find("Menu").gameObject, Get<PauseMenu>("GameWinCanvas").GoToMenu); Host.Step(); }
    public static bool Lost { get { return Find("GameOverCanvas"); } }

    // One frame of play: shoot the nearest zombie on screen (or a bonus box), stay near the middle, jump what comes close, rage when full.
    public static void PlayFrame() {
        var hero = Hero;
        if (!hero || !Find("InGameHud")) { Host.Step(); return; }
        Vector2 me = hero.transform.position;
        Component target = null;
        float best = float.MaxValue;
        foreach (Enemy enemy in UnityEngine.Object.FindObjectsOfType(typeof(Enemy)))
            if (!enemy.Killed && Mathf.Abs(enemy.transform.position.x) < 8.5f && Vector2.Distance(enemy.transform.position, me) < best) {
                best = Vector2.Distance(enemy.transform.position, me); target = enemy;
            }
        if (target == null)
            foreach (BonusObject bonus in UnityEngine.Object.FindObjectsOfType(typeof(BonusObject)))
                if (Mathf.Abs(bonus.transform.position.x) < 8f) target = bonus;
        if (target != null) Aim((Vector2)target.transform.position - me - new Vector2(0, 0.3f)); else StopAiming();
        // A shielded boss is fought from behind its shield.
        float goal = 0f;
        var shield = target is Boss ? target.GetComponentInChildren<BossShield>() : null;
        if (shield) goal = Mathf.Clamp(target.transform.position.x + (shield.transform.position.x < target.transform.position.x ? 3f : -3f), -7f, 7f);
        if (Mathf.Abs(me.x - goal) > 1.5f) Slide(me.x > goal ? 0.1f : 0.9f); else StopSliding();
        if (Constants.InGameSettings.TUTORIAL_MODE) Tutorial(); else if (best < 1.5f) Jump();
        if (target is Enemy && Hud.RageBarProgressImage.fillAmount >= 1f) Rage();
        Host.Step();
    }
    static void Tutorial() {
        if (Constants.InGameSettings.TUTORIAL_JUMP) Jump();
        else if (Constants.InGameSettings.TUTORIAL_LEFT_JOYSTICK && Hud.slider.activeInHierarchy) Slide(0.9f);
        else if (Constants.InGameSettings.TUTORIAL_RAGE && Hud.rageButton.activeInHierarchy) Rage();
    }

    // Plays the loaded level until it is won or lost; returns true when won.
    public static bool PlayLevel(float maxSeconds = 600f) {
        for (float t = 0; t < maxSeconds && !Won && !Lost; t += 1f / 60f) PlayFrame();
        StopAiming(); StopSliding();
        return Won;
    }
}
