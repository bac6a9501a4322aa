// Stands in for the platform services (sign-in, leaderboards, achievements, in-app store, cloud save): no sign-in, the store answers unpaid, no cloud copy.
using System;
using System.Globalization;
using UnityEngine;

public class UnityServices
{
	// Only a test's own call sets this; then BuyProduct answers paid.
	public static bool TestPays;

	public static string PlayerId = string.Empty;

	static bool initialized;
	static string[] leaderboardIds = new string[0];
	static Action<GameProduct> onPurchaseOk;
	static Action<GameProduct, string> onPurchaseFail;
	static Action<string> loadFromCloud;
	static Action onPurchaseBegin;
	static Action onPurchaseEnd;

	public void Init(string[] leaderboardIds, string[] achievementIds, string[] consumableIds, string[] nonConsumableIds,
		Action<bool> onAuth, Action<GameProduct> onPurchaseOk, Action<GameProduct, string> onPurchaseFail, Action<string> onStoreInitFail,
		DateTime loginTime, Func<byte[]> saveToBytes, Action<string> loadFromCloud, Action onPurchaseBegin, Action onPurchaseEnd)
	{
		UnityServices.leaderboardIds = leaderboardIds;
		UnityServices.onPurchaseOk = onPurchaseOk;
		UnityServices.onPurchaseFail = onPurchaseFail;
		UnityServices.loadFromCloud = loadFromCloud;
		UnityServices.onPurchaseBegin = onPurchaseBegin;
		UnityServices.onPurchaseEnd = onPurchaseEnd;
		initialized = true;

		onAuth(false);
	}

	public static bool IsInitialized()
	{
		return initialized;
	}

	public static GameProduct GetProduct(string bundleId)
	{
		StoreItemDef def = StoreItemData.GetDefByBundleID(bundleId);
		GameProduct product = new GameProduct();
		product.id = bundleId;
		product.localizedPrice = def != null ? "$" + def.cost.ToString("0.00", CultureInfo.InvariantCulture) : string.Empty;
		return product;
	}

	public static void BuyProduct(string bundleId)
	{
		GameProduct product = GetProduct(bundleId);

		if (onPurchaseBegin != null)
			onPurchaseBegin();

		if (TestPays)
		{
			if (onPurchaseOk != null)
				onPurchaseOk(product);
		}
		else if (onPurchaseFail != null)
			onPurchaseFail(product, "no store on this machine");

		if (onPurchaseEnd != null)
			onPurchaseEnd();
	}

	public static void LoadAchievements()
	{
		Debug.Log("[Services] load achievements");
	}

	public static void SubmitAchievement(float percent, string id)
	{
		Debug.Log("[Services] achievement " + id + " " + percent);
	}

	public static void SubmitScore(int score, string leaderboardId)
	{
		Debug.Log("[Services] score " + score + " to " + leaderboardId);
	}

	public static string GetLeaderboardId(int index)
	{
		return index < leaderboardIds.Length ? leaderboardIds[index] : string.Empty;
	}

	public static void ShowLeaderboard(int index = 0)
	{
		Debug.Log("[Services] no sign-in: leaderboard " + GetLeaderboardId(index) + " not shown");
	}

	// Cloud save: there is no cloud copy, so the local save stands.
	public static void SaveToCloud(byte[] data)
	{
		Debug.Log("[Services] no cloud: " + data.Length + " bytes kept local");
	}

	public static void LoadFromCloud()
	{
		Debug.Log("[Services] no cloud copy");
		if (loadFromCloud != null)
			loadFromCloud(null);
	}
}
