/*
 * Drives the relic features through the UI. ReturnOnDay saves a player who is past the day gifts
 * and reloads it; each test then clicks and taps through Play.Do and checks both the printed
 * screen and the Player fields behind it. The relic chest is tested three ways: as the day 30
 * unlock round, as skipped when every relic is owned, and as a ticker drop on a later day. The
 * Relics and Private Jet screens are tested for buying, levelling, refusing and equipping. Most
 * tests end by asserting that EngineLoop.Exceptions is empty, so a hidden engine error also fails
 * them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RelicTests
{
	// A returning player on the given day with the day gifts already opened, so no popup waits on the Start screen.
	static Player ReturnOnDay(int day, params eKeyItems[] keyItems)
	{
		Play.NewGameToStart();
		Player p = SaveManager.ActivePlayer;
		p.day = day;
		for (int i = 0; i < p.anniversaryStatus.Length; i++)
			p.anniversaryStatus[i] = 1;
		p.eventsSeen[(int)eEvents.RecievedJukebox] = 1;
		p.keyItemStatus[(int)eKeyItems.Backpack] = 1;
		foreach (eKeyItems k in keyItems)
			p.keyItemStatus[(int)k] = (int)eKeyStatus.Collected;
		// Edits only change the loaded Player; saving and then calling Restart makes the scene
		// read them back from disk, as a returning player's would be.
		SaveManager.SaveDataToDisk();
		Play.Restart();
		// Passes the warning screen before the Start screen.
		Play.Do("wait 1.5", "tap left", "wait 3");
		return SaveManager.ActivePlayer;
	}

	[Fact]
	public void Day30UnlockRoundOpensARelicIngotWithTheSquiresLines()
	{
		Player p = ReturnOnDay(30);
		string shown = Play.Do("click buttonStart", "wait 3", "show");
		Assert.Contains("labelItem: [FFFFFFFF]RELIC CHEST[-]", shown);
		Assert.Contains("PopupSquire/labelDesc: Whoa Boss! What is THAT?", shown);
		Play.Do("wait 3", "click PopupSquire", "wait 2");
		// Taps alternate sides until the ingot opens. The 80-round cap means a stuck chest fails
		// the asserts below instead of looping forever.
		for (int i = 0; i < 80 && !GameManager.Instance.relicIngot.opened; i++)
			Play.Do("tap left", "tap right");
		shown = Play.Do("wait 7", "show");
		Assert.Contains("PopupSquire/labelDesc: Your Grandpa used to collect those.", shown);
		int id = GameManager.Instance.relicIngotDefSelected.id;
		Assert.Equal(1, p.relicLevels[id]);
		// Exactly one relic is found: of the first 35 levels, only the chosen id is 1.
		Assert.Equal(1, p.relicLevels.Where((l, i) => i < 35).Sum());
		shown = Play.Do("click PopupSquire", "wait 3", "show");
		Assert.Contains("labelDay: day 31", shown);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void Day30WithEveryRelicOwnedStartsANormalDay()
	{
		Player p = ReturnOnDay(30);
		for (int i = 0; i < 35; i++)
			p.relicLevels[i] = i == 31 ? 0 : 1;      // 31 is disabled, no relic to find
		string shown = Play.Do("click buttonStart", "wait 3", "show");
		// With nothing left to find, the unlock round is skipped and the day begins on the HUD in
		// Normal mode.
		Assert.Contains("PanelGame: ScreenHUD", shown);
		Assert.DoesNotContain("RELIC CHEST", shown);
		Assert.Equal(GameMode.Normal, GameManager.Instance.CurGameMode);
		Assert.Equal(0, p.relicLevels[31]);
	}

	[Fact]
	public void AfterTheUnlockRoundTheTickerBringsARelicIngotIntoANormalDay()
	{
		Player p = ReturnOnDay(31);
		p.eventsSeen[(int)eEvents.RelicIngotUnlock] = 1;
		// Ticker at 1, with the unlock already seen, is what the test expects to bring the ingot
		// into an ordinary day.
		p.relicIngotTicker = 1;
		Play.Do("click buttonStart", "wait 4");
		bool seen = false;
		// The chest label may show only briefly, so each round's output is checked and remembered
		// in seen. relicIngot is null-checked because it may not exist yet.
		for (int i = 0; i < 150 && !(GameManager.Instance.relicIngot != null && GameManager.Instance.relicIngot.opened); i++)
			seen |= Play.Do("tap left", "tap right", "show").Contains("labelItem: [FFFFFFFF]RELIC CHEST[-]");
		Assert.True(seen);
		Play.Do("wait 1");
		Assert.Equal(1, p.relicLevels[GameManager.Instance.relicIngotDefSelected.id]);
		Assert.Equal(GameMode.Normal, GameManager.Instance.CurGameMode);
		// Once opened, the ingot is hidden again and the day stays Normal.
		Assert.False(GameManager.Instance.relicIngot.gameObject.activeSelf);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void RelicsScreenBuysAndEquipsARelicWhoseBonusCounts()
	{
		Player p = ReturnOnDay(4);
		Assert.Contains("Relics unlock after you find the SmithCo Card.", Play.Do("click buttonRelics/spriteLock", "wait 2", "show"));
		// This is set straight on the loaded Player with no reload, so the next click on the
		// button finds the Relics unlocked.
		p.keyItemStatus[(int)eKeyItems.Relics] = (int)eKeyStatus.Collected;
		p.resources[(int)eResources.Gold] = 600;
		float crit = GameManager.Instance.GetAttribValue(eAttributes.CriticalHitChance);
		// PopupSquire closes the lock message before the Relics screen opens.
		Play.Do("click PopupSquire", "wait 1", "click buttonRelics", "wait 1", "click CmpSlot1", "wait 1");
		string shown = Play.Do("click containerInfo/buttonBuy", "wait 1", "show");
		Assert.Contains("containerInfo/labelName: LIGHT FIXTURE", shown);
		Assert.Contains("containerInfo/labelLevel: Lv. 1", shown);
		Assert.Contains("buttonBuy/labelCost: 750", shown);
		// 600 gold less the 100 left means the first level cost 500; the label then shows 750 for
		// the next level.
		Assert.Equal(100, p.resources[(int)eResources.Gold]);
		Assert.Equal(6, p.equippedRelics[(int)eRelicSlots.Ceiling]);
		Assert.Equal(6, GameManager.Instance.EnvRelics[(int)eRelicSlots.Ceiling].relicDef.id);
		Assert.Equal(crit + 2, GameManager.Instance.GetAttribValue(eAttributes.CriticalHitChance));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void RelicUpgradesChargeEachLevelsCurrencyRefuseWhatIsNotHeldAndStopAtMax()
	{
		Player p = ReturnOnDay(4, eKeyItems.Relics);
		p.resources[(int)eResources.Gems] = 2375;
		p.resources[(int)eResources.Plat] = 4;
		// spriteIcon 3 is the third icon in the grid, which the asserts tie to relicLevels[2].
		Assert.Contains("containerInfo/labelName: BEAR SKIN RUG", Play.Do("click buttonRelics", "wait 1", "click grid/CmpRelic(Clone)/spriteIcon 3", "wait 0.5", "show"));
		// Four buys from level 0: three are paid with the 2375 gems, and the fourth needs 5 Plat
		// so it is refused with only 4 held.
		for (int i = 0; i < 4; i++)
			Play.Do("click containerInfo/buttonBuy", "wait 0.5");
		Assert.Equal(3, p.relicLevels[2]);
		Assert.Equal(0, p.resources[(int)eResources.Gems]);
		Assert.Equal(4, p.resources[(int)eResources.Plat]);
		p.resources[(int)eResources.Plat] = 5;
		string shown = Play.Do("click containerInfo/buttonBuy", "wait 0.5", "show");
		Assert.Equal(4, p.relicLevels[2]);
		Assert.Equal(0, p.resources[(int)eResources.Plat]);
		// At max level the cost label and the buy button are gone, so the next click finds
		// nothing.
		Assert.DoesNotContain("buttonBuy/labelCost", shown);
		Assert.Contains("nothing matches", Play.Do("click containerInfo/buttonBuy"));
	}

	[Fact]
	public void PrivateJetBuysABackgroundAndUnequippingShowsTheBasicSmithery()
	{
		Player p = ReturnOnDay(36);
		p.resources[(int)eResources.Gems] = 700;
		Assert.Contains("PopupAnniversary/containerTitle: PRIVATE JET!", Play.Do("show"));
		// Opens the day's Private Jet gift and closes its reward before the Private Jet screen is
		// used.
		Play.Do("click containerNext", "wait 3", "click PopupReward/AnchorBottom/containerButton", "wait 3");
		string shown = Play.Do("click containerPrivateJet", "wait 1", "click CmpSlot1", "wait 1", "show");
		Assert.Contains("containerInfo/labelName: ???", shown);
		// The locked slot hides its name until smithyLevels[0] reaches 25. Closing and reopening
		// the screen shows it unlocked.
		Assert.Contains("containerInfo/labelRequires: Requires\\nSmith Lv. 25", shown);
		p.smithyLevels[0] = 25;
		Play.Do("click SubScreenPrivateJet/containerInfo/buttonClose", "wait 1", "click containerPrivateJet", "wait 1", "click CmpSlot1", "wait 1");
		shown = Play.Do("click containerInfo/buttonBuy", "wait 1", "show");
		Assert.Contains("containerInfo/labelName: BEACH", shown);
		// 700 less 50 means the background cost 650 gems. Buying also equips it and switches the
		// active SmitheryBGs entry to index 1.
		Assert.Equal(50, p.resources[(int)eResources.Gems]);
		Assert.Equal(36, p.equippedRelics[(int)eRelicSlots.Background]);
		Assert.True(GameManager.Instance.SmitheryBGs[1].activeSelf);
		// The same button unequips it: the slot falls back to 35 and the basic background at index
		// 0.
		Play.Do("click containerInfo/buttonEquip", "wait 1");
		Assert.Equal(35, p.equippedRelics[(int)eRelicSlots.Background]);
		Assert.True(GameManager.Instance.SmitheryBGs[0].activeSelf);
		Assert.False(GameManager.Instance.SmitheryBGs[1].activeSelf);
		Assert.Empty(EngineLoop.Exceptions);
	}
}
