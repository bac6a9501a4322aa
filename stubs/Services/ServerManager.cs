// Stands in for the game's server client: default settings, this machine's UTC clock, a ping that succeeds, no sale, metrics and purchases logged.
using System;
using System.Collections;
using UnityEngine;

public class ServerManager : MonoBehaviour
{
	// What the next Init hands back; null gives the defaults. A test may set it before Init (a notice, a newer version...).
	public static GameServerSettings NextSettings;

	// Null until Init.
	public static GameServerSettings Settings;

	public void Init(string version, Action<GameServerSettings, bool, DownloadFailureReason> onSettings)
	{
		Settings = NextSettings != null ? NextSettings : new GameServerSettings();
		if (Settings.CurrentTimeUTC == default(DateTime))
			Settings.CurrentTimeUTC = DateTime.UtcNow;

		// GameManager.Awake calls Init before UIManager and the data tables are set up, so the
		// answer comes on the next frame, as a download would.
		StartCoroutine(SendSettings(onSettings));
	}

	IEnumerator SendSettings(Action<GameServerSettings, bool, DownloadFailureReason> onSettings)
	{
		yield return null;
		Debug.Log("[Server] settings: defaults");
		onSettings(Settings, true, DownloadFailureReason.None);
	}

	// The same form as DateTime.ToString(), which the callers parse with DateTime.TryParse.
	public void GetTimeUTC(Action<string> callback)
	{
		callback(DateTime.UtcNow.ToString());
	}

	public static void ReportMetric(eMetrics metric, float value = 0)
	{
		Debug.Log("[Server] metric " + metric + " " + value);
	}

	public static void ReportLogin()
	{
		Debug.Log("[Server] login");
	}

	public static void ReportPurchase(string bundleId, string localizedPrice)
	{
		Debug.Log("[Server] purchase " + bundleId + " " + localizedPrice);
	}

	public static void PingTest(Action onSuccess = null, Action onFail = null)
	{
		if (onSuccess != null)
			onSuccess();
	}

	public static bool CheckConnectionCached()
	{
		return true;
	}

	public static bool IsSalesActive()
	{
		return false;
	}

	public static float GetSalesAmount()
	{
		return 0f;
	}

	public static string GetSalesTimeLeft()
	{
		return string.Empty;
	}
}
