/*
 * A game-over canvas. When it is enabled it picks a layout for the device, shows the selected
 * character, a matching zombie and an outro speech bubble, and starts fading out the background
 * music. Start then runs ProcessCanvasInAction, which submits the score, shows the level's kill
 * count and plays the canvas sound. Update runs three timed tasks: it lowers the volume each frame
 * until it can swap to the menu music, shows an interstitial ad 1.5 seconds after enabling, and
 * shares a screenshot 1 second after Share captures it. Restart and GoToMenu load a scene and
 * reset the global kill counters.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class GameOver : InGameCanvas 
{
    public GameObject ZombiesKilledTextObject;
    public Transform zombiesParent;
    public Transform charZombiesParent;
    public GameObject ShareCanvasPrefab;

    private GameObject bubbleText;

    public AudioClip MainMenuMusic;

    private AudioSource bcAudioSource;
    private bool musicFadeOut = false;

    private bool callNativeShare = false;
    private float timeSinceCallNative = 0.0f;

    private bool callInterstitial = false;
    private float timeSinceCallInterstitial = 0.0f;

    private GameObject redBcObj = null;

    // Use this for initialization
    void Start () 
    {
        ProcessCanvasInAction();
    }

    void OnEnable()
    {
        // Logs an analytics event tagged with the current scene index.
        NativePlugin.AppboyLogEvent("GameLose", "Level" + Application.loadedLevel);

        // Default lookup on the root; the iPhone 4 and iPad branch below replaces it with the
        // RedBc inside the chosen layout child.
        redBcObj = transform.FindChild("RedBc").gameObject;

        // Child 0 is the default layout, the iPhone 4 uses the second-to-last child and the iPad
        // uses the last; with 5 children that gives index 3 or 4.
        int activeCanvasIndex = 0;

        if(DeviceOptions.IsIphone4())
        {
            activeCanvasIndex = transform.childCount - 2;
        }
        else if(DeviceOptions.IsIpad())
        {
            activeCanvasIndex = transform.childCount - 1;
        }

        transform.GetChild(activeCanvasIndex).gameObject.SetActive(true);

        bcAudioSource = GameObject.Find("BackgroundMusic").GetComponent<AudioSource>();

        musicFadeOut = true;

        if(DeviceOptions.IsIphone4() || DeviceOptions.IsIpad())
        {
            bubbleText = transform.GetChild(activeCanvasIndex).FindChild("SpeakBubble").gameObject;
            charZombiesParent = transform.GetChild(activeCanvasIndex).FindChild("CharacterAnimation");
            zombiesParent = transform.GetChild(activeCanvasIndex).FindChild("ZombieAnimation");

            redBcObj = transform.GetChild(activeCanvasIndex).FindChild("RedBc").gameObject;

            BonusText = transform.GetChild(activeCanvasIndex).FindChild("EnemiesArenaKillcount").FindChild("KillBonus").gameObject.GetComponent<Text>();

            // Hides only the children before the chosen index, so on an iPhone 4 the last (iPad)
            // child keeps its current state.
            for(int i = 0; i < activeCanvasIndex; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        else
        {
            // The default layout uses the root SpeakBubble and the character and zombie parents
            // assigned in the inspector.
            bubbleText = transform.FindChild("SpeakBubble").gameObject;
        }
     
        if(BonusText != null)
        {
            BonusText.text = PlayerPrefs.GetInt(Constants.InGameSettings.TOTAL_ENEMY_KILLED_PREF, 0) + "";
        }
     
        int numCharacter = PlayerPrefs.GetInt(Constants.MenuSettings.SELECTED_CHARACTER_PREF, 0);

        // Only the child whose index equals the saved character index is shown; if the saved index
        // is out of range, none is shown.
        for(int i = 0; i < charZombiesParent.childCount; i++)
        {
            charZombiesParent.GetChild(i).gameObject.SetActive(i == numCharacter);
        }

        callInterstitial = true;
        // Update shows the interstitial 1.5 seconds after this timestamp; realtimeSinceStartup
        // keeps counting even when timeScale is zero.
        timeSinceCallInterstitial = Time.realtimeSinceStartup;

        Heyzap.HZBannerAd.Hide();

        string charJokeKey = string.Empty;

        // Also writes the key of the joking zombie into charJokeKey through the ref parameter.
        string textForOutro = PListManager.GetTextFromXml(false, Application.loadedLevel, numCharacter, characterNamesInXml, zombieNamesInXml, ref charJokeKey);

        if(textForOutro != string.Empty)
        {
            if(textForOutro.Length <= Constants.InGameSettings.SMALL_TEXT_LENGTH)
            {
                textForOutro = textForOutro.ToUpper();
            }

            bubbleText.SetActive(true);
            bubbleText.GetComponent<Image>().enabled = true;
            bubbleText.transform.GetChild(0).GetComponent<Text>().text = textForOutro;
        }

        // With no key, the first zombie name is the fallback, so a zombie is still picked.
        if(charJokeKey == string.Empty)
        {
            Debug.Log("Level does not have any joke");
            charJokeKey = zombieNamesInXml[0];
        }

        for(int i = 0; i < zombiesParent.childCount; i++)
        {
            // Case-insensitive substring match, so any number of zombie children can turn on,
            // including none.
            zombiesParent.GetChild(i).gameObject.SetActive(zombiesParent.GetChild(i).name.ToLower().Contains(charJokeKey.ToLower()));
        }
    }

    /// <summary>
    /// Runs once per frame from Update while musicFadeOut is set; at 0.1 per frame, a volume of 1.0
    /// reaches zero in about 10 frames.
    /// </summary>
    void FadeOutMusic()
    {
        bcAudioSource.volume -= 0.1f;

        if(bcAudioSource.volume <= 0.0f)
        {
            musicFadeOut = false;
            bcAudioSource.Stop();

            if(IsInvoking("FadeOutMusic")) CancelInvoke("FadeOutMusic");

            // Restores the volume from the saved SFX volume preference (default 0.5) and then
            // starts the menu clip.
            bcAudioSource.volume = PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f);
            bcAudioSource.clip = MainMenuMusic;
            bcAudioSource.Play();
        }
    }

    public override void ButtonClickSound()
    {
        // Uses the second AudioSource on this object, so the object needs at least two.
        GetComponents<AudioSource>()[1].volume = PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f);
        GetComponents<AudioSource>()[1].Play();
    }

    void Update()
    {
        if(musicFadeOut)
        {
            FadeOutMusic();
        }

        // One-shot: the flag is cleared whether or not an ad was shown.
        if(callInterstitial && Time.realtimeSinceStartup - timeSinceCallInterstitial >= 1.5f)
        {
            if(PlayerPrefs.GetInt("AdsRemoved", 0) == 0 && Heyzap.HZInterstitialAd.IsAvailable())
            {
                Heyzap.HZInterstitialAd.Show();
            }

            callInterstitial = false;
        }

        // The one-second wait gives the screenshot requested in Share time to be written before it
        // is shared.
        if(callNativeShare && Time.realtimeSinceStartup - timeSinceCallNative >= 1.0f)
        {
            callNativeShare = false;

		    // Width of the red background divided by the canvas width, passed on as a crop
		    // fraction; for example 600 / 1200 gives 0.5.
		    float croppedPerc = redBcObj.GetComponent<RectTransform>().sizeDelta.x / GetComponent<RectTransform>().sizeDelta.x;
		
		    // Reads the kill count that ProcessCanvasInAction wrote into the second child of the
		    // text object.
		    string textForSharing = string.Format("I've killed {0} zombies in #ElectionWarz game! Get the game now!", ZombiesKilledTextObject.transform.GetChild(1).GetComponent<Text>().text);
		    NativePlugin.ShareImage(Path.Combine(Application.persistentDataPath, "Capture.png"), textForSharing, Constants.WebServiceParameters.APP_URL, croppedPerc);
        }
    }

    protected override void ProcessCanvasInAction()
    {
        base.ProcessCanvasInAction();

	    if(Constants.InGameSettings.IsArenaModeEnabled)
	    {
		    // Submits the score to the leaderboard only in arena mode.
		    NativePlugin.SubmitScore(Constants.InGameSettings.LEADERBOARD_ID_ARENA, GlobalStats.LevelKillsCounter);
	    }

	    ZombiesKilledTextObject.transform.GetChild(1).GetComponent<Text>().text = GlobalStats.LevelKillsCounter.ToString();
	    Camera.main.GetComponent<CameraShake>().EnableRageCameraShake(false);

        GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f);
        GetComponent<AudioSource>().Play();

        NativePlugin.ShareDataOnServer();

        NativePlugin.AppboyLogEvent(string.Format("ZombiesKilledInLevel{0}", Application.loadedLevel), GlobalStats.LevelKillsCounter.ToString());
    }

    public void Restart()
    {
        ShowLoading();

        gameObject.SetActive(false);

        Application.LoadLevel(Application.loadedLevel);

        // Resets the counters so the reloaded level starts from zero.
        GlobalStats.LevelKillsCounter = 0;
        GlobalStats.KillstreakCounter = 0;
        GlobalStats.BonusKillCounter = 0;

        NativePlugin.AppboyLogEvent("GameRestart", "Level" + Application.loadedLevel);
    }

    public void GoToMenu()
    {
        ShowLoading();

        //hides this canvas
        gameObject.SetActive(false);
        //goes to the menu scene
        Application.LoadLevel("MenuScene");

        GlobalStats.KillstreakCounter = 0;
        GlobalStats.LevelKillsCounter = 0;
        GlobalStats.BonusKillCounter = 0;
    }

    public override void Share()
    {
        NativePlugin.AppboyLogEvent("Share", string.Empty);

        // Ignores repeat taps while a share is still waiting to be sent.
        if(callNativeShare)
        {
            return;
        }

        string screenshotName = "Capture.png";

        // A relative name; Update reads it back from persistentDataPath under the same name.
        Application.CaptureScreenshot(screenshotName);

        timeSinceCallNative = Time.realtimeSinceStartup;
        callNativeShare = true;
    }
}
