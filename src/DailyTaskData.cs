/*
 * Holds a table of 22 daily task definitions and manages the active player's daily task slots,
 * which are kept in the dailyTaskIDs and dailyTaskNeeded arrays of SaveManager.ActivePlayer.
 * GenerateDailyTasks filters the table by upgrade count, draws three distinct tasks, stores each
 * id with its goal for the current tier, and restarts the countdown. Reward pays out one slot's
 * task, then marks the slot with -1, the empty marker that IsCompleted and ReadyToCollect check.
 * CheckAssignNewTasks reports a new set as due once the fax machine is owned and the countdown has
 * run out. Init must run before any lookup, since every other method indexes Data.
 */
using System.Collections.Generic;
using System;
using UnityEngine;  

public static class DailyTaskData
{
    /// <summary>
    /// Indexed by task id: Init stores each definition at the index equal to its id, so GetDefByID
    /// and GenerateDailyTasks can use ids and indices interchangeably.
    /// </summary>
    public static DailyTaskDef[] Data = new DailyTaskDef[22];
    /// <summary>
    /// Countdown until new tasks may be assigned; GenerateDailyTasks resets it to the full period,
    /// and CheckAssignNewTasks treats zero or less as due. As a static TimeSpan it starts at zero.
    /// </summary>
    public static TimeSpan TimeTillNextDailyTask;

    public static void Init()
    {
        // The arguments are id, name, text with a [value] placeholder, goal, a {min, max} upgrade
        // count window where -1 means no bound, goals by tier, a reward array and null. Only
        // values[0..5] are ever read, because GetTier never returns more than 5.
        Data[0] = new DailyTaskDef(0, "Tap", "Tap [value] Times", eAchievementGoal.Taps, new int[]{ -1, -1 },       new int[9] { 500,1000,1500,2000,2500,3000,3500,4000,5000 }, new int[9] { 50,  100, 150, 200, 250, 300, 350, 15,  20 }, null);
        Data[1] = new DailyTaskDef(1, "Smith", "Smith [value] Gear", eAchievementGoal.BuildGear, new int[]{ -1, -1 }, new int[9] { 100,150,200,300,400, 500, 600, 700, 800 }, new int[9] { 50,  100, 150, 200, 250, 300, 350, 15,  20 }, null);
        Data[2] = new DailyTaskDef(2, "Forge", "Forge [value] Times", eAchievementGoal.ForgeItems, new int[]{ -1, -1 },  new int[9] { 10, 15,  20,  25,  30,  35,  40,  45,  50  }, new int[9] { 50,  100, 150, 200, 250, 300, 350, 15,  20 }, null);
        Data[3] = new DailyTaskDef(3, "Crits", "Get [value] Critical Hits", eAchievementGoal.GetCriticalHits, new int[]{ -1, -1 }, new int[9] { 50, 60,  70,  80,  90,  100, 125, 150, 200 }, new int[9] { 50,  100, 150, 200, 250, 300, 350, 15,  20 }, null);
        Data[4] = new DailyTaskDef(4, "Refuel", "Refuel [value] Times", eAchievementGoal.RefuelTimes, new int[]{ -1, -1 }, new int[9] { 2,  3,   4,   5,   6,   7,   8,   9,   10  }, new int[9] { 50,  100, 150, 200, 250, 300, 350, 15,  20 }, null);
        Data[5] = new DailyTaskDef(5, "Gnome", "Poke Gnome [value] Times", eAchievementGoal.PokeGnomes, new int[]{ -1, -1 }, new int[9] { 20, 30,  40,  50,  60,  70,  80,  90,  100 }, new int[9] { 50,  100, 150, 200, 250, 300, 350, 15,  20 }, null);
        Data[6] = new DailyTaskDef(6, "Chests", "Open [value] Chests", eAchievementGoal.OpenChests, new int[]{ -1, -1 }, new int[9] { 5,  6,   8,   10,  12,  14,  16,  18,  20  }, new int[9] { 50,  100, 150, 200, 250, 300, 350, 15,  20 }, null);
        Data[7] = new DailyTaskDef(7, "Days", "Smith [value] Days", eAchievementGoal.ReachDay, new int[]{ -1, -1 },     new int[9] { 4,  6,   8,   10,  12,  14,  16,  18,  20  }, new int[9] { 50,  100, 150, 200, 250, 300, 350, 15,  20 }, null);
        Data[8] = new DailyTaskDef(8, "Blueprints", "Find [value] Blueprints", eAchievementGoal.FindBlueprint, new int[]{ -1, -1 }, new int[9] { 5,  10,  15,  20,  25,  30,  35,  40,  50  }, new int[9] { 50,  100, 150, 200, 250, 300, 350, 15,  20 }, null);
        // This goal array has eight entries and all of them are 10, so the goal is 10 whatever the
        // tier.
        Data[9] = new DailyTaskDef(9, "Upgrade", "Purchase [value] Smithery Upgrades", eAchievementGoal.UpgradeCount, new int[]{ -1, -1 }, new int[8] { 10, 10,  10,  10,  10,  10,  10,  10 }, new int[9] { 50,  100, 150, 200, 250, 300, 350, 15,  20 }, null);
        
        // Max 250 keeps upgradesBought at or below 250, which GetTier maps to tier 3 at most. Only
        // values[0..3] are drawn, so the trailing zeros never become a goal.
        Data[10] = new DailyTaskDef(10, "Common", "Smith [value] Common Gear", eAchievementGoal.SmithCommon, new int[]{ -1, 250 }, new int[9] { 50,  75, 100, 125, 150, 0, 0, 0, 0 }, new int[9] { 50,  100, 150, 200, 250, 300, 350, 15,  20 }, null);
        Data[11] = new DailyTaskDef(11, "Uncommon", "Smith [value] Uncommon Gear", eAchievementGoal.SmithUncommon, new int[]{ -1, 300 }, new int[9] { 25,  50, 75, 100, 125, 150, 0, 0, 0 }, new int[9] { 50,  100, 150, 200, 250, 300, 350, 15,  20 }, null);
        Data[12] = new DailyTaskDef(12, "Rare", "Smith [value] Rare Gear", eAchievementGoal.SmithRare, new int[]{ -1, 350 }, new int[9] { 5,  25,  50, 75,  100, 125, 150, 0, 0 }, new int[9] { 50,  100, 150, 200, 250, 300, 350, 15,  20 }, null);
        // Min 101 means upgradesBought is over 75, so the tier is at least 2 and the leading zeros are
        // skipped. In the same way, 151 forces tier 3 or more for Mythic and Legendary.
        Data[13] = new DailyTaskDef(13, "Epic", "Smith [value] Epic Gear", eAchievementGoal.SmithEpic, new int[]{ 101, -1 }, new int[9] { 0,  0,  5,  25,  50,  75, 100, 125, 150 }, new int[9] { 50,  100, 150, 200, 250, 300, 350, 15,  20 }, null);
        Data[14] = new DailyTaskDef(14, "Mythic", "Smith [value] Mythic Gear", eAchievementGoal.SmithMythic, new int[]{ 151, -1 }, new int[9] { 0,  0,  0,  5,   25,  50, 75, 100, 125 }, new int[9] { 50,  100, 150, 200, 250, 300, 350, 15,  20 }, null);
        Data[15] = new DailyTaskDef(15, "Legendary", "Smith [value] Legendary Gear", eAchievementGoal.SmithLegendary, new int[]{ 151, -1 }, new int[9] { 0,  0,  0,  5,   25,  50, 75, 100, 125 }, new int[9] { 50,  100, 150, 200, 250, 300, 350, 15,  20 }, null);
        
        Data[16] = new DailyTaskDef(16, "Boosts", "Use [value] Boosts", eAchievementGoal.UseBoost, new int[]{ -1, -1 }, new int[9] { 5,  10,  15,  20,  25,  30,  35,  40,  50 }, new int[9] { 50,  100, 150, 200, 250, 300, 350, 15,  20 }, null);
        Data[17] = new DailyTaskDef(17, "Damage", "Deal [value] Total Damage", eAchievementGoal.DamageDealt, new int[]{ -1, -1 },     new int[9] { 1000,1500,2000,2500,3000,3500,4000,4500,5000 }, new int[9] { 50,  100, 150, 200, 250, 300, 350, 15,  20 }, null);
        Data[18] = new DailyTaskDef(18, "Armor", "Smith [value] Total Armor", eAchievementGoal.SmithArmor, new int[]{ -1, -1 },     new int[9] { 20,  30,  40,  50,  60,  70,  80,  90,  100 }, new int[9] { 50,  100, 150, 200, 250, 300, 350, 15,  20 }, null);
        Data[19] = new DailyTaskDef(19, "Weapons", "Smith [value] Total Weapons", eAchievementGoal.SmithWeapon, new int[]{ -1, -1 },  new int[9] { 20,  30,  40,  50,  60,  70,  80,  90,  100 }, new int[9] { 50,  100, 150, 200, 250, 300, 350, 15,  20 }, null);
        Data[20] = new DailyTaskDef(20, "Accessories", "Smith [value] Total Accessories", eAchievementGoal.SmithAccessory, new int[]{ -1, -1 }, new int[9] { 20,  30,  40,  50,  60,  70,  80,  90,  100 }, new int[9] { 50,  100, 150, 200, 250, 300, 350, 15,  20 }, null);
        Data[21] = new DailyTaskDef(21, "Items", "Smith [value] Total Items", eAchievementGoal.SmithItem, new int[]{ -1, -1 },        new int[9] { 20,  30,  40,  50,  60,  70,  80,  90,  100 }, new int[9] { 50,  100, 150, 200, 250, 300, 350, 15,  20 }, null);
    }

    /// <summary>
    /// There is no bounds check: -1 (the empty-slot marker), or any id of 22 or more, throws, so
    /// callers must pass only ids taken from Data.
    /// </summary>
    public static DailyTaskDef GetDefByID(int id)
    {
        return Data[id];
    }

    /// <summary>
    /// index is a slot in dailyTaskIDs, and that slot must hold a task id rather than -1, since the
    /// lookup runs first. Reward types other than gold and gems pay nothing here.
    /// </summary>
    public static void Reward(int index)
    {
        DailyTaskDef taskDef = GetDefByID(SaveManager.ActivePlayer.dailyTaskIDs[index]);
        switch (taskDef.GetRewardType())
        {
            case eRewards.Gold:
                GameManager.Instance.ModifyResources(eResources.Gold, taskDef.GetRewardAmount(), true);
                break;

            case eRewards.Gems:
                GameManager.Instance.ModifyResources(eResources.Gems, taskDef.GetRewardAmount(), true);
                break;
        }

        UIManager.Instance.ScreenStart.UpdateUI();

        ServerManager.ReportMetric(eMetrics.DailyTaskComplete, taskDef.id);

        // Both arrays are cleared only after the payout and the metric, because those still need
        // the id. After this, -1 makes IsCompleted and ReadyToCollect treat the slot as empty, so
        // it no longer counts as ready.
        SaveManager.ActivePlayer.dailyTaskIDs[index] = -1;
        SaveManager.ActivePlayer.dailyTaskNeeded[index] = -1;
    }

    /// <summary>
    /// Maps the upgrade count to a tier from 0 to 5 using strict thresholds. For example, 100 gives
    /// tier 2 and exactly 75 gives tier 1. The result indexes DailyTaskDef.values.
    /// </summary>
    public static int GetTier()
    {
        int tier = 0;

        float[] upgradeCounts = UpgradeData.GetCounts();

        // Get Tier
        float upgradesBought = upgradeCounts[0];
        // Thresholds are checked in rising order, and each later match overwrites the earlier one,
        // so the last threshold passed wins; for example, 500 passes all five and gives 5.
        if (upgradesBought > 25) tier = 1;
        if (upgradesBought > 75) tier = 2;
        if (upgradesBought > 150) tier = 3;
        if (upgradesBought > 300) tier = 4;
        if (upgradesBought > 450) tier = 5;

        return tier;
    }

    // Check if all Tasks are Completed
    public static bool IsCompleted()
    {
        // Starting from true means an empty slot array counts as completed; &= checks every slot
        // instead of stopping at the first live task.
        bool completed = true;
        for(int i=0; i<SaveManager.ActivePlayer.dailyTaskIDs.Length; i++)
        {
            completed &= SaveManager.ActivePlayer.dailyTaskIDs[i] == -1;
        }

        return completed;
    }

    public static int ReadyToCollect()
    {
        int countReady = 0;
        for (int i = 0; i < SaveManager.ActivePlayer.dailyTaskIDs.Length; i++)
        {
            // The -1 test must come first: && stops before Data is indexed with -1, which would
            // throw.
            if(SaveManager.ActivePlayer.dailyTaskIDs[i] != -1 && Data[SaveManager.ActivePlayer.dailyTaskIDs[i]].CanCollect)
            {
                countReady++;
            }
        }

        return countReady;
    }

    public static void GenerateDailyTasks()
    {
        // The countdown restarts at generation, so the next set is due one full period after this
        // call.
        TimeTillNextDailyTask = GetDailyTaskTimePeriod();
        
        int tier = GetTier();
        // This is the same count that GetTier reads, cast to int, which drops any fraction before
        // the comparison with the integer bounds.
        int upgradesBought = (int)UpgradeData.GetCounts()[0];
        List<int> candidates = new List<int>();

        for(int i=0; i<Data.Length; i++)
        {
            DailyTaskDef taskDef = Data[i];
            if (taskDef.disabled) continue;

            // A bound of -1 is open, so a task qualifies when the count falls inside [min, max].
            // For example, with 120 upgrades (tier 2), Common (max 250) and Epic (min 101)
            // qualify, but Mythic (min 151) does not.
            if (upgradesBought >= taskDef.reqUpgrades[0] || taskDef.reqUpgrades[0] == -1)
            {
                if (upgradesBought <= taskDef.reqUpgrades[1] || taskDef.reqUpgrades[1] == -1)
                {
                    candidates.Add(i);
                }
            }
        }

        // Tasks are drawn without replacement: removing each pick keeps the three tasks distinct.
        // At least three candidates are needed, because Random.Range(0, 0) returns 0 and indexing
        // an empty list throws. Only slots 0 to 2 are written.
        for (int i = 0; i < 3; i++)
        {
            int rand = UnityEngine.Random.Range(0, candidates.Count);
            DailyTaskDef taskDef = GetDefByID(candidates[rand]);

            SaveManager.ActivePlayer.dailyTaskIDs[i] = taskDef.id;
            // The goal is fixed at the current tier, so later upgrades do not change a task that
            // is already assigned.
            SaveManager.ActivePlayer.dailyTaskNeeded[i] = taskDef.values[tier];
            candidates.RemoveAt(rand);
        }

        SaveManager.ActivePlayer.buttonNotif[(int)eButtonNotifs.StartFaxMachine] = 1;
    }

    public static TimeSpan GetDailyTaskTimePeriod()
    {
        // The setting is read in hours on each call, so a changed value applies from the next
        // generation on.
        return TimeSpan.FromHours(C.Settings.DailyTaskHourRequirement);
    }

    public static bool OwnsFaxMachine()
    {
        // Any status above zero counts as owned.
        return KeyItemData.GetStatus(eKeyItems.FaxMachine) > 0;
    }

    public static bool CheckAssignNewTasks()
    {
        // Uses the same ownership test as OwnsFaxMachine, plus a countdown at or below zero;
        // calling GenerateDailyTasks then restarts the countdown.
        return KeyItemData.GetStatus(eKeyItems.FaxMachine) > 0 && TimeTillNextDailyTask.TotalSeconds <= 0;
    }
}
