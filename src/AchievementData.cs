using UnityEngine;

public static class AchievementData
{
    /// <summary>
    /// Slot i holds the achievement whose id is i; one per platform achievement id in
    /// GooglePlayConstants. The length is fixed here so the save can size its arrays before Init.
    /// </summary>
    public static AchievementDef[] Data = new AchievementDef[22];

    public static void Init()
    {
        // iOS ids are placeholders, like the Google Play ones.
        Data[0] = new AchievementDef(0, "Tapper", "Tap [value] times", eAchievementGoal.Taps, 10000, 25, GooglePlayConstants.achievement_tap, "YOUR_IOS_ACHIEVEMENT_TAP_ID");
        Data[1] = new AchievementDef(1, "Recruiter", "Unlock [value] Smiths", eAchievementGoal.UnlockSmiths, 10, 25, GooglePlayConstants.achievement_smiths, "YOUR_IOS_ACHIEVEMENT_SMITHS_ID");
        Data[2] = new AchievementDef(2, "Gear Maker", "Smith [value] Gear", eAchievementGoal.BuildGear, 1000, 25, GooglePlayConstants.achievement_build, "YOUR_IOS_ACHIEVEMENT_BUILD_ID");
        Data[3] = new AchievementDef(3, "Draftsman", "Find [value] Blueprints", eAchievementGoal.FindBlueprint, 25, 25, GooglePlayConstants.achievement_blueprints, "YOUR_IOS_ACHIEVEMENT_BLUEPRINTS_ID");
        Data[4] = new AchievementDef(4, "Forger", "Forge [value] Items", eAchievementGoal.ForgeItems, 25, 25, GooglePlayConstants.achievement_forge, "YOUR_IOS_ACHIEVEMENT_FORGE_ID");
        Data[5] = new AchievementDef(5, "Renovator", "Purchase [value] Smithery Upgrades", eAchievementGoal.UpgradeCount, 50, 25, GooglePlayConstants.achievement_upgrade, "YOUR_IOS_ACHIEVEMENT_UPGRADE_ID");
        Data[6] = new AchievementDef(6, "On a Roll", "Reach a [value] Streak", eAchievementGoal.ReachStreak, 40, 25, GooglePlayConstants.achievement_streak, "YOUR_IOS_ACHIEVEMENT_STREAK_ID");
        Data[7] = new AchievementDef(7, "Veteran", "Reach Day [value]", eAchievementGoal.ReachDay, 30, 25, GooglePlayConstants.achievement_day, "YOUR_IOS_ACHIEVEMENT_DAY_ID");
        Data[8] = new AchievementDef(8, "Fuel Up", "Refuel [value] times", eAchievementGoal.RefuelTimes, 25, 25, GooglePlayConstants.achievement_refuel, "YOUR_IOS_ACHIEVEMENT_REFUEL_ID");
        Data[9] = new AchievementDef(9, "Gold Digger", "Collect [value] Gold", eAchievementGoal.CollectGold, 100000, 50, GooglePlayConstants.achievement_gold, "YOUR_IOS_ACHIEVEMENT_GOLD_ID");
        Data[10] = new AchievementDef(10, "Iron Monger", "Collect [value] Iron", eAchievementGoal.CollectIron, 5000, 50, GooglePlayConstants.achievement_iron, "YOUR_IOS_ACHIEVEMENT_IRON_ID");
        Data[11] = new AchievementDef(11, "Treasure Seeker", "Open [value] Chests", eAchievementGoal.OpenChests, 100, 25, GooglePlayConstants.achievement_chests, "YOUR_IOS_ACHIEVEMENT_CHESTS_ID");
        Data[12] = new AchievementDef(12, "Gnome Poker", "Poke the Gnome [value] times", eAchievementGoal.PokeGnomes, 100, 25, GooglePlayConstants.achievement_gnome, "YOUR_IOS_ACHIEVEMENT_GNOME_ID");
        Data[13] = new AchievementDef(13, "Critical Mass", "Get [value] Critical Hits", eAchievementGoal.GetCriticalHits, 1000, 25, GooglePlayConstants.achievement_crit, "YOUR_IOS_ACHIEVEMENT_CRIT_ID");
        Data[14] = new AchievementDef(14, "Busy Hands", "Tap [value] times in one day", eAchievementGoal.TapInDay, 500, 25, GooglePlayConstants.achievement_tap_day, "YOUR_IOS_ACHIEVEMENT_TAP_DAY_ID");
        Data[15] = new AchievementDef(15, "Assembly Line", "Smith [value] Gear in one day", eAchievementGoal.BuildInDay, 50, 25, GooglePlayConstants.achievement_build_day, "YOUR_IOS_ACHIEVEMENT_BUILD_DAY_ID");
        Data[16] = new AchievementDef(16, "Legend", "Forge a Legendary Item", eAchievementGoal.ForgeLegendaryItems, 1, 50, GooglePlayConstants.achievement_legendary, "YOUR_IOS_ACHIEVEMENT_LEGENDARY_ID");
        Data[17] = new AchievementDef(17, "Collector", "Collect [value] Relics", eAchievementGoal.CollectRelics, 10, 50, GooglePlayConstants.achievement_relics, "YOUR_IOS_ACHIEVEMENT_RELICS_ID");
        Data[18] = new AchievementDef(18, "Big Spender", "Spend [value] Gold", eAchievementGoal.SpendGold, 50000, 50, GooglePlayConstants.achievement_spend, "YOUR_IOS_ACHIEVEMENT_SPEND_ID");
        Data[19] = new AchievementDef(19, "Fresh Start", "Trade in your Smithery", eAchievementGoal.SmitheryTraded, 1, 50, GooglePlayConstants.achievement_trade_in, "YOUR_IOS_ACHIEVEMENT_TRADE_IN_ID");
        Data[20] = new AchievementDef(20, "Audiophile", "Find [value] Music Tracks", eAchievementGoal.AcquireRecord, 8, 25, GooglePlayConstants.achievement_music, "YOUR_IOS_ACHIEVEMENT_MUSIC_ID");
        Data[21] = new AchievementDef(21, "Couch Potato", "Watch [value] TV Ads", eAchievementGoal.WatchTVAd, 10, 25, GooglePlayConstants.achievement_video_ads, "YOUR_IOS_ACHIEVEMENT_VIDEO_ADS_ID");
    }

    /// <summary>
    /// Goals whose amount is a current total (today's taps, the streak, the day), not an increment.
    /// </summary>
    static bool IsReachGoal(eAchievementGoal goal)
    {
        return goal == eAchievementGoal.ReachStreak || goal == eAchievementGoal.ReachDay || goal == eAchievementGoal.TapInDay || goal == eAchievementGoal.BuildInDay;
    }

    /// <summary>
    /// Counts progress toward every achievement and daily task with this goal. Reach goals keep the
    /// highest amount seen; the others add it. Achievement progress stops at the goal. A daily task
    /// counts its needed amount down to 0 (a reach goal counts 1 per call, e.g. one per day).
    /// </summary>
    public static void UpdateProgress(eAchievementGoal goal, float amount)
    {
        Player player = SaveManager.ActivePlayer;
        bool reach = IsReachGoal(goal);

        for (int i = 0; i < Data.Length; i++)
        {
            AchievementDef def = Data[i];
            if (def.goal != goal)
                continue;

            float progress = reach ? Mathf.Max(player.achievementProgress[i], amount) : player.achievementProgress[i] + amount;
            player.achievementProgress[i] = Mathf.Min(progress, def.value);
        }

        // Daily tasks: -1 marks a collected slot.
        for (int i = 0; i < player.dailyTaskIDs.Length; i++)
        {
            int taskId = player.dailyTaskIDs[i];
            if (taskId == -1 || player.dailyTaskNeeded[i] <= 0 || DailyTaskData.GetDefByID(taskId).goal != goal)
                continue;

            int step = reach ? 1 : (int)Mathf.Ceil(amount);
            player.dailyTaskNeeded[i] = Mathf.Max(0, player.dailyTaskNeeded[i] - step);
        }
    }

    /// <summary>
    /// How many achievements are complete and not collected yet.
    /// </summary>
    public static int ReadyToCollect()
    {
        int count = 0;
        for (int i = 0; i < Data.Length; i++)
        {
            if (Data[i].CanCollect)
                count++;
        }

        return count;
    }

    /// <summary>
    /// {collected, total}.
    /// </summary>
    public static int[] GetCounts()
    {
        int[] result = new int[2];
        for (int i = 0; i < Data.Length; i++)
        {
            result[0] += Data[i].IsCollected ? 1 : 0;
            result[1] += 1;
        }

        return result;
    }
}
