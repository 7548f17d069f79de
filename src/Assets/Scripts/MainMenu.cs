/*
 * Runs the main menu scene. On load it restores audio settings and picks a content archive by
 * screen height. It then either downloads that archive and unpacks it into persistent storage, or
 * shows the menu. Button handlers switch between the canvases for character select, world and
 * level selection, shop, zombipedia and info, and each one returns through ActivateMainMenu.
 * PlayerPrefs hold the state these flows share: the downloaded flag decides whether the scene
 * reloads after unpacking, the saved character decides which home and zombipedia images show, and
 * the level-unlocked keys limit which levels arena and story mode can pick.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using Heyzap;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using UnityEngine.EventSystems;

public class MainMenu : MonoBehaviour 
{
	
	#region Public properties
	
	#region Both Menus
	public AudioClip buttonTapClip = null;
	public AudioSource backgroundMusic = null;
	public GameObject EventSystemObject = null;
	#endregion

	#region Main Menu
	[Header("Main Menu")]
	public GameObject mainMenuCanvas = null;
	public GameObject[] playSubButtons = null;
	public GameObject settingSlidersParent = null;
	public GameObject shopButton = null;
	public Transform homeCharacters = null;
	public Transform secondCharacters = null;
	public Slider MusicSlider = null;
	public Slider SfxSlider = null;
	#endregion

	#region Select Character Menu
	[Header("Select Character")]
	public GameObject selectCharCanvas = null;
	public Transform  charactersParent = null;
	public Text characterNameLbl = null;
	public GameObject[] selectBtns = null;
	public GameObject  charactersMenuBottomTitle = null;
	public GameObject charactersMenuShopButtons = null;
	
	#endregion
	
	
	#region World selector
	[Header("World Selector")]
	public GameObject[] worldSelectionBtns = null;
	public GameObject worldSelectorCanvas = null;
	public GameObject[] worldParents = null;
	public int[] levelStartIndices = null;

	#endregion
	
	#region WeaponShop
	[Header("Weapon Shop")]
	public GameObject shopCanvas = null;
	#endregion
	
	#region Zombipedia
	[Header("Zombipedia")]
	public GameObject zombipediaCanvas = null;
	public Text zpHeroTitleLbl = null;
	public Transform zpHeroImgsParent = null;
	public AudioClip[] zombieSounds = null;
	public int[] heroZombieIndices = null;
	#endregion
	
	#region Info Menu
	[Header("Info")]
	public GameObject infoCanvas = null;
	public GameObject VideoPlayerPlane = null;
	#endregion
	
	#endregion
	
	#region Private fields
	
	private int selectedCharacter;
	private int currentWorldIndex;
	private int zpCurrSel;
	private SpritesAnimator lastClickedLevelSpritesAnimator;
	private bool arenaModeActive = false;
	/// <summary>
	/// Static, so it keeps its value across the scene reload that Unzip triggers. The ad SDK is
	/// therefore started once per process, not on every menu load.
	/// </summary>
	private static bool heyzapInitialized = false;
	
	public GameObject loadingObject;
	public RectTransform[] mainMenuButtons;
	
	public GameObject DownloadingProgress = null;
	public Image DownloadProgressImage = null;
	public Text downloaderText = null;
	
	/// <summary>
	/// Assigned only in StartDownload. Update checks isOnDownload before reading it, so it is never
	/// read before a download has been requested.
	/// </summary>
	private WWW www;
	private bool isUnzipped = false;
	private bool isOnDownload = false;
	
	// url for zip archives with additional game content
	private string content_zip_url = "";
	private string content_zip_default = "https://files.gamesite.example/content/content.zip";
	private string content_zip_512 = "https://files.gamesite.example/content/content_512.zip";
	private string content_zip_1024 = "https://files.gamesite.example/content/content_1024.zip";
	
	#endregion
	
	#region MonoBehaviour Methods
	
	void Awake()
	{
		InitMenu();
	}

	/// <summary>
	/// Places the buttons in equal steps of canvas width divided by button count, with the same
	/// margin on both sides, sized from the first button's width. Example: canvas 1200, four
	/// buttons 200 wide gives offset 300 and leftBorder (1200 - 900 - 200) / 2 = 50, so x = 50,
	/// 350, 650, 950.
	/// </summary>
	public void RearrangeMainButtons()
	{
		int count = mainMenuButtons.Length;
		
		float offset = mainMenuCanvas.GetComponent<RectTransform>().sizeDelta.x / count;
		
		float leftBorder = (mainMenuCanvas.GetComponent<RectTransform>().sizeDelta.x - (count - 1) * offset - mainMenuButtons[0].sizeDelta.x) * 0.5f;
		
		for (int i = 0; i < count; i++)
		{
			Vector2 tempPosition = mainMenuButtons[i].anchoredPosition;
			mainMenuButtons[i].anchoredPosition = new Vector2(leftBorder + i * offset, tempPosition.y);
		}
	}

	/// <summary>
	/// On success it unpacks. On failure it shows a network message, waits 3 seconds and starts a
	/// fresh coroutine, so it keeps retrying until a download succeeds.
	/// </summary>
	IEnumerator StartDownload()
	{
		www = new WWW(content_zip_url);
		Debug.Log("OnStart");

		if (downloaderText != null) 
		{
			downloaderText.text = "Downloading additional content";
		}
		yield return www;
		
		if (www.error == null && www.isDone)
		{
			Unzip();
		}
		else 
		{
			if (downloaderText != null) 
			{
				downloaderText.text = "Check network connection";
			}
			Debug.Log("Download Failed");
			yield return new WaitForSeconds(3);
			RequestDownload();
			yield break;
		}
	}	
	/// <summary>
	/// Deletes subfolders depth-first before the folder itself. On an IO or permission exception it
	/// tries the delete once more, and a second failure propagates to the caller.
	/// </summary>
	public static void DeleteDirectory(string path)
	{

		foreach(string directory in Directory.GetDirectories(path))
		{
			DeleteDirectory(directory);
		}
		
		try
		{
			Directory.Delete(path, true);
		}
		catch (IOException)
		{
			Directory.Delete(path, true);
		}
		catch (UnauthorizedAccessException)
		{
			Directory.Delete(path, true);
		}

	}
	public void Unzip ()
	{
		Debug.Log("Unzip");
		// The isUnzipped guard stops a second call in the same scene from extracting again.
		if(www.isDone == true && isUnzipped == false)
		{
			Debug.Log("Load of test.zip complete");
			
			byte[] txt = www.bytes;
			
			string path = Application.persistentDataPath + "/content";
			
			string folderPath = path;
			
			// Any earlier content folder is removed first, so no files from a previous archive
			// remain next to the new ones.
			if(Directory.Exists(path))
			{
				DeleteDirectory(path);
			}
			
			Directory.CreateDirectory(path);
			
			path = path + "/content.zip";
			
			Debug.Log("docPath=" + path);
			File.WriteAllBytes(path, txt);
			
			using (ZipInputStream s = new ZipInputStream(File.OpenRead(path)))
			{

				ZipEntry theEntry;
				while ((theEntry = s.GetNextEntry()) != null)
				{
					
					Console.WriteLine(theEntry.Name);
					// Entries whose resolved path falls outside the content folder, such as names
					// containing "../", are skipped and never written.
					if (!Path.GetFullPath(folderPath + "/" + theEntry.Name).StartsWith(Path.GetFullPath(folderPath) + Path.DirectorySeparatorChar))
					{
						continue;
					}
					
					string directoryName = Path.GetDirectoryName(theEntry.Name);
					string fileName      = Path.GetFileName(theEntry.Name);
					
					if(directoryName.Length > 0)
					{
						Directory.CreateDirectory(folderPath + "/" + directoryName);
					}
					
					// Entries with an empty file name are folder entries; the folder was already
					// created above, so nothing is written for them.
					if (fileName != String.Empty)
					{
						string unzipPath;
						// Removes the 11 characters of "content.zip" from the archive path,
						// leaving the content folder path with its trailing slash; the entry name
						// is then appended to it.
						unzipPath = path.Substring(0, path.Length - 11);
						unzipPath += theEntry.Name;
						Debug.Log("Unzipping: " + unzipPath);
						using(FileStream streamWriter = File.Create(unzipPath))
						{
							
							int size = 2048;
							byte[] data = new byte[2048];
							// Copies the current entry in 2048-byte chunks until Read returns 0 at
							// the end of that entry.
							while (true)
							{
								size = s.Read(data, 0, data.Length);
								if (size > 0)
								{
									streamWriter.Write(data, 0, size);
								}
								else
								{
									break;
								}
							}
						}
					}
				}
				
				isUnzipped = true;
			}
			File.Delete(path);
			
		}
		// These two lines run even when the guard above was false. Setting the flag and reloading
		// the scene makes the next InitMenu skip the download branch and show the menu.
		PlayerPrefs.SetInt(Constants.MenuSettings.ADDITIONAL_CONTENT_DOWNLAODED, 1);
		Application.LoadLevel(Application.loadedLevel);
	}
	
	private void RequestDownload()
	{
		Debug.Log("Request Download");
		StartCoroutine(StartDownload());
	}
	
	/// <summary>
	/// Called from Awake and again after a video played in Hidden mode. It sets up audio, content
	/// quality, the starting unlocks, the download-or-menu branch and the ad SDK.
	/// </summary>
	void InitMenu()
	{
		Time.timeScale = 1;
		
		// The 0.5 default applies when no volume has been saved yet; music volume is then taken
		// from the slider.
		MusicSlider.value = PlayerPrefs.GetFloat(Constants.MenuSettings.MUSIC_VOLUME_PREF, 0.5f);
		SfxSlider.value = PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f);
		
		backgroundMusic.volume = MusicSlider.value;


		PlayerPrefs.SetInt (Constants.MenuSettings.INTRO_VIDEO_LOADED, 1);

		content_zip_url = content_zip_default;
		
		// Screens up to 1024 px tall get the 512 archive and a 512x512 preferred animation size,
		// taller ones the 1024 set; for example, height 1080 selects 1024. The default URL set
		// just above is always replaced here.
		if (Screen.height <= 1024) {
			content_zip_url = content_zip_512;
			PlayerPrefs.SetInt (Constants.MenuSettings.GAME_ANIM_PREFFERED_WIDTH_PREF, 512);
			PlayerPrefs.SetInt (Constants.MenuSettings.GAME_ANIM_PREFFERED_HEIGHT_PREF, 512);
			Debug.Log("Quality 512. Actual Screen.height = " + Screen.height);
		} else {
			content_zip_url = content_zip_1024;
			PlayerPrefs.SetInt (Constants.MenuSettings.GAME_ANIM_PREFFERED_WIDTH_PREF, 1024);
			PlayerPrefs.SetInt (Constants.MenuSettings.GAME_ANIM_PREFFERED_HEIGHT_PREF, 1024);
			Debug.Log("Quality 1024. Actual Screen.height = " + Screen.height);
		}
		
		// Levels 1 to 4 are marked unlocked on every menu load, so arena mode and the world
		// selector always have these available.
		PlayerPrefs.SetInt(string.Format (Constants.MenuSettings.LEVEL_UNLOCKED_PREF + "{0}", 1), 1);

		PlayerPrefs.SetInt(string.Format (Constants.MenuSettings.LEVEL_UNLOCKED_PREF + "{0}", 2), 1);
		PlayerPrefs.SetInt(string.Format (Constants.MenuSettings.LEVEL_UNLOCKED_PREF + "{0}", 3), 1);
		PlayerPrefs.SetInt(string.Format (Constants.MenuSettings.LEVEL_UNLOCKED_PREF + "{0}", 4), 1);

		int isDownloaded = PlayerPrefs.GetInt(Constants.MenuSettings.ADDITIONAL_CONTENT_DOWNLAODED, 0);
		// Until content is downloaded, only the progress overlay is shown and music is not
		// started. Unzip later reloads the scene to continue.
		if (isDownloaded == 0)
		{
			isOnDownload = true;
			DownloadProgressImage.fillAmount = 0;
			DownloadingProgress.SetActive(true);
			RequestDownload();
		}
		else
		{
			int firstTime = PlayerPrefs.GetInt(Constants.MenuSettings.FIRST_TIME_START_PREF, 0);
			backgroundMusic.Play();
			if (firstTime == 0)
			{
				// ShowCharacterSelect sets the bottom title and shop buttons the opposite way.
				// These two lines must therefore come after that call, so the first run shows the
				// title without shop buttons.
				ShowCharacterSelect(true);
				PlayerPrefs.SetInt(Constants.MenuSettings.FIRST_TIME_START_PREF, 1);
				charactersMenuBottomTitle.SetActive(true);
				charactersMenuShopButtons.SetActive(false);
			}
			else
			{
				ActivateMainMenu();
				RearrangeMainButtons();
				charactersMenuBottomTitle.SetActive(false);
				charactersMenuShopButtons.SetActive(true);
			}
		}
		
		Application.targetFrameRate = 60;
		
		//Heyzap
		if (!heyzapInitialized) 
		{
			HeyzapAds.Start(Constants.AdsKeys.HEYZAPP_KEY, HeyzapAds.FLAG_NO_OPTIONS);
			HeyzapAds.SetNetworkCallbackListener(HeyzapListener.Instance.HeyzapNetworkListener);
			heyzapInitialized = true;
		}
	}

	private void PlayVideo(string videoPath, FullScreenMovieControlMode mode)
	{

		StartCoroutine(PlayVideoCoroutine(videoPath, mode));
	}

	/// <summary>
	/// Waits one frame after starting the movie. Only Hidden mode re-runs InitMenu afterwards.
	/// </summary>
	private IEnumerator PlayVideoCoroutine(string videoPath, FullScreenMovieControlMode mode)
	{

		Handheld.PlayFullScreenMovie(videoPath, Color.black, mode);
		
		yield return new WaitForEndOfFrame();
		
		if (mode == FullScreenMovieControlMode.Hidden)
		{
			InitMenu();
		}
	}

	void Start() 
	{
		arenaModeActive = false;
		currentWorldIndex = 0;
		NativePlugin.Authenticate();
		
		// Screens shorter than 720 px switch to quality level 0.
		if (Screen.height < 720)
		{
			QualitySettings.SetQualityLevel(0);
			Debug.Log("Quality low");
		}
	}
	
	void OnEnable()
	{
		// Runs after Awake. It copies the saved character index into the shared in-game setting,
		// then shows the select-screen model for the current selectedCharacter.
		Constants.InGameSettings.CurrentSelectedCharacter = PlayerPrefs.GetInt(Constants.MenuSettings.SELECTED_CHARACTER_PREF, 0);
		ActivateCharacter();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (isOnDownload && www.progress < 1)
		{
			DownloadProgressImage.fillAmount = www.progress;
		}
	}
	
	#endregion
	
	#region Public Methods

	#region MainMenu Methods
	/// Called when the play game button is clicked.
	public void OnPlayGame()
	{
		// Each sub button is toggled, and the settings sliders are closed so only one panel is
		// open. The shop button shows only while the sub buttons are hidden, judged from the first
		// sub button.
		for (int i = 0; i < playSubButtons.Length; i++) 
		{
			playSubButtons [i].SetActive (!playSubButtons [i].activeSelf);
		}
		settingSlidersParent.SetActive(false);
		shopButton.SetActive(!playSubButtons[0].activeSelf);
	}

	/// Called when the Settings button is clicked.
	
	public void OnSettings()
	{
		// Mirrors OnPlayGame: it toggles the sliders, closes the play sub buttons, and hides the
		// shop while the sliders are open.
		settingSlidersParent.SetActive(!settingSlidersParent.activeSelf);
		
		
		for (int i = 0; i < playSubButtons.Length; i++) 
		{
			playSubButtons [i].SetActive(false);
		}

		shopButton.SetActive(!settingSlidersParent.activeSelf);
	}
	
	public void OnScores()
	{
		NativePlugin.ShowLeaderboard ();
	}
	

	
	public void OnShop()
	{
		NativePlugin.AppboyLogEvent("ShopOpened", string.Empty);

		mainMenuCanvas.SetActive(false);
		shopCanvas.SetActive(true);
		shopCanvas.GetComponent<Canvas>().enabled = true;
		// Tells the shop which canvas to return to when it closes.
		shopCanvas.GetComponent<ShopMenu>().parentObject = mainMenuCanvas;
	}
	
	public void OnZombipedia()
	{
		mainMenuCanvas.SetActive(false);
		zombipediaCanvas.SetActive(true);
		zpCurrSel = 0;
		int selectedChar = PlayerPrefs.GetInt(Constants.MenuSettings.SELECTED_CHARACTER_PREF, 0);
		// Disables the image of the zombipedia entry mapped to the saved hero; heroZombieIndices
		// is indexed by character. If the hero has no mapping, no image is changed.
		for (int i = 0; i < zpHeroImgsParent.childCount; i++)
		{
			if (heroZombieIndices.Length > selectedChar)
				zpHeroImgsParent.GetChild(i).GetComponent<Image>().enabled = (i != heroZombieIndices[selectedChar]);
		}
		// If the hidden entry is index 0, or the hero has no mapping, browsing starts at index 1.
		if ((heroZombieIndices.Length <= selectedChar) || (heroZombieIndices[selectedChar] == 0))
		{
			zpCurrSel = 1;
		}
		
		ActivateZombipediaChar();
	}
	
	public void OnStory()
	{
	}
	
	public void OnPollz()
	{
		Application.OpenURL("http://gamesite.example/zombie-polls");
	}
	
	public void OnArenaMode()
	{
		NativePlugin.AppboyLogEvent ("ArenaModeSelected", string.Empty);
		Constants.InGameSettings.IsArenaModeEnabled = true;
		// Assumes every scene after index 0 is unlocked, then stops at the first locked level. For
		// example, with levels 1 to 6 unlocked and 7 locked, the count is 6.
		int unlockedLevelsCount = Application.levelCount - 1;
		for(int i = 1; i < Application.levelCount; i++)
		{
			
			string levelUnlockedKey = string.Format(Constants.MenuSettings.LEVEL_UNLOCKED_PREF + "{0}", i);
			bool isUnlocked = PlayerPrefs.GetInt(levelUnlockedKey, 0) == 1;
			
			if (!isUnlocked)
			{
				unlockedLevelsCount = i - 1;
				break;
			}
		}
		// The max bound is exclusive, so adding 1 lets the last unlocked level be drawn. A level
		// that is a multiple of LEVEL_COUNT_PER_WORLD steps down by one; with a count of 10, a
		// draw of 10 loads scene 9.
		int level = UnityEngine.Random.Range(1, unlockedLevelsCount + 1);
		
		if(level % Constants.MenuSettings.LEVEL_COUNT_PER_WORLD == 0)
		{
			level--;
		}
		ActivateLoading();
		backgroundMusic.Stop();
		Application.LoadLevel(level);
	}

	public void ActivateMainMenu()
	{
		int selectedChar = PlayerPrefs.GetInt (Constants.MenuSettings.SELECTED_CHARACTER_PREF, 0);

		mainMenuCanvas.SetActive(true);

		// In both character groups, only the child at the saved index stays active.
		for (int i = 0; i < homeCharacters.childCount; i++)
		{
			homeCharacters.GetChild(i).gameObject.SetActive(i == selectedChar);
		}
		
		for (int i = 0; i < secondCharacters.childCount; i++)
		{
			secondCharacters.GetChild(i).gameObject.SetActive(i == selectedChar);
		}
	}

	
	public void OnSelectStart()
	{
		// The choice is saved only here; OnBackFromCharSelect returns to the menu without saving
		// it.
		PlayerPrefs.SetInt(Constants.MenuSettings.SELECTED_CHARACTER_PREF, selectedCharacter);
		selectCharCanvas.SetActive(false);
		ActivateMainMenu();
		RearrangeMainButtons();
	}
	
	public void OnStoryMode()
	{
		NativePlugin.AppboyLogEvent("StoryModeSelected", string.Empty);
		mainMenuCanvas.SetActive(false);
		worldSelectorCanvas.SetActive(true);
		
		// In each world, children before index 3 are not level buttons, so only level animators
		// are enabled. ActivateCurrentWorld uses the same offset.
		int startIdx = 3;
		for(int j = 0; j < worldParents.Length; j++)
		{
			for(int i = startIdx; i < worldParents[j].transform.childCount; i++)
			{
				var level = worldParents[j].transform.GetChild(i);
				if (level.GetComponent<SpritesAnimator>())
				{
					level.GetComponent<SpritesAnimator>().enabled = true;
				}
			}
		}
		
		
		// Opens on the world of the last played level, using integer division; with a per-world
		// count of 10, level 23 gives world 2.
		currentWorldIndex = PlayerPrefs.GetInt("LastPlayedLevel", 0) / Constants.MenuSettings.LEVEL_COUNT_PER_WORLD;
		
		ActivateCurrentWorld();
	}
	
	#endregion
	
	#region Character Selection Menu
	
	public void ShowCharacterSelect(bool firstTime = false)
	{
		// Reloads the saved index, so browsing starts from the hero already chosen.
		selectedCharacter = PlayerPrefs.GetInt(Constants.MenuSettings.SELECTED_CHARACTER_PREF, 0);
		ActivateCharacter();
		mainMenuCanvas.SetActive(false);
		selectCharCanvas.SetActive(true);
		
		charactersMenuBottomTitle.SetActive(false);
		charactersMenuShopButtons.SetActive(true);
	}
	
	public void OnMusicValueChanged()
	{
		// Reads the slider from the currently selected UI object and returns when nothing is
		// selected. A value change made while no object is selected therefore writes no
		// preference.
		if (!EventSystem.current.currentSelectedGameObject) {
			return;
		}
		var slider = EventSystem.current.currentSelectedGameObject.GetComponent<Slider>();
		PlayerPrefs.SetFloat(Constants.MenuSettings.MUSIC_VOLUME_PREF, slider.value);
		backgroundMusic.volume = slider.value;
	}
	
	public void OnSfxValueChanged()
	{
		if (!EventSystem.current.currentSelectedGameObject) {
			return;
		}
		var slider = EventSystem.current.currentSelectedGameObject.GetComponent<Slider>();
		PlayerPrefs.SetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, slider.value);
	}
	
	public void OnBackFromCharSelect()
	{
		selectCharCanvas.SetActive(false);
		ActivateMainMenu();
	}
	
	private void ActivateCharacter()
	{
		for (int i = 0; i < charactersParent.childCount; i++)
		{
			charactersParent.GetChild(i).gameObject.SetActive(i == selectedCharacter);
		}
		// The label is the child object's name; selectedCharacter must be below childCount.
		characterNameLbl.text = charactersParent.GetChild(selectedCharacter).name;
	}
	
	public void OnNextChar()
	{
		// Wraps around: with 4 characters, index 3 moves to 0.
		selectedCharacter = (selectedCharacter + 1) % charactersParent.childCount;
		ActivateCharacter();
	}
	
	public void OnPrevChar()
	{
		selectedCharacter--;
		if (selectedCharacter < 0) {
			selectedCharacter = charactersParent.childCount - 1;
		}
		ActivateCharacter();
	}
	
	#endregion
	
	#region WorldSelector Methods
	
	private void ActivateCurrentWorld()
	{
		// The arrows are hidden at the first and last world, although OnNextWorld and
		// OnPreviousWorld themselves wrap around.
		worldSelectionBtns[0].SetActive(currentWorldIndex > 0);
		worldSelectionBtns[1].SetActive(currentWorldIndex < (worldParents.Length - 1));
		
		for (int i = 0; i < worldParents.Length; i++)
		{
			worldParents[i].SetActive(i == currentWorldIndex);
		}
		
		int startIdx = 3;
		for(int i = startIdx; i < worldParents[currentWorldIndex].transform.childCount; i++)
		{
			var level = worldParents[currentWorldIndex].transform.GetChild(i);
			int idx = i - startIdx;
			// Example: in world 1, child 5 gives idx 2 and, with a per-world count of 10, key
			// index 12. The first level of world 0 is always treated as unlocked.
			int levelIdx = Constants.MenuSettings.LEVEL_COUNT_PER_WORLD * currentWorldIndex + idx;
			string levelUnlockedKey = string.Format(Constants.MenuSettings.LEVEL_UNLOCKED_PREF + "{0}", levelIdx);
			
			bool isUnlocked = (currentWorldIndex == 0 && idx == 0) ? true : (PlayerPrefs.GetInt(levelUnlockedKey, 0) == 1);
				
			// A locked level hides its image and shows child 0 instead. OnLoadLevel ignores taps
			// on buttons whose Image is disabled.
			level.GetComponent<Image>().enabled = isUnlocked;
			level.GetChild(0).gameObject.SetActive(!isUnlocked);
		}
	}
	
	public void OnBackFromWorldSelector()
	{
		worldSelectorCanvas.SetActive(false);
		
		ActivateMainMenu();
	}
	
	public void OnNextWorld()
	{
		currentWorldIndex = (currentWorldIndex + 1) % worldParents.Length;
		
		ActivateCurrentWorld();	
	}
	public void OnPreviousWorld()
	{
		currentWorldIndex--;
		if (currentWorldIndex < 0) {
			currentWorldIndex = worldParents.Length - 1;
		}
		
		ActivateCurrentWorld();	
	}
	#endregion
	
	
	//LOADING
	private void ActivateLoading()
	{
		loadingObject.SetActive(true);
		// Expects a Blur component on the main camera.
		Camera.main.GetComponent<Blur>().enabled = true;
	}
	
	public void OnLoadLevel()
	{
		var go = EventSystem.current.currentSelectedGameObject;
		if (go == null || go.GetComponent<Image>().enabled == false)
		{
			return;
		}

		var levelName = go.name.ToLower();
		// The button name must be "level" followed by a number, in any case; for example, "Level3"
		// gives 3. In world 1 with a per-world count of 10, that loads scene 13.
		int idx = int.Parse(levelName.Substring("level".Length));
		int level = currentWorldIndex * Constants.MenuSettings.LEVEL_COUNT_PER_WORLD + idx;
		
		ActivateLoading();
		
		backgroundMusic.Stop();
		Application.LoadLevel(level);
		Resources.UnloadUnusedAssets();
		// Cleared so the loaded level runs in story mode; OnArenaMode sets it to true.
		Constants.InGameSettings.IsArenaModeEnabled = false;
	}
	
	#region Zombipedia
	public void OnBackFromZombipedia()
	{
		zombipediaCanvas.SetActive(false);
		
		ActivateMainMenu();
	}

	private void ActivateZombipediaChar()
	{
		for (int i = 0; i < zpHeroImgsParent.childCount; i++)
		{
			zpHeroImgsParent.GetChild(i).gameObject.SetActive(i == zpCurrSel);
		}
		zpHeroTitleLbl.text = zpHeroImgsParent.GetChild(zpCurrSel).name;
	}
	
	public void OnZombipediaNext()
	{
		// Steps past one disabled entry, the hero's own zombie hidden by OnZombipedia. For
		// example, with entry 2 hidden, moving on from 1 lands on 3.
		zpCurrSel = ++zpCurrSel % zpHeroImgsParent.childCount;
		if (!zpHeroImgsParent.GetChild(zpCurrSel).GetComponent<Image>().enabled)
		{
			zpCurrSel = ++zpCurrSel % zpHeroImgsParent.childCount;
		}
		ActivateZombipediaChar();
	}
	
	public void OnZombipediaPrev()
	{
		// Same as OnZombipediaNext in reverse, wrapping from 0 to the last entry.
		zpCurrSel--;
		if (zpCurrSel < 0) {
			zpCurrSel = zpHeroImgsParent.childCount - 1;
		}
		if (!zpHeroImgsParent.GetChild(zpCurrSel).GetComponent<Image>().enabled)
		{
			zpCurrSel--;
			if (zpCurrSel < 0) {
				zpCurrSel = zpHeroImgsParent.childCount - 1;
			}
		}
		ActivateZombipediaChar();
	}

	public void OnZombipediaSound()
	{
		float volume = PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f);
		// zombieSounds follows the same order as the image children. The sound plays on the main
		// camera's AudioSource at the saved SFX volume.
		Camera.main.GetComponent<AudioSource>().PlayOneShot(zombieSounds[zpCurrSel], volume);
	}
	
	#endregion
	
	public void ButtonTapPlay()
	{
		// Uses this object's own AudioSource at the saved SFX volume, with 0.5 as the default.
		GetComponent<AudioSource>().PlayOneShot(buttonTapClip, PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f));
	}
	#region Info
	public void OnShowInfo()
	{
		mainMenuCanvas.SetActive(false);
		infoCanvas.SetActive(true);
	}
	
	public void OnFacebookLike()
	{
		Application.OpenURL("https://www.facebook.com/gamepage");
	}
	
	public void OnBackFromInfo()
	{
		infoCanvas.SetActive(false);
		ActivateMainMenu();
	}
	
	#endregion
	
	public void GoToRageWarsStorePage()
	{
		ButtonTapPlay();
	}
	
	#endregion
}
