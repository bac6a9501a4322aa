using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ForgeTests
{
	// A player on the Start screen who owns the Draft Table and has seen the forge's first-visit gift.
	static Player ForgePlayer(int iron)
	{
		Play.NewGameToStart();
		Player p = SaveManager.ActivePlayer;
		p.keyItemStatus[(int)eKeyItems.DraftTable] = 1;
		p.eventsSeen[(int)eEvents.ForgeIronBonus] = 1;
		p.resources[(int)eResources.Iron] = iron;
		return p;
	}

	// The patterns of the open forge's list, in order.
	static List<BuildPatternDef> ForgeList()
	{
		Transform grid = UIManager.Instance.SubScreens[(int)eSubscreen.Forge].transform.Find("anchorBottom/containerSelect/grid");
		List<BuildPatternDef> list = new List<BuildPatternDef>();
		for (int i = 0; i < grid.childCount; i++)
			list.Add(grid.GetChild(i).GetComponent<CmpPattern>().pattern);
		return list;
	}

	// Opens the forge and clicks the row of pattern id.
	static string Pick(int id)
	{
		Play.Do("click containerForge/buttonForge", "wait 1");
		int row = ForgeList().FindIndex(d => d.ID == id) + 1;
		return Play.Do("click CmpPattern(Clone)/spriteIcon " + row, "wait 1", "show");
	}

	// The first tap starts the round; then one tap per side, e.g. "LLLR".
	static string Taps(string sides)
	{
		Play.Do("tap left", "wait 0.2");
		foreach (char s in sides)
			Play.Do(s == 'L' ? "tap left" : "tap right", "wait 0.1");
		return Play.Do("wait 3", "show");
	}

	[Fact]
	public void ABlueprintFromAChestLeadsToTheDraftTable()
	{
		Play.NewGameToStart();
		// The Blueprint case of the reward roll a chest makes, twice; the stat is a found-one flag.
		GameManager.Instance.ChooseReward(new[] { new GameReward(eRewards.Blueprint, 1, 0) }, 2, Vector3.zero);
		Assert.Equal(1, SaveManager.GetStat(eStats.BlueprintsFound));
		Assert.Contains("COMMON[-] BLUEPRINT\\nFOUND!", Play.Do("wait 0.5", "show"));
		GameManager.Instance.CheckAlert();
		string shown = Play.Do("wait 2", "show");
		Assert.Contains("CmpBlueprintFound(Clone)/labelName: PEWTER RING", shown);
		shown = Play.Do("click SubScreenBlueprintsFound/anchorBottomRight/containerSkip", "wait 2", "click PopupAnniversary/anchorBottomRight/containerNext", "wait 2", "show");
		Assert.Contains("PopupReward/containerTitle: [FBFF00FF]DRAFT TABLE[-] FOUND!", shown);
		Play.Do("click PopupReward/AnchorBottom/containerButton", "wait 2");
		Assert.Equal(1, SaveManager.ActivePlayer.keyItemStatus[(int)eKeyItems.DraftTable]);
		Assert.Empty(GameManager.Instance.blueprintsFound);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void AWrongSideStunsRunningOutFailsAndAnIronRetryCanLevelUp()
	{
		Player p = ForgePlayer(30);
		p.patternFound[5] = 1;
		Assert.Contains("containerBuy/buttonForge/labelCost: 10", Pick(5));
		Assert.DoesNotContain(BuildPatterns.Data[171], ForgeList());      // the relic chest is no forge item
		Assert.Contains(BuildPatterns.Data[149], ForgeList());            // the Chain Gun has its own row
		string shown = Play.Do("click containerBuy/buttonForge", "wait 3", "show");
		Assert.Contains("labelItem: [FFFFFFFF]BRONZE HAUBERK[-]", shown);
		Assert.Contains("labelTime: 11.0", shown);
		Assert.Equal(20, p.resources[(int)eResources.Iron]);
		Play.Do("tap left", "wait 0.2", "tap right");
		Assert.True(GameManager.Instance.IsStunned);
		Assert.Equal(0, GameManager.Instance.Controller.curBuildCount);
		shown = Play.Do("wait 13", "show");
		Assert.Contains("SubScreenForgeOver/labelDesc: You must successfully forge an item before it appears during smithing.", shown);
		Assert.Contains("buttonIron/labelCost: 8", shown);
		Play.Do("click containerRetry/buttonIron", "wait 3");
		Assert.Equal(12, p.resources[(int)eResources.Iron]);
		Assert.Contains("labelDesc: is now [00FF00]Level 1[-]!", Taps("LLLRLLLR"));
		shown = Play.Do("click containerButtonBack/buttonBack", "wait 2", "show");
		Assert.Contains("SubScreenForge/containerInfo/labelName: BRONZE HAUBERK", shown);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void StartingGearLevelsUpAfterItsBuildsAndAnAdRetry()
	{
		// The Short Sword has no blueprint to find: ten builds at level 1 make it forgeable.
		Player p = ForgePlayer(30);
		p.patternProgress[0] = 10;
		Pick(0);
		string shown = Play.Do("click containerBuy/buttonForge", "wait 3", "tap left", "wait 13", "show");
		Assert.Contains("labelDesc: is still level 1.\\n\\nSmith harder next time.", shown);
		shown = Play.Do("click containerRetry/buttonWatchAd", "wait 1", "show");
		Assert.Contains("PopupSquire/labelDesc: Thanks for watching, prepare to Forge!", shown);
		Play.Do("click PopupSquire", "wait 3");
		Assert.Contains("labelDesc: is now [00FF00]Level 2[-]!", Taps("RLLRRLLR"));
		Assert.Equal(0, p.patternProgress[0]);
		Assert.Equal(25, p.resources[(int)eResources.Iron]);
	}

	[Fact]
	public void OnDay30TheForgeForgesAndLeavesTheRelicRoundForADay()
	{
		Player p = ForgePlayer(30);
		p.day = 30;
		p.keyItemStatus[(int)eKeyItems.Backpack] = 1;
		p.patternProgress[0] = 10;
		Pick(0);
		Assert.Contains("labelItem: [FFFFFFFF]SHORT SWORD[-]", Play.Do("click containerBuy/buttonForge", "wait 3", "show"));
		Assert.Equal(GameMode.Forge, GameManager.Instance.CurGameMode);
		Assert.Equal(0, p.eventsSeen[(int)eEvents.RelicIngotUnlock]);
	}

	[Fact]
	public void AForgeAfterADayThatEndedOnAChestStartsOnTheChosenItem()
	{
		Player p = ForgePlayer(30);
		p.patternProgress[0] = 10;
		Pick(0);
		GameManager.Instance.Controller.curBuildPattern = BuildPatterns.Data[(int)eItems.Special0];   // the Basic Chest a day ended on
		string shown = Play.Do("click containerBuy/buttonForge", "wait 3", "show");
		Assert.Contains("labelItem: [FFFFFFFF]SHORT SWORD[-]", shown);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void TheForgeRefusesWithoutIronOrEnoughBuilds()
	{
		Player p = ForgePlayer(5);
		p.patternFound[5] = 1;
		Pick(5);
		string shown = Play.Do("click containerBuy/buttonForge", "wait 1", "show");
		Assert.Contains("PopupSquire/labelDesc: You need more Iron to forge this item.", shown);
		Assert.Equal(5, p.resources[(int)eResources.Iron]);
		// Level 1 with 3 of 10 builds: the button does nothing.
		Play.Do("click PopupSquire", "wait 1", "click SubScreenForge/buttonClose", "wait 1");
		p.patternProgress[0] = 3;
		Assert.Contains("labelUpgrade: Build [FBFF00FF]7[-] more times", Pick(0));
		shown = Play.Do("click containerBuy/buttonForge", "wait 1", "show");
		Assert.Contains("PanelGame: ScreenStart, SubScreenForge", shown);
		Assert.Equal(5, p.resources[(int)eResources.Iron]);
	}

	[Fact]
	public void RunningOutOfTimeAlwaysFailsTheItemBeingForged()
	{
		// The day's chance of a free refuel must not swap the forged item for the day's next one.
		Player p = ForgePlayer(0);
		p.patternFound[127] = 1;
		Pick(127);
		GameManager.Instance.attribs[(int)eAttributes.AutoRefuelChance] = 100;
		string shown = Play.Do("click containerBuy/buttonForge", "wait 3", "tap left", "wait 13", "show");
		Assert.Contains("SubScreenForgeOver/labelName: PEWTER RING", shown);
		Assert.Empty(EngineLoop.Exceptions);
	}
}
