/*
 * Checks the ways into the game: a new player going through the warning screen and intro, a new
 * player skipping the intro, the idle tap prompt around the day start, and a returning player
 * whose saved day, gold and upgrade level come back after a reload.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void NewPlayerFinishesTheIntroWithTheSmithGuide()
	{
		Play.NewGame();
		Assert.Contains("PanelGame: ScreenWarning", Play.Do("wait 0.5", "tap left", "wait 1", "show"));
		Play.Do("tap left", "wait 3");
		// Taps until the reward popup appears. The 60-round cap means a stuck intro fails the
		// assert instead of looping.
		for (int i = 0; i < 60 && !Play.Do("show").Contains("PopupReward"); i++)
			Play.Do("tap left", "wait 1");
		Assert.Contains("PanelPopups: PopupReward", Play.Do("show"));
		Play.Do("click PopupReward/AnchorBottom/containerButton", "wait 3");
		for (int i = 0; i < 30 && !Play.Do("show").Contains("PanelGame: ScreenStart"); i++)
			Play.Do("tap left", "wait 1");
		string shown = Play.Do("show");
		Assert.Contains("labelDay: day 1", shown);
		Assert.Equal(1, SaveManager.ActivePlayer.keyItemStatus[0]);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void NewPlayerSkipsTheIntroToTheStartScreen()
	{
		Play.NewGameToStart();
		string shown = Play.Do("show");
		Assert.Contains("PanelGame: ScreenStart", shown);
		Assert.Contains("labelDay: day 1", shown);
		Assert.Contains("labelGold: 0", shown);
		// Bad commands don't throw; each one prints a single unknown-command line.
		Assert.Equal("unknown command: wait abc\nunknown command: key Nope\n", Play.Do("wait abc", "key Nope"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void IdlePromptHiddenByTheDayStartIsTappedAwayWhenItShowsAgain()
	{
		Play.NewGameToStart();
		// After 5 idle seconds the tap prompt shows. Once the day has started, a tap must clear
		// it, leaving only the top anchors.
		Assert.Contains("CmpTap,", Play.Do("wait 5", "show"));
		Play.Do("tap left", "click buttonStart", "wait 7");
		Assert.Contains("PanelCmps: AnchorTop, AnchorTopR\n", Play.Do("tap left", "wait 2", "show"));
	}

	[Fact]
	public void ReturningPlayerLandsOnTheStartScreenWithTheSavedDayAndGold()
	{
		Play.NewGameToStart();
		SaveManager.ActivePlayer.day = 4;
		SaveManager.ActivePlayer.resources[(int)eResources.Gold] = 321;
		SaveManager.ActivePlayer.upgradeLevels[2] = 3;
		SaveManager.SaveDataToDisk();
		Play.Restart();
		Assert.Equal(BuildPatterns.Data.Length, BuildPatterns.SortedList.Count);      // one entry a pattern after a second load
		Assert.Equal(4, SaveManager.ActivePlayer.day);
		Assert.Equal(3, SaveManager.ActivePlayer.upgradeLevels[2]);
		string shown = Play.Do("wait 1.5", "tap left", "wait 3", "show");
		Assert.Contains("PanelGame: ScreenStart", shown);
		Assert.Contains("labelDay: day 4", shown);
		Assert.Contains("labelGold: 321", shown);
	}
}
