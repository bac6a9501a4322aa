/// <summary>
/// Applies rewards and describes smiths. RewardDef.Use applies one reward to the active player's
/// save data or resources by its type, then marks an optional anniversary entry. RewardData keeps
/// thirteen rewards indexed by id; Init must fill them before GetDefByID or Use is called.
/// SmithyDef describes one smith and reads its level, hit count, use count and equipped state from
/// the active player's save arrays, indexed by its id.
/// </summary>
public class RewardDef
{
    public int id;
    public eRewards rewardType;
    public int value;
    public int anniversaryID;

    /// <summary>
    /// An anniversaryID of -1, the default, means Use marks no anniversary entry.
    /// </summary>
    public RewardDef(int _id, eRewards _reward, int _value, int _anniversaryID = -1)
    {
        id = _id;
        rewardType = _reward;
        value = _value;
        anniversaryID = _anniversaryID;
    }

    /// <summary>
    /// What value means depends on the type: a key item index set to status 1, a resource amount,
    /// or a smithyLevels index set to 1, which makes Owned true for that smith. Any other type
    /// changes nothing but still reaches the anniversary step.
    /// </summary>
    public void Use()
    {
        switch (rewardType)
        {
            case eRewards.KeyItem:
                KeyItemData.SetStatus(value, 1);
                // The Fax Machine is the key item that starts daily tasks, so granting it also stamps
                // server time and builds the first task set.
                if (value == (int)eKeyItems.FaxMachine)
                {
                    // A null or empty time leaves the stored stamp unchanged. The task generation
                    // below runs whatever the callback receives.
                    GameManager.Instance.Server.GetTimeUTC((string time) =>
                    {
                        if (string.IsNullOrEmpty(time))
                        {
                            return;
                        }
                        else
                        {
                            SaveManager.ActivePlayer.lastDailyTaskTimeStamp = time;
                        }
                    });

                    DailyTaskData.GenerateDailyTasks();
                }
                break;

            case eRewards.Gold:
                GameManager.Instance.ModifyResources(eResources.Gold, value, true);
                break;

            case eRewards.Iron:
                GameManager.Instance.ModifyResources(eResources.Iron, value, true);
                break;

            case eRewards.Gems:
                GameManager.Instance.ModifyResources(eResources.Gems, value, true);
                break;

            case eRewards.Smith:
                SaveManager.ActivePlayer.smithyLevels[value] = 1;
                break;
        }

        // This runs after every reward type, including types with no case above.
        if (anniversaryID != -1)
        {
            AnniversaryData.SetStatus(anniversaryID, 1);
        }
    }
}

public static class RewardData
{
    /// <summary>
    /// Each entry is stored at the index equal to its id so that GetDefByID can index Data
    /// directly. For example, entry 8 adds 25 Iron and entry 5 sets smithyLevels[25] to 1.
    /// </summary>
    public static void Init()
    {
        // Daily Task
        Data[0] = new RewardDef(0, eRewards.KeyItem, 4, -1);

        Data[1] = new RewardDef(1, eRewards.KeyItem, 3, -1);

        Data[2] = new RewardDef(2, eRewards.KeyItem, 5, -1);

        Data[3] = new RewardDef(3, eRewards.KeyItem, 1, -1);

        Data[4] = new RewardDef(4, eRewards.KeyItem, 6, -1);

        Data[5] = new RewardDef(5, eRewards.Smith, 25, -1);

        Data[6] = new RewardDef(6, eRewards.KeyItem, 2, -1);

        Data[7] = new RewardDef(7, eRewards.KeyItem, 0, -1);

        // 25 Iron
        Data[8] = new RewardDef(8, eRewards.Iron, 25, -1);

        Data[9] = new RewardDef(9, eRewards.KeyItem, 7, -1);

        Data[10] = new RewardDef(10, eRewards.KeyItem, 9, -1);

        Data[11] = new RewardDef(11, eRewards.KeyItem, 8, -1);

        Data[12] = new RewardDef(12, eRewards.KeyItem, 10, -1);
    }

    /// <summary>
    /// An id outside 0 to 12 throws. Before Init runs, this returns null.
    /// </summary>
    public static RewardDef GetDefByID(int id)
    {
        return Data[id];
    }

    public static void Use(int id)
    {
        GetDefByID(id).Use();
    }

    public static RewardDef[] Data = new RewardDef[13];
}

public class SmithyDef
{
    public int id;
    public eSmithys smithy;
    public string name;
    public string desc;
    public string special;
    public int resourceCost;
    public eResources resourceCostType;
    public bool disabled;
    public eAttributes attrib;
    public float attribValue;
    public bool hasSpecial;
    public eRarity rarity;
    public eUnlockType unlockType;
    public string unlockText;
    public float specialChance;
    public bool isFemale;
    public eSFX onEquipSound;



    /// <summary>
    /// Rarity, cost type, unlock type and equip sound start at fixed defaults. resourceCost,
    /// hasSpecial, isFemale and unlockText keep their type defaults.
    /// </summary>
    public SmithyDef(int _id, eSmithys _smithy, string _name,
        string _desc, eAttributes _attrib = eAttributes.None,
        float _attribValue = 0, string _special = "none", float _specialChance = 0)
    {
        id = _id;
        smithy = _smithy;
        name = _name;
        desc = _desc;
        attrib = _attrib;
        attribValue = _attribValue;
        special = _special;
        rarity = eRarity.Common;
        resourceCostType = eResources.Gems;
        unlockType = eUnlockType.Normal;
        specialChance = _specialChance;
        onEquipSound = eSFX.NONE;
    }

    /// <summary>
    /// The setter changes only the local flag, so a smith whose id is in the server list stays
    /// disabled after being set to false.
    /// </summary>
    public bool IsDisabled
    {
        get
        {
            return disabled || TinyUtils.ContainsValue(ServerManager.Settings.SmithInfo.DisabledIds, id);
        }
        set
        {
            disabled = value;
        }
    }

    /// <summary>
    /// Num is one-based, so id 0 gives 1.
    /// </summary>
    public int Num
    {
        get { return id + 1; }
    }

    /// <summary>
    /// Only the two entries of activeSmiths are checked.
    /// </summary>
    public bool IsEquipped
    {
        get
        {
            return (SaveManager.ActivePlayer.activeSmiths[0] == id ||
                    SaveManager.ActivePlayer.activeSmiths[1] == id);
        }
    }

    public int GetLevel()
    {
        return SaveManager.ActivePlayer.smithyLevels[id];
    }

    public bool Owned()
    {
        return GetLevel() != 0;
    }

    public int GetTotalHits()
    {
        return SaveManager.ActivePlayer.smithyTaps[id];
    }

    public int GetTimesUsed()
    {
        return SaveManager.ActivePlayer.smithyUsed[id];
    }

    /// <summary>
    /// Lets an int id be passed wherever a SmithyDef is expected, by looking it up in SmithyData.
    /// </summary>
    public static implicit operator SmithyDef(int id)
    {
        return SmithyData.GetDefByID(id);
    }
}
