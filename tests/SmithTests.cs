/*
 * Exercises the Smiths screen and the smith orb: spending an orb on the Start screen, rerolling a
 * duplicate for an ad or for gems, browsing and equipping smiths into slots, and buying or
 * unlocking a smith. ToSmiths starts a new player and opens the screen, and ClickSmith turns a
 * smith id into the click for its icon. Tests change the Player directly, then close or reopen the
 * screen so it reads the new values.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SmithTests
{
	static Player P { get { return SaveManager.ActivePlayer; } }

	// The Smiths screen lists the enabled smiths in SmithListAll order; returns the click for one.
	static string ClickSmith(int id)
	{
		// FindIndex gives -1 for a disabled or unknown id, which makes n 0. Otherwise n counts
		// from 1; for example, the third enabled smith gives spriteIcon 3.
		int n = SmithyData.SmithListAll.Where(s => !s.IsDisabled).ToList().FindIndex(s => s.id == id) + 1;
		return "click CmpSmith(Clone)/spriteIcon " + n;
	}

	static string ToSmiths()
	{
		Play.NewGameToStart();
		return Play.Do("click containerSmiths/buttonSmiths", "wait 2");
	}

	[Fact]
	public void AnOrbIsSpentOnANewSmithWhenTheStartScreenChecksItsAlerts()
	{
		ToSmiths();
		// This is set while the Smiths screen is open; closing the screen lets the Start screen
		// find the orb and spend it.
		P.smithRolls = 1;
		int levels = P.smithyLevels.Sum();
		string shown = Play.Do("click SubScreenSmiths/buttonClose", "wait 4", "show");
		Assert.Contains("PanelGame: ScreenStart, SubScreenAwardSmith", shown);
		Assert.Contains("labelStatus: UNLOCKED!", shown);
		Assert.Equal(0, P.smithRolls);
		Assert.Equal(levels + 1, P.smithyLevels.Sum());
		// An orb from the Start screen is no end of day: closing the award leads back, with no results.
		shown = Play.Do("click SubScreenAwardSmith/containerBottomRight/buttonBack", "wait 20", "show");
		Assert.Contains("PanelGame: ScreenStart", shown);
		Assert.DoesNotContain("RESULTS", shown);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void ADuplicateIsReRolledForAnAdOncePerDayThenForGems()
	{
		ToSmiths();
		// With every smith owned, any roll is a duplicate.
		for (int i = 0; i < P.smithyLevels.Count; i++)
			P.smithyLevels[i] = 1;
		P.smithRolls = 1;
		P.resources[(int)eResources.Gems] = 25;
		string shown = Play.Do("click SubScreenSmiths/buttonClose", "wait 4", "show");
		Assert.Contains("labelStatus: ... AGAIN.", shown);
		int levels = P.smithyLevels.Sum();

		shown = Play.Do("click containerReroll/buttonWatchAd", "wait 1", "show");
		Assert.Contains("THANKS FOR WATCHING, LET'S RE-ROLL!", shown);
		Play.Do("click PopupWatchedAd", "wait 4");
		Assert.Equal(1, GameManager.Instance.watchedAdSmithRerollCount);
		// Each reroll adds one level, so the sum grows by one per roll.
		Assert.Equal(levels + 1, P.smithyLevels.Sum());
		// The ad reroll is allowed once a day, so its button is gone after one use.
		Assert.StartsWith("nothing matches", Play.Do("click containerReroll/buttonWatchAd"));

		// 25 gems pay for the gem reroll exactly.
		Play.Do("click containerReroll/buttonGems", "wait 4");
		Assert.Equal(0, P.resources[(int)eResources.Gems]);
		Assert.Equal(levels + 2, P.smithyLevels.Sum());
		Assert.Equal(0, P.smithRolls);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void BrowsingMarksASmithSeenAndEquipsIt_PlayerOneInSlotTwoBecomesPlayerTwo()
	{
		ToSmiths();
		P.smithyLevels[0] = 1;
		P.smithyLevels[50] = 1;
		// Reopening the screen makes it list the two smiths just set as owned.
		Play.Do("click SubScreenSmiths/buttonClose", "wait 1", "click containerSmiths/buttonSmiths", "wait 2");
		string shown = Play.Do(ClickSmith(0), "wait 1", "show");
		Assert.Contains("containerInfo/labelName: GRANDPA", shown);
		Assert.Equal(1, P.smithySeen[0]);
		Play.Do("click SubScreenSmiths/buttonSlot0", "wait 1");
		Assert.Equal(0, P.activeSmiths[0]);

		Play.Do(ClickSmith(50), "wait 1", "click SubScreenSmiths/buttonSlot1", "wait 1");
		// Smith 50 placed in slot two is stored as 55 and unlocks the PlayerTwo secret.
		Assert.Equal(55, P.activeSmiths[1]);
		Assert.Equal(1, P.secretsFound[(int)eSecrets.PlayerTwo]);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void BuyingASmithTakesGemsOnlyWhenThereAreEnough()
	{
		ToSmiths();
		P.resources[(int)eResources.Gems] = 999;
		string shown = Play.Do(ClickSmith(36), "wait 1", "click containerBuy/buttonBuy", "wait 1", "show");
		// 999 is one short of the 1000 cost, so nothing is taken.
		Assert.Contains("buttonBuy/labelCost: 1000", shown);
		Assert.Equal(0, P.smithyLevels[36]);
		Assert.Equal(999, P.resources[(int)eResources.Gems]);

		P.resources[(int)eResources.Gems] = 1000;
		Play.Do("click containerBuy/buttonBuy", "wait 1");
		Assert.Equal(1, P.smithyLevels[36]);
		Assert.Equal(0, P.resources[(int)eResources.Gems]);
	}

	[Fact]
	public void TheFacebookUnlockGrantsTheSmithAndOpensTheLink()
	{
		ToSmiths();
		string shown = Play.Do(ClickSmith(32), "wait 1", "click containerBuy/buttonUnlock", "wait 2", "show");
		Assert.Equal(1, P.smithyLevels[32]);
		Assert.Equal(C.URL_ZalriRelFB, Application.lastOpenedURL);
		Assert.Contains("Aww thanks for liking us!", shown);
		Assert.Empty(EngineLoop.Exceptions);
	}
}
