// Stands in for the ad mediation SDKs (Unity Ads, Chartboost, AdMob): a video is always ready and is watched to the end.
using System;
using UnityEngine;

public static class AdsManager
{
	public static eAdNetworks[] InterNetworks = { eAdNetworks.Unity };
	public static eAdNetworks[] VideoNetworks = { eAdNetworks.Unity };

	static Action onAdStart;
	static Action onRewarded;

	// getFlag: the callers pass () => false; the source does not say what it asks.
	public static void Init(GameObject host, Func<float> getMusicVolume, Action<float> setMusicVolume, Func<bool> getFlag,
		Action onAdStart, Action onRewarded, Action onFailed)
	{
		AdsManager.onAdStart = onAdStart;
		AdsManager.onRewarded = onRewarded;
	}

	public static eAdNetworks GetAdNetwork(eAdType type)
	{
		eAdNetworks[] networks = type == eAdType.Video ? VideoNetworks : InterNetworks;
		return networks != null && networks.Length > 0 ? networks[0] : eAdNetworks.None;
	}

	public static bool IsVideoReady(eAdNetworks network = eAdNetworks.None)
	{
		return true;
	}

	// flag: the callers pass false; the source does not say what it asks.
	public static void ShowVideoAd(bool rewarded, Action onComplete, bool flag = false, eAdNetworks network = eAdNetworks.None)
	{
		Debug.Log("[Ads] video " + network + " watched to the end");

		if (onAdStart != null)
			onAdStart();
		if (onComplete != null)
			onComplete();
		if (rewarded && onRewarded != null)
			onRewarded();
	}

	public static void ShowInterstitial()
	{
		Debug.Log("[Ads] interstitial shown");
	}
}
