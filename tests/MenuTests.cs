/*
 * Checks the Start screen and its menus against the save: locked and unlocked buttons, gifts and
 * tap guides at login, options, pause, the cheat menu, quitting, the camera and server notices.
 * Tests set Player fields, and most then call Reopen to save and reload so that login-time code
 * sees them, reading the text Play.Do returns. Static switches such as ServerManager.NextSettings
 * and UIManager.ShowRelicUnlockTapGuide are set before the reload that reads them. The server
 * settings are cleared in a finally so later tests don't inherit them.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
	// Saves the state a test set and reloads the scene: the returning player taps through to Start.
	static string Reopen()
	{
		SaveManager.SaveDataToDisk();
		Play.Restart();
		// The tap at 1.5 seconds carries the returning player to Start, and the four-second wait
		// lets login popups appear before the snapshot.
		return Play.Do("wait 1.5", "tap left", "wait 4", "show");
	}

	/// <summary>
	/// Read on each access, so it follows the Player that Play.Restart reloads.
	/// </summary>
	static Player P { get { return SaveManager.ActivePlayer; } }

	[Fact]
	public void LockedUpgradeButtonTellsWhenItUnlocks()
	{
		Play.NewGameToStart();
		string shown = Play.Do("click buttonUpgrade/spriteLock", "wait 1", "show");
		Assert.Contains("PopupSquire/labelDesc: Upgrades unlock after Day 3. Get Smithin'!", shown);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void StartButtonsFollowKeyItemsAndDay()
	{
		Play.NewGameToStart();
		// "nothing matches" means a click found no target: on a new game neither the shop nor the
		// camera button is on screen.
		Assert.Contains("nothing matches", Play.Do("click containerShop/buttonShop", "click containerCamera"));
		P.keyItemStatus[(int)eKeyItems.Catalog] = (int)eKeyStatus.Collected;
		P.keyItemStatus[(int)eKeyItems.Camera] = (int)eKeyStatus.Collected;
		// Day 6 with Catalog and Camera collected unlocks all three buttons after the reload.
		P.day = 6;
		Reopen();
		// Once upgrades unlock the lock sprite is gone, and the lock is recorded as seen.
		Assert.Contains("nothing matches", Play.Do("click buttonUpgrade/spriteLock"));
		Assert.Equal((int)eLockStatus.UnlockedAndSeen, P.lockStatus[(int)eLocks.MainMenuUpgrades]);
		Assert.DoesNotContain("matches", Play.Do("click containerShop/buttonShop", "wait 1", "click SubScreenShop/buttonClose", "wait 1", "click containerCamera"));
	}

	[Fact]
	public void BlueprintGiftComesBeforeTheDayGift()
	{
		Play.NewGameToStart();
		P.day = 3;
		// The blueprint gift takes slot 7 and is shown first; the day-gift slot 0 stays 0 at this
		// login.
		SaveManager.SetStat(eStats.BlueprintsFound, 1);
		string shown = Reopen() + Play.Do("wait 2", "show");
		Assert.Contains("BLUEPRINT!", shown);
		Assert.DoesNotContain("DAY 3!", shown);
		Assert.Equal(1, P.anniversaryStatus[7]);
		Assert.Equal(0, P.anniversaryStatus[0]);
	}

	[Fact]
	public void GoldShopTapGuideGivesAFreeSquireChest()
	{
		Play.NewGameToStart();
		P.day = 6;
		// Gift slots 0 to 6 are pre-marked so that no day gift stands in front of the tap guide.
		for (int i = 0; i < 7; i++) P.anniversaryStatus[i] = 1;
		P.eventsSeen[(int)eEvents.TapGuideFirstSmith] = 1;
		string shown = Reopen() + Play.Do("wait 3", "show");
		Assert.Contains("CmpTapGuide/squire/labelDesc: Tap this button here to view the Gold Shop, Boss!", shown);
		shown = Play.Do("click main/centerButton", "wait 2", "show");
		Assert.Contains("PanelGame: ScreenStart, SubScreenShop", shown);
		shown = Play.Do("click PopupSquire", "wait 1", "click SubScreenShop/buttonClose", "wait 2", "show");
		Assert.Contains("Here Boss, the first chest is on the house!", shown);
		// The free chest opens as a popup.
		shown = Play.Do("click PopupSquire", "wait 2", "show");
		Assert.Contains("PanelPopups: PopupOpenChest", shown);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void RelicTapGuideWithNoRelicChosenEndsOnTheRelicsScreen()
	{
		Play.NewGameToStart();
		P.day = 2;
		P.eventsSeen[(int)eEvents.TapGuideFirstSmith] = 1;
		// A static flag read at the reload, asking for the relic tap guide.
		UIManager.ShowRelicUnlockTapGuide = true;
		Assert.Contains("view your collection of Relics, Boss!", Reopen() + Play.Do("wait 3", "show"));
		string shown = Play.Do("click main/centerButton", "wait 3", "show");
		Assert.Contains("PanelGame: ScreenStart, SubScreenRelics", shown);
		Assert.DoesNotContain("CmpTapGuide", shown);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void OptionsTogglesAreSavedAndLinksOpen()
	{
		Play.NewGameToStart();
		// Sound and music start on, so one click each turns them off; the community link is opened
		// in the same pass.
		Play.Do("click buttonOptions", "wait 1", "click buttonSFX", "click buttonMusic", "click container/buttonCommunity");
		Assert.Equal(C.URL_CommunityLink, Application.lastOpenedURL);
		Assert.Equal(1, SaveManager.GetSetting(eSettings.DisableSound));
		Assert.Equal(0f, AudioListener.volume);
		// The background jukebox shows its off sprite once music is disabled.
		Transform jukebox = GameObject.Find("BG_Smithery").transform.Find("Jukebox");
		Assert.True(jukebox.Find("spriteOff").gameObject.activeSelf);
		string shown = Play.Do("click container/buttonClose", "wait 1", "show");
		Assert.DoesNotContain("SubScreenOptions", shown);
		Assert.DoesNotContain("CmpTapGuide", shown);      // the starting smiths are no new smith
		// After the reload, both settings and the zero volume come back from the save.
		Play.Restart();
		Assert.Equal(1, SaveManager.GetSetting(eSettings.DisableMusic));
		Assert.Equal(0f, AudioListener.volume);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void QuitDayEndsTheRunningDay()
	{
		Play.NewGameToStart();
		// The taps start the day before the pause.
		Play.Do("click buttonStart", "wait 3", "tap left", "tap right", "wait 0.5", "click buttonPause", "wait 1");
		Assert.Contains("SubScreenOptions", Play.Do("show"));
		Assert.Contains("PanelGame: SubScreenNormalOver", Play.Do("click buttonQuitDay", "wait 3", "show"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void SecretPatternOpensTheCheatMenuAndAwardsItsSmithOnce()
	{
		Play.NewGameToStart();
		P.eventsSeen[(int)eEvents.TapGuideFirstSmith] = 1;
		Play.Do("click buttonOptions", "wait 1");
		// The pattern from C is entered on the left and right buttons, with 0 meaning left, and
		// opens the cheat screen.
		foreach (int side in C.secretMenuPattern)
			Play.Do(side == 0 ? "click buttonLeft" : "click buttonRight");
		string shown = Play.Do("wait 0.2", "show");
		Assert.Contains("SubScreenCheats", shown);
		Assert.Contains("nothing matches", Play.Do("click containerCheats/buttonDay"));
		Play.Do("wait 3");
		// Opening the cheat menu awards smith 40 directly, with no orb.
		Assert.Equal(1, P.smithyLevels[40]);
		Assert.Equal(0, GameManager.Instance.SmithOrbCount);
		Assert.DoesNotContain("SubScreenNormalOver", Play.Do("wait 6", "click buttonBack", "wait 2", "show"));
		Assert.Equal(eSubscreen.None, UIManager.Instance.activeSubscreen);
		Play.Do("click buttonOptions", "wait 1");
		// Entering the pattern again reopens the menu, but the level stays 1, so the award is
		// given only once.
		foreach (int side in C.secretMenuPattern)
			Play.Do(side == 0 ? "click buttonLeft" : "click buttonRight");
		Assert.Equal(eSubscreen.Cheats, UIManager.Instance.activeSubscreen);
		Play.Do("wait 3");
		Assert.Equal(1, P.smithyLevels[40]);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void EscapeAsksBeforeSavingAndQuitting()
	{
		Play.NewGameToStart();
		Assert.Contains("PopupConfirmation/labelTitle: EXIT?", Play.Do("key Escape", "wait 0.5", "show"));
		Assert.DoesNotContain("PopupConfirmation", Play.Do("click buttonNo", "wait 1", "show"));
		// Answering No closes the popup without quitting.
		Assert.False(Application.quitRequested);
		// A marker value; after Yes and a restart it must come back from disk, which shows the
		// quit path saved first.
		P.resources[(int)eResources.Gold] = 77;
		Play.Do("key Escape", "wait 0.5", "click buttonYes", "wait 0.5");
		Assert.True(Application.quitRequested);
		Play.Restart();
		Assert.Equal(77, P.resources[(int)eResources.Gold]);
	}

	[Fact]
	public void CameraTakesAShotAndSharingWithoutAnAppSaysSo()
	{
		Play.NewGameToStart();
		P.keyItemStatus[(int)eKeyItems.Camera] = (int)eKeyStatus.Collected;
		P.day = 2;
		Reopen();
		string shown = Play.Do("click containerCamera", "wait 1.5", "show");
		Assert.Contains("PanelGame: ScreenCamera", shown);
		Assert.NotNull(ScreenshotTaker.LastScreenShot);
		// The shot is kept and counted in the PhotosTaken stat.
		Assert.Equal(1f, SaveManager.GetStat(eStats.PhotosTaken));
		// With no sharing app available, the share button shows a Squire message instead.
		shown = Play.Do("click containerFacebook", "wait 1", "show");
		Assert.Contains("Whoops! Couldn't find a Facebook app!", shown);
		shown = Play.Do("click PopupSquire", "wait 1", "click containerCancel", "wait 1", "show");
		Assert.Contains("PanelGame: ScreenStart", shown);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void ServerNoticeShowsOnceAndANewerVersionIsOffered()
	{
		Play.NewGameToStart();
		P.day = 2;
		GameServerSettings s = new GameServerSettings();
		// The id identifies the notice; once it has been shown, a reopen with the same settings
		// doesn't show it again.
		s.Notification.Id = 5;
		s.Notification.Title = "News";
		s.Notification.Message = "The forge is hot.";
		// The version these settings offer; its popup shows before the notice.
		s.CurrentPlatform.LatestVersion = "1.3.0";
		ServerManager.NextSettings = s;
		try
		{
			string shown = Reopen();
			Assert.Contains("PanelPopups: PopupNewVersion", shown);
			shown = Play.Do("click PopupNewVersion/container", "wait 1", "show");
			Assert.Equal(C.URL_ApplicationByPortal, Application.lastOpenedURL);
			Assert.Contains("PopupMessage/container/labelDesc: The forge is hot.", shown);
			Assert.DoesNotContain("PopupMessage", Play.Do("click PopupMessage/container", "wait 1", "show"));
			// Reopening with the same settings still in place checks that the notice shows only
			// once.
			Assert.DoesNotContain("The forge is hot.", Reopen() + Play.Do("wait 1", "show"));
		}
		finally { ServerManager.NextSettings = null; }
		// Runs after the finally has cleared the server settings.
		Assert.Empty(EngineLoop.Exceptions);
	}
}
