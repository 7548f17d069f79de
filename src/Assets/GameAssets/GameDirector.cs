/*
 * GameDirector drives a level scene. Awake sets the music volume and decides whether the level is
 * a boss level. Start wires the character, enemy and bonus managers to each other and to the HUD
 * and game world, then starts the enemy manager. Each frame it updates the health bar and, unless
 * paused, turns slider, joystick and touch input into shoot, move and jump calls on
 * CharacterManager. Pausing, game over and winning all pass through PauseGame, which stops time
 * with Time.timeScale and toggles menus and audio; game over also posts level stats to a web
 * service.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using System.Collections;
using UnityEngine.EventSystems;

public class GameDirector : MonoBehaviour {

    private bool gamePaused = false;
    public bool gameOver = false;
    private bool gameWon = false;
    private bool levelEnded = false;

    public EnemyManager enemyManager;
    public CharacterManager characterManager;
    public BonusObjectManager bonusObjectManager;
    public GameObject PauseMenuCanvasPrefab;
    public GameObject GameOverCanvasPrefab;
    public GameObject GameWinCanvasPrefab;
    public GameObject InGameHudCanvasPrefab;
    private InGameCanvas inGameCanvas;
    private GameWorld gameWorld;

    [Header("Mobile inputs")]
    public Slider MovementSlider;
    public Joystick ShootJoystick;
    private bool isMovementActive = false;
    private float initialCharacterHealth;
    private Image[] moveSliderImages;

    public bool GamePaused {
        get { return gamePaused; }
        set { gamePaused = value; }
    }

    void Awake() {
        GameObject.Find("BackgroundMusic").GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat(Constants.MenuSettings.MUSIC_VOLUME_PREF, 0.5f);

        // This is set in Awake so that managers reading IsBossLevel in their Init, Run or Start
        // see this level's value. A scene index divisible by LEVEL_COUNT_PER_WORLD counts as a
        // boss level; with 5 that means 5, 10, 15.
        Constants.InGameSettings.IsBossLevel = Application.loadedLevel % Constants.MenuSettings.LEVEL_COUNT_PER_WORLD == 0 ? true : false;
    }

    void Start() {
        Init();
        RunDirector();
        SetOnPointerEventTrigger();
    }

    private void SetOnPointerEventTrigger() {
        // The slider must carry an EventTrigger. Its PointerDown and PointerUp entries set
        // isMovementActive, so GetInput knows when the handle is held.
        EventTrigger trigger = MovementSlider.GetComponent<EventTrigger>();

        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerDown;
        entry.callback = new EventTrigger.TriggerEvent();
        UnityEngine.Events.UnityAction<BaseEventData> spritePointerDownCallback = new UnityEngine.Events.UnityAction<BaseEventData>(OnMovePointerDown);
        entry.callback.AddListener(spritePointerDownCallback);
        trigger.triggers.Add(entry);

        entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerUp;
        entry.callback = new EventTrigger.TriggerEvent();
        UnityEngine.Events.UnityAction<BaseEventData> spritePointerExitCallback = new UnityEngine.Events.UnityAction<BaseEventData>(OnMovePointerExit);
        entry.callback.AddListener(spritePointerExitCallback);
        trigger.triggers.Add(entry);
    }

    private void Init() {
        // Time.timeScale is global and keeps its value across scene loads, so a level left while
        // paused would otherwise start frozen.
        Time.timeScale = 1f;
        

        characterManager.Init(this);
        // The character must be spawned first. Its starting health becomes the denominator of the
        // health bar fraction, and SetEnemieManager below needs it; GenerateEnemy also needs
        // enemyManager.characterManager.
        initialCharacterHealth = characterManager.CurrentCharacter.Health;

        enemyManager.Init(this);
        bonusObjectManager.Init(this);

        inGameCanvas = InGameHudCanvasPrefab.GetComponent<InGameCanvas>();
        inGameCanvas.Init();

        isMovementActive = false;
        characterManager.SetEnemieManager(enemyManager);
        enemyManager.characterManager = characterManager;

        gameWorld = GameObject.Find("GameWorld").GetComponent<GameWorld>();
        gameWorld.Init();

        moveSliderImages = MovementSlider.GetComponentsInChildren<Image>(true);

        PlayerPrefs.SetInt("LastPlayedLevel", Application.loadedLevel - 1);
    }

    void Update() {
        // This runs even while paused so the bar stays current. ChangeCharacter carries health
        // over, so the fraction keeps the first character's scale.
        if (characterManager.CurrentCharacter && inGameCanvas) {
            inGameCanvas.ProcessCharacterHealth(characterManager.CurrentCharacter.Health / initialCharacterHealth);
        }

        if (gamePaused) {
            return;
        }

        GetInput(); 
    }

    public void UpdateSelectedCharacter() {
        characterManager.ChangeCharacter(this);
        characterManager.SetEnemieManager(enemyManager);
        enemyManager.characterManager = characterManager;

        inGameCanvas.DisableWeaponBonus();
        CancelInvoke("WeaponMeterProgress");
    }

    private void GetInput() {
        Vector2 shootJoystickDir = Vector2.zero;
        Vector2 sliderPoint = Vector2.zero;
        bool shootFlag = false;
        bool jumpButtonUp = false;
            if (!isMovementActive) {
                // When the slider is not held it snaps back to 0.5, which after the subtraction
                // below gives zero movement.
                MovementSlider.value = 0.5f;
            }
            float movementValue = MovementSlider.value - 0.5f;
            sliderPoint = new Vector2(movementValue, 0);

            shootJoystickDir = ShootJoystick.GetCurrentDirection();
            shootFlag = ShootJoystick.IsDragging();

            foreach (Touch touch in Input.touches) {
                if (touch.phase == TouchPhase.Began) {
                    PointerEventData eventData = new PointerEventData(EventSystem.current);
                    eventData.position = touch.position;

                    var results = new System.Collections.Generic.List<RaycastResult>();
                    EventSystem.current.RaycastAll(eventData, results);

                    // A touch that begins this frame and hits no UI element in the EventSystem
                    // raycast counts as a jump.
                    if (results.Count == 0) {
                        jumpButtonUp = true;
                    }
                }
            }

        if (Constants.InGameSettings.TUTORIAL_MODE) {           
            inGameCanvas.NextTutorial(sliderPoint, jumpButtonUp, shootFlag);
        }

        characterManager.MainCharacterShoot(shootJoystickDir, shootFlag);
        characterManager.MainCharacterMove(sliderPoint);
        characterManager.JumpCharacter(jumpButtonUp);

        if (Input.GetButtonDown("Cancel")) {
            PauseGame(true);
        }
    }

    public void ChangeDefaultWeaponAfterPauseShop() {
        characterManager.ChangeDefaultWeaponAfterPauseShop();
    }

    public void GotNewWeapon(int currentWeaponNumber) {
        inGameCanvas.GotNewWeapon(currentWeaponNumber);
    }

    public void SetDefaultWeaponToCharacter() {
        characterManager.SetDefaultWeaponToCharacter();
    }

    public void OnMovePointerDown(BaseEventData baseEvent) {
        isMovementActive = true;
    }

    public void OnMovePointerExit(BaseEventData baseEvent) {
        isMovementActive = false;
    }

    public void OnActivateRage(bool rageFlag) {
        if (Constants.InGameSettings.TUTORIAL_MODE) {
            inGameCanvas.NextTutorial(Vector2.zero, false, false, rageFlag);
        }
            characterManager.EnableCharacterRage(rageFlag);
    }

    private void RunDirector() {
        enemyManager.Run();
    }

    private void PauseAllAudio(bool pause) {
        AudioSource[] soundArray = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
        foreach (AudioSource sound in soundArray) {
            // Background music keeps playing through an ordinary pause and is paused only once the
            // game is over or won.
            if (!gameOver && !gameWon && sound.name == "BackgroundMusic") {
                continue;
            }
            if (pause) {
                sound.Pause();
            } else {
                sound.UnPause();
            }
        }
    }

    public void PauseGame(bool pauseFlag) {
        // Bonus kills are added to the saved total and then zeroed, so repeated calls never count
        // them twice.
        PlayerPrefs.SetInt(Constants.InGameSettings.TOTAL_ENEMY_KILLED_PREF, PlayerPrefs.GetInt(Constants.InGameSettings.TOTAL_ENEMY_KILLED_PREF, 0) + GlobalStats.BonusKillCounter);
        GlobalStats.BonusKillCounter = 0;

        PauseAllAudio(pauseFlag);
        // The pause menu opens only when pausing an unpaused game that is neither over nor won. On
        // resume it closes only if it is showing.
        if (pauseFlag && !gamePaused && !gameOver && !gameWon) {
            PauseMenuCanvasPrefab.SetActive(pauseFlag);
        } else if (gamePaused && !gameOver && !gameWon && PauseMenuCanvasPrefab.activeSelf) {
            PauseMenuCanvasPrefab.SetActive(pauseFlag);
        }

        if (pauseFlag) {
            Heyzap.HZBannerAd.Hide();
        }

        gamePaused = pauseFlag;
        gameWorld.PauseGameWorld(gamePaused);
        // With timeScale 0, Time.deltaTime becomes 0, which freezes code driven by deltaTime, such
        // as bonus movement.
        Time.timeScale = gamePaused ? 0f : 1f;
    }

    public void GameOver(bool gameOverFlag) {
        if (gameOverFlag) {
            inGameCanvas.ShowGameOverStatus();
        }
        gameOver = gameOverFlag;
        
        // Invoke counts scaled time. It still fires here because the game is not paused until
        // ShowGameOverMenu runs.
        Invoke("ShowGameOverMenu", 0.5f);
    }

    public void ShowGameOverMenu() {
        inGameCanvas.HideGameoverStatus();
        gameWorld.PauseGameWorld(gameOver);
        PauseAllAudio(true);
        PauseGame(gameOver);
        InGameHudCanvasPrefab.SetActive(false);
        // Bit 5 is Unity's built-in UI layer, so the main camera renders only UI behind the end
        // menus.
        Camera.main.cullingMask = 1 << 5;
        GameOverCanvasPrefab.SetActive(gameOver);

        PostDataToServer("test location from editor");
    }

    public void ButtonClickPlay() {
        AudioSource audioS = Camera.main.GetComponent<AudioSource>();
        AudioClip ac = audioS.clip;
        audioS.PlayOneShot(ac, PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f));
    }

    public void GameWon(bool gameWonFlag) {
        if (gameWonFlag) {
            inGameCanvas.ShowLevelCompletedStatus();
            Invoke("ShowGameWinMenu", 2f);
        } else {
            gameWorld.PauseGameWorld(gameWonFlag);
            gameWon = gameWonFlag;
            PauseAllAudio(true);
            PauseGame(gameWon);
            InGameHudCanvasPrefab.SetActive(false);
            Camera.main.cullingMask = 1 << 5;
            GameWinCanvasPrefab.SetActive(true);
        }
    }

    private void ShowGameWinMenu() {
        // This scene index is marked unlocked under a key made by appending it to
        // LEVEL_UNLOCKED_PREF.
        PlayerPrefs.SetInt(string.Format(Constants.MenuSettings.LEVEL_UNLOCKED_PREF + "{0}", Application.loadedLevel), 1);
        // gameWon is set before PauseAllAudio so the background music is paused as well.
        gameWon = true;
        PauseAllAudio(true);
        PauseGame(gameWon);
        InGameHudCanvasPrefab.SetActive(false);
        Camera.main.cullingMask = 1 << 5;
        GameWinCanvasPrefab.SetActive(true);
    }

    public void PostDataToServer(string locationString) {
        StartCoroutine("PostDataToServerThread", locationString);
    }

    IEnumerator PostDataToServerThread(string locationString) {
        string url = Constants.WebServiceParameters.URL_STRING;
        WWWForm form = new WWWForm();
        string uniqueIdentifier = SystemInfo.deviceUniqueIdentifier;

        form.AddField(Constants.WebServiceParameters.DEVICE_ID_KEY, uniqueIdentifier);
        // The form carries the device's unique identifier, the current hero's name, the given
        // location string and this level's kill count.
        form.AddField(Constants.WebServiceParameters.HERO_NAME_KEY, characterManager.CurrentCharacter.HeroName);
        form.AddField(Constants.WebServiceParameters.LOCATION_KEY, locationString);
        form.AddField(Constants.WebServiceParameters.ENEMIES_KILLED_KEY, GlobalStats.LevelKillsCounter);

        var headers = form.headers;
        var rawData = form.data;
        // The authorization header is added to the form's headers, which are sent with the raw
        // form body; a WWW with a body sends a POST.
        headers[Constants.WebServiceParameters.AUTORIZATION_KEY] = Constants.WebServiceParameters.AUTODIZATION_VALUE;

        WWW www = new WWW(url, rawData, headers);
        yield return www;

        // Failures are only logged, and nothing else in the game waits on the result.
        if (www.error != null) {
            Debug.Log("Erro: " + www.error);
        }
    }

    public void ShowKillStreakStatus() {
        if (Constants.InGameSettings.TUTORIAL_MODE) {
            return;
        }
        inGameCanvas.ShowKillStreakStatus(GlobalStats.KillstreakCounter);
    }
}
