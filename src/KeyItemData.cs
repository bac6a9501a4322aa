/*
 * Keeps a table of key item definitions indexed by eKeyItems value, and reads and writes each
 * item's unlock status in the active player's save. Init gives each definition its enum value, a
 * name, a description and an unlock text, while the status itself lives in
 * SaveManager.ActivePlayer.keyItemStatus.
 */
using UnityEngine;

public static class KeyItemData
{
    public static KeyItemDef[] Data = new KeyItemDef[(int)eKeyItems.COUNT];

    public static int TotalItems{ get { return Data.Length; } }
    /// <summary>
    /// Adds up each definition's own GetStatus value rather than counting nonzero ones. It visits
    /// every slot, so Init must have filled every entry of Data first.
    /// </summary>
    public static int CollectedItems{ get { int c = 0; for (int i = 0; i < Data.Length; i++) c += Data[i].GetStatus(); return c; } }

    public static void Init()
    {
        Data[(int)eKeyItems.SmithGuide] = new KeyItemDef(eKeyItems.SmithGuide, "Smith Guide", "Teaches you the ways of smithing.", "Not found yet.");
        Data[(int)eKeyItems.Catalog] = new KeyItemDef(eKeyItems.Catalog, "Catalog", "Allows you to upgrade your Smithery.", "Unlocks after smithing [FBFF00FF]Day 3[-]");
        Data[(int)eKeyItems.DraftTable] = new KeyItemDef(eKeyItems.DraftTable, "Draft Table", "Allows you to forge and upgrade items.", "Unlocks after finding a [FBFF00FF]Blueprint[-]");
        Data[(int)eKeyItems.Jukebox] = new KeyItemDef(eKeyItems.Jukebox, "Juke Box", "Allows you to switch music tracks.", "Unlocks after smithing [FBFF00FF]Day 7[-]");
        Data[(int)eKeyItems.FaxMachine] = new KeyItemDef(eKeyItems.FaxMachine, "Fax Machine", "Unlocks daily jobs for extra rewards.", "Unlocks after smithing [FBFF00FF]Day 14[-]");
        Data[(int)eKeyItems.Camera] = new KeyItemDef(eKeyItems.Camera, "Camera", "Allows you to take pictures of your Smithery.", "Unlocks after smithing [FBFF00FF]Day 30[-]");
        Data[(int)eKeyItems.Relics] = new KeyItemDef(eKeyItems.Relics, "SmithCo Card", "Allows you purchase Relics for your Smithery.", "Unlocks after smithing [FBFF00FF]Day 90[-]");

        // These unlock texts are built from C.Settings when Init runs, so the settings must be
        // loaded first, and later changes to them are not reflected.
        Data[(int)eKeyItems.JerryCan] = new KeyItemDef(eKeyItems.JerryCan, "Refuel Can", "Allows you refuel at the end of the day.", "Unlocks after [FBFF00FF]Day " + C.Settings.RefuelDayRequirement.ToString() + "[-]");
        Data[(int)eKeyItems.TVAntenna] = new KeyItemDef(eKeyItems.TVAntenna, "Satellite Dish", "Allows video ad offers to appear.", "Unlocks after [FBFF00FF]Day 21[-]");
        Data[(int)eKeyItems.Backpack] = new KeyItemDef(eKeyItems.Backpack, "Backpack", "Allows you to carry Boosts.", "Unlocks after [FBFF00FF]Day " + C.Settings.MinDayForBoostsAppear.ToString() + "[-]");        
        Data[(int)eKeyItems.PrivateJet] = new KeyItemDef(eKeyItems.PrivateJet, "Private Jet", "Allows new backgrounds to be unlocked.", "Unlocks after [FBFF00FF]Day 35[-]");
    }

    public static KeyItemDef GetDefByID(int id)
    {
        // Unlike DailyTaskData.GetDefByID, an out-of-range id gives null, so callers must check
        // the result.
        if (id < 0 || id >= Data.Length)
        {
            return null;
        }

        return Data[id];
    }

    public static void SetStatus(int id, int status)
    {
        // Writes straight to the save array by raw index, with no range check.
        SaveManager.ActivePlayer.keyItemStatus[id] = status;
    }

    public static int GetStatus(eKeyItems item)
    {
        // Reads the same save array that SetStatus writes.
        return SaveManager.ActivePlayer.keyItemStatus[(int)item];
    }
}
