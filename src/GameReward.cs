/// <summary>
/// One possible reward for GameManager.ChooseReward. For a Blueprint, treasureValue is the rarity
/// (as an int) of the blueprint to roll.
/// </summary>
public class GameReward
{
    public eRewards reward;
    public int amount;
    public int treasureValue;

    public GameReward(eRewards _reward, int _amount, int _treasureValue = 0)
    {
        reward = _reward;
        amount = _amount;
        treasureValue = _treasureValue;
    }
}
