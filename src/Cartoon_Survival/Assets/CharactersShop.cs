/*
 * Character selection screen that shows one character and its background at a time, marks it
 * selected, selectable or priced, and saves the choice to SELECTED_CHARACTER_PREF. Characters up
 * to heroesStartIndexWithPrice are free; others unlock by a native purchase or, above
 * heroesStartIndexWithBonusPrice, by spending the stored kill total. With mainMenu assigned it
 * returns to the main menu; without it, it hides itself, re-enables parentObject and may destroy
 * itself and the other shop canvases. Every navigation or purchase step ends in ActivateCharacter,
 * which rebuilds the visible state from prefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharactersShop : MonoBehaviour {

	public GameObject mainMenuCanvas;
	public Transform homeCharacters;
	public Transform secondCharacters;
	public GameObject selectCharCanvas;
	public Transform charactersParent;

	/// <summary>
	/// When true, leaving the screen without mainMenu destroys this object and the weapons,
	/// bundles, remove-ads and unlock shop canvases.
	/// </summary>
	[HideInInspector] public bool shouldDestroy = false;
	/// <summary>
	/// Object re-enabled on leaving when mainMenu is not set.
	/// </summary>
	[HideInInspector] public GameObject parentObject;

	/// <summary>
	/// Index into both charactersParent and backgrounds children, so the two lists must share order
	/// and length.
	/// </summary>
	private int selectedCharacter;


	public Text characterNameLbl;
	public GameObject weaponsShopCanvas;
	public GameObject bundlesShopCanvas;
	public GameObject removeAdzShopCanvas;
	public GameObject unlockShopCanvas;

	public Transform backgrounds;
	public MainMenu mainMenu;

	public int heroesCount;
	/// <summary>
	/// Characters with index up to and including this value count as unlocked without a pref, e.g.
	/// with 2, indices 0 to 2 are free.
	/// </summary>
	public int heroesStartIndexWithPrice;
	/// <summary>
	/// Only characters above this index get the second, kill-total price button.
	/// </summary>
	public int heroesStartIndexWithBonusPrice;

	public GameObject SelectButton;
	public GameObject StartButton;
	public GameObject BackButton;
	public GameObject UnlockButton;

	public Text BonusText;

	public GameObject charactersMenuBottomTitle;
	public GameObject charactersMenuShopButtons;


	// Use this for initialization
	void Start () 
	{
		// Defaults to 0 here, unlike the -1 check in OnEnable, so a first run shows character 0.
		selectedCharacter = PlayerPrefs.GetInt (Constants.MenuSettings.SELECTED_CHARACTER_PREF, 0);
		ActivateCharacter ();
	}
	
	// Update is called once per frame
	void Update () 
	{	
	}

	void OnEnable()
	{
		NativePlugin.RequestProductInfo ();

		// A missing pref means no character was ever saved; that first-run state offers only
		// StartButton.
		bool firstPlayed = PlayerPrefs.GetInt (Constants.MenuSettings.SELECTED_CHARACTER_PREF, -1) == -1;

		if (firstPlayed) {
			BackButton.SetActive(false);
			SelectButton.SetActive(false);
			StartButton.SetActive(true);
			UnlockButton.SetActive(false);
		} else {
			BackButton.SetActive(true);
			SelectButton.SetActive(true);
			StartButton.SetActive(false);
			UnlockButton.SetActive(true);
		}

		selectedCharacter = PlayerPrefs.GetInt (Constants.MenuSettings.SELECTED_CHARACTER_PREF, 0);
		ActivateCharacter ();
	}

	void OnDisable()
	{
		
	}

	public void OnSelectStart()
	{
		// Logs the chosen child's name through NativePlugin before saving the index.
		NativePlugin.AppboyLogEvent ("SelectedCharacter", charactersParent.GetChild(selectedCharacter).name);

		PlayerPrefs.SetInt (Constants.MenuSettings.SELECTED_CHARACTER_PREF, selectedCharacter);

		if (mainMenu != null) {
			selectCharCanvas.SetActive(false);
			mainMenu.ActivateMainMenu ();
			mainMenu.RearrangeMainButtons ();

			if(charactersMenuBottomTitle != null)
			{
				charactersMenuBottomTitle.SetActive(false);
				charactersMenuShopButtons.SetActive(true);
			}
		}else{
			// Flags the change for other code, then leaves the same way the back button does.
			Constants.InGameSettings.HeroChangedInShop = true;
			OnBackFromCharSelect ();
		}

	}

	public void OnBackFromCharSelect()
	{
		if (mainMenu != null) {
			selectCharCanvas.SetActive(false);
			mainMenu.ActivateMainMenu ();
		} else {
			parentObject.SetActive (true);
			gameObject.SetActive (false);

			// Destroys this screen and the four shop canvases it can open, so none remain after
			// the visit.
			if (shouldDestroy) {
				Destroy (gameObject);
				Destroy (weaponsShopCanvas);
				Destroy (bundlesShopCanvas);
				Destroy (removeAdzShopCanvas);
				Destroy (unlockShopCanvas);
			}
		}
	}

	public void OnRestorePurchases()
	{
		NativePlugin.RestorePurchases ();
	}

	public void BuyPresidentWithBonus()
	{
		// The bonus unlock applies only to indices above heroesStartIndexWithBonusPrice.
		if (selectedCharacter <= heroesStartIndexWithBonusPrice) {
			return;
		}
		
		// Check if this president is already bought
		string dataHerosStr = Constants.InGameSettings.HEROES_UNLOCKED_PREF + "{0}";
		dataHerosStr = string.Format (dataHerosStr, selectedCharacter);
		bool isHerosUnlocked = PlayerPrefs.GetInt (dataHerosStr, 0) == 1;
		if (isHerosUnlocked) {
			return;
		}
		
		// Check if player has enough score to buy this president
		int totalEnemyScoreInQueue = PlayerPrefs.GetInt (Constants.InGameSettings.TOTAL_ENEMY_KILLED_PREF, 0);
		// With a price of 100, a total of 120 passes and leaves 20; a total of 80 returns with
		// nothing changed.
		if (totalEnemyScoreInQueue < Constants.MenuSettings.PRESIDENT_BONUS_PRICE) {
			return;
		}
		
		PlayerPrefs.SetInt (Constants.InGameSettings.TOTAL_ENEMY_KILLED_PREF, totalEnemyScoreInQueue - Constants.MenuSettings.PRESIDENT_BONUS_PRICE);
		// Saves the unlock under the same key ActivateCharacter reads, so the redraw below shows
		// the character as owned.
		PlayerPrefs.SetInt (dataHerosStr, 1);
		
		ActivateCharacter ();
	}

	public void BuyPresident()
	{
		Debug.Log ("Buy President");

		// Free characters need no purchase.
		if (selectedCharacter <= heroesStartIndexWithPrice) {
			return;
		}
		
		// Check if this president is already bought
		string dataHerosStr = Constants.InGameSettings.HEROES_UNLOCKED_PREF + "{0}";
		dataHerosStr = string.Format (dataHerosStr, selectedCharacter);
		bool isHerosUnlocked = PlayerPrefs.GetInt (dataHerosStr, 0) == 1;

		if (isHerosUnlocked) {
			// An owned character is selected instead of bought again.
			OnSelectStart();
			return;
		}

		// The native call only starts the purchase; no unlock pref is written here.
		NativePlugin.BuyPresident (selectedCharacter);

		ActivateCharacter ();
	}

	void ActivateCharacter()
	{
		for (int i = 0; i < charactersParent.childCount; i++) {
			charactersParent.GetChild(i).gameObject.SetActive(i == selectedCharacter);
		}

		characterNameLbl.text = charactersParent.GetChild(selectedCharacter).name;

		for (int i = 0; i < backgrounds.childCount; i++) {
			backgrounds.GetChild(i).gameObject.SetActive(i == selectedCharacter);
		}

		// The saved choice, compared below to mark the shown character as the selected one.
		int prevCharacter = PlayerPrefs.GetInt (Constants.MenuSettings.SELECTED_CHARACTER_PREF, 0);

		// Check if this character is already bought
		string dataHerosStr = Constants.InGameSettings.HEROES_UNLOCKED_PREF + "{0}";
		dataHerosStr = string.Format (dataHerosStr, selectedCharacter);
		bool isHerosUnlocked = PlayerPrefs.GetInt (dataHerosStr, 0) == 1;

		// Free characters count as unlocked whatever their pref holds.
		if (selectedCharacter <= heroesStartIndexWithPrice) {
			isHerosUnlocked = true;
		}

		// True only when no choice was ever saved; prevCharacter above then read as 0.
		bool firstPlayed = PlayerPrefs.GetInt (Constants.MenuSettings.SELECTED_CHARACTER_PREF, -1) == -1;
		
		if (isHerosUnlocked) {
			if(prevCharacter == selectedCharacter && !firstPlayed){
				// The label path is child 1, child 0, child 0 of the character; it shows the
				// selected string only for the saved choice after the first run.
				charactersParent.GetChild (selectedCharacter).GetChild (1).GetChild (0).GetChild (0).GetComponent<Text> ().text = Constants.MenuSettings.SELECTED_STRING;
				charactersParent.GetChild (selectedCharacter).GetChild (1).GetChild (0).GetChild (0).GetComponent<Text> ().color = Utils.SelectedColor();
			}else{
				if(firstPlayed)
				{
					StartButton.SetActive(true);
				}
				charactersParent.GetChild (selectedCharacter).GetChild (1).GetChild (0).GetChild (0).GetComponent<Text> ().text = Constants.MenuSettings.SELECT_STRING;
				charactersParent.GetChild (selectedCharacter).GetChild (1).GetChild (0).GetChild (0).GetComponent<Text> ().color = Utils.UnSelctedColor();
			}
		} else {
			// A locked character hides StartButton and shows its store price, which NativePlugin
			// returns empty off Android.
			StartButton.SetActive(false);
			charactersParent.GetChild (selectedCharacter).GetChild (1).GetChild (0).GetChild (0).GetComponent<Text> ().text = NativePlugin.GetPresidentsPrice(selectedCharacter);
			charactersParent.GetChild (selectedCharacter).GetChild (1).GetChild (0).GetChild (0).GetComponent<Text> ().color = Utils.UnSelctedColor();
		}

		// The second button (child 1, child 1) is handled only for bonus-priced characters.
		if (selectedCharacter > heroesStartIndexWithBonusPrice) {
			if (isHerosUnlocked) {

				if(prevCharacter == selectedCharacter){
					charactersParent.GetChild (selectedCharacter).GetChild (1).GetChild (1).GetChild (0).GetComponent<Text> ().text = Constants.MenuSettings.SELECTED_STRING;
					charactersParent.GetChild (selectedCharacter).GetChild (1).GetChild (1).GetChild (0).GetComponent<Text> ().color = Utils.SelectedColor();
				}else{
					charactersParent.GetChild (selectedCharacter).GetChild (1).GetChild (1).GetChild (0).GetComponent<Text> ().text = Constants.MenuSettings.SELECT_STRING;
					charactersParent.GetChild (selectedCharacter).GetChild (1).GetChild (1).GetChild (0).GetComponent<Text> ().color = Utils.UnSelctedColor();
				}

				// Once the character is unlocked this button is hidden, so the texts set just
				// above are not seen.
				charactersParent.GetChild (selectedCharacter).GetChild (1).GetChild (1).gameObject.SetActive (false);
			} else {
				// While locked, the button shows the bonus price as a plain number.
				charactersParent.GetChild (selectedCharacter).GetChild (1).GetChild (1).GetChild (0).GetComponent<Text> ().text = Constants.MenuSettings.PRESIDENT_BONUS_PRICE + string.Empty;
				charactersParent.GetChild (selectedCharacter).GetChild (1).GetChild (1).GetChild (0).GetComponent<Text> ().color = Utils.UnSelctedColor();
			}
		}

		// After the first run StartButton stays hidden, and SelectButton is offered only for an
		// unlocked character.
		if (!firstPlayed) {
			StartButton.SetActive(false);
			SelectButton.SetActive(isHerosUnlocked);
		}

		if (BonusText != null) {
			BonusText.text = PlayerPrefs.GetInt (Constants.InGameSettings.TOTAL_ENEMY_KILLED_PREF, 0) + string.Empty;
		}
	}

	
	/// <summary>
	/// The value is unused; the call only redraws from current prefs.
	/// </summary>
	public void UpdateShopSelection(string value)
	{
		ActivateCharacter ();
	}

	public void OnNextChar()
	{
		// Wraps forward, e.g. with 5 characters index 4 goes to 0.
		selectedCharacter = (selectedCharacter + 1) % charactersParent.childCount;
		ActivateCharacter ();
	}

	public void OnPrevChar()
	{
		selectedCharacter--;
		// Going back from 0 wraps to the last child.
		if (selectedCharacter < 0) {
			selectedCharacter = charactersParent.childCount - 1;
		}
		ActivateCharacter ();
	}

	public void OnWeaponsShop()
	{
		weaponsShopCanvas.SetActive (true);
		// With mainMenu the screen leaves through OnBackFromCharSelect; otherwise it just hides,
		// without re-enabling parentObject or destroying anything.
		if (mainMenu != null) {
			OnBackFromCharSelect();
		} else {
			gameObject.SetActive (false);
		}
	}

	public void OnBundlezShop()
	{
		bundlesShopCanvas.SetActive (true);
		if (mainMenu != null) {
			OnBackFromCharSelect();
		} else {
			gameObject.SetActive (false);
		}
	}

	public void OnUnlockShop()
	{
		// Opens on top; this screen stays active.
		unlockShopCanvas.SetActive (true);
	}

	public void OnRemoveAdzShop()
	{
		removeAdzShopCanvas.SetActive (true);
		if (mainMenu != null) {
			OnBackFromCharSelect();
		} else {
			gameObject.SetActive (false);
		}
	}

	public void UnlockAllWeapons(string value)
	{
		// The counts come from ShopMenu's static fields, not from this component's heroesCount
		// fields.
		Utils.UnlockAllWeapons (value, ShopMenu.weaponsCount);
	}
	
	public void UnlockAllHeroes(string value)
	{
		Utils.UnlockAllHeroes (value, ShopMenu.heroesStartIndexWithPrice, ShopMenu.heroesCount);
	}
	
	public void UnlockAll(string value)
	{
		Utils.UnlockAll (value, ShopMenu.weaponsCount, ShopMenu.heroesStartIndexWithPrice, ShopMenu.heroesCount);
	}

	public void PlayClickSound()
	{
		// Plays on a separate temporary object, so the click keeps sounding if this screen is
		// deactivated right after; the object is destroyed when the clip ends.
		GameObject clickAudio = new GameObject ("ClickAudio");
		clickAudio.AddComponent<AudioSource> ();
		clickAudio.GetComponent<AudioSource> ().volume = PlayerPrefs.GetFloat (Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f);
		clickAudio.GetComponent<AudioSource> ().clip = GetComponent<AudioSource> ().clip;
		clickAudio.GetComponent<AudioSource> ().Play ();
		Destroy (clickAudio, clickAudio.GetComponent<AudioSource> ().clip.length);
	}
}
