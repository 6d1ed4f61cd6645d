// Stands in for Prime31's AdBinding (iOS iAd), which this machine has not: no ad is ever loaded, calls log.
using UnityEngine;

public static class AdBinding
{
	public static void createAdBanner(bool bannerOnBottom) { Debug.Log("iAd not available: no banner (" + (bannerOnBottom ? "bottom" : "top") + ")"); }
	public static void destroyAdBanner() { Debug.Log("iAd not available: no banner to remove"); }
	public static bool isInterstitalLoaded() { return false; }
	public static void showInterstitial() { Debug.Log("iAd not available: no interstitial"); }
}
