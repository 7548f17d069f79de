/*
 * Runs the in-game HUD: the health, rage, weapon and level-progress bars, the floating status
 * texts, a first-run tutorial, the bottom banner ad and the in-game shop canvases. The timed bars
 * are driven by InvokeRepeating on named methods and stopped with CancelInvoke. Each timed tick
 * returns early while GameDirector.GamePaused is set, so pausing freezes the bars. Tutorial
 * progress lives in static flags on Constants.InGameSettings: NextTutorial moves one step forward
 * on the right input, a delayed EnableTutorial shows the next step, and DismissTutorial saves
 * completion and reloads the scene. The gameDeirector field is only assigned in
 * ProcessCanvasInAction, so Init must run before any callback that uses it.
 */
using Heyzap;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Text = UnityEngine.UI.Text;

/// <summary>
/// Used as a MonoBehaviour on the HUD canvas. Subclasses can override Init, ProcessCanvasInAction,
/// ProcessCharacterHealth, GotNewWeapon, ButtonClickSound and Share.
/// </summary>
public class InGameCanvas : MonoBehaviour
{
    public GameObject LifeBarObject;
    public GameObject RageMeter;
    public GameObject WeaponMeterObject;
    public GameObject PauseButtonObject;
    /// <summary>
    /// EnlargeHud applies this as a uniform scale, on iPad only, to the life bar, weapon meter,
    /// rage meter and pause button.
    /// </summary>
    public float IpadHudScaleConst;

    /// <summary>
    /// GotNewWeapon indexes this array and WeaponNamesArray with weapon - 1. Weapon ids therefore
    /// start at 1, and both arrays need one entry per id.
    /// </summary>
    public Sprite[] HudBonusIconArray;
    public string[] WeaponNamesArray;

    /// <summary>
    /// Start indexes this with the selected-character pref, so it needs one entry per selectable
    /// character.
    /// </summary>
    public Sprite[] HudCharacterRageIconArray;

    public Text WeaponNameTextObject;

    public Image HealthProgressImage;
    public Image WeaponBarProgressImage;
    public Image GameProgressBarImage;
    public Image RageBarProgressImage;
    public Sprite RageButtonImgOff;
    public Sprite RageButtonImgOn;
    public Image RageIconImg;
    public Image BonusIconImg;

    public Button RageButton;

    public GameObject PauseButton;


    /// <summary>
    /// ProcessCanvasInAction is the only place that assigns this, so it stays null until Init has
    /// run.
    /// </summary>
    protected GameDirector gameDeirector;

    /// <summary>
    /// True from the moment the rage button activates rage until MinimizeRageBar drains the bar to
    /// zero.
    /// </summary>
    private bool rageIsEnabled;
    /// <summary>
    /// Set when the drained bar reaches zero and cleared on the first FillUpRageBar tick. While it
    /// is set, MinimizeRageBar does nothing.
    /// </summary>
    private bool rageIsDown;

    private bool weaponMeterIsEnabled;

    public Text KillStreakText;
    public Text RageText;
    public Text LevelNameText;

    public GameObject TrueStoryMeme;

    /// <summary>
    /// Stops the meme from being triggered more than once by this component instance.
    /// </summary>
    bool trueStoryShown;

    private Color rageBarColorOff = new Color(0.6509804f, 0.6509804f, 0.6509804f);

    /// <summary>
    /// Start captures this from the rage bar image's colour as set in the inspector.
    /// </summary>
    private Color rageBarColorOn;
    public GameObject ShopCanvasPrefab;
    public GameObject HeroesShopCanvasPrefab;
    public GameObject BundlesShopCanvasPrefab;
    public GameObject RemoveAdzShopCanvasPrefab;
    public GameObject UnlockShopCanvasPrefab;

    public GameObject loadingObjectPrefab;

    /// <summary>
    /// These are the floating status texts that NewTextActivated stacks. An entry counts as visible
    /// while its x scale is above 0.01.
    /// </summary>
    public GameObject[] textAnimObjects;

    /// <summary>
    /// This is how far each visible status text moves up when another one appears.
    /// </summary>
    public float textAlignmentVertOffset = 50;

    public GameObject TutorialTextObject;
    public string[] TutorialTexts;
    /// <summary>
    /// This is the anchored y that a status text starts at. RepositioninGameTextes raises it to 160
    /// on iPad.
    /// </summary>
    public float textAlignmentInitialPos = 120;

    /// <summary>
    /// MoveTopControlsDown stores this so that MoveTopControlsUp can undo the move by the same
    /// amount. Calling Up before any Down moves the controls by zero.
    /// </summary>
    private float bannerOffset = 0;

    public string[] characterNamesInXml;
    public string[] zombieNamesInXml;

    public GameObject rageButton;
    public GameObject slider;
    public GameObject joystick;
    public GameObject gameProgressBar;

    public AlphaAnimation sliderImage1Animation;
    public AlphaAnimation sliderImage2Animation;
    public AlphaAnimation joystickImage1Animation;
    public AlphaAnimation joystickImage2Animation;
    public AlphaAnimation rageImage1Animation;

    public Text BonusText;

    public GameObject GameWinObject;
    public GameObject GameOverObject;
    public Text GameOverText;

    /// <summary>
    /// Makes Update request the banner only on its first frame.
    /// </summary>
    private bool adShown;

    /// <summary>
    /// This is static so that the value set just before the reload in DismissTutorial is still seen
    /// by OnLevelWasLoaded in the reloaded scene.
    /// </summary>
    static bool shouldRepositionBanner;

    /// <summary>
    /// If the tutorial-done pref reads 0, which is also what an absent key returns, every tutorial
    /// flag is reset so the run starts at the jump step.
    /// </summary>
    private void Awake()
    {
        if (PlayerPrefs.GetInt(Constants.InGameSettings.TUTORIAL_DONE) == 0)
        {
            Constants.InGameSettings.TUTORIAL_MODE = true;
            Constants.InGameSettings.TUTORIAL_JUMP = true;
            Constants.InGameSettings.TUTORIAL_DELAY_MODE = false;
            Constants.InGameSettings.TUTORIAL_LEFT_JOYSTICK = false;
            Constants.InGameSettings.TUTORIAL_RIGHT_JOYSTICK = false;
            Constants.InGameSettings.TUTORIAL_RAGE = false;
            Constants.InGameSettings.TUTORIAL_ENDING = false;
            Constants.InGameSettings.TUTORIAL_ENDED = false;
            Constants.InGameSettings.TUTORIAL_FINISHED = false;
            Debug.Log("Tutorial - JUMP Mode");
        }

        // The preferred animation size is read from prefs, with the current static values as the
        // defaults when no pref is stored.
        Constants.InGameSettings.GAME_ANIM_PREFFERED_WIDTH =
            PlayerPrefs.GetInt(Constants.MenuSettings.GAME_ANIM_PREFFERED_WIDTH_PREF, Constants.InGameSettings.GAME_ANIM_PREFFERED_WIDTH);
        Constants.InGameSettings.GAME_ANIM_PREFFERED_HEIGHT =
            PlayerPrefs.GetInt(Constants.MenuSettings.GAME_ANIM_PREFFERED_HEIGHT_PREF, Constants.InGameSettings.GAME_ANIM_PREFFERED_HEIGHT);

    }

    /// <summary>
    /// Finds the character's sprite animator under a win or game-over object and loads its frames
    /// ahead of time. On iPhone 4 it looks under the second-to-last child, on iPad under the last
    /// child, and otherwise directly under the object. For example, on iPad with 5 children the
    /// index is 4.
    /// </summary>
    void PreLoadAnimations(GameObject parentObject, int currSelCharacter)
    {
        SpritesAnimator spriteAnimator = null;
        // this index shoud correspond to ipad sprites in main gameObject 
        int ipadSpritesIndex = DeviceOptions.IsIphone4() ? parentObject.transform.childCount - 2 :
            DeviceOptions.IsIpad() ? parentObject.transform.childCount - 1 : 0;

        // Inside the chosen container, CharacterAnimation holds one child per character, ordered
        // by the selected-character index.
        if (ipadSpritesIndex != 0)
            spriteAnimator = parentObject.transform.GetChild(ipadSpritesIndex).FindChild("CharacterAnimation").gameObject.transform.GetChild(currSelCharacter).GetComponent<SpritesAnimator>();
        else
            spriteAnimator = parentObject.transform.FindChild("CharacterAnimation").gameObject.transform.GetChild(currSelCharacter).GetComponent<SpritesAnimator>();
        
        spriteAnimator.LoadImages();
    }

    /// <summary>
    /// The iPad resizing runs before anything else reads positions. Start then sets the rage icon,
    /// preloads the result-screen animations, configures the tutorial HUD and, in normal levels
    /// only, starts the level-progress timer.
    /// </summary>
    void Start()
    {
        if (DeviceOptions.IsIpad())
        {
            EnlargeHud();
            RepositioninGameTextes();
        }

        // Defaults to character 0 when none has been chosen. The same index selects the rage icon
        // and the animation child.
        var currSelCharacter = PlayerPrefs.GetInt(Constants.MenuSettings.SELECTED_CHARACTER_PREF, 0);
        RageIconImg.sprite = HudCharacterRageIconArray[currSelCharacter];

        if (GameWinObject != null)
            PreLoadAnimations(GameWinObject, currSelCharacter);

        if (GameOverObject != null)
            PreLoadAnimations(GameOverObject, currSelCharacter);

        // enable showstatus image
        LevelNameText.GetComponent<Animator>().SetTrigger("showstatus");

        // Hides every control so that EnableTutorial can reveal one control per step, starting
        // with the jump text at index 0.
        if (Constants.InGameSettings.TUTORIAL_MODE)
        {
            slider.SetActive(false);
            joystick.SetActive(false);
            rageButton.SetActive(false);
            gameProgressBar.gameObject.SetActive(false);
            LevelNameText.gameObject.SetActive(false);
            TutorialTextObject.GetComponent<Text>().text = TutorialTexts[0];
            TutorialTextObject.SetActive(true);
            Debug.Log("Tutorial - Update text");
        }
        else
            TutorialTextObject.SetActive(false);

        rageBarColorOn = RageBarProgressImage.color;

        // In arena or boss levels, the progress bar's parent is hidden and no timer starts.
        if (!Constants.InGameSettings.IsArenaModeEnabled && !Constants.InGameSettings.IsBossLevel)
        {
            GameProgressBarImage.fillAmount = 0f;
            // GameProgressBarProgress then ticks every GAME_PROGRESS_BAR_UPDATE_INTERVAL seconds
            // after an initial delay of the same length.
            InvokeRepeating("GameProgressBarProgress", Constants.InGameSettings.GAME_PROGRESS_BAR_UPDATE_INTERVAL,
                        Constants.InGameSettings.GAME_PROGRESS_BAR_UPDATE_INTERVAL);
        }
        else
            GameProgressBarImage.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// NextTutorial schedules this with a delay. The flags are tested in order, and the first one
    /// that is set chooses the step: text 1 with the slider, text 2 with the joystick, text 3 with
    /// the rage button, or text 4 followed by DismissTutorial 3 s later.
    /// </summary>
    private void EnableTutorial()
    {
        Debug.Log("Resume tutorial");
        if (Constants.InGameSettings.TUTORIAL_LEFT_JOYSTICK)
        {
            TutorialTextObject.GetComponent<Text>().text = TutorialTexts[1];
            TutorialTextObject.SetActive(true);
            sliderImage1Animation.enabled = true;
            sliderImage2Animation.enabled = true;

            slider.SetActive(true);
        }
        else if (Constants.InGameSettings.TUTORIAL_RIGHT_JOYSTICK)
        {
            TutorialTextObject.GetComponent<Text>().text = TutorialTexts[2];
            TutorialTextObject.SetActive(true);
            joystickImage1Animation.enabled = true;
            joystickImage2Animation.enabled = true;
            joystick.SetActive(true);
        }
        else if (Constants.InGameSettings.TUTORIAL_RAGE)
        {
            TutorialTextObject.GetComponent<Text>().text = TutorialTexts[3];
            TutorialTextObject.SetActive(true);
            rageImage1Animation.enabled = true;
            rageButton.SetActive(true);
        }
        else if (Constants.InGameSettings.TUTORIAL_ENDED)
        {
            Constants.InGameSettings.TUTORIAL_FINISHED = true;
            TutorialTextObject.SetActive(true);
            TutorialTextObject.GetComponent<Text>().text = TutorialTexts[4];
            Invoke("DismissTutorial", 3f);
        }

        // Clears the delay flag so that NextTutorial accepts input again.
        Constants.InGameSettings.TUTORIAL_DELAY_MODE = false;
    }

    /// <summary>
    /// Receives the player's current input and advances the tutorial by at most one step per call.
    /// The order of the branches matters, because only the first branch whose flag is set is
    /// checked. The chain runs jump, then left slider, then right joystick after 5 kills, then
    /// rage, then ending. Nothing happens while TUTORIAL_DELAY_MODE is set.
    /// </summary>
    public void NextTutorial(Vector2 moveVector, bool shouldJump, bool shootState, bool isOnRage = false)
    {
        if (Constants.InGameSettings.TUTORIAL_DELAY_MODE)
            return;

        if (Constants.InGameSettings.TUTORIAL_MODE)
        {
            #region tutorial_slider

            if (Constants.InGameSettings.TUTORIAL_LEFT_JOYSTICK)
            {
                // Only rightward movement on the slider completes this step.
                if (moveVector.x > 0)
                {
                    Constants.InGameSettings.TUTORIAL_LEFT_JOYSTICK = false;
                    Constants.InGameSettings.TUTORIAL_RIGHT_JOYSTICK = true;
                    TutorialTextObject.SetActive(false);
                    sliderImage1Animation.enabled = false;
                    sliderImage2Animation.enabled = false;
                    // A very large enemy total and a 2 s spawn interval give the player targets
                    // for the shooting step.
                    gameDeirector.enemyManager.TotalEnemyCount = 10000;
                    gameDeirector.enemyManager.enemiesCreateTimerLimit = 2f;
                    // Blocks further input until EnableTutorial clears the flag 3 s later.
                    Constants.InGameSettings.TUTORIAL_DELAY_MODE = true;
                    Invoke("EnableTutorial", 3f);
                    Debug.Log("Tutorial - RIGHT JOUSTICK MODE");
                }
            }
            #endregion

            #region tutorial_jump
            else if (Constants.InGameSettings.TUTORIAL_JUMP)
            {
                if (shouldJump)
                {
                    Constants.InGameSettings.TUTORIAL_LEFT_JOYSTICK = true;
                    Constants.InGameSettings.TUTORIAL_JUMP = false;
                    TutorialTextObject.SetActive(false);
                    Constants.InGameSettings.TUTORIAL_DELAY_MODE = true;
                    Invoke("EnableTutorial", 3f);
                    Debug.Log("Tutorial - LEFT SLIDER MODE");
                }
            }
            #endregion

            #region tutorial_right_slider
            else if (Constants.InGameSettings.TUTORIAL_RIGHT_JOYSTICK)
            {
                // Shooting only stops the hint animations. Kills are what complete the step.
                if (shootState)
                {
                    Debug.Log("ShootState");
                    joystickImage1Animation.enabled = false;
                    joystickImage2Animation.enabled = false;
                }

                // The step completes once the level kill counter reaches 5.
                if (GlobalStats.LevelKillsCounter >= 5)
                {
                    Constants.InGameSettings.TUTORIAL_RIGHT_JOYSTICK = false;
                    Constants.InGameSettings.TUTORIAL_RAGE = true;
                    TutorialTextObject.SetActive(false);
                    joystickImage1Animation.enabled = false;
                    joystickImage2Animation.enabled = false;
                    gameDeirector.enemyManager.TotalEnemyCount = 10000;
                    // Spawning speeds up to one enemy every 0.9 s, so the rage bar has enemies to
                    // use.
                    gameDeirector.enemyManager.enemiesCreateTimerLimit = 0.9f;
                    Invoke("EnableTutorial", 1.5f);
                    Debug.Log("Tutorial - RAGE MODE");
                }
            }
            #endregion

            #region tutorial_rage
            else if (Constants.InGameSettings.TUTORIAL_RAGE)
            {
                if (isOnRage)
                {
                    Constants.InGameSettings.TUTORIAL_RAGE = false;
                    Constants.InGameSettings.TUTORIAL_ENDING = true;
                    TutorialTextObject.SetActive(false);
                    rageImage1Animation.enabled = false;
                    Debug.Log("Tutorial - Ending");
                }
            }
            #endregion

            #region tutorial_ending
            else if (Constants.InGameSettings.TUTORIAL_ENDING && IsInvoking("FillUpRageBar") && !IsInvoking("EnableTutorial"))
            {
                Debug.Log("Tutorial - Ended");
                Constants.InGameSettings.TUTORIAL_ENDED = true;
                Invoke("EnableTutorial", 5f);
            }
            #endregion

        }
    }

    /// <summary>
    /// Marks the tutorial done in prefs so that Awake will not restart it. It then zeroes the kill
    /// counters so tutorial kills do not carry over, flags the banner for repositioning and reloads
    /// the current scene.
    /// </summary>
    private void DismissTutorial()
    {
        Constants.InGameSettings.TUTORIAL_MODE = false;
        TutorialTextObject.SetActive(false);
        PlayerPrefs.SetInt(Constants.InGameSettings.TUTORIAL_DONE, 1);

        GlobalStats.LevelKillsCounter = 0;
        GlobalStats.KillstreakCounter = 0;
        GlobalStats.BonusKillCounter = 0;
        shouldRepositionBanner = true;
        Application.LoadLevel(Application.loadedLevel);
    }

    /// <summary>
    /// Acts only when scene index 1 loads after DismissTutorial has set the flag. It hides the
    /// banner and shows it again at the bottom unless the AdsRemoved pref is nonzero. Clearing the
    /// flag makes later loads skip this step.
    /// </summary>
    void OnLevelWasLoaded(int index)
    {
        if (index == 1 && shouldRepositionBanner)
        {
            HZBannerAd.Hide();
            HZBannerShowOptions options = new HZBannerShowOptions();
            options.Position = "bottom";
            if (PlayerPrefs.GetInt("AdsRemoved", 0) == 0)
                HZBannerAd.ShowWithOptions(options);
            shouldRepositionBanner = false;
            print("reposition banner");
        }
    }


    // textes on ipad are slightly different from iphone, so needs more resizing
    private void RepositioninGameTextes()
    {
        textAlignmentInitialPos = 160f;
        float offset = 40f;

        LevelNameText.transform.position = new Vector3(LevelNameText.transform.position.x,
            LevelNameText.transform.position.y + offset, LevelNameText.transform.position.z);
        KillStreakText.transform.position = new Vector3(KillStreakText.transform.position.x,
            KillStreakText.transform.position.y + offset, KillStreakText.transform.position.z);
        RageText.transform.position = new Vector3(RageText.transform.position.x,
            RageText.transform.position.y + offset, RageText.transform.position.z);
    }

    /// <summary>
    /// Scales the four top controls, then shifts the life bar right by 13 and the weapon meter
    /// right and down by 13. The shifts are in world-position units.
    /// </summary>
    private void EnlargeHud()
    {
        float offset = 13;

        LifeBarObject.transform.localScale = new Vector3(IpadHudScaleConst, IpadHudScaleConst, IpadHudScaleConst);
        WeaponMeterObject.transform.localScale =
            new Vector3(IpadHudScaleConst, IpadHudScaleConst, IpadHudScaleConst);
        RageMeter.transform.localScale = new Vector3(IpadHudScaleConst, IpadHudScaleConst, IpadHudScaleConst);
        PauseButtonObject.transform.localScale =
            new Vector3(IpadHudScaleConst, IpadHudScaleConst, IpadHudScaleConst);

        // recalc Hud positions
        LifeBarObject.GetComponent<RectTransform>().position = new Vector3(LifeBarObject.GetComponent<RectTransform>().position.x + offset, LifeBarObject.GetComponent<RectTransform>().position.y, LifeBarObject.GetComponent<RectTransform>().position.z);

        WeaponMeterObject.GetComponent<RectTransform>().position = new Vector3(WeaponMeterObject.GetComponent<RectTransform>().position.x + offset, WeaponMeterObject.GetComponent<RectTransform>().position.y - offset, WeaponMeterObject.GetComponent<RectTransform>().position.z);
    }

    /// <summary>
    /// Plays this object's AudioSource clip on a temporary object at the SFX volume pref (default
    /// 0.5), so rapid clicks can overlap. Each temporary object is destroyed after the clip's
    /// length. This component's object must have an AudioSource with a clip.
    /// </summary>
    public virtual void ButtonClickSound()
    {
        var objSound = new GameObject("ClickAudio");
        objSound.AddComponent<AudioSource>();
        objSound.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f);
        objSound.GetComponent<AudioSource>().clip = GetComponent<AudioSource>().clip;
        objSound.GetComponent<AudioSource>().Play();
        Destroy(objSound, objSound.GetComponent<AudioSource>().clip.length);
    }

    // Update is called once per frame
    void Update()
    {
        // The flag is set before the AdsRemoved check, so the check happens once even when ads are
        // removed.
        if (!adShown)
        {
            adShown = true;
            if (PlayerPrefs.GetInt("AdsRemoved", 0) == 0)
            {
                HZBannerShowOptions options = new HZBannerShowOptions();
                options.Position = "bottom";
                HZBannerAd.ShowWithOptions(options);
                Debug.Log("Show Ad");
            }
        }
    }

    /// <summary>
    /// Runs repeatedly while rage is active and removes RAGE_BAR_MINIMIZE_STEP from the fill on
    /// each tick. At zero or below it cancels itself, turns rage and camera shake off, and starts
    /// FillUpRageBar after RAGE_BAR_MAXIMIZE_DELAY. The step value is both the tick interval in
    /// seconds and the fill change per tick. For example, a step of 0.01 would drain a full bar in
    /// 100 ticks, or one second.
    /// </summary>
    private void MinimizeRageBar()
    {
        if (!rageIsDown && !gameDeirector.GamePaused)
        {
            RageBarProgressImage.fillAmount -= Constants.InGameSettings.RAGE_BAR_MINIMIZE_STEP;

            if (RageBarProgressImage.fillAmount <= 0f)
            {
                if (IsInvoking("MinimizeRageBar"))
                    CancelInvoke("MinimizeRageBar");

                rageIsEnabled = false;
                gameDeirector.OnActivateRage(rageIsEnabled);
                Camera.main.GetComponent<CameraShake>().EnableRageCameraShake(false);
                rageIsDown = true;
                InvokeRepeating("FillUpRageBar", Constants.InGameSettings.RAGE_BAR_MAXIMIZE_DELAY, Constants.InGameSettings.RAGE_BAR_MINIMIZE_STEP);
            }
        }
    }


    /// <summary>
    /// Refills the bar by one step per tick and switches the button back to its "on" sprite. The
    /// button stays disabled while rage is active. At full, the fill is clamped to exactly 1 and
    /// the repeating call is cancelled.
    /// </summary>
    private void FillUpRageBar()
    {
        if (gameDeirector.GamePaused)
            return;

        RageButton.GetComponent<Image>().sprite = RageButtonImgOn;
        RageButton.enabled = !rageIsEnabled;
        rageIsDown = false;

        RageBarProgressImage.fillAmount += Constants.InGameSettings.RAGE_BAR_MINIMIZE_STEP;

        if (RageBarProgressImage.fillAmount >= 1f)
        {
            if (IsInvoking("FillUpRageBar"))
                CancelInvoke("FillUpRageBar");

            RageBarProgressImage.fillAmount = 1f;
            rageIsDown = false;
        }
    }

    /// <summary>
    /// Adds 0.00011 per tick, so a full bar takes 1 / 0.00011 ≈ 9091 ticks. Once full, the timer is
    /// cancelled and the bar's parent is hidden.
    /// </summary>
    private void GameProgressBarProgress()
    {
        if (gameDeirector.GamePaused)
            return;

        GameProgressBarImage.fillAmount += 0.00011f;

        if (GameProgressBarImage.fillAmount >= 1f)
        {
            if (IsInvoking("GameProgressBarProgress"))
                CancelInvoke("GameProgressBarProgress");

            GameProgressBarImage.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Drains the bonus-weapon meter by one step per tick. The bonus ends at 0.3 rather than at
    /// zero: the character gets the default weapon back and the meter is hidden. For example, a
    /// step of 0.1 ends it after about seven ticks.
    /// </summary>
    private void WeaponMeterProgress()
    {
        if (gameDeirector.GamePaused)
            return;

        WeaponBarProgressImage.fillAmount -= Constants.InGameSettings.WEAPON_BAR_MINIMIZE_STEP;

        if (WeaponBarProgressImage.fillAmount <= 0.3f)
        {
            if (IsInvoking("WeaponMeterProgress"))
                CancelInvoke("WeaponMeterProgress");

            gameDeirector.SetDefaultWeaponToCharacter();
            WeaponBarProgressImage.transform.parent.gameObject.SetActive(false);
        }
    }

    protected void ShowLoading()
    {
        // The loading prefab must carry a Blur component, because its shader is copied onto a new
        // Blur added to the main camera. Each call adds another Blur to the camera.
        var loadingObject = Instantiate(loadingObjectPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        loadingObject.SetActive(true);

        Camera.main.gameObject.AddComponent<Blur>();
        Camera.main.gameObject.GetComponent<Blur>().blurShader = loadingObject.GetComponent<Blur>().blurShader;
        Camera.main.gameObject.GetComponent<Blur>().enabled = true;
    }

    /// <summary>
    /// Puts the text back at the start height and keeps its x.
    /// </summary>
    public void TextAnimationFinished(GameObject child)
    {
        var pos = child.GetComponent<RectTransform>().anchoredPosition;

        child.GetComponent<RectTransform>().anchoredPosition = new Vector2(pos.x, textAlignmentInitialPos);
    }

    /// <summary>
    /// Pushes every other visible status text up by textAlignmentVertOffset. The new text is
    /// snapped to the start height only if none of the moved texts is still at or below that
    /// height. For example, with a start of 120 and an offset of 50, a visible text at 120 moves to
    /// 170, so the new text is reset to 120. A text at 50 would move to 100, which is still low, so
    /// the new text is left where it is.
    /// </summary>
    void NewTextActivated(Transform current)
    {
        var counter = 0;
        bool found = false;
        for (int i = 0; i < textAnimObjects.Length; i++)
        {
            if (textAnimObjects[i].GetComponent<RectTransform>().localScale.x > 0.01f &&
                current != textAnimObjects[i].transform)
            {
                var pos = textAnimObjects[i].GetComponent<RectTransform>().anchoredPosition;
                pos += new Vector2(0, textAlignmentVertOffset);
                textAnimObjects[i].GetComponent<RectTransform>().anchoredPosition = pos;

                if (pos.y <= textAlignmentInitialPos && !found)
                {
                    found = true;
                }
                counter++;
            }
        }

        if (!found || counter == 0)
        {
            TextAnimationFinished(current.gameObject);
        }
    }

    /// <summary>
    /// Receives the offset as a string and parses it with float.Parse. That call uses the current
    /// culture and throws on non-numeric text. The four top controls then move down by that many
    /// anchored units, with the coefficient fixed at 1.
    /// </summary>
    private void MoveTopControlsDown(string offset)
    {
        bannerOffset = float.Parse(offset);
        var sizeCoeff = 1f;
        print("move controls down: " + sizeCoeff);
        LifeBarObject.GetComponent<RectTransform>().anchoredPosition -= new Vector2(0, bannerOffset * sizeCoeff);
        WeaponMeterObject.GetComponent<RectTransform>().anchoredPosition -= new Vector2(0, bannerOffset * sizeCoeff);
        PauseButtonObject.GetComponent<RectTransform>().anchoredPosition -= new Vector2(0, bannerOffset * sizeCoeff);
        gameProgressBar.GetComponent<RectTransform>().anchoredPosition -= new Vector2(0, bannerOffset * sizeCoeff);
    }

    /// <summary>
    /// Moves the same four controls up by the stored bannerOffset, reversing MoveTopControlsDown.
    /// </summary>
    private void MoveTopControlsUp()
    {
        var sizeCoeff = 1f;
        print("move controls up: " + sizeCoeff);
        LifeBarObject.GetComponent<RectTransform>().anchoredPosition += new Vector2(0, bannerOffset * sizeCoeff);
        WeaponMeterObject.GetComponent<RectTransform>().anchoredPosition += new Vector2(0, bannerOffset * sizeCoeff);
        PauseButtonObject.GetComponent<RectTransform>().anchoredPosition += new Vector2(0, bannerOffset * sizeCoeff);
        gameProgressBar.GetComponent<RectTransform>().anchoredPosition += new Vector2(0, bannerOffset * sizeCoeff);
    }

    public virtual void Init()
    {
        ProcessCanvasInAction();
    }

    protected virtual void ProcessCanvasInAction()
    {
        // Requires a scene object named GameDirector that has a GameDirector component. Without
        // it, this line throws.
        gameDeirector = GameObject.Find("GameDirector").GetComponent<GameDirector>();
    }

    /// <summary>
    /// Skips the update when no image is assigned. The health value is used directly as the image's
    /// 0–1 fill amount.
    /// </summary>
    public virtual void ProcessCharacterHealth(float health)
    {
        if (HealthProgressImage)
            HealthProgressImage.fillAmount = health;
    }

    /// <summary>
    /// Shows the meter and restarts the drain from full. Any running drain is cancelled first, so a
    /// second pickup resets the timer instead of running two drains at once.
    /// </summary>
    public virtual void GotNewWeapon(int weapon)
    {
        WeaponBarProgressImage.transform.parent.gameObject.SetActive(true);
        if (IsInvoking("WeaponMeterProgress"))
            CancelInvoke("WeaponMeterProgress");

        WeaponBarProgressImage.fillAmount = 1f;
        InvokeRepeating("WeaponMeterProgress", Constants.InGameSettings.WEAPON_BAR_MINIMIZE_STEP,
            Constants.InGameSettings.WEAPON_BAR_MINIMIZE_STEP);

        // Weapon 0 would index -1 and throw, so ids passed here must start at 1.
        BonusIconImg.sprite = HudBonusIconArray[weapon - 1];
        WeaponNameTextObject.text = WeaponNamesArray[weapon - 1];
    }

    /// <summary>
    /// Builds the five shop canvases and links each one to the other four, the same way GoToShop
    /// does. The only difference is that the remove-ads canvas is the one shown first.
    /// </summary>
    public void GoToRemoveAdz()
    {
        var shopCanvasPrefab = Instantiate(ShopCanvasPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        var heroesShopCanvasPrefab = Instantiate(HeroesShopCanvasPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        var bundlesShopCanvasPrefab = Instantiate(BundlesShopCanvasPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        var removeAdzCanvasPrefab = Instantiate(RemoveAdzShopCanvasPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        var unlockShopCanvasPrefab = Instantiate(UnlockShopCanvasPrefab, Vector3.zero, Quaternion.identity) as GameObject;

        // The menus reach one another through the assigned fields, and these names are set on the
        // instances here.
        removeAdzCanvasPrefab.name = "RemoveAdzCanvas";
        heroesShopCanvasPrefab.name = "CharacterMenu";
        bundlesShopCanvasPrefab.name = "BundlezCanvas";
        unlockShopCanvasPrefab.name = "UnlockCanvas";

        var charactersShop = heroesShopCanvasPrefab.GetComponent<CharactersShop>();
        charactersShop.weaponsShopCanvas = shopCanvasPrefab;
        charactersShop.bundlesShopCanvas = bundlesShopCanvasPrefab;
        charactersShop.removeAdzShopCanvas = removeAdzCanvasPrefab;
        charactersShop.unlockShopCanvas = unlockShopCanvasPrefab;
        // Every menu gets shouldDestroy = true and this HUD object as its parentObject.
        charactersShop.shouldDestroy = true;
        charactersShop.parentObject = gameObject;

        var shopMenu = shopCanvasPrefab.GetComponent<ShopMenu>();
        shopCanvasPrefab.name = Constants.MenuSettings.SHOP_CANVAS_NAME;
        shopMenu.parentObject = gameObject;
        shopMenu.shouldDestroy = true;
        shopMenu.heroesShopCanvas = heroesShopCanvasPrefab;
        shopMenu.bundlezShopCanvas = bundlesShopCanvasPrefab;
        shopMenu.removeAdzShopCanvas = removeAdzCanvasPrefab;
        shopMenu.unlockShopCanvas = unlockShopCanvasPrefab;

        var bundlesShopMenu = bundlesShopCanvasPrefab.GetComponent<ShopMenu>();
        bundlesShopMenu.parentObject = gameObject;
        bundlesShopMenu.shouldDestroy = true;
        bundlesShopMenu.heroesShopCanvas = heroesShopCanvasPrefab;
        bundlesShopMenu.weaponsShopCanvas = shopCanvasPrefab;
        bundlesShopMenu.removeAdzShopCanvas = removeAdzCanvasPrefab;
        bundlesShopMenu.unlockShopCanvas = unlockShopCanvasPrefab;


        var removeAdzMenu = removeAdzCanvasPrefab.GetComponent<ShopMenu>();
        removeAdzMenu.parentObject = gameObject;
        removeAdzMenu.shouldDestroy = true;
        removeAdzMenu.heroesShopCanvas = heroesShopCanvasPrefab;
        removeAdzMenu.weaponsShopCanvas = shopCanvasPrefab;
        removeAdzMenu.bundlezShopCanvas = bundlesShopCanvasPrefab;
        removeAdzMenu.unlockShopCanvas = unlockShopCanvasPrefab;

        var unlockMenu = unlockShopCanvasPrefab.GetComponent<ShopMenu>();
        unlockMenu.parentObject = gameObject;
        unlockMenu.shouldDestroy = true;
        unlockMenu.heroesShopCanvas = heroesShopCanvasPrefab;
        unlockMenu.weaponsShopCanvas = shopCanvasPrefab;
        unlockMenu.bundlezShopCanvas = bundlesShopCanvasPrefab;
        unlockMenu.removeAdzShopCanvas = removeAdzCanvasPrefab;

        removeAdzCanvasPrefab.gameObject.SetActive(true);
        heroesShopCanvasPrefab.gameObject.SetActive(false);

        // Clears the shop-change flags as the shop opens, so they only report changes made during
        // this visit.
        Constants.InGameSettings.WeaponChangedInShop = false;
        Constants.InGameSettings.HeroChangedInShop = false;


        NativePlugin.AppboyLogEvent("ShopOpened", string.Empty);
    }

    /// <summary>
    /// Builds and links the same five canvases as GoToRemoveAdz, but shows the weapons shop first.
    /// </summary>
    public void GoToShop()
    {
        var shopCanvasPrefab = Instantiate(ShopCanvasPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        var heroesShopCanvasPrefab = Instantiate(HeroesShopCanvasPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        var bundlesShopCanvasPrefab = Instantiate(BundlesShopCanvasPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        var removeAdzCanvasPrefab = Instantiate(RemoveAdzShopCanvasPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        var unlockShopCanvasPrefab = Instantiate(UnlockShopCanvasPrefab, Vector3.zero, Quaternion.identity) as GameObject;

        removeAdzCanvasPrefab.name = "RemoveAdzCanvas";
        heroesShopCanvasPrefab.name = "CharacterMenu";
        bundlesShopCanvasPrefab.name = "BundlezCanvas";
        unlockShopCanvasPrefab.name = "UnlockCanvas";

        var charactersShop = heroesShopCanvasPrefab.GetComponent<CharactersShop>();
        charactersShop.weaponsShopCanvas = shopCanvasPrefab;
        charactersShop.bundlesShopCanvas = bundlesShopCanvasPrefab;
        charactersShop.removeAdzShopCanvas = removeAdzCanvasPrefab;
        charactersShop.unlockShopCanvas = unlockShopCanvasPrefab;
        charactersShop.shouldDestroy = true;
        charactersShop.parentObject = gameObject;

        var shopMenu = shopCanvasPrefab.GetComponent<ShopMenu>();
        shopCanvasPrefab.name = Constants.MenuSettings.SHOP_CANVAS_NAME;
        shopMenu.parentObject = gameObject;
        shopMenu.shouldDestroy = true;
        shopMenu.heroesShopCanvas = heroesShopCanvasPrefab;
        shopMenu.bundlezShopCanvas = bundlesShopCanvasPrefab;
        shopMenu.removeAdzShopCanvas = removeAdzCanvasPrefab;
        shopMenu.unlockShopCanvas = unlockShopCanvasPrefab;

        var bundlesShopMenu = bundlesShopCanvasPrefab.GetComponent<ShopMenu>();
        bundlesShopMenu.parentObject = gameObject;
        bundlesShopMenu.shouldDestroy = true;
        bundlesShopMenu.heroesShopCanvas = heroesShopCanvasPrefab;
        bundlesShopMenu.weaponsShopCanvas = shopCanvasPrefab;
        bundlesShopMenu.removeAdzShopCanvas = removeAdzCanvasPrefab;
        bundlesShopMenu.unlockShopCanvas = unlockShopCanvasPrefab;


        var removeAdzMenu = removeAdzCanvasPrefab.GetComponent<ShopMenu>();
        removeAdzMenu.parentObject = gameObject;
        removeAdzMenu.shouldDestroy = true;
        removeAdzMenu.heroesShopCanvas = heroesShopCanvasPrefab;
        removeAdzMenu.weaponsShopCanvas = shopCanvasPrefab;
        removeAdzMenu.bundlezShopCanvas = bundlesShopCanvasPrefab;
        removeAdzMenu.unlockShopCanvas = unlockShopCanvasPrefab;

        var unlockMenu = unlockShopCanvasPrefab.GetComponent<ShopMenu>();
        unlockMenu.parentObject = gameObject;
        unlockMenu.shouldDestroy = true;
        unlockMenu.heroesShopCanvas = heroesShopCanvasPrefab;
        unlockMenu.weaponsShopCanvas = shopCanvasPrefab;
        unlockMenu.bundlezShopCanvas = bundlesShopCanvasPrefab;
        unlockMenu.removeAdzShopCanvas = removeAdzCanvasPrefab;

        shopCanvasPrefab.gameObject.SetActive(true);
        heroesShopCanvasPrefab.gameObject.SetActive(false);

        Constants.InGameSettings.WeaponChangedInShop = false;
        Constants.InGameSettings.HeroChangedInShop = false;


        NativePlugin.AppboyLogEvent("ShopOpened", string.Empty);
    }


    /// <summary>
    /// Button 0 activates rage, but only if rage is off and the bar is above 10% full. Activation
    /// starts the drain and stops any refill in progress. Button 1 pauses the game and plays the
    /// click, and does nothing once the game is over.
    /// </summary>
    public void CanvasButtonCallback(int buttonIdNumber)
    {
        if (buttonIdNumber == 0 && !rageIsEnabled &&
            RageBarProgressImage.fillAmount > 0.1f)
        {
            rageIsEnabled = true;
            gameDeirector.OnActivateRage(rageIsEnabled);
            Camera.main.GetComponent<CameraShake>().EnableRageCameraShake(true);
            RageButton.GetComponent<Image>().sprite = RageButtonImgOff;
            RageButton.enabled = rageIsEnabled;
            // Draining starts after one step and repeats every step, matching the timing
            // MinimizeRageBar expects.
            InvokeRepeating("MinimizeRageBar", Constants.InGameSettings.RAGE_BAR_MINIMIZE_STEP,
                Constants.InGameSettings.RAGE_BAR_MINIMIZE_STEP);
            if (IsInvoking("FillUpRageBar"))
                CancelInvoke("FillUpRageBar");
        
            ShowRageStatus();
        }

        if (buttonIdNumber == 1)
        {
            if (gameDeirector.gameOver)
                return;

            gameDeirector.PauseGame(true);
            ButtonClickSound();
        }
    }

    /// <summary>
    /// Reacts only to positive multiples of 10. The label changes once the count exceeds
    /// U_MAD_BRO_KILL_COUNT. For example, if that constant were 20, a count of 30 would show "U MAD
    /// BRO??  30X" and would not trigger the meme, because 30 % 20 is not 0.
    /// </summary>
    public void ShowKillStreakStatus(int killStreakCount)
    {
        if (killStreakCount % 10 == 0 && killStreakCount > 0)
        {
            string killStreakText = killStreakCount > Constants.InGameSettings.U_MAD_BRO_KILL_COUNT
                ? "U MAD BRO??  "
                : "Killstreak  ";
            KillStreakText.text = killStreakText + killStreakCount + "X";

            // Disabling the Animator and enabling it again restarts its animation from the
            // beginning.
            if (KillStreakText.GetComponent<Animator>().enabled)
                KillStreakText.GetComponent<Animator>().enabled = false;

            KillStreakText.GetComponent<Animator>().enabled = true;

            KillStreakText.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f);
            KillStreakText.GetComponent<AudioSource>().Play();
            NewTextActivated(KillStreakText.transform);

            // The meme also needs the count to be a multiple of 10 because of the outer check, and
            // it plays only once per instance.
            if (killStreakCount % Constants.InGameSettings.U_MAD_BRO_KILL_COUNT == 0 && !trueStoryShown)
            {
                TrueStoryMeme.GetComponent<Animator>().SetTrigger("show");
                trueStoryShown = true;
                if (TrueStoryMeme.GetComponent<AudioSource>())
                {
                    var clip = TrueStoryMeme.GetComponent<AudioSource>().clip;
                    TrueStoryMeme.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f);
                    TrueStoryMeme.GetComponent<AudioSource>()
                        .PlayOneShot(clip, PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f));
                }
            }
        }
    }

    /// <summary>
    /// Shows nothing in tutorial mode. Otherwise it restarts the text's animation and stacks the
    /// text above any status texts already showing.
    /// </summary>
    public void ShowRageStatus()
    {
        if (Constants.InGameSettings.TUTORIAL_MODE)
            return;

        RageText.text = "Raaaaaaaaage!!!";
        if (RageText.GetComponent<Animator>().enabled)
            RageText.GetComponent<Animator>().enabled = false;

        RageText.GetComponent<Animator>().enabled = true;
        NewTextActivated(RageText.transform);
    }

    /// <summary>
    /// Shows the game-over text and hides the weapon name, kill-streak and rage texts so they do
    /// not overlap it.
    /// </summary>
    public void ShowGameOverStatus()
    {
        GameOverText.gameObject.SetActive(true);
        WeaponNameTextObject.gameObject.SetActive(false);
        KillStreakText.gameObject.SetActive(false);
        RageText.gameObject.SetActive(false);
    }

    public void HideGameoverStatus()
    {
        GameOverText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides pause and plays the level text's sound at the SFX volume. The level text is then
    /// reused at the start height with a retriggered showstatus animation, and the other status
    /// texts are hidden.
    /// </summary>
    public void ShowLevelCompletedStatus()
    {
        PauseButton.SetActive(false);
        LevelNameText.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f);
        LevelNameText.GetComponent<AudioSource>().Play();
        LevelNameText.text = "Level Completed!!!";
        var pos = LevelNameText.GetComponent<RectTransform>().anchoredPosition;
        pos.y = textAlignmentInitialPos;
        LevelNameText.GetComponent<RectTransform>().anchoredPosition = pos;

        WeaponNameTextObject.gameObject.SetActive(false);
        KillStreakText.gameObject.SetActive(false);
        RageText.gameObject.SetActive(false);
        LevelNameText.GetComponent<Animator>().SetTrigger("showstatus");

    }

    /// <summary>
    /// Acts only while the weapon drain is running, and only hides the meter. Unlike
    /// WeaponMeterProgress, it does not restore the default weapon.
    /// </summary>
    public void DisableWeaponBonus()
    {
        if (IsInvoking("WeaponMeterProgress"))
        {
            if (IsInvoking("WeaponMeterProgress"))
                CancelInvoke("WeaponMeterProgress");

            WeaponBarProgressImage.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Does nothing by default; subclasses can override it.
    /// </summary>
    public virtual void Share()
    {
    }
}
