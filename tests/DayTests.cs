/*
 * Drives whole days of play through the Play script helper and checks the shared GameManager and
 * the active Player. Each test starts from Play.NewGameToStart and may set Player fields before
 * StartDay so the day uses them. It then issues taps, waits and clicks, and reads counters or the
 * text that "show" returns. The helpers keep the common sequences in one place: Alternate taps
 * both sides in turn, RunOutUntil lets the clock run to a given subscreen, and StartDay opens and
 * begins a day. Most tests finish by asserting that EngineLoop recorded no exception.
 */
using UnityEngine;
using Xunit;

public class DayTests
{
	/// <summary>
	/// Read on each access, so it returns whatever GameManager.Instance is at the time of the call.
	/// </summary>
	static GameManager GM { get { return GameManager.Instance; } }
	static Player P { get { return SaveManager.ActivePlayer; } }
	/// <summary>
	/// Reads from whichever Player is active at the call, so values read before and after
	/// Play.Restart come from different loads.
	/// </summary>
	static int Res(eResources r) { return P.resources[(int)r]; }

	/// <summary>
	/// Each pair taps left and then right, the alternating pattern the streak tests depend on; the
	/// last tap is always on the right, and 0 pairs taps nothing.
	/// </summary>
	static void Alternate(int pairs)
	{
		for (int i = 0; i < pairs; i++)
			Play.Do("tap left", "tap right");
	}

	// Runs the day out; a refuel (the auto-refuel roll) waits for a tap, which is given.
	static void RunOutUntil(eSubscreen screen)
	{
		// Capped at 80 steps, each a half-second wait or a tap, so a screen that never shows ends
		// the loop instead of hanging; callers assert the screen afterwards.
		for (int i = 0; i < 80 && UIManager.Instance.activeSubscreen != screen; i++)
			Play.Do(GM.waitingToStart ? "tap left" : "wait 0.5");
	}

	static void StartDay()
	{
		// The tap after the wait ends waitingToStart, so callers go on with the clock already
		// running.
		Play.Do("click buttonStart", "wait 1", "tap left");
	}

	[Fact]
	public void StartingADaySpendsThePickedBoostsAndTheFirstTapStartsTheClock()
	{
		Play.NewGameToStart();
		// The boost enum values are both array indices and the suffix of the button names, e.g.
		// buttonBoost followed by the ExtraTime value.
		int extra = (int)eBoostTypes.ExtraTime, streak = (int)eBoostTypes.Streak;
		P.boosts[extra] = 2;
		P.boosts[streak] = 1;
		// Before any pick, the boost button shows the owned count, x2 as set above.
		Assert.Contains("buttonBoost" + extra + "/labelCount: x2", Play.Do("click buttonStart", "wait 0.5", "show"));
		// Each boost is clicked once, so Go spends one of each; the second ExtraTime is not picked
		// and stays.
		Play.Do("click buttonBoost" + extra, "click buttonBoost" + streak, "click buttonGo", "wait 1");
		Assert.Equal(1, P.boosts[extra]);
		Assert.Equal(0, P.boosts[streak]);
		Assert.Equal(10, P.CurStreak);      // Head Start, kept through the day's reset
		Assert.True(GM.waitingToStart);
		// 15 seconds with ExtraTime picked, and the clock holds there while waitingToStart is
		// true.
		Assert.Equal(15f, GM.timeLeft);
		Play.Do("tap left", "wait 0.5");
		Assert.Equal(GameState.Active, GM.CurGameState);
		Assert.True(GM.timeLeft < 15f);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void TapsForgeItemsAndTheMarketPaysThenTheStartScreenShowsTheNextDay()
	{
		Play.NewGameToStart();
		StartDay();
		Alternate(15);
		// Alternate(15) gives 30 taps, enough to finish more than the first item.
		Assert.True(GM.buildCount > 1);
		Assert.True(GM.score > 0);
		RunOutUntil(eSubscreen.GameOver);
		// The day's pay is read once GameOver shows, and the market payments after it are measured
		// from this value.
		int paid = Res(eResources.Gold);
		Assert.True(paid > 0);
		Play.Do("wait 12");
		// After the 12-second wait exactly 10 more gold has arrived.
		Assert.Equal(paid + 10, Res(eResources.Gold));      // first market visit
		Play.Do("tap Merchant");
		int withMerchant = Res(eResources.Gold);
		// The Merchant tap adds 1 or 2 gold on top, so a range is checked rather than one value.
		Assert.InRange(withMerchant - paid - 10, 1, 2);
		string shown = Play.Do("click containerBottomRight", "wait 3", "show");
		Assert.Contains("PanelGame: ScreenStart", shown);
		Assert.Contains("labelDay: day 2", shown);
		Assert.Contains("labelGold: " + withMerchant, shown);
		// Reloading shows that the new day and the gold were saved, not only displayed.
		Play.Restart();
		Assert.Equal(2, P.day);
		Assert.Equal(withMerchant, Res(eResources.Gold));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void AlternatingBuildsTheStreakAndTheSameSideTwiceRemovesItsBonuses()
	{
		Play.NewGameToStart();
		StartDay();
		Alternate(21);
		// 21 pairs, 42 taps, reach a streak of at least 10.
		Assert.True(P.CurStreak >= 10);
		int streak = P.CurStreak;
		// Alternate ended on a right tap, so this second right in a row breaks the streak.
		string shown = Play.Do("tap right", "show");
		Assert.Equal(0, P.CurStreak);
		// The best streak is recorded before the reset, so the stat keeps the value that was lost.
		Assert.Equal(streak, SaveManager.GetStat(eStats.HighestStreak));
		Assert.Contains("CmpTextNotif: STREAK BONUSES REMOVED!", shown);
	}

	[Fact]
	public void FromStreak40EachFinishedItemScoresTwoPointsMore()
	{
		Play.NewGameToStart();
		StartDay();
		// Set just below 40 so the next alternation crosses the threshold; the loop stops after at
		// most 10 pairs.
		P.CurStreak = 39;
		for (int i = 0; i < 10 && P.CurStreak < 40; i++)
			Alternate(1);
		int score = GM.score, built = GM.buildCount;
		// Taps on until exactly one more item finishes, so the score change covers a single item;
		// at most 20 taps.
		for (int i = 0; i < 20 && GM.buildCount == built; i++)
			Play.Do(i % 2 == 0 ? "tap left" : "tap right");
		// A day-1 item is a level-1 Common: 1 point, and 2 for the streak.
		Assert.Equal(score + 3, GM.score);
	}

	[Fact]
	public void IronMethodMakesIronDuringTheDay()
	{
		Play.NewGameToStart();
		// The upgrade and a ticker of 1 are set before StartDay so the day begins with them; two
		// seconds in, at least one iron is expected.
		P.upgradeLevels[(int)eUpgrades.IronMethod] = 1;
		P.IronTicker = 1;
		StartDay();
		Play.Do("wait 2");
		Assert.True(Res(eResources.Iron) >= 1);
	}

	[Fact]
	public void AChestComesUpOnItsTickerAndOpensWithAReward()
	{
		Play.NewGameToStart();
		// A small chest ticker brings a chest pattern up within the 20 alternations the loop
		// allows.
		P.chestTicker = 2;
		StartDay();
		for (int i = 0; i < 20 && GM.Controller.curBuildPattern.subType != eSubTypes.Chest; i++)
			Alternate(1);
		Assert.Equal(eSubTypes.Chest, GM.Controller.curBuildPattern.subType);
		// Sums the reward kinds this test follows, so it passes whichever of them the chest's roll
		// picks.
		int before = Res(eResources.Gold) + Res(eResources.Iron) + P.smithRolls + GM.blueprintsFound.Count;
		for (int i = 0; i < 20 && !GM.Chest.opened; i++)
			Play.Do("tap left", "tap right", "wait 0.2");
		Assert.True(GM.Chest.opened);
		Assert.True(Res(eResources.Gold) + Res(eResources.Iron) + P.smithRolls + GM.blueprintsFound.Count > before);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void TheGnomeComesOnItsTickerAndPaysOnEachPoke()
	{
		Play.NewGameToStart();
		// A half-second ticker brings the gnome in within the two seconds of waits the loop below
		// allows.
		P.GnomeTicker = 0.5f;
		StartDay();
		Play.Do("tap right", "tap left");      // with these rolls it comes in from the left
		for (int i = 0; i < 20 && GM.Gnome == null; i++)
			Play.Do("wait 0.1");
		float startX = GM.Gnome.transform.position.x;
		// One poke per point of life, and each poke must raise gold plus iron.
		int life = GM.Gnome.life;
		for (int i = 0; i < life; i++)
		{
			int before = Res(eResources.Gold) + Res(eResources.Iron);
			Play.Do("tap Gnome", "wait 0.5");
			Assert.True(Res(eResources.Gold) + Res(eResources.Iron) > before);
		}
		Assert.Equal(0, GM.Gnome.life);
		// The sign of the entry x picks the exit: entering at negative x gives -12 * -1 = +12 as
		// the target, and the reverse.
		Assert.Equal(-12 * System.Math.Sign(startX), GM.Gnome.targetPos.x);      // it leaves on the other side
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void OutOfFuelGivesTheFreeRefuelThenTheOutOfFuelScreenRefuelsAfterAnAd()
	{
		Play.NewGameToStart();
		// The day on which running out offers the free Refuel Can.
		P.day = C.Settings.RefuelDayRequirement;
		StartDay();
		Play.Do("wait 11");
		Assert.Contains("Here's a Refuel Can", Play.Do("show"));
		Play.Do("click containerNext", "wait 1", "click PopupReward/AnchorBottom/containerButton", "wait 2");
		// Collecting the can sets its status to 1 and counts as this day's refuel.
		Assert.Equal(1, KeyItemData.GetStatus(eKeyItems.JerryCan));
		Assert.Equal(1, GM.refuelCount);
		Assert.True(GM.waitingToStart && GM.timeLeft > 0);

		// The next day, with the Refuel Can: the out-of-fuel screen, an ad, the refuel and its bonus.
		Play.Do("tap left");
		// The day with the can ends and its results are closed, then the next day runs out to the
		// out-of-fuel screen instead of GameOver.
		RunOutUntil(eSubscreen.GameOver);
		Play.Do("wait 12", "click containerBottomRight", "wait 3");
		StartDay();
		RunOutUntil(eSubscreen.OutOfFuel);
		// Gold before the ad; the refuel bonus must raise gold plus iron above it.
		int gold = Res(eResources.Gold);
		Play.Do("click buttonWatchAd", "wait 0.5");
		Assert.Contains("Boss, we're refueled", Play.Do("show"));
		Play.Do("click PopupSquire", "wait 1.5");
		Assert.Equal(1, GM.refuelCount);
		Assert.True(GM.waitingToStart && !GM.isGameOver);      // the refuelled day goes on after a tap
		Play.Do("tap left", "wait 0.2");
		Assert.Equal(GameState.Active, GM.CurGameState);
		Assert.True(Res(eResources.Gold) + Res(eResources.Iron) > gold);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void OnTheOutOfFuelScreenGemsNeedGemsAndSkipEndsTheDay()
	{
		Play.NewGameToStart();
		// One day past the requirement with the can already owned, so running out goes straight to
		// the out-of-fuel screen.
		P.day = C.Settings.RefuelDayRequirement + 1;
		P.keyItemStatus[(int)eKeyItems.JerryCan] = 1;
		StartDay();
		RunOutUntil(eSubscreen.OutOfFuel);
		// Without the gems to pay, this button refuels nothing and the screen stays open.
		Play.Do("click buttonGems", "wait 0.5");
		Assert.Equal(0, GM.refuelCount);
		Assert.Equal(eSubscreen.OutOfFuel, UIManager.Instance.activeSubscreen);
		Play.Do("click buttonSkip", "click buttonSkip");      // a second tap while it closes ends no second day
		RunOutUntil(eSubscreen.GameOver);
		Assert.Equal(eSubscreen.GameOver, UIManager.Instance.activeSubscreen);
		// The day counter moved on by exactly one, from requirement+1 to requirement+2.
		Assert.Equal(C.Settings.RefuelDayRequirement + 2, P.day);
	}

	[Fact]
	public void AnOrbFromTheDayOpensTheSmithAwardAndABlueprintTheBlueprintsScreen()
	{
		Play.NewGameToStart();
		StartDay();
		// One smith roll and one blueprint set mid-day make the day's end show the smith award and
		// then the blueprints screen.
		P.smithRolls = 1;
		GM.ModifyBlueprint((int)ePatterns.SimpleKey);      // what a chest's blueprint reward runs
		RunOutUntil(eSubscreen.AwardSmith);
		Assert.Equal(eSubscreen.AwardSmith, UIManager.Instance.activeSubscreen);
		Play.Do("wait 6", "click containerBottomRight/buttonBack");
		RunOutUntil(eSubscreen.GameOver);
		Play.Do("wait 12", "click containerBottomRight", "wait 3");
		Assert.Equal(eSubscreen.BlueprintsFound, UIManager.Instance.activeSubscreen);
		// Skipping the blueprints screen empties the list and moves on to day 2.
		Play.Do("click containerSkip", "wait 2");
		Assert.Empty(GM.blueprintsFound);
		Assert.Equal(2, P.day);
		Assert.Empty(EngineLoop.Exceptions);
	}
}
