/*
 * A shop page that steps through the bundle images under shopImagesParent, showing one at a time.
 * Each bundle's purchase state is stored in PlayerPrefs under a key made from a prefix and the
 * bundle index. RefreshTexts shows either a green bought label or the price given by NativePlugin.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroezShop : ShopMenu 
{
	/// <summary>
	/// Index of the bundle on show; the next and previous handlers keep it within 0 to childCount -
	/// 1.
	/// </summary>
	private int currBundle = 0;

	void Start () 
	{
	}

	void Update () 
	{
	}

	void OnEnable()
	{
		RefreshTexts();
	}

	public void OnNextWeapon()
	{
		currBundle++;

		// Wraps forward; with 3 bundles, index 2 becomes 3 and then 0.
		currBundle %= shopImagesParent.childCount;

		RefreshTexts();
	}

	public void OnPrevWeapon()
	{
		currBundle--;

		if(currBundle < 0)
		{
			currBundle = shopImagesParent.childCount - 1;
		}

		RefreshTexts();
	}

	public void BuyBundle()
	{
		// The key is the prefix followed by the index, so bundle 2 uses the prefix with 2
		// appended.
		string bundleUnlockedKey = string.Format(Constants.InGameSettings.BUNDLES_UNLOCKED_PREF + "{0}", currBundle);
		bool bundleUnlocked = PlayerPrefs.GetInt(bundleUnlockedKey, 0) == 1;

		if(bundleUnlocked)
		{
			return;
		}

		NativePlugin.BuyBundle(currBundle);
		// The bundle is marked unlocked right after the purchase call, without waiting for a
		// result.
		PlayerPrefs.SetInt(bundleUnlockedKey, 1);

		// Bundles 0 and 2 also set a weapon-unlocked key for each index from 0 to the number of
		// shop images minus 1.
		if(currBundle == 0)
		{
			for(int i = 0; i < shopImagesParent.childCount; i++)
			{
				string weaponKey = string.Format(Constants.InGameSettings.WEAPON_UNLOCKED_PREF + "{0}", i);
				PlayerPrefs.SetInt(weaponKey, 1);
			}
		}
		else if(currBundle == 2)
		{
			for(int i = 0; i < shopImagesParent.childCount; i++)
			{
				string weaponKey = string.Format(Constants.InGameSettings.WEAPON_UNLOCKED_PREF + "{0}", i);
				PlayerPrefs.SetInt(weaponKey, 1);
			}
		}

		RefreshTexts();
	}

	private void RefreshTexts()
	{
		GameObject currBundleObj = null;

		string bundleUnlockedKey = string.Format(Constants.InGameSettings.BUNDLES_UNLOCKED_PREF + "{0}", currBundle);
		bool bundleUnlocked = PlayerPrefs.GetInt(bundleUnlockedKey, 0) == 1;

		// Activates only the current bundle's image and keeps a reference to it for the label
		// below.
		for(int i = 0; i < shopImagesParent.childCount; i++)
		{
			shopImagesParent.GetChild(i).gameObject.SetActive(i == currBundle);

			if(i == currBundle)
			{
				currBundleObj = shopImagesParent.GetChild(i).gameObject;
			}
		}

		if(bundleUnlocked)
		{
			// The label is the first child of the bundle image's second child.
			currBundleObj.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = Constants.MenuSettings.BUNDLE_BOUGHT;
			currBundleObj.transform.GetChild(1).GetChild(0).GetComponent<Text>().color = Color.green;
		}
		else
		{
			currBundleObj.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = NativePlugin.GetBundlesPrice(currBundle);
			currBundleObj.transform.GetChild(1).GetChild(0).GetComponent<Text>().color = Color.white;
		}
	}
}
