using System;
using UnityEngine;

/// <summary>
/// Smithery upgrade ids. Each value is the index into UpgradeData.Data and the player's upgradeLevels.
/// The names are shown to the player (upper-cased) and, lower-cased, name the art:
/// "upgradeIcon_&lt;name&gt;" and "enviro/&lt;name&gt;_&lt;level&gt;".
/// </summary>
public enum eUpgrades
{
    Furnace,
    Radiators,
    Hammer,
    Anvil,
    Grindstone,
    Lantern,
    FuelTank,
    IronMethod,
    Smeltor,
    Vault,
    Secret,
    Prestige,

    COUNT
}

public static class UpgradeData
{
    /// <summary>
    /// One slot per eUpgrades value; slot i holds the upgrade whose ID is i. The length is fixed here so
    /// the save can size upgradeLevels before Init runs.
    /// </summary>
    public static UpgradeDef[] Data = new UpgradeDef[(int)eUpgrades.COUNT];

    /// <summary>
    /// Purchases needed in total to reach each level: level 1 takes 1 purchase, level 2 takes 2 more,
    /// level 10 takes 10 more (55 in all).
    /// </summary>
    static readonly int[] Steps = { 0, 1, 3, 6, 10, 15, 21, 28, 36, 45, 55 };

    // Gold per purchase while at each level (10 levels).
    static readonly int[] CostLow = { 25, 50, 100, 175, 250, 400, 600, 850, 1200, 1600 };
    static readonly int[] CostHigh = { 50, 100, 200, 350, 500, 800, 1200, 1700, 2400, 3200 };

    public static void Init()
    {
        // Data[0].valueBase is also the temperature every day starts at (GameManager.ResetStats).
        Data[0] = new UpgradeDef(eUpgrades.Furnace, "Max Temperature", "Raises the forge's max temperature by [value]°.", eAttributes.MaxTemperature, 100f, 40f, CostLow, Steps);
        Data[1] = new UpgradeDef(eUpgrades.Radiators, "Heat Up Speed", "The forge heats up [value]° faster each second.", eAttributes.TemperatureAccel, 0f, 2f, CostLow, Steps);
        // The hammer's level also picks the smiths' hammer sprites ("hammers/<level>").
        Data[2] = new UpgradeDef(eUpgrades.Hammer, "Hit Power", "Each hit deals [value] power.", eAttributes.HitPower, 1f, 1f, CostHigh, Steps);
        Data[2].HasUpgradeIcons = true;
        Data[3] = new UpgradeDef(eUpgrades.Anvil, "Critical Chance", "[value]% chance for a Critical Hit.", eAttributes.CriticalHitChance, 2f, 1f, CostHigh, Steps);
        Data[4] = new UpgradeDef(eUpgrades.Grindstone, "Critical Power", "Critical Hits deal [value]x extra power.", eAttributes.CriticalHitPower, 1f, 0.1f, CostHigh, Steps);
        Data[5] = new UpgradeDef(eUpgrades.Lantern, "Smithing Time", "Adds [value] seconds to each day.", eAttributes.Duration, 0f, 1f, CostHigh, Steps);
        Data[6] = new UpgradeDef(eUpgrades.FuelTank, "Refuel Time", "Each Refuel adds [value] more seconds.", eAttributes.RefuelAmount, 0f, 0.5f, CostLow, Steps);
        // Owning IronMethod (level 1+) is what turns on iron making during the day.
        Data[7] = new UpgradeDef(eUpgrades.IronMethod, "Iron Amount", "Makes [value] Iron at a time.", eAttributes.IronAmount, 1f, 1f, CostLow, Steps);
        // IronRate is the seconds between iron, so it falls with each level (10s down to 5s).
        Data[8] = new UpgradeDef(eUpgrades.Smeltor, "Iron Speed", "Makes Iron every [value] seconds.", eAttributes.IronRate, 10f, -0.5f, CostLow, Steps);
        Data[9] = new UpgradeDef(eUpgrades.Vault, "Max Gold", "Holds up to [value] Gold.", eAttributes.MaxGold, 1000f, 1500f, CostLow, Steps);

        // Not bought: Secret only hides a secret, and Prestige opens the trade-in panel.
        Data[10] = new UpgradeDef(eUpgrades.Secret, "???", "Hmm, what's this?", eAttributes.None, 0f, 0f, new int[0], Steps);
        Data[11] = new UpgradeDef(eUpgrades.Prestige, "Trade In", "Trade in your Smithery for Plat.", eAttributes.None, 0f, 0f, new int[0], Steps);
    }

    public static UpgradeDef GetDefByID(int id)
    {
        return Data[id];
    }

    /// <summary>
    /// {purchases made, purchases possible} over enabled upgrades; a maxed upgrade counts its
    /// kMaxLevel. For example, 10 upgrades of 55 purchases each give a total of 550.
    /// </summary>
    public static float[] GetCounts()
    {
        float[] result = new float[2];

        for (int i = 0; i < Data.Length; i++)
        {
            UpgradeDef def = Data[i];
            if (!def.disabled)
            {
                result[0] += def.GetPurchases();
                result[1] += def.kMaxLevel;
            }
        }

        return result;
    }

    /// <summary>
    /// True when any upgrade can be bought right now.
    /// </summary>
    public static bool IsUpgradeAvailable()
    {
        for (int i = 0; i < Data.Length; i++)
        {
            if (Data[i].CanUpgrade())
                return true;
        }

        return false;
    }
}
