/*
 * Drives the remove-ads shop entry. Its button shows the price or a removed label, a bonus text
 * shows the total kills, and the banner is hidden once the AdsRemoved flag is set.
 */
using UnityEngine;
using UnityEngine.UI;
using Heyzap;

public class RemoveAdz : ShopMenu {
	
	#region Methods
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	void OnEnable()
	{
		// Requests product info, then refreshes the label; the price comes from NativePlugin.
		NativePlugin.RequestProductInfo ();
		RefreshText();
	}
	
	void RefreshText()
	{
		if (PlayerPrefs.GetInt ("AdsRemoved", 0) == 1) {
			
			shopSelectButton.transform.GetChild(0).GetComponent<Text>().text = Constants.MenuSettings.AD_REMOVED;
		} else {
			shopSelectButton.transform.GetChild(0).GetComponent<Text>().text = NativePlugin.GetRemoveAdsPrice ();
		}
		
		if (BonusText != null) {
			BonusText.text = PlayerPrefs.GetInt(Constants.InGameSettings.TOTAL_ENEMY_KILLED_PREF, 0) + string.Empty;
		}
	}
	
	#region Public Methods
	
	public void OnRemoveAd()
	{
		// Does nothing once ads are removed, so the purchase can't be started twice.
		if (PlayerPrefs.GetInt ("AdsRemoved", 0) == 1) {
			return;
		}

		NativePlugin.RemoveAds ();
	}
	
	/// <summary>
	/// Hides the banner and updates the label when the purchase result arrives.
	/// </summary>
	public void UpdateShopSelection(string value)
	{
		if (PlayerPrefs.GetInt ("AdsRemoved", 0) == 1) {
			HZBannerAd.Hide();
		}
		
		RefreshText ();
	}
	
	#endregion
	
	#endregion
	
}
