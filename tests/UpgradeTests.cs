/*
 * Tests the Upgrades screen on day 3, after the gift that brings the Catalog. The tests cover
 * paying gold for Hammer levels, reaching max level, refusal when gold is short, and trading
 * everything in for Plat.
 */
using UnityEngine;
using Xunit;

public class UpgradeTests
{
	static Player P { get { return SaveManager.ActivePlayer; } }

	// Day 3: the anniversary gift brings the Catalog, then the Upgrades screen opens on the Hammer.
	static void ToUpgradesOnDay3(int gold)
	{
		Play.NewGameToStart();
		P.day = 3;
		P.resources[(int)eResources.Gold] = gold;
		SaveManager.SaveDataToDisk();
		Play.Restart();
		// Opens the day 3 anniversary gift and closes its reward; the assert that follows checks
		// that this gift brought the Catalog.
		Play.Do("wait 1.5", "tap left", "wait 4", "click containerNext", "wait 2", "click PopupReward/AnchorBottom/containerButton", "wait 3");
		Assert.Equal(1, P.keyItemStatus[(int)eKeyItems.Catalog]);
		Play.Do("click containerUpgrade/buttonUpgrade", "wait 2");
	}

	[Fact]
	public void BuyingHammerLevelsPaysTheCostRaisesHitPowerAndEndsAtMaxLevel()
	{
		ToUpgradesOnDay3(1000);
		Assert.Contains("labelDesc: Each hit deals 2 power.", Play.Do("show"));
		float power = GameManager.Instance.GetAttribValue(eAttributes.HitPower);
		// Two buys from level 1 take 1000 gold down to 800. The stored level reaches 3 while the
		// label reads Lv. 2, and hit power grows by one, from 2 to 3 per hit.
		string shown = Play.Do("click containerUpgrade/buttonBuy", "click containerUpgrade/buttonBuy", "wait 1", "show");
		Assert.Equal(3, P.upgradeLevels[(int)eUpgrades.Hammer]);
		Assert.Equal(power + 1, GameManager.Instance.GetAttribValue(eAttributes.HitPower));
		Assert.Contains("labelGold: 800", shown);
		Assert.Contains("containerUpgrade/labelLevel: Lv. 2", shown);
		Assert.Contains("labelDesc: Each hit deals 3 power.", shown);

		// This is set one buy short of max; after that buy the count reads MAX LEVEL and the cost
		// label is gone.
		P.upgradeLevels[(int)eUpgrades.Hammer] = 54;
		P.resources[(int)eResources.Gold] = 3200;
		shown = Play.Do("click containerUpgrade/buttonBuy", "wait 1", "show");
		Assert.Contains("labelUpgradeCount: MAX LEVEL", shown);
		Assert.DoesNotContain("buttonBuy/labelCost", shown);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void BuyingWithoutEnoughGoldIsRefused()
	{
		ToUpgradesOnDay3(99);
		string shown = Play.Do("click containerUpgrade/buttonBuy", "wait 1", "show");
		Assert.Contains("You need more Gold to upgrade this.", shown);
		Assert.Equal(1, P.upgradeLevels[(int)eUpgrades.Hammer]);
		Assert.Equal(99, P.resources[(int)eResources.Gold]);
	}

	[Fact]
	public void TradeInGivesThePlatAndTakesAllGoldIronAndUpgrades()
	{
		ToUpgradesOnDay3(1800);
		// Twelve upgrades at level 3 meet the requirement that blocks trading in the test below.
		for (int i = 0; i < 12; i++)
			P.upgradeLevels[i] = 3;
		P.resources[(int)eResources.Iron] = 700;
		string shown = Play.Do("click CmpUpgrade(Clone)/spriteIcon 12", "wait 1", "click buttonSell", "wait 1", "show");
		Assert.Contains("labelDesc: Trade in your Smithery and all your Gold and Iron for 5 Plat?", shown);
		Assert.Contains("labelTitle: CONFIRM TRADE", shown);
		shown = Play.Do("click PopupConfirmation/buttonYes", "wait 4", "show");
		Assert.Contains("SubScreenPrestige/containerPlat/labelAmount: +5", shown);
		Assert.Equal(5, P.resources[(int)eResources.Plat]);
		Assert.Equal(0, P.resources[(int)eResources.Gold]);
		Assert.Equal(0, P.resources[(int)eResources.Iron]);
		Assert.Equal(0, P.upgradeLevels[(int)eUpgrades.Anvil]);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void SellStaysHiddenUntilEnoughUpgrades()
	{
		ToUpgradesOnDay3(5000);
		// At starting levels, 28 more upgrades are needed, so no confirmation opens and no Plat is
		// given.
		string shown = Play.Do("click CmpUpgrade(Clone)/spriteIcon 12", "wait 1", "click buttonSell", "wait 1", "show");
		Assert.Contains("labelReq: Requires\\n28 More\\nUpgrades", shown);
		Assert.DoesNotContain("CONFIRM TRADE", shown);
		Assert.Equal(0, P.resources[(int)eResources.Plat]);
	}
}
