// Stand-in for the MoPub ad service. Plain: each call is logged; no ad is ever loaded or shown.
using UnityEngine;

public class MoPubBase
{
	public enum AdPosition { TopLeft, TopCenter, TopRight, Centered, BottomLeft, BottomCenter, BottomRight }
}

public class MoPubAndroid : MoPubBase
{
	public static void RequestInterstitialAd(string adUnitId, string keywords) => Debug.Log("MoPub: RequestInterstitialAd " + adUnitId);

	public static void ShowInterstitialAd(string adUnitId) => Debug.Log("MoPub: ShowInterstitialAd " + adUnitId);

	public static void CreateBanner(string adUnitId, AdPosition position) => Debug.Log("MoPub: CreateBanner " + adUnitId + " " + position);

	public static void DestroyBanner(string adUnitId) => Debug.Log("MoPub: DestroyBanner " + adUnitId);
}

public class MoPubManager
{
	public enum INTERSTITIAL_STATES { NONE, LOADING, LOADED, SHOWN, FAILED }

	public static INTERSTITIAL_STATES INTERSTITIAL_AD_STATE = INTERSTITIAL_STATES.NONE;
}
