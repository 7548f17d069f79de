/*
 * Drives a weapon carousel and links to the other shop screens. Enabling it shows the saved
 * default weapon, next and previous wrap around the children of shopImagesParent, and selecting
 * either buys a locked weapon through NativePlugin or saves an unlocked one as default. Unlock
 * flags and the default weapon live in PlayerPrefs, with weapon 0 always unlocked. Back
 * reactivates parentObject and, when shouldDestroy is set, destroys this menu and every shop
 * canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopMenu : MonoBehaviour {

	[HideInInspector] public GameObject parentObject;
	[HideInInspector] public bool shouldDestroy = false;

	public GameObject heroesShopCanvas;
	public GameObject bundlezShopCanvas;
	public GameObject removeAdzShopCanvas;
	public GameObject unlockShopCanvas;
	public GameObject weaponsShopCanvas;

	// one child per weapon, in weapon order
	public Transform shopImagesParent;
	public GameObject shopSelectButton;
	public Text BonusText;

	public static int weaponsCount = 7;
	public static int heroesStartIndexWithPrice = 1;
	public static int heroesCount = 4;

	private int currWeapon;

	void OnEnable()
	{
		currWeapon = PlayerPrefs.GetInt (Constants.InGameSettings.DEFAULT_WEAPON_PREF, 0);
		RefreshWeapon ();
	}

	public void OnNextWeapon()
	{
		// Index wraps by child count, e.g. with 7 children, 6 goes to 0.
		currWeapon = (currWeapon + 1) % shopImagesParent.childCount;
		RefreshWeapon ();
	}

	public void OnPrevWeapon()
	{
		currWeapon--;
		if (currWeapon < 0) {
			currWeapon = shopImagesParent.childCount - 1;
		}
		RefreshWeapon ();
	}

	public void OnSelectWeapon()
	{
		if (!IsWeaponUnlocked (currWeapon)) {
			// Refreshes right after the call, so the label shows whatever unlock state PlayerPrefs
			// holds at that moment.
			NativePlugin.BuyProduct (currWeapon);
			RefreshWeapon ();
			return;
		}

		PlayerPrefs.SetInt (Constants.InGameSettings.DEFAULT_WEAPON_PREF, currWeapon);

		// When shouldDestroy is set, choosing a weapon flags the change through
		// WeaponChangedInShop and closes the menu; otherwise the menu stays open and redraws.
		if (shouldDestroy) {
			Constants.InGameSettings.WeaponChangedInShop = true;
			OnBack ();
		} else {
			RefreshWeapon ();
		}
	}

	public void OnHeroesShop()
	{
		OpenShop (heroesShopCanvas);
	}

	public void OnBundlezShop()
	{
		OpenShop (bundlezShopCanvas);
	}

	public void OnRemoveAdzShop()
	{
		OpenShop (removeAdzShopCanvas);
	}

	public void OnUnlockShop()
	{
		OpenShop (unlockShopCanvas);
	}

	public void OnWeaponsShop()
	{
		OpenShop (weaponsShopCanvas);
	}

	public void OnBack()
	{
		parentObject.SetActive (true);
		gameObject.SetActive (false);

		if (shouldDestroy) {
			Destroy (gameObject);
			Destroy (heroesShopCanvas);
			Destroy (bundlezShopCanvas);
			Destroy (removeAdzShopCanvas);
			Destroy (unlockShopCanvas);
			Destroy (weaponsShopCanvas);
		}
	}

	void OpenShop(GameObject shopCanvas)
	{
		shopCanvas.SetActive (true);
		gameObject.SetActive (false);
	}

	bool IsWeaponUnlocked(int weapon)
	{
		// Keys join the prefix with the index, e.g. the prefix followed by 3; only a stored 1
		// counts as unlocked.
		return weapon == 0 || PlayerPrefs.GetInt (string.Format (Constants.InGameSettings.WEAPON_UNLOCKED_PREF + "{0}", weapon), 0) == 1;
	}

	void RefreshWeapon()
	{
		for (int i = 0; i < shopImagesParent.childCount; i++) {
			shopImagesParent.GetChild(i).gameObject.SetActive(i == currWeapon);
		}

		bool isDefault = currWeapon == PlayerPrefs.GetInt (Constants.InGameSettings.DEFAULT_WEAPON_PREF, 0);
		Text selectText = shopSelectButton.transform.GetChild(0).GetComponent<Text>();

		if (!IsWeaponUnlocked (currWeapon)) {
			selectText.text = NativePlugin.GetProductPrice (currWeapon);
		} else {
			selectText.text = isDefault ? Constants.MenuSettings.SELECTED_STRING : Constants.MenuSettings.SELECT_STRING;
		}
		selectText.color = isDefault ? Utils.SelectedColor () : Utils.UnSelctedColor ();

		if (BonusText != null) {
			BonusText.text = PlayerPrefs.GetInt (Constants.InGameSettings.TOTAL_ENEMY_KILLED_PREF, 0) + string.Empty;
		}
	}
}
