using System;
using System.Collections.Generic;

/// <summary>
/// The save data. SaveManager writes every public field by name, so a field's name is its key in
/// the save file; properties are worked out and not saved.
/// </summary>
public class Player
{
    public int day;
    public int CurStreak;

    // Progress, each sized from its enum or data table (see Fit).
    public int[] resources;
    public List<float> stats;
    public List<int> upgradeLevels;
    public List<int> smithyLevels;
    public int[] smithySeen;
    public int[] smithyTaps;
    public int[] smithyUsed;
    public int[] activeSmiths;
    public List<int> patternLevels;
    public int[] patternFound;
    public int[] patternBuilt;
    public int[] patternProgress;
    public List<int> relicLevels;
    public int[] relicSeen;
    public int[] equippedRelics;        // -1: empty slot
    public int[] boosts;
    public List<int> keyItemStatus;
    public List<int> musicFound;
    public List<int> secretsFound;
    public int[] eventsSeen;
    public int[] buttonNotif;
    public int[] lockStatus;
    public int[] anniversaryStatus;
    public float[] achievementProgress;
    public int[] achievementCollected;
    public int[] dailyTaskIDs;          // -1: no task / collected
    public int[] dailyTaskNeeded;
    public string lastDailyTaskTimeStamp;

    // Tickers and counters.
    public float IronTicker;
    public float GnomeTicker;
    public float adOfferTicker;
    public int musicTrackTicker;
    public int relicIngotTicker;
    public int chestTicker;
    public int chestTapsNeeded;
    public int daysUntilAd;
    public int rateUsCounter;
    public bool ratedUs;
    public int smithRolls;
    public int smithRollsRare;
    public int musicTrackIndex;
    public int franchiseLevel;
    public int franchiseDay;

    /// <summary>
    /// A new player: day 1, the two starting smiths (16 and 17, the pair the cheat menu restores)
    /// owned, seen and active, the main track found and the tickers at their first values.
    /// </summary>
    public Player()
    {
        Fit();

        day = 1;
        smithyLevels[16] = 1;
        smithyLevels[17] = 1;
        smithySeen[16] = 1;
        smithySeen[17] = 1;
        activeSmiths[0] = 16;
        activeSmiths[1] = 17;
        musicFound[(int)eMusic.Main] = 1;
        musicTrackIndex = (int)eMusic.Main;
        lastDailyTaskTimeStamp = string.Empty;
        SetDefaultUpgrades();
        // The starting gear (the patterns with no blueprint to find) is known from day 1.
        foreach (int id in new int[] { 0, 124, 125, 126 })
            patternLevels[id] = 1;

        GnomeTicker = C.Settings.GnomeTickerValues[0];
        adOfferTicker = C.Settings.AdOfferTickerValues[0];
        musicTrackTicker = C.Settings.MusicTrackTickerValues[0];
        relicIngotTicker = C.Settings.RelicIngotBuildReq;
        chestTicker = C.Settings.ChestAppearValues[0];
        chestTapsNeeded = chestTicker;
        daysUntilAd = C.Settings.AdFrequency;
        rateUsCounter = C.Settings.RateUsCounter;
        franchiseDay = C.Settings.FranchiseAvailableDay;
    }

    /// <summary>
    /// Called once the save is read: grows what a save from shorter tables left short.
    /// </summary>
    public void PlayerLoaded()
    {
        Fit();
    }

    // Allocates every collection at its size, or grows it to that size keeping its values.
    void Fit()
    {
        int smiths = SmithyData.Data.Length;
        int patterns = BuildPatterns.Data.Length;
        int relics = RelicData.Data.Length;
        int achievements = AchievementData.Data.Length;

        resources = Fit(resources, (int)eResources.COUNT, 0);
        stats = Fit(stats, (int)eStats.COUNT);
        upgradeLevels = Fit(upgradeLevels, UpgradeData.Data.Length);
        smithyLevels = Fit(smithyLevels, smiths);
        smithySeen = Fit(smithySeen, smiths, 0);
        smithyTaps = Fit(smithyTaps, smiths, 0);
        smithyUsed = Fit(smithyUsed, smiths, 0);
        activeSmiths = Fit(activeSmiths, 2, 0);
        patternLevels = Fit(patternLevels, patterns);
        patternFound = Fit(patternFound, patterns, 0);
        patternBuilt = Fit(patternBuilt, patterns, 0);
        patternProgress = Fit(patternProgress, patterns, 0);
        relicLevels = Fit(relicLevels, relics);
        relicSeen = Fit(relicSeen, relics, 0);
        equippedRelics = Fit(equippedRelics, (int)eRelicSlots.COUNT, -1);
        boosts = Fit(boosts, BoostData.Data.Length, 0);
        keyItemStatus = Fit(keyItemStatus, (int)eKeyItems.COUNT);
        musicFound = Fit(musicFound, MusicData.Data.Length);
        secretsFound = Fit(secretsFound, (int)eSecrets.COUNT);
        eventsSeen = Fit(eventsSeen, (int)eEvents.COUNT, 0);
        buttonNotif = Fit(buttonNotif, (int)eButtonNotifs.COUNT, 0);
        lockStatus = Fit(lockStatus, (int)eLocks.COUNT, 0);
        anniversaryStatus = Fit(anniversaryStatus, AnniversaryData.Data.Length, 0);
        achievementProgress = Fit(achievementProgress, achievements, 0f);
        achievementCollected = Fit(achievementCollected, achievements, 0);
        dailyTaskIDs = Fit(dailyTaskIDs, 3, -1);
        dailyTaskNeeded = Fit(dailyTaskNeeded, 3, -1);
    }

    static T[] Fit<T>(T[] array, int size, T fill)
    {
        int old = array == null ? 0 : array.Length;
        if (old >= size)
            return array;

        Array.Resize(ref array, size);
        for (int i = old; i < size; i++)
            array[i] = fill;
        return array;
    }

    static List<T> Fit<T>(List<T> list, int size)
    {
        if (list == null)
            list = new List<T>(size);
        while (list.Count < size)
            list.Add(default(T));
        return list;
    }

    /// <summary>
    /// The two continuous upgrades every smithery starts with (also after a prestige reset):
    /// the Furnace (temperature) and the Hammer.
    /// </summary>
    public void SetDefaultUpgrades()
    {
        upgradeLevels[(int)eUpgrades.Furnace] = 1;
        upgradeLevels[(int)eUpgrades.Hammer] = 1;
    }

    /// <summary>
    /// True the first time the event is checked; it is then marked seen.
    /// </summary>
    public bool CheckEvent(eEvents e)
    {
        if (eventsSeen[(int)e] != 0)
            return false;

        eventsSeen[(int)e] = 1;
        return true;
    }

    /// <summary>
    /// True the first time the secret is found; it is then marked found.
    /// </summary>
    public bool CheckSecret(eSecrets s)
    {
        if (secretsFound[(int)s] != 0)
            return false;

        secretsFound[(int)s] = 1;
        return true;
    }

    public int SecretsFoundCount
    {
        get
        {
            int count = 0;
            for (int i = 0; i < secretsFound.Count; i++)
                if (secretsFound[i] > 0)
                    count++;
            return count;
        }
    }

    public bool HasMaxGold
    {
        get { return resources[(int)eResources.Gold] >= GameManager.Instance.GetAttribValue(eAttributes.MaxGold); }
    }

    /// <summary>
    /// The Smith Level: the sum of every smith's level, so new smiths and repeats raise it.
    /// </summary>
    public int PlayerLevel
    {
        get
        {
            int level = 0;
            for (int i = 0; i < smithyLevels.Count; i++)
                level += smithyLevels[i];
            return level;
        }
    }

    /// <summary>
    /// The starter package is on offer until day StarterEnd, and only until it is bought.
    /// </summary>
    public bool CanBuyStarter()
    {
        return day <= C.Settings.StarterEnd && stats[(int)eStats.hStarterPackages] <= 0;
    }
}
