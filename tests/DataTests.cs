using Xunit;

public class DataTests
{
	[Fact]
	public void AnUpgradesLevelCostAndValueFollowItsPurchases()
	{
		Play.NewGame();
		UpgradeDef hammer = UpgradeData.Data[(int)eUpgrades.Hammer];
		SaveManager.ActivePlayer.upgradeLevels[hammer.ID] = hammer.UpgradesRequired[2];
		Assert.Equal(2, hammer.GetLevel());
		Assert.Equal(hammer.cost[2], hammer.GetCost());
		Assert.Equal(hammer.valueBase + 2 * hammer.valueIncrease, hammer.GetAttribValue());
		SaveManager.ActivePlayer.upgradeLevels[hammer.ID] = hammer.kMaxLevel;
		Assert.True(hammer.IsMaxed);
		Assert.False(hammer.GetReadyToEnhance());
	}
}
