/*
 * Sets fields on the active Player, often saves and reloads through Reopen so that login-time code
 * sees them, then drives the screens with Play.Do and checks both the shown text and the saved
 * fields. PlayDay and TapItem are two ways into a day: PlayDay runs a whole early day through its
 * results, while TapItem starts one and waits for a world item to tap. The last test calls the
 * progress functions directly, with no screens involved.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Daily tasks, the guide book, achievements, music, the TV ad offer, gifts, secrets and rate us.
public class GuideTests
{
	/// <summary>
	/// Read on each access, so it follows the Player that Play.Restart reloads.
	/// </summary>
	static Player P { get { return SaveManager.ActivePlayer; } }

	// Saves what the test set and reloads the scene: the returning player lands on Start (on day 1
	// the intro plays again and is skipped).
	static string Reopen()
	{
		// Saving comes first because the restart reloads the scene; fields set only in memory
		// would otherwise not reach the reopened game.
		SaveManager.SaveDataToDisk();
		Play.Restart();
		string shown = Play.Do("wait 1.5", "tap left", "wait 4", "show");
		// The intro check singles out a day-1 player; the two taps and the skip bring that player
		// to Start as well, so both paths return Start's text.
		return shown.Contains("ScreenIntro") ? Play.Do("tap left", "tap left", "wait 1", "click containerSkip", "wait 3", "show") : shown;
	}

	// One early day (no boosts to pick): start, the taps (the first only starts the hammering), the
	// end, the results skipped and closed. The Squire's tutorials are marked seen.
	static void PlayDay(int taps)
	{
		// Both tutorials are marked seen in one chained assignment so that no tap guide interrupts
		// the taps.
		P.eventsSeen[(int)eEvents.TapGuideAchievements] = P.eventsSeen[(int)eEvents.TapGuideFirstSmith] = 1;
		Play.Do("click buttonStart", "wait 1");
		// The count includes the starting tap, so PlayDay(5) hammers four times.
		for (int i = 0; i < taps; i++)
			Play.Do("tap left");
		// The 15-second wait runs the clock out; the taps and waits after it step through the
		// results screens.
		Play.Do("wait 15", "tap left", "wait 2", "tap left", "wait 6", "click SubScreenNormalOver/containerBottomRight", "wait 4");
	}

	// Starts a day and taps until the world item NAME shows, then taps it.
	static string TapItem(string name)
	{
		Play.Do("click buttonStart", "wait 1");
		// Play.Do returns text starting with "no active" while the item isn't there; up to 5 extra
		// taps give it time to appear.
		for (int i = 0; i < 5 && Play.Do("tap " + name).StartsWith("no active"); i++)
			Play.Do("tap left");
		return Play.Do("wait 3", "show");
	}

	[Fact]
	public void DailyTasksAreDrawnAtLoginCountedInTheDayAndCollected()
	{
		Play.NewGameToStart();
		P.keyItemStatus[(int)eKeyItems.FaxMachine] = 1;
		// A login stamp two days old makes the reopen draw a fresh set of tasks.
		P.lastDailyTaskTimeStamp = DateTime.UtcNow.AddDays(-2).ToString();
		Reopen();
		Assert.DoesNotContain(-1, P.dailyTaskIDs);
		// Slot 0 is then forced to task id 0 needing 3, which the day's taps bring to 0.
		P.dailyTaskIDs[0] = 0;
		P.dailyTaskNeeded[0] = 3;
		PlayDay(5);
		Assert.Equal(0, P.dailyTaskNeeded[0]);
		Assert.Contains("CmpTask0/labelDesc: Ready to Collect!", Play.Do("click containerDaily", "wait 2", "show"));
		int gold = P.resources[(int)eResources.Gold];
		string shown = Play.Do("click CmpTask0/buttonCollect", "wait 1", "show");
		Assert.Contains("CmpTask0/labelDesc: Task Completed!", shown);
		Assert.Equal(-1, P.dailyTaskIDs[0]);
		// Collecting pays 50 gold for this task and frees the slot back to -1.
		Assert.Equal(gold + 50, P.resources[(int)eResources.Gold]);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void GuideBookShowsItsTabsAndTheStatsPopups()
	{
		Play.NewGameToStart();
		Assert.Contains("labelPage: 1/5", Play.Do("click containerGuide", "wait 1", "show"));
		// Tab 1 holds the stats; its record and secret sprites open their popups over the guide.
		string shown = Play.Do("click buttonTab1", "wait 1", "click spriteRecord", "wait 1", "show");
		Assert.Contains("labelSecrets: 0/13", shown);
		Assert.Contains("PopupMusicTracks/container/labelFound: Found 1/9", shown);
		Assert.Equal(1, P.buttonNotif[0]);
		shown = Play.Do("click PanelPopups/PopupMusicTracks", "wait 1", "click spriteSecret", "wait 1", "show");
		Assert.Contains("PopupSecrets/container/labelFound: Found 0/13", shown);
		Play.Do("click PanelPopups/PopupSecrets", "wait 1");
		Assert.Contains("containerAchievements/containerPage0/labelComplete: 0/22", Play.Do("click buttonTab2", "wait 1", "show"));
		Assert.Contains("containerKeyItems/containerPage0/labelComplete: 0/11", Play.Do("click buttonTab3", "wait 1", "show"));
		Assert.Contains("gridL/CmpBonus(Clone)/labelProgress: 2/5", Play.Do("click buttonTab4", "wait 1", "show"));
		Assert.Empty(EngineLoop.Exceptions);
		// After a save and reload, the guide's achievement list still draws its first entry.
		Reopen();
		Assert.Contains("CmpAchievement(Clone)/labelName: TAPPER", Play.Do("click containerGuide", "wait 1", "click buttonTab2", "wait 1", "show"));
	}

	[Fact]
	public void HiddenPageAwardsItsSmithWithoutAnOrbAndReturnsToStart()
	{
		Play.NewGameToStart();
		Play.Do("click containerGuide", "wait 1");
		// Fifteen clicks on the right arrow go past the last listed page, and that unlocks the
		// hidden-page secret checked below.
		for (int i = 0; i < 15; i++)
			Play.Do("click buttonR");
		string shown = Play.Do("wait 12", "show");
		Assert.Contains("labelDesc: Reads every page of the guide. Every page.", shown);
		// x0 rolls means the smith is awarded directly rather than from an orb, which is why the
		// orb count is still 0 at the end.
		Assert.Contains("labelRolls: x0", shown);
		Assert.Equal(1, P.smithyLevels[31]);
		Assert.Equal(1, P.secretsFound[(int)eSecrets.HiddenPage]);
		shown = Play.Do("click buttonBack", "wait 3", "show");
		Assert.Contains("PanelGame: ScreenStart\n", shown);
		Assert.Equal(0, GameManager.Instance.SmithOrbCount);
	}

	[Fact]
	public void AchievementCountsFromPlayIsSubmittedAndCollectedInTheGuide()
	{
		Play.NewGameToStart();
		// Progress far past the goal, so the day completes the first achievement and reports it at
		// 100.
		P.achievementProgress[0] = 9999;
		TextWriter err = Console.Error;
		StringWriter log = new StringWriter();
		// The services layer reports to standard error; the stream is swapped for a capture and
		// restored in finally even if the day throws.
		Console.SetError(log);
		try { PlayDay(5); }
		finally { Console.SetError(err); }
		Assert.Contains("[Services] achievement YOUR_IOS_ACHIEVEMENT_TAP_ID 100", log.ToString());
		Assert.Contains("[Services] score ", log.ToString());
		Assert.Contains("labelDesc: Ready to Collect!", Play.Do("click containerGuide", "wait 1", "click buttonTab2", "wait 1", "show"));
		Assert.Contains("labelComplete: 1/22", Play.Do("click buttonCollect", "wait 1", "show"));
		Assert.Equal(1, P.achievementCollected[0]);
		// 25 gems on a new game come from collecting that first achievement.
		Assert.Equal(25, P.resources[(int)eResources.Gems]);
	}

	[Fact]
	public void JukeboxSwitchesTrackAndAFoundTrackIsBoughtWithGems()
	{
		Play.NewGameToStart();
		P.keyItemStatus[(int)eKeyItems.Jukebox] = 1;
		P.musicFound[(int)eMusic.Adv2] = 1;
		// A ticker of 1 makes the music track item show in the next day.
		P.musicTrackTicker = 1;
		// Exactly enough gems for the track, so the purchase leaves 0.
		P.resources[(int)eResources.Gems] = 25;
		Reopen();
		Assert.Contains("CmpNowPlaying: NOW PLAYING\\n[FFFF00]ADVENTURE II[-]", Play.Do("tap Jukebox", "wait 1", "show"));
		Assert.Equal((int)eMusic.Adv2, P.musicTrackIndex);
		Assert.Contains("PanelGame: ScreenHUD, SubScreenMusicFound", TapItem("MusicTrackItem"));
		Assert.Contains("MUSIC TRACK ADDED!", Play.Do("click containerBottom/buttonGems", "wait 0.5", "show"));
		// Three found: the starting track, Adv2 set above, and the one just bought.
		Assert.Equal(3, MusicData.MusicFound);
		Assert.Equal(0, P.resources[(int)eResources.Gems]);
		// Buying hands play back to the running day.
		Assert.Equal(GameState.Active, GameManager.Instance.CurGameState);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void MusicFoundRefusesWhatThePlayerCannotPayAndCloseKeepsTheOldTrack()
	{
		Play.NewGameToStart();
		P.keyItemStatus[(int)eKeyItems.Jukebox] = 1;
		P.musicTrackTicker = 1;
		Reopen();
		TapItem("MusicTrackItem");
		// On a new game neither price can be paid, so the count stays at the starting 1.
		Play.Do("click containerBottom/buttonGems", "click containerBottom/buttonGold", "wait 1");
		Assert.Equal(1, MusicData.MusicFound);
		// The screen plays the found track while it is open; closing it puts Main back.
		Assert.NotEqual((int)eMusic.Main, P.musicTrackIndex);
		Assert.Contains("PanelGame: ScreenHUD\n", Play.Do("click containerTopRight/buttonClose", "wait 1", "show"));
		Assert.Equal((int)eMusic.Main, P.musicTrackIndex);
	}

	[Fact]
	public void TvAdOfferIsWatchedForItsBonus()
	{
		Play.NewGameToStart();
		P.keyItemStatus[(int)eKeyItems.TVAntenna] = 1;
		// A ticker of 0 offers the ad in the next day.
		P.adOfferTicker = 0;
		Reopen();
		Assert.Contains("SubScreenVideoAdOffer", TapItem("VideoAdItem"));
		// The day is paused while the offer is shown.
		Assert.Equal(GameState.Inactive, GameManager.Instance.CurGameState);
		int[] before = (int[])P.resources.Clone();
		Assert.Contains("Thanks for watching!", Play.Do("click containerBottom/buttonWatchAd", "wait 1", "show"));
		// The bonus is one of three amounts, 500 gold, 100 iron or 50 gems, so a match on any one
		// of them passes.
		Assert.True(P.resources[(int)eResources.Gold] == before[(int)eResources.Gold] + 500 || P.resources[(int)eResources.Iron] == before[(int)eResources.Iron] + 100 || P.resources[(int)eResources.Gems] == before[(int)eResources.Gems] + 50);
		// Achievement slot 21 counts watched offers; declining leaves it at 0.
		Assert.Equal(1f, P.achievementProgress[21]);
		Assert.DoesNotContain("SubScreenVideoAdOffer", Play.Do("click PanelPopups/PopupSquire", "wait 2", "show"));
		Assert.Equal(GameState.Active, GameManager.Instance.CurGameState);
	}

	[Fact]
	public void TvAdOfferNoClosesItWithoutABonus()
	{
		Play.NewGameToStart();
		P.keyItemStatus[(int)eKeyItems.TVAntenna] = 1;
		P.adOfferTicker = 0;
		Reopen();
		TapItem("VideoAdItem");
		int[] before = (int[])P.resources.Clone();
		Assert.DoesNotContain("SubScreenVideoAdOffer", Play.Do("click containerBottom/buttonNo", "wait 2", "show"));
		// Comparing against the cloned array shows that no resource changed.
		Assert.Equal(before, P.resources);
		Assert.Equal(0f, P.achievementProgress[21]);
		Assert.Equal(GameState.Active, GameManager.Instance.CurGameState);
	}

	[Fact]
	public void DayGiftPopupGivesItsKeyItem()
	{
		Play.NewGameToStart();
		// Day 3 at reopen brings that day's gift popup.
		P.day = 3;
		Assert.Contains("PopupAnniversary/containerTitle: DAY 3!", Reopen());
		string shown = Play.Do("wait 3", "click PopupAnniversary/anchorBottomRight/containerNext", "wait 3", "show");
		Assert.Contains("PopupReward/containerTitle: [FBFF00FF]CATALOG[-] FOUND!", shown);
		Assert.Contains("PanelPopups: \n", Play.Do("click PopupReward/AnchorBottom/containerButton", "wait 2", "show"));
		Assert.Equal(1, P.keyItemStatus[(int)eKeyItems.Catalog]);
		// The first gift slot is marked given, and the stat counts one gift.
		Assert.Equal(1, P.anniversaryStatus[0]);
		Assert.Equal(1f, SaveManager.GetStat(eStats.AnniversaryGifts));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void SecretsFoundByTappingShowInTheSecretsList()
	{
		Play.NewGameToStart();
		// Two objects on Start are tapped, each revealing one secret.
		Play.Do("tap DuckSecret", "wait 0.5", "tap TvToggle", "wait 0.5");
		string shown = Play.Do("click containerGuide", "wait 1", "click buttonTab1", "wait 1", "click spriteSecret", "wait 1", "show");
		Assert.Contains("PopupSecrets/container/labelFound: Found 2/13", shown);
		Assert.Contains("[00FFCAFF]DuckDynasty[-]", shown);
		Assert.Contains("[00FFCAFF]ChooChoo[-]", shown);
	}

	[Fact]
	public void RateUsYesOpensTheStoreAndNoPutsItOff()
	{
		Play.NewGameToStart();
		P.day = 2;
		// A counter of 0 on day 2 makes the rate prompt show at login.
		P.rateUsCounter = 0;
		Assert.Contains("SubScreenRate", Reopen());
		// Cleared so the assert sees only a URL opened by this click.
		Application.lastOpenedURL = null;
		Assert.Contains("Thank you for rating us", Play.Do("click buttonYes", "wait 1", "show"));
		Assert.Equal(C.URL_ApplicationByPortal, Application.lastOpenedURL);
		Assert.True(P.ratedUs);
		// -1 marks the player as rated; the No path below sets the counter to twice the setting
		// instead.
		Assert.Equal(-1, P.rateUsCounter);

		// A fresh game for the No path, so the Yes state above doesn't carry over.
		Play.NewGameToStart();
		P.day = 2;
		P.rateUsCounter = 0;
		Assert.Contains("SubScreenRate", Reopen());
		Application.lastOpenedURL = null;
		Play.Do("click buttonNo", "wait 1");
		Assert.Equal(2 * C.Settings.RateUsCounter, P.rateUsCounter);
		Assert.False(P.ratedUs);
		Assert.Null(Application.lastOpenedURL);
	}

	[Fact]
	public void ProgressRulesForAchievementsAndDailyTasks()
	{
		Play.NewGameToStart();
		P.dailyTaskIDs = new[] { 7, 0, -1 };
		P.dailyTaskNeeded = new[] { 4, 5, -1 };
		// ReachDay keeps the highest value, so 12 then 9 leaves 12; Taps adds, so 3 plus 3 gives
		// 6.
		AchievementData.UpdateProgress(eAchievementGoal.ReachDay, 12);
		AchievementData.UpdateProgress(eAchievementGoal.ReachDay, 9);
		AchievementData.UpdateProgress(eAchievementGoal.Taps, 3);
		AchievementData.UpdateProgress(eAchievementGoal.Taps, 3);
		Assert.Equal(12f, P.achievementProgress[7]);
		Assert.Equal(6f, P.achievementProgress[0]);
		// The task with id 0 needed 5 and received 6 taps, and it stops at 0 rather than going
		// below.
		Assert.Equal(new[] { 2, 0, -1 }, P.dailyTaskNeeded);
		// 99 is capped at 30 for this achievement.
		AchievementData.UpdateProgress(eAchievementGoal.ReachDay, 99);
		Assert.Equal(30f, P.achievementProgress[7]);
		// Only the capped achievement and one task are ready, one of each.
		Assert.Equal(1, AchievementData.ReadyToCollect());
		Assert.Equal(1, DailyTaskData.ReadyToCollect());
	}
}
