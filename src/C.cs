using System;

/// <summary>
/// The game's constants and tunables. Settings holds the balance values the game reads while it
/// runs; the rest are fixed texts, colours, links and switches.
/// </summary>
public static class C
{
	// A normal build: cheats, the erase button and debug counters stay off. Dbg.IsDebug reads this.
	public static bool isDebug = false;
	public static bool KeepLastItem = false;
	public static bool DisableScreenShake = false;

	public const string TAG_ClickObject = "ClickObject";

	public const string URL_ApplicationByPortal = "https://example.com/app";
	public const string URL_CommunityLink = "https://example.com/community";
	public const string URL_DashQuest = "https://example.com/dashquest";
	public const string URL_HappyCube = "https://example.com/happycube";
	public const string URL_TurretGuy = "https://example.com/turretguy";
	public const string URL_ZalriRelFB = "https://example.com/facebook";
	public const string URL_ZalriRelGames = "https://example.com/games";
	public const string URL_ZalriRelTwitter = "https://example.com/twitter";

	// NGUI colours as RRGGBBAA, indexed by eUIColors.
	public static string[] UIColors = new string[(int)eUIColors.COUNT]
	{
		"FFFFFFFF",	// textColor0: white
		"C8C8C8FF",	// textColor1: grey
		"FBFF00FF",	// textColor2: yellow, the highlighted number
		"00FFCAFF",	// textColor3: teal
		"FF0000FF",	// textColor4: red
		"FFDE58FF",	// textColor5: gold
		"5DFF5BFF",	// Button: green
		"FFA500FF",	// Orange
		"00E9FFFF"	// Header: cyan
	};

	// Indexed by eRarity.
	public static string[] RarityColors = new string[(int)eRarity.COUNT]
	{
		"FFFFFFFF",	// Common
		"5DFF5BFF",	// Uncommon
		"00A2FFFF",	// Rare
		"C354FFFF",	// Epic
		"FF7B00FF",	// Mythic
		"FFDE58FF"	// Legendary
	};

	// Indexed by eAttributes.
	public static string[] AttribText = Enum.GetNames(typeof(eAttributes));

	public static string[] GameOverText = new string[]
	{
		"Fine work today! I'll take the lot.",
		"Not bad, smith. Same time tomorrow?",
		"These will sell like hotcakes!"
	};
	public static string GameOverNothing = "Nothing to sell today? Come back when you've smithed something!";

	// Indexed by eMusic.
	public static string[] MusicTrackNames = new string[(int)eMusic.COUNT]
	{
		"Main Theme", "Adventure III", "Adventure II", "Boss", "Dark Castle", "Lich Battle", "Menu", "Happy", "Tap Tap"
	};

	// [0] the curtain wave, [1] the hold while the screen is covered (seconds).
	public static float[] transitionTimes = new float[] { 0.5f, 0.25f };

	// The Options screen's secret taps: 0 = left, 1 = right.
	public static int[] secretMenuPattern = new int[] { 0, 0, 1, 1, 0, 1, 0, 1 };

	public static float ClickShieldOpacity = 0.75f;
	public static float MinIronRate = 1f;
	// A streak point every 4 alternating taps (Controller.HitCheck).
	public static int StreakAlternateFactor = 4;

	public static GameSettings Settings = new GameSettings();

	/// <summary>
	/// Balance values. Arrays of two are {min, max}.
	/// </summary>
	public class GameSettings
	{
		// Taps until the next chest: min(base + step * chests so far, cap).
		public int[] ChestAppearValues = new int[] { 30, 10, 200 };
		// Lowest temperature of each rarity, indexed by eRarity (the lowest of each in BuildPatterns).
		public float[] RarityTempThresholds = new float[(int)eRarity.COUNT] { 100, 125, 170, 225, 275, 325 };
		// Gold and iron for one gem trade, scaled by progress.
		public float[] GoldConvert = new float[] { 1000, 10000 };
		public float[] IronConvert = new float[] { 100, 1000 };
		// Chest contents: [0],[1] gold (gems when [8] is 1), [2],[3] iron, [4] blueprints,
		// [5] legendary blueprints, [6] smith orbs, [7] rare smith orbs, [8] gems instead of gold.
		public int[] starterPackageDetails = new int[] { 500, 500, 250, 250, 2, 1, 2, 1, 1 };
		public int[] squireChestDetails = new int[] { 1000, 2500, 100, 250, 2, 0, 1, 0, 0 };
		public int[] kingChestDetails = new int[] { 5000, 10000, 500, 1000, 4, 1, 2, 1, 0 };
		public int[] bpCrateDetails = new int[] { 0, 0, 0, 0, 3, 0, 0, 0, 0 };
		// Seconds of a running day between gnomes and between TV ad offers.
		public float[] GnomeTickerValues = new float[] { 30f, 60f };
		public float[] AdOfferTickerValues = new float[] { 60f, 120f };
		// Taps between music track offers.
		public int[] MusicTrackTickerValues = new int[] { 200, 400 };
		// [0] gems, [1] gold, [2] gold added per track found past the first two.
		public int[] MusicTrackCosts = new int[] { 25, 1000, 500 };

		public int RefuelCost = 10;
		public int RefuelDayRequirement = 5;
		public int RerollSmithCost = 25;
		public int RerollSmithAdMaxPerDay = 1;
		public int MinDayForBoostsAppear = 10;
		public int RelicIngotBuildReq = 50;
		public int AdDayRequirement = 5;
		public int AdFrequency = 3;
		public int RateUsCounter = 10;
		public int StarterEnd = 10;
		public int MaxFranchises = 3;
		public int FranchiseAvailableDay = 20;
		public int FranchiseDayIncrease = 10;
		public int PrestigeUpgradesRequired = 30;

		public float DailyTaskHourRequirement = 24f;
		public float AdAvoidMultiple = 5f;
		public float AdAvoidanceCap = 50f;
		public float ChestOnRefuelChance = 25f;
		public float ForgeRetryDiscount = 0.25f;

		public bool ShouldShowVideoAdOffers = true;
		public bool ShouldShowRating = true;
		public bool CanBuySmiths = true;
	}
}
