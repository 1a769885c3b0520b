// Stand-in for the ads service: logs full-screen ad requests and counts banner-off screens.
using UnityEngine;

public static class GameAdsController {
	public static int bannerOffCount;
	public static bool bannerVisible { get { return bannerOffCount == 0; } }

	public static void ShowFullScreen (bool backFromMultiplayer) {
		Debug.Log("Ads: full-screen ad requested, backFromMultiplayer=" + backFromMultiplayer);
	}

	public static void OnEnterBannerOff () { if (bannerOffCount++ == 0) Debug.Log("Ads: banner hidden"); }

	public static void OnLeaveBannerOff () { if (--bannerOffCount == 0) Debug.Log("Ads: banner shown"); }
}
