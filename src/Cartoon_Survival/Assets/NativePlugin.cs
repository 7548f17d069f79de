using UnityEngine;
using System.Runtime.InteropServices;

public class NativePlugin {

	[DllImport ("__Internal")]
	private static extern void _RequestProductInfo();

	[DllImport ("__Internal")]
	private static extern void _BuyProduct(int index);

	[DllImport ("__Internal")]
	private static extern void _BuyPresident(int index);

	[DllImport ("__Internal")]
	private static extern void _BuyBundle(int index);

	[DllImport ("__Internal")]
	private static extern string _GetProductPrice(int index);

	[DllImport ("__Internal")]
	private static extern string _GetRemoveAdsPrice();

	[DllImport ("__Internal")]
	private static extern string _GetPresidentsPrice(int index);

	[DllImport ("__Internal")]
	private static extern string _GetBundlesPrice(int index);

	[DllImport ("__Internal")]
	private static extern void _ReleaseInapps();

	[DllImport ("__Internal")]
	private static extern void _RestorePurchases();

	[DllImport ("__Internal")]
	private static extern void _RemoveAds();

	[DllImport ("__Internal")]
	private static extern void _ShareImage(string imagePath, string message, string url, float cropRatio);

	[DllImport ("__Internal")]
	private static extern void _ShareDataOnServer();

	[DllImport ("__Internal")]
	private static extern void _AppboyLogEvent(string key, string value);

	
	[DllImport ("__Internal")]
	private static extern void _Pollz();

	[DllImport ("__Internal")]
	private static extern void _Authenticate();

	[DllImport ("__Internal")]
	private static extern void _ShowLeaderboard();

	[DllImport ("__Internal")]
	private static extern void _SubmitScore(string leaderboardId, int score);

	public static void RequestProductInfo()
	{
		#if UNITY_ANDROID
		AndroidJavaClass plugin = new AndroidJavaClass("com.TallaVan.ElectionWarz.AndroidPlugin");
		plugin.CallStatic("requestProductInfo");
		#else
		#endif
	}
	
	public static void BuyProduct(int index)
	{
		#if UNITY_ANDROID
		AndroidJavaClass plugin = new AndroidJavaClass("com.TallaVan.ElectionWarz.AndroidPlugin");
		plugin.CallStatic("buyProduct", index);
		#else
		#endif
	}

	public static void BuyPresident(int index)
	{
		#if UNITY_ANDROID
		AndroidJavaClass plugin = new AndroidJavaClass("com.TallaVan.ElectionWarz.AndroidPlugin");
		plugin.CallStatic("buyPresident", index);
		#else
		#endif
	}

	public static void BuyBundle(int index)
	{
		#if UNITY_ANDROID
		AndroidJavaClass plugin = new AndroidJavaClass("com.TallaVan.ElectionWarz.AndroidPlugin");
		plugin.CallStatic("buyBundle", index);
		#else
		#endif
	}

	public static string GetRemoveAdsPrice()
	{
		#if UNITY_ANDROID
		AndroidJavaClass plugin = new AndroidJavaClass("com.TallaVan.ElectionWarz.AndroidPlugin");
		return plugin.CallStatic<string>("getRemoveAdsPrice");
		#else
		return string.Empty;
		#endif
	}
	
	public static string GetProductPrice(int index)
	{
		#if UNITY_ANDROID
		AndroidJavaClass plugin = new AndroidJavaClass("com.TallaVan.ElectionWarz.AndroidPlugin");
		return plugin.CallStatic<string>("getProductPrice", index);
		#else
		return string.Empty;
		#endif
	}

	public static string GetPresidentsPrice(int index)
	{
		#if UNITY_ANDROID
		AndroidJavaClass plugin = new AndroidJavaClass("com.TallaVan.ElectionWarz.AndroidPlugin");
		return plugin.CallStatic<string>("getPresidentsPrice", index);
		#else
		return string.Empty;
		#endif
	}

	public static string GetBundlesPrice(int index)
	{
		#if UNITY_ANDROID
		AndroidJavaClass plugin = new AndroidJavaClass("com.TallaVan.ElectionWarz.AndroidPlugin");
		return plugin.CallStatic<string>("getBundlesPrice", index);
		#else
		return string.Empty;
		#endif
	}

	public static void ReleaseInapps()
	{
		
	}

	public static void RestorePurchases()
	{
		#if UNITY_ANDROID
		AndroidJavaClass plugin = new AndroidJavaClass("com.TallaVan.ElectionWarz.AndroidPlugin");
		plugin.CallStatic("restorePurchases");
		#else
		#endif
	}

	public static void RemoveAds()
	{
		#if UNITY_ANDROID
		AndroidJavaClass plugin = new AndroidJavaClass("com.TallaVan.ElectionWarz.AndroidPlugin");
		plugin.CallStatic("removeAds");
		#else
		#endif
	}

	public static void Pollz()
	{
	}

	// Share
	public static void ShareImage(string imagePath, string message, string url, float cropRatio)
	{
		#if UNITY_ANDROID
		AndroidJavaClass plugin = new AndroidJavaClass("com.TallaVan.ElectionWarz.AndroidPlugin");
		plugin.CallStatic("shareImage", imagePath, message, url, cropRatio);
		#else
		#endif
	}

	// Authenticate
	public static void Authenticate()
	{
		#if UNITY_ANDROID
		AndroidJavaClass plugin = new AndroidJavaClass("com.TallaVan.ElectionWarz.AndroidPlugin");
		plugin.CallStatic("authenticate");
		#else
		#endif
	}

	// Show Leaderboard
	public static void ShowLeaderboard()
	{
		#if UNITY_ANDROID
		AndroidJavaClass plugin = new AndroidJavaClass("com.TallaVan.ElectionWarz.AndroidPlugin");
		plugin.CallStatic("showLeaderboard");
		#else
		#endif
	}
	
	// Submit Score
	public static void SubmitScore(string leaderboardId, int score)
	{
		#if UNITY_ANDROID
		AndroidJavaClass plugin = new AndroidJavaClass("com.TallaVan.ElectionWarz.AndroidPlugin");
		plugin.CallStatic("submitScore", score);
		#else
		#endif
	}

	public static void ShareDataOnServer()
	{
		#if UNITY_ANDROID
		AndroidJavaClass plugin = new AndroidJavaClass("com.TallaVan.ElectionWarz.AndroidPlugin");
		plugin.CallStatic("shareDataOnServer");
		#else
		#endif
	}



	public static void AppboyLogEvent(string key, string value)
	{
		#if UNITY_ANDROID
		AndroidJavaClass plugin = new AndroidJavaClass("com.TallaVan.ElectionWarz.AndroidPlugin");
		plugin.CallStatic("appboyLogEvent", key, value);
		#else
		#endif
	}
}
