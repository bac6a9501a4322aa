/*
 * Holds a static, ID-indexed table of store item definitions and query helpers over it. Init must
 * fill Data before any lookup, because the slots start null. Lookups go by array index or by a
 * linear scan on the bundle ID, and the sale check skips disabled entries. Two helpers compute
 * gold and iron conversion amounts by linear interpolation between a pair of configured endpoints.
 */
#region Using
using UnityEngine;

#endregion

#region StoreItemData
public static class StoreItemData {
    /// <summary>
    /// Each entry is stored at the index equal to its first constructor argument, so GetDefByID(n)
    /// returns the entry whose id is n.
    /// </summary>
    public static void Init() {
        Data[0] = new StoreItemDef(0, "ts_gem_tier5", eStoreItemCategory.IAP, eStoreItemTypes.Gems, "[value] Gems", "Pouch of Gems", 4.99f, 500, 0f, true);
        Data[7] = new StoreItemDef(7, "ts_gem_tier10", eStoreItemCategory.IAP, eStoreItemTypes.Gems, "[value] Gems", "25% more Gems", 9.99f, 1250, 0f, true);
        Data[8] = new StoreItemDef(8, "ts_gem_tier20", eStoreItemCategory.IAP, eStoreItemTypes.Gems, "[value] Gems", "50% more Gems", 19.99f, 3000, 0f, true);
        // The display flags are set after construction, so only entries 8 and 10 carry a flag
        // here.
        Data[8].flag = eStoreItemFlags.MostPopular;
        Data[9] = new StoreItemDef(9, "ts_gem_tier50", eStoreItemCategory.IAP, eStoreItemTypes.Gems, "[value] Gems", "60% more Gems", 49.99f, 8000, 0f, true);
        Data[10] = new StoreItemDef(10, "ts_gem_tier100", eStoreItemCategory.IAP, eStoreItemTypes.Gems, "[value] Gems", "75% more Gems", 99.99f, 17500, 0f, true);
        Data[10].flag = eStoreItemFlags.BestValue;

        // The Trade, Boost and Chest entries are built with an empty bundle ID and a false final
        // argument. Those with a store bundle ID pass true, apart from the watch-ad entry.
        Data[1] = new StoreItemDef(1, string.Empty, eStoreItemCategory.Trade, eStoreItemTypes.ConvertToGold, "Gold Rush", "Receive [value] Gold", 50f, 1f, 0f, false);
        Data[2] = new StoreItemDef(2, string.Empty, eStoreItemCategory.Trade, eStoreItemTypes.ConvertToIron, "Transmutate", "Receive [value] Iron", 50f, 1f, 0f, false);
        Data[3] = new StoreItemDef(3, "TS_WatchAd", eStoreItemCategory.WatchAds, eStoreItemTypes.WatchAdForGold, "Ad for Gold", "Gives some gold", 0f, 150, 0f, false);

        Data[4] = new StoreItemDef(4, string.Empty, eStoreItemCategory.Boost, eStoreItemTypes.Boost, "Boost3", "Boost3desc", 125, 3f, 2, false);
        Data[5] = new StoreItemDef(5, string.Empty, eStoreItemCategory.Boost, eStoreItemTypes.Boost, "Boost1", "Boost1desc", 125, 3f, 0, false);
        Data[6] = new StoreItemDef(6, string.Empty, eStoreItemCategory.Boost, eStoreItemTypes.Boost, "Boost2", "Boost2desc", 125, 3f, 1, false);

        Data[11] = new StoreItemDef(11, string.Empty, eStoreItemCategory.Chest, eStoreItemTypes.BlueprintCrate, "Blueprint Crate", "Pack of Blueprints", 50, 1f, 0f, false);
        Data[12] = new StoreItemDef(12, string.Empty, eStoreItemCategory.Chest, eStoreItemTypes.SquireChest, "Squire's Chest", "Currency and Smith Rewards", 350, 1f, 0f, false);
        Data[13] = new StoreItemDef(13, string.Empty, eStoreItemCategory.Chest, eStoreItemTypes.KingChest, "King's Chest", "Legendary Rewards", 1500, 1f, 0f, false);

        Data[14] = new StoreItemDef(14, "ts_carepackage", eStoreItemCategory.Special, eStoreItemTypes.StarterPackage, "Starter Package", "High Value, Low Cost", 4.99f, 0, 0f, true);
        Data[15] = new StoreItemDef(15, "ts_franchise1", eStoreItemCategory.Special, eStoreItemTypes.Franchise, "Franchise", "Multiples Gold", 4.99f, 0, 0f, true);
        Data[16] = new StoreItemDef(16, "ts_franchise2", eStoreItemCategory.Special, eStoreItemTypes.Franchise, "Franchise", "Multiples Gold", 9.99f, 0, 0f, true);
        Data[17] = new StoreItemDef(17, "ts_franchise3", eStoreItemCategory.Special, eStoreItemTypes.Franchise, "Franchise", "Multiples Gold", 19.99f, 0, 0f, true);

    }

    public static StoreItemDef GetDefByID(int id) {
        // There is no bounds check, so an id outside 0 to 17 throws IndexOutOfRangeException.
        return Data[id];
    }

    public static StoreItemDef GetDefByBundleID(string bundleID) {
        StoreItemDef def = null;
        // Returns the first entry with an exactly equal bundle ID, or null if none match.
        for (int i = 0; i < Data.Length; i++) {
            StoreItemDef cur = Data[i];
            if (cur.bundleID == bundleID) {
                def = cur;
                break;
            }
        }

        return def;
    }

    public static bool CategoryHasSale(eStoreItemCategory cat) {
        for (int i = 0; i < Data.Length; i++) {
            // Only entries that are enabled, in the category and currently on sale count, and the
            // loop stops at the first one found.
            if (!Data[i].disabled && Data[i].category == cat && Data[i].IsOnSale()) {
                return true;
            }
        }

        return false;
    }

    public static bool IsCategoryAvailable(eStoreItemCategory Category) {
        bool found;
        GameShop shop;
        shop = ServerManager.Settings.Shop;

        // The tab is available when FindValue reports -1 for the category's integer value in the
        // server shop's DisabledTabs list.
        found = TinyUtils.FindValue<int>(shop.DisabledTabs, (int)Category) == -1;
        
        return found;
    }

    public static int GetGemConvertToGold() {
        // Uses the ratio of the first two counts from UpgradeData as the scale for a linear blend
        // between GoldConvert[0] and GoldConvert[1]. For example, endpoints 100 and 500 at scale
        // 0.5 give 300.
        float scale = UpgradeData.GetCounts()[0] / UpgradeData.GetCounts()[1];
        int value = Mathf.RoundToInt(C.Settings.GoldConvert[0] + ((C.Settings.GoldConvert[1] - C.Settings.GoldConvert[0]) * scale));
        return value;        
    }

    public static int GetGemConvertToIron() {
        // Uses the same blend with BuildPatterns counts and the IronConvert endpoints, rounded to
        // the nearest int.
        float scale = BuildPatterns.GetCounts()[0] / BuildPatterns.GetCounts()[1];
        int value = Mathf.RoundToInt(C.Settings.IronConvert[0] + ((C.Settings.IronConvert[1] - C.Settings.IronConvert[0]) * scale));
        return value;        
    }

    public static StoreItemDef[] Data = new StoreItemDef[18];
}
#endregion
