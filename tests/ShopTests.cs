/*
 * Covers the shop opened from the Start screen: when it unlocks, which tabs and items the server
 * settings hide, and gem purchases of gold, iron, boosts and chests. It also covers the ad reward
 * and the real-money items. Real-money buys depend on UnityServices.TestPays, which each test
 * turns on just around the paid click and then off again. This way the first click shows the store
 * refusing and the second shows the grant. P and Res always fetch SaveManager.ActivePlayer, so
 * they stay valid after Play.Restart loads a new one.
 */
using UnityEngine;
using Xunit;

public class ShopTests
{
	static Player P { get { return SaveManager.ActivePlayer; } }

	static int Res(eResources r) { return P.resources[(int)r]; }

	// A new player on day 1 with these gems, the shop opened from the gem header.
	static void ShopWithGems(int gems)
	{
		Play.NewGameToStart();
		P.resources[(int)eResources.Gems] = gems;
		// Tapping the gem count opens the shop on its first tab.
		Play.Do("click labelGems", "wait 1");
	}

	// The saved player comes back on this day: the Start screen checks its buttons again.
	static void RestartOnDay(int day)
	{
		// Only the day changes; saving and reloading make the Start screen run its checks again
		// for that day.
		P.day = day;
		SaveManager.SaveDataToDisk();
		Play.Restart();
		Play.Do("wait 1.5", "tap left", "wait 3");
		// The day's gifts come first: open each and close its reward.
		for (int i = 0; i < 10 && Play.Do("show").Contains("PanelPopups: Popup"); i++)
			Play.Do("click PopupAnniversary/anchorBottomRight/containerNext", "wait 1", "click PopupReward/AnchorBottom/containerButton", "wait 2");
	}

	[Fact]
	public void ShopOpensFromDaySixAndSwitchesTabs()
	{
		Play.NewGameToStart();
		// On day 1 the shop button can't be clicked, so the click finds no target and prints
		// "nothing matches".
		Assert.Contains("nothing matches", Play.Do("click containerShop/buttonShop"));
		RestartOnDay(6);
		string shown = Play.Do("click containerShop/buttonShop", "wait 1", "show");
		Assert.Contains("PanelGame: ScreenStart, SubScreenShop", shown);
		Assert.Contains("labelDesc: Pouch of Gems", shown);
		Assert.Contains("labelCost: $4.99", shown);
		// Tabs are counted from 1 in screen order; here the second tab holds the chests.
		shown = Play.Do("click CmpStoreItemType(Clone) 2", "wait 1", "show");
		Assert.Contains("labelName: KING'S CHEST", shown);
		Assert.Contains("labelSubTitle: Chests contain Currency, Blueprints and Smith orbs!", shown);
		Assert.Contains("PanelGame: ScreenStart\n", Play.Do("click SubScreenShop/buttonClose", "wait 1", "show"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void ShopLeavesOutTheTabsAndItemsTheServerDisables()
	{
		Play.NewGameToStart();
		// The settings change before the shop opens, so it builds its tabs without the Chest tab
		// and without item 0.
		ServerManager.Settings.Shop.DisabledTabs = new[] { (int)eStoreItemCategory.Chest };
		ServerManager.Settings.Shop.DisabledItems = new[] { 0 };
		string shown = Play.Do("click labelGems", "wait 1", "show");
		Assert.DoesNotContain("Pouch of Gems", shown);
		Assert.Contains("labelDesc: 25% more Gems", shown);
		// With Chest gone, the later tabs move up one: tab 2 now shows GOLD RUSH and tab 4 shows
		// AD FOR GOLD.
		Assert.Contains("labelName: GOLD RUSH", Play.Do("click CmpStoreItemType(Clone) 2", "wait 1", "show"));
		Assert.Contains("labelName: AD FOR GOLD", Play.Do("click CmpStoreItemType(Clone) 4", "wait 1", "show"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void GemsBuyGoldIronAndBoostsThatTheDayOffers()
	{
		ShopWithGems(300);
		// Buys the first two items of tab 3, gold then iron. The asserts take the expected amounts
		// from StoreItemData.
		Play.Do("click CmpStoreItemType(Clone) 3", "wait 1", "click CmpStoreItem(Clone)/buttonBuy 1", "click CmpStoreItem(Clone)/buttonBuy 2");
		Assert.Equal(StoreItemData.GetGemConvertToGold(), Res(eResources.Gold));
		Assert.Equal(StoreItemData.GetGemConvertToIron(), Res(eResources.Iron));
		Play.Do("click CmpStoreItemType(Clone) 4", "wait 1", "click CmpStoreItem(Clone)/buttonBuy 1");
		// 300 less 75 means the gold, iron and boost cost 225 gems together.
		Assert.Equal(75, Res(eResources.Gems));
		Assert.Equal(3, P.boosts[2]);
		string shown = Play.Do("click SubScreenShop/buttonClose", "wait 2", "click ScreenStart/buttonStart", "wait 2", "show");
		// Bought boosts are kept on the Player and show on the next day's boost button.
		Assert.Contains("buttonBoost2/labelCount: x3", shown);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void TooFewGemsBuyNothing()
	{
		ShopWithGems(40);
		// 40 gems don't cover the gold item, so nothing changes.
		Play.Do("click CmpStoreItemType(Clone) 3", "wait 1", "click CmpStoreItem(Clone)/buttonBuy 1");
		Assert.Equal(0, Res(eResources.Gold));
		Assert.Equal(40, Res(eResources.Gems));
		Play.Do("click CmpStoreItemType(Clone) 2", "wait 1", "click CmpStoreItem(Clone)/buttonBuy 1", "wait 1", "click containerChest/buttonBuy", "wait 1");
		Assert.Equal(40, Res(eResources.Gems));
		// After a refused buy, the chest confirm popup stays open instead of the chest opening.
		Assert.Contains("PanelPopups: PopupChestConfirm\n", Play.Do("show"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void SquireChestIsPaidOpenedAndSavedThenBoughtAgain()
	{
		ShopWithGems(800);
		Play.Do("click CmpStoreItemType(Clone) 2", "wait 1", "click CmpStoreItem(Clone)/buttonBuy 2", "wait 1", "click containerChest/buttonBuy", "wait 5");
		// One squire chest costs 350 gems, taking 800 down to 450.
		Assert.Equal(450, Res(eResources.Gems));
		Assert.InRange(Res(eResources.Gold), 1000, 2499);
		Assert.InRange(Res(eResources.Iron), 100, 249);
		Assert.Equal(1, P.smithRolls);
		// Buys the same chest again from its result screen, leaving 100 gems and gold in twice the
		// first range.
		Play.Do("click containerButtonBuy/buttonBuy", "wait 5", "click containerButton/buttonOkay", "wait 1");
		int gold = Res(eResources.Gold);
		Assert.Equal(100, Res(eResources.Gems));
		Assert.InRange(gold, 2000, 4998);
		// Restart reloads from disk without saving first, so the asserts below hold only if the
		// purchases were already saved.
		Play.Restart();
		Assert.Equal(gold, Res(eResources.Gold));
		Assert.Equal(2, P.smithRolls);
		Assert.Equal(4, System.Linq.Enumerable.Sum(P.patternFound));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void WatchedAdAddsGoldWithTheSquiresThanks()
	{
		ShopWithGems(0);
		string shown = Play.Do("click CmpStoreItemType(Clone) 5", "wait 1", "click CmpStoreItem(Clone)/buttonBuy", "wait 1", "show");
		// The ad gives the same gold as the gem-to-gold item, and the squire's thanks quotes that
		// number.
		int gold = StoreItemData.GetGemConvertToGold();
		Assert.Contains("PopupSquire/labelDesc: Thanks for watching! " + gold + " Gold has been added!", shown);
		Assert.Equal(gold, Res(eResources.Gold));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void GemBundleIsRefusedByTheStoreAndGrantedOnlyWhenPaid()
	{
		ShopWithGems(0);
		Play.Do("click CmpStoreItem(Clone)/buttonBuy 1", "wait 1");
		// A refused payment must lift the click shield, or the screen would stay blocked.
		Assert.False(UIManager.Instance.CmpClickshield.activeSelf);
		Assert.Equal(0, Res(eResources.Gems));
		// TestPays makes the store accept the next purchase. It is set back right away so later
		// clicks are refused again.
		UnityServices.TestPays = true;
		string shown = Play.Do("click CmpStoreItem(Clone)/buttonBuy 1", "wait 1", "show");
		UnityServices.TestPays = false;
		Assert.Contains("PopupSquire/labelDesc: Purchase successful! 500 Gems have been added!", shown);
		Assert.Equal(500, Res(eResources.Gems));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void StarterPackageIsRefusedByTheStoreAndOpensItsChestWhenPaid()
	{
		Play.NewGameToStart();
		Play.Do("click containerStarter", "wait 14", "click containerOffer/buttonBuy", "wait 1");
		Assert.False(UIManager.Instance.CmpClickshield.activeSelf);
		// CanBuyStarter stays true after the refusal and turns false only after the paid pack.
		Assert.True(P.CanBuyStarter());
		UnityServices.TestPays = true;
		string shown = Play.Do("click containerOffer/buttonBuy", "wait 5", "show");
		UnityServices.TestPays = false;
		Assert.Contains("PopupOpenChest/labelName: CARE PACKAGE", shown);
		Assert.Equal(500, Res(eResources.Gems));
		Assert.Equal(250, Res(eResources.Iron));
		Assert.Equal(3, System.Linq.Enumerable.Sum(P.patternFound));
		Assert.False(P.CanBuyStarter());
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void FranchiseIsRefusedByTheStoreAndRaisesTheLevelWhenPaid()
	{
		Play.NewGameToStart();
		// On day 20 the franchise offer is on the Start screen; it is opened again for the paid
		// try.
		RestartOnDay(20);
		Play.Do("click containerFranchise", "wait 1", "click containerOffer/buttonBuy", "wait 1");
		Assert.False(UIManager.Instance.CmpClickshield.activeSelf);
		Assert.Equal(0, P.franchiseLevel);
		UnityServices.TestPays = true;
		string shown = Play.Do("click containerFranchise", "wait 1", "click containerOffer/buttonBuy", "show");
		UnityServices.TestPays = false;
		Assert.Contains("You'll now earn 2x the Gold!", shown);
		Assert.Equal(1, P.franchiseLevel);
		Assert.Equal(30, P.franchiseDay);
		Assert.Empty(EngineLoop.Exceptions);
	}
}
