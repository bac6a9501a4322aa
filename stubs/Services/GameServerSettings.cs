// Stands in for the settings the game's server sends (its JSON, read into these classes); the defaults mean "nothing special".
using System;

public class GameServerSettings
{
	public GameNotification Notification = new GameNotification();
	public bool EstablishedValidTime = true;
	// Left at default, ServerManager.Init fills it with this machine's UTC time.
	public DateTime CurrentTimeUTC;
	public GameAds Ads = new GameAds();
	public GamePlatform CurrentPlatform = new GamePlatform();
	public GameShop Shop = new GameShop();
	public GameSmithInfo SmithInfo = new GameSmithInfo();
	public GameSales Sales = new GameSales();
	public GameMisc Misc = new GameMisc();
}

public class GameNotification
{
	// -1: no notice.
	public int Id = -1;
	public string MinVersion = "1.2.4";
	public string Title = string.Empty;
	public string Message = string.Empty;
}

public class GameAds
{
	public eAdNetworks[] Inter = { eAdNetworks.Unity };
	public eAdNetworks[] Video = { eAdNetworks.Unity };
}

public class GamePlatform
{
	public string LatestVersion = "1.2.4";
}

public class GameShop
{
	public int[] DisabledTabs = new int[0];
	public int[] DisabledItems = new int[0];
}

public class GameSmithInfo
{
	public int[] DisabledIds = new int[0];
}

public class GameSales
{
	public int[] ItemIds = new int[0];
}

public class GameMisc
{
	// The key item text says the Private Jet comes after day 35.
	public int BGUnlockDay = 35;
}
