/*
 * Holds the shop's selection colours and writes unlock flags to PlayerPrefs with the same key
 * scheme ShopMenu reads, a prefix followed by the index.
 */
using UnityEngine;

public static class Utils {

	public static Color SelectedColor()
	{
		return Color.green;
	}

	public static Color UnSelctedColor()
	{
		return Color.white;
	}

	public static void UnlockAllWeapons(string value, int weaponsCount)
	{
		// The value argument is only logged.
		Debug.Log ("UnlockAllWeapons: " + value);
		for (int i = 0; i < weaponsCount; i++) {
			PlayerPrefs.SetInt (string.Format (Constants.InGameSettings.WEAPON_UNLOCKED_PREF + "{0}", i), 1);
		}
	}

	public static void UnlockAllHeroes(string value, int heroesStartIndexWithPrice, int heroesCount)
	{
		Debug.Log ("UnlockAllHeroes: " + value);
		// Starts one past heroesStartIndexWithPrice, e.g. with 1 and 4 it unlocks heroes 2 and 3
		// only.
		for (int i = heroesStartIndexWithPrice + 1; i < heroesCount; i++) {
			PlayerPrefs.SetInt (string.Format (Constants.InGameSettings.HEROES_UNLOCKED_PREF + "{0}", i), 1);
		}
	}

	public static void UnlockAll(string value, int weaponsCount, int heroesStartIndexWithPrice, int heroesCount)
	{
		UnlockAllWeapons (value, weaponsCount);
		UnlockAllHeroes (value, heroesStartIndexWithPrice, heroesCount);
	}
}
