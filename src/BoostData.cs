/// <summary>
/// Defines the four one-day boosts, indexed by eBoostTypes, and picks a boost id by weight. Init
/// must run before GetDefByID or GetRandomItem, because Data holds only nulls until then. The
/// implicit int conversion on BoostDef goes through GetDefByID.
/// </summary>
public static class BoostData
{
    /// <summary>
    /// One entry per eBoostTypes value, indexed by it (the store sells ids 0 to 2).
    /// </summary>
    public static BoostDef[] Data = new BoostDef[(int)eBoostTypes.COUNT];

    public static void Init()
    {
        Data[(int)eBoostTypes.Streak] = new BoostDef(eBoostTypes.Streak, "Head Start", "Start the day with a 10 Streak.", eAttributes.None, 10, 250, 40);
        Data[(int)eBoostTypes.DoublePower] = new BoostDef(eBoostTypes.DoublePower, "Big Hits", "Double Hit Power for a day.", eAttributes.PowerMultiplier, 1, 250, 20);
        Data[(int)eBoostTypes.ExtraTime] = new BoostDef(eBoostTypes.ExtraTime, "Fast Build", "5 extra seconds of Smithing.", eAttributes.Duration, 5, 250, 30);
        Data[(int)eBoostTypes.TemperatureBoost] = new BoostDef(eBoostTypes.TemperatureBoost, "Hot Start", "Start the day 50° hotter.", eAttributes.StartTemperature, 50, 250, 30);
    }

    public static BoostDef GetDefByID(int id)
    {
        // The id must be in 0 to COUNT-1; any other id throws IndexOutOfRangeException.
        return Data[id];
    }

    /// <summary>
    /// A boost id picked by weight.
    /// </summary>
    public static int GetRandomItem()
    {
        // weights[i] sits at boost id i, so an index chosen from this array is also a boost id.
        // For example, the Streak boost's weight of 40 is at index 0.
        int[] weights = new int[Data.Length];
        for (int i = 0; i < Data.Length; i++)
            weights[i] = Data[i].weight;

        return TinyUtils.WeightChance(weights);
    }
}
