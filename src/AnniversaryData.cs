public static class AnniversaryData
{
    /// <summary>
    /// Slot i holds the gift whose id is i; ids 8 and 12 are unused and stay null. The length is fixed
    /// here so the save can size anniversaryStatus before Init runs.
    /// </summary>
    public static AnniversaryDef[] Data = new AnniversaryDef[14];

    public static void Init()
    {
        // Opened by day (GetIsAnniversaryReady). The day matches the key item's unlock text.
        Data[0] = new AnniversaryDef(0, "DAY 3!", "Boss, a Catalog came in the mail! Now we can upgrade the Smithery!", 3, 3);
        Data[2] = new AnniversaryDef(2, "DAY 14!", "Boss, look what Grandpa left us, a Fax Machine! Jobs will come in every day!", 0, 14);
        Data[3] = new AnniversaryDef(3, "DAY 21!", "Boss, we got a Satellite Dish! We can watch TV while we smith!", 11, 21);
        Data[4] = new AnniversaryDef(4, "DAY 30!", "Boss, someone left a Camera! Let's take pictures of the Smithery!", 2, 30);
        Data[5] = new AnniversaryDef(5, "DAY 90!", "Boss, a SmithCo Card! Now we can buy Relics for the Smithery!", 4, 90);
        Data[6] = new AnniversaryDef(6, "ONE YEAR!", "Happy anniversary, Boss! A year of smithing! Someone special came to celebrate!", 5, 365);

        // Opened by the code that owns the event.
        Data[1] = new AnniversaryDef(1, "DAY 7!", "Boss, we found an old Juke Box! Now we can switch up the tunes!", 1);
        Data[7] = new AnniversaryDef(7, "BLUEPRINT!", "Boss, you found a blueprint! Here's a Draft Table so we can forge it!", 6);
        Data[9] = new AnniversaryDef(9, "FORGING!", "Boss, forging takes Iron. Here's some to get you started!", 8, -1, false);
        Data[10] = new AnniversaryDef(10, "OUT OF FUEL!", "Boss, we ran out of fuel! Here's a Refuel Can so we can keep smithing!", 9);
        Data[11] = new AnniversaryDef(11, "BOOSTS!", "Boss, here's a Backpack to carry Boosts! Have a few on the house!", 10);
        Data[13] = new AnniversaryDef(13, "PRIVATE JET!", "Boss, we got a Private Jet! Now we can visit new places!", 12);
    }

    /// <summary>
    /// The def for this id, or null for an unused or unknown id.
    /// </summary>
    public static AnniversaryDef GetDefByID(int id)
    {
        if (id < 0 || id >= Data.Length)
            return null;

        return Data[id];
    }

    /// <summary>
    /// The id of the first day gift the player has reached and not opened yet, or -1.
    /// </summary>
    public static int GetIsAnniversaryReady()
    {
        for (int i = 0; i < Data.Length; i++)
        {
            AnniversaryDef def = Data[i];
            if (def != null && def.dayRequired >= 0 && SaveManager.ActivePlayer.day >= def.dayRequired && SaveManager.ActivePlayer.anniversaryStatus[i] == 0)
                return def.id;
        }

        return -1;
    }

    public static void SetStatus(int id, int status)
    {
        SaveManager.ActivePlayer.anniversaryStatus[id] = status;
    }
}
