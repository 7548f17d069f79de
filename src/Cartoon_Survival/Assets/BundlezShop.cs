/*
 * Pages through bundle images under the inherited shopImagesParent, one visible at a time. Each
 * shown bundle is labelled as bought or with its store price from NativePlugin. A native purchase
 * starts only for a bundle not yet unlocked. Paging, enabling and the selection callback all end
 * in RefreshTexts, which re-reads the unlock pref each time.
 */
using UnityEngine;
using UnityEngine.UI;

public class BundlezShop : ShopMenu {

	/// <summary>
	/// Index of the shown bundle among shopImagesParent's children; starts at 0 and wraps in both
	/// directions.
	/// </summary>
	int currBundle;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable()
	{
		RefreshTexts ();
	}

	public void UpdateShopSelection(string value)
	{
		RefreshTexts ();
	}

	public void OnNextWeapon()
	{
		// Wraps forward, e.g. with 3 bundles index 2 becomes 0.
		currBundle = (currBundle + 1) % shopImagesParent.childCount;
		RefreshTexts ();
	}

	public void OnPrevWeapon()
	{
		currBundle--;
		if (currBundle < 0) {
			currBundle = shopImagesParent.childCount - 1;
		}
		RefreshTexts ();
	}

	public void BuyBundle()
	{
		string dataBundleStr = Constants.InGameSettings.BUNDLES_UNLOCKED_PREF + "{0}";
		dataBundleStr = string.Format (dataBundleStr, currBundle);
		// The unlock flag key is the prefix followed by the index, so index 1 reads the prefix
		// plus "1"; 1 means owned and a missing key reads as 0.
		bool isHerosUnlocked = PlayerPrefs.GetInt (dataBundleStr, 0) == 1;
		if (isHerosUnlocked) {
			return;
		}
		
		// Only starts the purchase; this method writes no unlock pref itself.
		NativePlugin.BuyBundle (currBundle);
	}

	public void UnlockAllWeapons(string value)
	{
		Utils.UnlockAllWeapons (value, weaponsCount);
	}

	public void UnlockAllHeroes(string value)
	{
		Utils.UnlockAllHeroes (value, heroesStartIndexWithPrice, heroesCount);
	}

	public void UnlockAll(string value)
	{
		Utils.UnlockAll (value, weaponsCount, heroesStartIndexWithPrice, heroesCount);
	}

	void RefreshTexts()
	{
		GameObject bundleObj = null;

		string dataBundleStr = Constants.InGameSettings.BUNDLES_UNLOCKED_PREF + "{0}";
		dataBundleStr = string.Format(dataBundleStr, currBundle);
		bool isBundlesUnlocked = PlayerPrefs.GetInt (dataBundleStr, 0) == 1;

		for (int i = 0 ; i<shopImagesParent.childCount; i++) 
		{
			shopImagesParent.GetChild(i).gameObject.SetActive(i == currBundle);
			if(i == currBundle)
			{
				bundleObj = shopImagesParent.GetChild(i).gameObject;
			}
		}

		if (isBundlesUnlocked) {
			// The price label is the first child of the bundle's second child.
			bundleObj.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = Constants.MenuSettings.BUNDLE_BOUGHT;
		} else {
			bundleObj.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = NativePlugin.GetBundlesPrice(currBundle);
		}

		if (BonusText != null) {
			BonusText.text = PlayerPrefs.GetInt (Constants.InGameSettings.TOTAL_ENEMY_KILLED_PREF, 0) + string.Empty;
		}
	}
}
