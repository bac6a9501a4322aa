using System;
using UnityEngine;

/// <summary>
/// One smithery upgrade. The save keeps the number of purchases (upgradeLevels[ID]); the level is how
/// many UpgradesRequired steps those purchases have reached.
/// </summary>
public class UpgradeDef
{
    public int ID;
    public eUpgrades upgrade;
    public string name;
    public string desc;
    public bool disabled = false;
    public eAttributes attrib;
    public float valueBase;
    public float valueIncrease;
    public int maxLevel;
    public int[] cost;
    public eResources costType = eResources.Gold;
    /// <summary>
    /// Total purchases needed for each level: UpgradesRequired[L] reaches level L, so it holds
    /// maxLevel + 1 entries starting with 0.
    /// </summary>
    public int[] UpgradesRequired;
    public bool HasUpgradeIcons = false;

    /// <summary>
    /// One level per cost entry. steps is cut to maxLevel + 1 entries.
    /// </summary>
    public UpgradeDef(eUpgrades _upgrade, string _name, string _desc, eAttributes _attrib, float _valueBase, float _valueIncrease, int[] _cost, int[] _steps)
    {
        upgrade = _upgrade;
        ID = (int)_upgrade;
        name = _name;
        desc = _desc;
        attrib = _attrib;
        valueBase = _valueBase;
        valueIncrease = _valueIncrease;
        cost = _cost;
        maxLevel = _cost.Length;
        UpgradesRequired = new int[maxLevel + 1];
        Array.Copy(_steps, UpgradesRequired, maxLevel + 1);
    }

    /// <summary>
    /// The purchase count at max level (the value stored in upgradeLevels when maxed).
    /// </summary>
    public int kMaxLevel { get { return UpgradesRequired[maxLevel]; } }

    public int GetPurchases() { return SaveManager.ActivePlayer.upgradeLevels[ID]; }

    public int GetLevel()
    {
        int purchases = GetPurchases();
        int level = 0;
        while (level < maxLevel && purchases >= UpgradesRequired[level + 1])
            level++;
        return level;
    }

    public bool IsMaxed { get { return GetLevel() >= maxLevel; } }

    /// <summary>
    /// The base applies at every level, so Furnace gives 100 at level 0 and 140 at level 1.
    /// </summary>
    public float GetAttribValue()
    {
        if (attrib == eAttributes.None)
            return 0;
        return valueBase + valueIncrease * GetLevel();
    }

    /// <summary>
    /// Price of the next purchase; 0 once maxed.
    /// </summary>
    public int GetCost()
    {
        int level = GetLevel();
        return level < cost.Length ? cost[level] : 0;
    }

    public eResources GetCostType() { return costType; }

    /// <summary>
    /// {purchases made in this level, purchases this level needs}; {0, 0} once maxed.
    /// </summary>
    public int[] GetUpgradeStatus()
    {
        if (IsMaxed)
            return new int[] { 0, 0 };
        int level = GetLevel();
        return new int[] { GetPurchases() - UpgradesRequired[level], UpgradesRequired[level + 1] - UpgradesRequired[level] };
    }

    /// <summary>
    /// True when the next purchase raises the level.
    /// </summary>
    public bool GetReadyToEnhance()
    {
        if (IsMaxed)
            return false;
        return GetPurchases() + 1 >= UpgradesRequired[GetLevel() + 1];
    }

    public bool CanUpgrade()
    {
        return !disabled && !IsMaxed && GameManager.Instance.GetResources(GetCostType()) >= GetCost();
    }

    /// <summary>
    /// Lets an int id stand in for its definition.
    /// </summary>
    public static implicit operator UpgradeDef(int id)
    {
        return UpgradeData.GetDefByID(id);
    }
}
