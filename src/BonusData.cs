using System.Collections.Generic;

public static class BonusData
{
    /// <summary>
    /// One entry per eBonuses value, indexed by it.
    /// </summary>
    public static BonusDef[] Data = new BonusDef[(int)eBonuses.COUNT];

    /// <summary>
    /// The bonuses in effect, rebuilt by GenerateAppliedBonuses (at the start of each day and when the
    /// guide's bonus page opens). GameManager.GetAttribValue adds their attribMods.
    /// </summary>
    public static List<BonusDef> appliedBonus = new List<BonusDef>();

    public static void Init()
    {
        // Smith bonuses: owned smiths.
        Data[0] = new BonusDef(eBonuses.Smith1, eBonusType.Smith, "Smith Bonus I", "Own 5 Smiths: +1 Hit Power", 5, eAttributes.HitPower, 1);
        Data[1] = new BonusDef(eBonuses.Smith2, eBonusType.Smith, "Smith Bonus II", "Own 10 Smiths: +2% Critical Chance", 10, eAttributes.CriticalHitChance, 2);
        Data[2] = new BonusDef(eBonuses.Smith3, eBonusType.Smith, "Smith Bonus III", "Own 15 Smiths: +1 second Smithing Time", 15, eAttributes.Duration, 1);
        Data[3] = new BonusDef(eBonuses.Smith4, eBonusType.Smith, "Smith Bonus IV", "Own 20 Smiths: +2% Smith Special chance", 20, eAttributes.SmithSpecialChance, 2);
        Data[4] = new BonusDef(eBonuses.Smith5, eBonusType.Smith, "Smith Bonus V", "Own 30 Smiths: +2 Hit Power", 30, eAttributes.HitPower, 2);
        Data[5] = new BonusDef(eBonuses.Smith6, eBonusType.Smith, "Smith Bonus VI", "Own 40 Smiths: +10% Power", 40, eAttributes.PowerMultiplier, 0.1f);

        // Trade-in bonuses stack: each one adds on top of the earlier ones.
        Data[6] = new BonusDef(eBonuses.Prestige1, eBonusType.Additive, "Trade-In Bonus I", "Trade in 1 time: +1 Hit Power", 1, eAttributes.HitPower, 1);
        Data[7] = new BonusDef(eBonuses.Prestige2, eBonusType.Additive, "Trade-In Bonus II", "Trade in 2 times: +25 Start Temperature", 2, eAttributes.StartTemperature, 25);
        Data[8] = new BonusDef(eBonuses.Prestige3, eBonusType.Additive, "Trade-In Bonus III", "Trade in 3 times: +2 seconds Smithing Time", 3, eAttributes.Duration, 2);
        Data[9] = new BonusDef(eBonuses.Prestige4, eBonusType.Additive, "Trade-In Bonus IV", "Trade in 4 times: +5% Gold on Gear Complete", 4, eAttributes.GoldOnCompleteChance, 5);
        Data[10] = new BonusDef(eBonuses.Prestige5, eBonusType.Additive, "Trade-In Bonus V", "Trade in 5 times: +25% Power", 5, eAttributes.PowerMultiplier, 0.25f);
    }

    /// <summary>
    /// True when the bonus's requirement is met now.
    /// </summary>
    public static bool IsApplied(BonusDef def)
    {
        return def.GetProgress() >= def.requirement;
    }

    public static void GenerateAppliedBonuses()
    {
        appliedBonus = new List<BonusDef>();
        for (int i = 0; i < Data.Length; i++)
        {
            if (IsApplied(Data[i]))
                appliedBonus.Add(Data[i]);
        }
    }
}
