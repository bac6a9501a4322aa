/*
 * Builds the table of smith definitions, one per id from 0 to 62, and answers questions about
 * them: how many are owned, which two are equipped, whether an owned one is still unseen, the
 * order of the smith list, and which smith a Smith Orb yields. Init must run before anything else,
 * because every other method reads Data and its slots stay null until Add fills them. Add derives
 * each smith's gem price, default unlock text and equip sound from its arguments, and Init then
 * overrides a few sounds and unlocks and disables Player Two. Ownership and seen flags come from
 * SaveManager.ActivePlayer, so the queries need a loaded player.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Smith ids that the code refers to by number.
/// </summary>
public enum eSmithIDs
{
    /// <summary>
    /// Same id as the Player Two Add call and the last entry of NotRolled; Init uses it to mark
    /// that def disabled.
    /// </summary>
    PlayerTwo = 55,
    /// <summary>
    /// Init uses this id to give the Ninja its own equip sound in place of the male default that
    /// Add set.
    /// </summary>
    Ninja = 57
}

public static class SmithyData
{
    /// <summary>
    /// Slot i holds the smith whose id is i. 63 slots: BuildPatterns links items to smiths up to id 62.
    /// </summary>
    public static SmithyDef[] Data = new SmithyDef[63];

    /// <summary>
    /// Every smith in display order; OrganizeSmithList sorts it.
    /// </summary>
    public static List<SmithyDef> SmithListAll = new List<SmithyDef>();

    /// <summary>
    /// Smiths that come only from their own event (a reward, a secret or the Player Two swap), never
    /// from a Smith Orb.
    /// </summary>
    static readonly int[] NotRolled = { 25, 31, 40, 55 };

    // Gem price by rarity.
    static readonly int[] Costs = { 250, 500, 1000, 1500, 2500, 5000 };

    // Orb roll weight by rarity.
    static readonly int[] Weights = { 100, 50, 100, 50, 25, 10 };

    /// <summary>
    /// Fills Data, then applies overrides. The override steps index Data directly, so they must
    /// stay after the Add calls or they hit a null slot. Calling Init again builds a new def for
    /// every id, and the old defs are dropped from Data.
    /// </summary>
    public static void Init()
    {
        // Ids run from 0 to 62 with none skipped or repeated, so each of the 63 slots gets exactly
        // one def.
        Add(0, "Grandpa", "The old master who started the family smithery.", eRarity.Common, eAttributes.HitPower, 1);
        Add(1, "Ace", "Never leaves home without the lucky helmet.", eRarity.Common, eAttributes.CriticalHitChance, 2);
        // The four trailing arguments describe the special. The text is not "none", so Add sets
        // hasSpecial, here with a chance of 5 and the gunfire sound.
        Add(2, "Commando", "One smith army.", eRarity.Rare, eAttributes.PowerVsWeapon, 3, false, "Fires a volley at the anvil.", 5, eSFX.SpecialGunfire);
        Add(3, "Robo Smith", "Runs on coal and oil.", eRarity.Common, eAttributes.AutoHitPower, 1);
        Add(4, "Bug Tamer", "Friends with every creepy crawly.", eRarity.Rare, eAttributes.PowerVsItems, 3);
        Add(5, "Cool Cat", "Too cool for safety goggles.", eRarity.Common, eAttributes.GoldOnHitChance, 2);
        Add(6, "Nerd", "Has calculated the perfect hammer angle.", eRarity.Common, eAttributes.TempOnCompleteChance, 2);
        Add(7, "Old Timer", "Been smithing since before anvils.", eRarity.Common, eAttributes.Duration, 0.5f);
        Add(8, "Baby Smith", "Goo goo ga ga clang.", eRarity.Common, eAttributes.GnomeLife, 1);
        Add(9, "Master of Disguise", "Could be anyone. Even you.", eRarity.Epic, eAttributes.CriticalHitPower, 0.25f);
        Add(10, "Duchess", "Smithing is a noble art.", eRarity.Common, eAttributes.GoldOnCompleteChance, 2, true);
        Add(11, "Agent", "Licensed to smith.", eRarity.Common, eAttributes.TemperatureAccel, 1);
        Add(12, "Night Guardian", "Smiths only after dark.", eRarity.Epic, eAttributes.PowerVsArmor, 4);
        Add(13, "Hippie", "Peace, love and hammers.", eRarity.Common, eAttributes.StreakOnCompleteChance, 2);
        Add(14, "Space Knight", "A smith from a galaxy far away.", eRarity.Legendary, eAttributes.SmithSpecialChance, 5, false, "Slashes with a blade of light.", 10, eSFX.SpecialLaserSwordAttack);
        Add(15, "Rock Star", "Hits every note and every anvil.", eRarity.Mythic, eAttributes.PowerMultiplier, 0.05f, false, "Sings a power ballad.", 8, eSFX.SpecialSing);
        Add(16, "Smith Boy", "Ready to carry on the family trade.", eRarity.Common, eAttributes.HitPower, 1);
        Add(17, "Smith Girl", "Ready to carry on the family trade.", eRarity.Common, eAttributes.HitPower, 1, true);
        Add(18, "Safety Inspector", "Everything is up to code. Mostly.", eRarity.Uncommon, eAttributes.MaxTemperature, 10);
        Add(19, "Tycoon", "Money makes money.", eRarity.Uncommon, eAttributes.GoldOnCompleteChance, 3);
        Add(20, "Baller", "Slam dunks every ingot.", eRarity.Rare, eAttributes.PowerVsAccessory, 3);
        Add(21, "Treasure Hunter", "Knows where the good chests are.", eRarity.Rare, eAttributes.UpgradeChestChance, 3);
        Add(22, "Crooner", "Smooth voice, smoother swings.", eRarity.Common, eAttributes.DurationOnCompleteChance, 1);
        Add(23, "Amazon", "Warrior princess of the forge.", eRarity.Epic, eAttributes.PowerVsWeapon, 4, true, "Cracks a whip.", 8, eSFX.SpecialWhipcrack);
        Add(24, "Scientist", "For science!", eRarity.Uncommon, eAttributes.TempOnCompleteChance, 3);
        Add(25, "Gift Smith", "A gift for a loyal smithery.", eRarity.Uncommon, eAttributes.GoldOnHitChance, 3);
        Add(26, "Lich Slayer", "The undead fear this hammer.", eRarity.Epic, eAttributes.PowerVsRelicIngot, 5, false, "Hurls a fireball.", 8, eSFX.SpecialFireball);
        Add(27, "Yogi", "Finds balance between hits.", eRarity.Common, eAttributes.IgnoreStreakLossChance, 3, true);
        Add(28, "Trucker", "Hauls ingots coast to coast.", eRarity.Rare, eAttributes.DurationOnCompleteAmount, 1, false, "Revs the engine.", 5, eSFX.SpecialEngine);
        Add(29, "Plumber", "Jumps on every job.", eRarity.Rare, eAttributes.GoldOnHitChance, 3);
        Add(30, "Master Smith", "The finest smith in the land.", eRarity.Legendary, eAttributes.HitPower, 3);
        Add(31, "Bookworm", "Reads every page of the guide. Every page.", eRarity.Rare, eAttributes.SmithSpecialChance, 3);
        Add(32, "Social Butterfly", "Likes everything.", eRarity.Uncommon, eAttributes.GoldOnCompleteChance, 3, true);
        Add(33, "Tweeter", "Chirps while smithing.", eRarity.Uncommon, eAttributes.StreakOnCompleteChance, 3);
        Add(34, "Dasher", "Dashes from quest to quest.", eRarity.Uncommon, eAttributes.TemperatureAccel, 2);
        Add(35, "Turret Pilot", "Mans the turret between shifts.", eRarity.Uncommon, eAttributes.AutoHitPower, 2);
        Add(36, "Royal Smith", "Smith to the king.", eRarity.Rare, eAttributes.PowerMultiplier, 0.05f);
        Add(37, "Viking", "Raids the forge at dawn.", eRarity.Common, eAttributes.PowerVsArmor, 2);
        Add(38, "Gladiator", "Are you not entertained?", eRarity.Uncommon, eAttributes.PowerVsWeapon, 2);
        Add(39, "Wizard", "A smith of magic and metal.", eRarity.Mythic, eAttributes.CriticalHitChance, 5, false, "Calls down lightning.", 8, eSFX.SpecialLightning);
        Add(40, "Glitch", "Not supposed to be here.", eRarity.Epic, eAttributes.CritAutoCompleteChance, 2);
        Add(41, "Knight", "Sworn to the anvil.", eRarity.Uncommon, eAttributes.PowerVsArmor, 3);
        Add(42, "Pirate", "Arr, smith me hearties.", eRarity.Epic, eAttributes.GoldOnHitChance, 4, false, "Swings a cutlass.", 8, eSFX.SpecialSword);
        Add(43, "Cube", "Happiest smith around.", eRarity.Uncommon, eAttributes.PowerVsAccessory, 2);
        Add(44, "Lumberjack", "Chops and smiths all day.", eRarity.Common, eAttributes.PowerVsItems, 2);
        Add(45, "Beekeeper", "Sweet as honey.", eRarity.Uncommon, eAttributes.GnomeLife, 2, true);
        Add(46, "Chef", "Cooks up fine steel.", eRarity.Common, eAttributes.DuplicateItemSellRate, 1);
        Add(47, "Pixel Warrior", "From an 8-bit land.", eRarity.Rare, eAttributes.PowerVsWeapon, 3);
        Add(48, "Time Traveler", "Back from the future to smith.", eRarity.Legendary, eAttributes.Duration, 2, false, "Fires up the time machine.", 8, eSFX.SpecialEngine);
        Add(49, "Alien Hunter", "Game over, man.", eRarity.Mythic, eAttributes.PowerVsItems, 5, true, "Opens fire.", 8, eSFX.SpecialGunfire);
        Add(50, "Player One", "Insert coin to smith.", eRarity.Mythic, eAttributes.PowerSlot0, 3);
        Add(51, "Wrestler", "Body slams every ingot.", eRarity.Legendary, eAttributes.CriticalHitPower, 0.5f, false, "Lets out a mighty grunt.", 8, eSFX.SpecialTrumpGrunt);
        Add(52, "Gangster", "Makes the anvil an offer it can't refuse.", eRarity.Mythic, eAttributes.GoldOnCompleteChance, 5, false, "Sprays the forge.", 8, eSFX.SpecialGunfire);
        Add(53, "Spook Hunter", "Who you gonna call?", eRarity.Legendary, eAttributes.PowerVsChests, 5, false, "Blasts a proton beam.", 8, eSFX.SpecialProtonLaser);
        Add(54, "Heavy Gunner", "Never runs out of ammo.", eRarity.Mythic, eAttributes.AutoHitPower, 3, false, "Spins up the chain gun.", 8, eSFX.SpecialGunfire);
        // The female flag gives Player Two the female select sound. Init disables it further down.
        Add(55, "Player Two", "Press start to join.", eRarity.Mythic, eAttributes.PowerSlot1, 3, true);
        Add(56, "Cowboy", "Fastest hammer in the west.", eRarity.Uncommon, eAttributes.CriticalHitChance, 3, false, "Cracks a whip.", 5, eSFX.SpecialWhipcrack);
        Add(57, "Ninja", "Whatever he does is silent and deadly.", eRarity.Epic, eAttributes.CriticalHitChance, 4, false, "Strikes with a katana.", 8, eSFX.SpecialSword);
        Add(58, "Jumper", "Jumps higher than the chimney.", eRarity.Mythic, eAttributes.StreakOnCompleteAmount, 2, false, "Transforms mid-air.", 8, eSFX.SpecialTransform);
        Add(59, "Super Hero", "Faster than a speeding hammer.", eRarity.Legendary, eAttributes.HitPower, 4, false, "Stares with heat vision.", 10, eSFX.SpecialHeatVision);
        Add(60, "Laser Eyes", "Sees right through steel.", eRarity.Mythic, eAttributes.CriticalHitChance, 5, true, "Fires laser vision.", 8, eSFX.SpecialLaserVision);
        Add(61, "Dark Lord", "Come to the forge side.", eRarity.Legendary, eAttributes.PowerMultiplier, 0.1f, false, "Ignites a blade of light.", 10, eSFX.SpecialLaserSwordIgnite);
        Add(62, "Road Warrior", "Smiths on the highway.", eRarity.Legendary, eAttributes.DurationOnCompleteChance, 5, false, "Floors the engine.", 8, eSFX.SpecialEngine);

        // These lines replace the gender-based sound from Add, so they only take effect because
        // they come after the Add calls.
        Data[(int)eSmithIDs.Ninja].onEquipSound = eSFX.AmbientNinja;
        Data[42].onEquipSound = eSFX.AmbientParrot;
        Data[61].onEquipSound = eSFX.Dark_Lord_Breath;

        // Unlocked by a link instead of an orb.
        SetUnlock(32, eUnlockType.Facebook, "Like us on Facebook to unlock!");
        SetUnlock(33, eUnlockType.Twitter, "Follow us on Twitter to unlock!");
        SetUnlock(34, eUnlockType.DownloadDashQuest, "Check out Dash Quest to unlock!");
        SetUnlock(35, eUnlockType.DownloadTurretGuy, "Check out Starship Turret Guy to unlock!");
        SetUnlock(43, eUnlockType.DownloadHappyCube, "Check out Happy Cube to unlock!");
        SetUnlock(36, eUnlockType.Buy, "Buy with Gems to unlock!");
        // Ids 25, 31 and 40 get the Normal unlock type, which passes GetRollPool's unlock filter.
        // Their entries in NotRolled are what keep them out of orb rolls. Here only their text
        // changes from Add's default.
        SetUnlock(25, eUnlockType.Normal, "A gift for a loyal smithery.");
        SetUnlock(31, eUnlockType.Normal, "Hidden somewhere in the Smith Guide...");
        SetUnlock(40, eUnlockType.Normal, "???");

        // Player Two is only Player One's partner in the right slot; it is not listed or counted.
        Data[(int)eSmithIDs.PlayerTwo].disabled = true;

        // Until OrganizeSmithList runs, the list holds the defs in id order.
        SmithListAll = Data.ToList();
    }

    /// <summary>
    /// Builds one def and stores it at Data[id], replacing any def already there. The price is read
    /// from Costs at the rarity's index. hasSpecial is true for any special text other than the
    /// default "none", so a smith given no special text keeps a specialChance of 0.
    /// </summary>
    static void Add(int id, string name, string desc, eRarity rarity, eAttributes attrib, float value, bool female = false, string special = "none", float specialChance = 0, eSFX specialSound = eSFX.NONE)
    {
        SmithyDef def = new SmithyDef(id, (eSmithys)id, name, desc, attrib, value, special, specialChance);
        def.rarity = rarity;
        def.isFemale = female;
        def.hasSpecial = special != "none";
        def.resourceCost = Costs[(int)rarity];
        // The orb text is the default; SetUnlock replaces it for smiths that unlock another way.
        def.unlockText = "Find in a Smith Orb.";
        def.onEquipSound = female ? eSFX.SelectSmithFemale : eSFX.SelectSmithMale;
        Data[id] = def;
    }

    /// <summary>
    /// Changes only the type and text of a def that Add already made. For an id not yet added, the
    /// slot is null and this throws a NullReferenceException.
    /// </summary>
    static void SetUnlock(int id, eUnlockType type, string text)
    {
        Data[id].unlockType = type;
        Data[id].unlockText = text;
    }

    public static SmithyDef GetDefByID(int id)
    {
        // Indexes Data with no check. An id outside 0 to 62 throws IndexOutOfRangeException, and
        // before Init runs this returns null.
        return Data[id];
    }

    /// <summary>
    /// {owned, total} over smiths that are not disabled.
    /// </summary>
    public static float[] GetCounts()
    {
        float[] result = new float[2];

        // Reads Data[i].disabled on every slot, so it relies on Init having filled all 63. For
        // example, with Player Two the only disabled def and 10 other smiths owned, the result is
        // {10, 62}.
        for (int i = 0; i < Data.Length; i++)
        {
            if (!Data[i].disabled)
            {
                result[0] += Data[i].Owned() ? 1 : 0;
                result[1] += 1;
            }
        }

        return result;
    }

    /// <summary>
    /// The defs in the two active slots, left then right.
    /// </summary>
    public static SmithyDef[] GetEquippedSmiths()
    {
        // Both stored ids go through GetDefByID, so an id outside 0 to 62 in either slot throws.
        return new SmithyDef[] { GetDefByID(SaveManager.ActivePlayer.activeSmiths[0]), GetDefByID(SaveManager.ActivePlayer.activeSmiths[1]) };
    }

    /// <summary>
    /// Rolls a smith id for a Smith Orb. rareBonus (percent) plus, on a normal roll, the
    /// BonusSmithRollChanceRare attribute is the chance to draw from the Rare-and-up pool; otherwise the
    /// draw is from the Common and Uncommon pool. Within the pool the pick is weighted by rarity, and
    /// BonusLegendaryChance multiplies the Legendary weight. Only orb smiths (unlock type Normal) roll.
    /// </summary>
    public static int GetRandomSmith(bool normalRoll, int rareBonus)
    {
        // The attribute is added only on a normal roll. With rareBonus 10 and an attribute of 5, a
        // normal roll gives 15 and any other roll gives 10.
        float rareChance = rareBonus + (normalRoll ? GameManager.Instance.GetAttribValue(eAttributes.BonusSmithRollChanceRare) : 0);
        bool rare = TinyUtils.RollChance(rareChance, 0);

        // Both pools pass the same filters and differ only on rarity >= Rare, so every rollable
        // smith is in exactly one of them.
        List<SmithyDef> pool = GetRollPool(rare);
        // Fall back to the other pool if this one is empty.
        if (pool.Count == 0)
            pool = GetRollPool(!rare);

        // weights[i] belongs to pool[i], so the index that WeightChance picks maps straight back
        // to a pool entry.
        int[] weights = new int[pool.Count];
        for (int i = 0; i < pool.Count; i++)
        {
            weights[i] = Weights[(int)pool[i].rarity];
            // Only Legendary weights change. Max(1, ...) stops the multiplier from shrinking a
            // weight: an attribute of 0 leaves 25 at 25, and an attribute of 2 makes it 50.
            if (pool[i].rarity == eRarity.Legendary)
                weights[i] = Mathf.RoundToInt(weights[i] * Mathf.Max(1, GameManager.Instance.GetAttribValue(eAttributes.BonusLegendaryChance)));
        }

        // The returned value is the def's id, which is also its slot in Data.
        return pool[TinyUtils.WeightChance(weights)].id;
    }

    static List<SmithyDef> GetRollPool(bool rare)
    {
        // Keeps Data's id order. Array.IndexOf returns -1 when the id is not in NotRolled, so
        // smiths listed there drop out.
        return Data.Where(x => !x.IsDisabled && x.unlockType == eUnlockType.Normal && Array.IndexOf(NotRolled, x.id) == -1 && (x.rarity >= eRarity.Rare) == rare).ToList();
    }

    /// <summary>
    /// True when an owned smith has not been looked at in the Smiths screen yet.
    /// </summary>
    public static bool HasUnseenSmith()
    {
        for (int i = 0; i < Data.Length; i++)
        {
            // smithySeen is indexed by the same i as Data, which relies on slot i holding id i.
            // The loop returns at the first match.
            if (!Data[i].disabled && Data[i].Owned() && SaveManager.ActivePlayer.smithySeen[i] == 0)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Sorts SmithListAll: owned smiths first, then by rarity, then by id.
    /// </summary>
    public static void OrganizeSmithList()
    {
        // OrderBy and ThenBy sort stably. Rarity compares by its enum value, so within the owned
        // group and within the unowned group, lower rarity values come first, and ties are broken
        // by id.
        SmithListAll = Data.OrderBy(x => x.Owned() ? 0 : 1).ThenBy(x => (int)x.rarity).ThenBy(x => x.id).ToList();
    }
}
