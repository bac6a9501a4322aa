using System;
using UnityEngine;

/// <summary>
/// One entry of BuildPatterns.Data: a piece of gear, a chest or the relic chest. Levels, blueprints,
/// build counts and upgrade progress live in the active player's save, indexed by ID.
/// </summary>
public class BuildPatternDef
{
    public int ID;
    public string name;
    public eRarity rarity;
    public eSubTypes subType;
    /// <summary>
    /// {min, max} forge temperature at which the item can come up while smithing.
    /// </summary>
    public float[] tempRange = new float[2];
    public InputType[] forgePattern = new InputType[0];
    /// <summary>
    /// Iron to forge each level; its length is the number of levels. Chests have none.
    /// </summary>
    public int[] resourceCost = new int[0];
    public int repeatCount = 1;
    public bool hasBlueprint = true;
    public bool disabled;
    /// <summary>
    /// Smith id that must be owned before the first forge, or -1 for none.
    /// </summary>
    public int requiresSmith = -1;
    /// <summary>
    /// Hits a chest or the relic chest takes to open; 0 for gear.
    /// </summary>
    public float HP;

    // Per rarity (Common .. Legendary): power to finish at level 1, gold paid at level 1, score points.
    static readonly int[] PowerBase = { 5, 8, 12, 18, 25, 35 };
    static readonly int[] RewardBase = { 5, 10, 20, 35, 60, 100 };
    static readonly int[] PointsBase = { 1, 2, 3, 5, 8, 12 };

    public BuildPatternDef(int _id, string _name, eRarity _rarity, eSubTypes _subType, int _hp = 0)
    {
        ID = _id;
        name = _name;
        rarity = _rarity;
        subType = _subType;
        HP = _hp;
        // The relic chest comes up only by its id (the relic round and the relic-ingot ticker),
        // never from the blueprint pickers or the forge list.
        disabled = _subType == eSubTypes.RelicIngot;
    }

    public int maxForgeLevels { get { return resourceCost.Length; } }

    public float MinTemp { get { return tempRange[0]; } }
    public float MaxTemp { get { return tempRange[1]; } }

    public int GetLevel() { return SaveManager.ActivePlayer.patternLevels[ID]; }
    public int GetBlueprints() { return SaveManager.ActivePlayer.patternFound[ID]; }
    public int GetTimesBuilt() { return SaveManager.ActivePlayer.patternBuilt[ID]; }

    public bool IsMaxed { get { return GetLevel() >= maxForgeLevels; } }

    /// <summary>
    /// A blueprint found for the first time and not forged yet.
    /// </summary>
    public bool IsNewBlueprint { get { return GetBlueprints() == 1 && GetLevel() == 0; } }

    /// <summary>
    /// {builds since the last level, builds the next level needs}. Level 0 needs none (only the
    /// blueprint); level L needs 10 × L builds.
    /// </summary>
    public int[] GetUpgradeProgress()
    {
        return new int[] { SaveManager.ActivePlayer.patternProgress[ID], 10 * GetLevel() };
    }

    /// <summary>
    /// Can be forged now: it is not maxed and enough builds are done; the first forge needs a
    /// blueprint and the required smith instead.
    /// </summary>
    public bool CanUpgrade
    {
        get
        {
            if (disabled || IsMaxed)
                return false;
            if (GetLevel() == 0)
                return GetBlueprints() > 0 && (requiresSmith == -1 || SmithyData.Data[requiresSmith].Owned());
            int[] progress = GetUpgradeProgress();
            return progress[0] >= progress[1];
        }
    }

    public int GetForgeCost()
    {
        int level = GetLevel();
        return level < resourceCost.Length ? resourceCost[level] : 0;
    }

    public eResources GetForgeResource() { return eResources.Iron; }

    /// <summary>
    /// Level used for the stats: at least 1, plus 1 for the next level unless maxed.
    /// </summary>
    int StatLevel(bool next)
    {
        return Mathf.Max(1, GetLevel() + ((next && !IsMaxed) ? 1 : 0));
    }

    /// <summary>
    /// Power to finish while smithing: a chest's HP, otherwise the rarity base plus a fifth of it per
    /// level above 1.
    /// </summary>
    public int GetPowerNeeded(bool next = false)
    {
        if (HP > 0)
            return Mathf.RoundToInt(HP);
        int basePower = PowerBase[(int)rarity];
        return basePower + (int)Mathf.Ceil(basePower * 0.2f) * (StatLevel(next) - 1);
    }

    /// <summary>
    /// Gold paid for one build: the rarity base plus a quarter of it per level above 1.
    /// </summary>
    public int GetRewardAmount(bool next = false)
    {
        int baseGold = RewardBase[(int)rarity];
        return baseGold + (int)Mathf.Ceil(baseGold * 0.25f) * (StatLevel(next) - 1);
    }

    /// <summary>
    /// Score points: the rarity base per level, plus the PointBonus attribute (the streak-40 bonus).
    /// </summary>
    public int GetPoints()
    {
        return PointsBase[(int)rarity] * StatLevel(false) + (int)GameManager.Instance.GetAttribValue(eAttributes.PointBonus);
    }

    /// <summary>
    /// Correct inputs a forge takes: the pattern repeated repeatCount times.
    /// </summary>
    public int GetTotalMoves()
    {
        return forgePattern.Length * repeatCount;
    }

    /// <summary>
    /// Seconds a forge round lasts: 5 plus 0.75 per move.
    /// </summary>
    public float BuildTime { get { return 5f + GetTotalMoves() * 0.75f; } }

    /// <summary>
    /// Lets an int id stand in for its definition.
    /// </summary>
    public static implicit operator BuildPatternDef(int id)
    {
        return BuildPatterns.GetDefByID(id);
    }
}
