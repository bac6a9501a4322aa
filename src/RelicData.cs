/*
 * Holds a fixed table of forty relic definitions in a static array and answers queries over it.
 * Init must run first, because it fills every slot by index; every other method reads Data without
 * null checks, so reading members of an entry before Init throws. Lookups go by array position,
 * which works because each entry's id equals its index. Enabled, non-background relics at level 0
 * form the pool for random ingot drops, which are drawn by weight. Seen flags on the active
 * player's save, indexed by relic id, drive the unseen checks. GetCounts totals current levels
 * against maximum levels.
 */
using System;
using System.Collections.Generic;
using System.Linq;



public static class RelicData{


    /// <summary>
    /// Sized to exactly the forty entries Init writes, ids 0 to 39. Adding a relic means raising
    /// this size as well, or Init throws IndexOutOfRangeException on the new index.
    /// </summary>
    public static RelicDef[] Data = new RelicDef[40];



    // Functions

    public static void Init(){

        #region Floor Relics
        // Each relic passes its id (equal to its array index), its slot, name and description, an
        // int that is 0 for every non-background entry, the attribute it affects, and three
        // four-element arrays of values, costs and the resource each cost is paid in. For example,
        // Straw Mat's third entries are 15, 250 and Gems.
        Data[0] = new RelicDef(0, eRelicSlots.Floor, "Straw Mat", "This simple straw mat helps keep things tidy.", 0, eAttributes.MaxTemperature, new float[]{5,10,15,20}, new int[]{500,750,250,625},     new eResources[]{eResources.Gold,eResources.Gold,eResources.Gems,eResources.Gems});
            Data[0].special = "Increases Max Temperature";
            // In each slot group, drawWeight steps down from 7 to 2 as the costs move from Gold
            // toward Plat. Entries 30 to 34 use 1.
            Data[0].SetHPPointsWeight(hitPoints : 200f, scorePoints : 20, drawWeight : 7);


        Data[1] = new RelicDef(1,  eRelicSlots.Floor, "Rubber Mat", "It's anti-fatigue AND non-slip!", 0, eAttributes.RefuelBonus, new float[]{4,6,8,10},    new int[]{750,250,625,1000},    new eResources[]{eResources.Gold,eResources.Gems,eResources.Gems,eResources.Gems});
            Data[1].special = "Increases loot bonus on Refuel";
            // Every non-background entry passes the same 200 hit points and 20 score points, so
            // drawWeight is the only argument that differs between them.
            Data[1].SetHPPointsWeight(hitPoints : 200f, scorePoints : 20, drawWeight : 6);


        Data[2] = new RelicDef(2,  eRelicSlots.Floor, "Bear Skin Rug", "No bears were harmed in the making of this simulated rug.", 0, eAttributes.PowerVsWeapon, new float[]{4,6,8,10},     new int[]{750,625,1000,5},      new eResources[]{eResources.Gems,eResources.Gems,eResources.Gems,eResources.Plat});
            Data[2].special = "Increases Power vs Weapons";
            Data[2].SetHPPointsWeight(hitPoints : 200f, scorePoints : 20, drawWeight : 5);


        Data[3] = new RelicDef(3,  eRelicSlots.Floor, "Shag Carpet", "For those who like their forges to be a bit groovy.", 0, eAttributes.GnomeLife, new float[]{1,2,3,4},        new int[]{625,1000,5,10},       new eResources[]{eResources.Gems,eResources.Gems,eResources.Plat,eResources.Plat});
            Data[3].special = "Adds Gnome Hits";
            Data[3].SetHPPointsWeight(hitPoints : 200f, scorePoints : 20, drawWeight : 4);


        Data[4] = new RelicDef(4,  eRelicSlots.Floor, "Leopard Print Rug", "Nothing adds a touch of class like faux leopard.", 0, eAttributes.PowerVsChests, new float[]{4,6,8,10},    new int[]{1000,5,10,15},        new eResources[]{eResources.Gems,eResources.Plat,eResources.Plat,eResources.Plat});
            Data[4].special = "Increases Power vs Chests";
            Data[4].SetHPPointsWeight(hitPoints : 200f, scorePoints : 20, drawWeight : 3);


        Data[5] = new RelicDef(5,  eRelicSlots.Floor, "Magic Carpet", "Bring a whole new world to your smithery.", 0, eAttributes.MythicChestWeight, new float[]{2,3,4,5},     new int[]{5,10,15,20},          new eResources[]{eResources.Plat,eResources.Plat,eResources.Plat,eResources.Plat});
            Data[5].special = "Increases chance for Mythic Chest to appear";
            Data[5].SetHPPointsWeight(hitPoints : 200f, scorePoints : 20, drawWeight : 2);

        #endregion


        #region Ceiling Relics
        // Light Fixture repeats Straw Mat's cost ladder exactly: 500 and 750 Gold, then 250 and
        // 625 Gems. Cost numbers only compare within one currency, so the drop from 750 to 250
        // here is a change of resource, not a discount.
        Data[6] = new RelicDef(6,   eRelicSlots.Ceiling, "Light Fixture", "Simple, affordable overhead lighting.", 0, eAttributes.CriticalHitChance, new float[]{2,3,4,5},      new int[]{500,750,250,625},     new eResources[]{eResources.Gold,eResources.Gold,eResources.Gems,eResources.Gems});
            Data[6].special = "Increases chance for Critical Hits";
            Data[6].SetHPPointsWeight(hitPoints : 200f, scorePoints : 20, drawWeight : 7);


        Data[7] = new RelicDef(7,   eRelicSlots.Ceiling, "Ceiling Fan", "Beat the heat of the forge with some air movement.", 0, eAttributes.TemperatureAccel, new float[]{2,3,4,5},      new int[]{750,250,625,1000},    new eResources[]{eResources.Gold,eResources.Gems,eResources.Gems,eResources.Gems});
            Data[7].special = "Increases Temperature Acceleration";
            Data[7].SetHPPointsWeight(hitPoints : 200f, scorePoints : 20, drawWeight : 6);


        Data[8] = new RelicDef(8,   eRelicSlots.Ceiling, "Disco Ball", "Dance the night away after a long day of smithing.", 0, eAttributes.DurationOnCompleteAmount, new float[]{1,1.5f,2,2.5f}, new int[]{250,625,1000,5},     new eResources[]{eResources.Gems,eResources.Gems,eResources.Gems,eResources.Plat});
            Data[8].special = "Increases Smithing time gained on Gear Complete";
            Data[8].SetHPPointsWeight(hitPoints : 200f, scorePoints : 20, drawWeight : 5);


        Data[9] = new RelicDef(9,   eRelicSlots.Ceiling, "Shop Banner", "Advertising! What a concept!", 0, eAttributes.GoldOnCompleteChance, new float[]{2,3,4,5},    new int[]{625,1000,5,10},       new eResources[]{eResources.Gems,eResources.Gems,eResources.Plat,eResources.Plat});
            Data[9].special = "Increases chance for Gold on Gear Complete";
            Data[9].SetHPPointsWeight(hitPoints : 200f, scorePoints : 20, drawWeight : 4);


        Data[10] = new RelicDef(10, eRelicSlots.Ceiling, "Skylight", "Let the sun shine in with this great ceiling feature.", 0, eAttributes.StartTemperature, new float[]{5,10,15,20},   new int[]{1000,5,10,15},        new eResources[]{eResources.Gems,eResources.Plat,eResources.Plat,eResources.Plat});
            Data[10].special = "Increases Start Temperature";
            Data[10].SetHPPointsWeight(hitPoints : 200f, scorePoints : 20, drawWeight : 3);


        Data[11] = new RelicDef(11, eRelicSlots.Ceiling, "Chandelier", "Looking for some elegance? Look no further!", 0, eAttributes.LegendaryChestWeight, new float[]{2,3,4,5}, new int[]{5,10,15,20},          new eResources[]{eResources.Plat,eResources.Plat,eResources.Plat,eResources.Plat});
            Data[11].special = "Increases chance for Legendary Chest to appear";
            Data[11].SetHPPointsWeight(hitPoints : 200f, scorePoints : 20, drawWeight : 2);

        #endregion


        #region Wall Relics
        // The Wall group starts one rung higher than Floor and Ceiling, with a single Gold cost.
        // Its last entry, Flux Capacitor, costs 10 to 40 Plat, twice Family Portrait's 5 to 20.
        Data[12] = new RelicDef(12, eRelicSlots.Wall, "Clock", "It's important to know when it's market time.", 0, eAttributes.Duration, new float[]{.5f,1,1.5f,2},     new int[]{750,250,625,1000},    new eResources[]{eResources.Gold,eResources.Gems,eResources.Gems,eResources.Gems});
            Data[12].special = "Increases Smithing time";
            Data[12].SetHPPointsWeight(hitPoints : 200f, scorePoints : 20, drawWeight : 7);


        Data[13] = new RelicDef(13, eRelicSlots.Wall, "Calendar", "Keep track of the days with this handy wall decoration.", 0, eAttributes.TempOnCompleteChance, new float[]{2,3,4,5},    new int[]{250,625,1000,5},      new eResources[]{eResources.Gems,eResources.Gems,eResources.Gems,eResources.Plat});
            Data[13].special = "Increases chance to gain Temperature on Gear Complete";
            Data[13].SetHPPointsWeight(hitPoints : 200f, scorePoints : 20, drawWeight : 6);


        Data[14] = new RelicDef(14, eRelicSlots.Wall, "Antlers", "A simulated trophy for some rustic charm.", 0, eAttributes.PowerVsArmor, new float[]{4,6,8,10},   new int[]{625,1000,5,10},       new eResources[]{eResources.Gems,eResources.Gems,eResources.Plat,eResources.Plat});
            Data[14].special = "Increases Power vs Armor";
            Data[14].SetHPPointsWeight(hitPoints : 200f, scorePoints : 20, drawWeight : 5);


        Data[15] = new RelicDef(15, eRelicSlots.Wall, "Inspirational Poster", "Hang in there! This poster will keep your spirits up.", 0, eAttributes.HitPower, new float[]{4,6,8,10},    new int[]{1000,5,10,15},        new eResources[]{eResources.Gems,eResources.Plat,eResources.Plat,eResources.Plat});
            Data[15].special = "Increases Hit Power";
            Data[15].SetHPPointsWeight(hitPoints : 200f, scorePoints : 20, drawWeight : 4);


        Data[16] = new RelicDef(16, eRelicSlots.Wall, "Family Portrait", "Honor the Smith legacy with this lovely portrait.", 0, eAttributes.SmithSpecialChance, new float[]{2,3,4,5},  new int[]{5,10,15,20},          new eResources[]{eResources.Plat,eResources.Plat,eResources.Plat,eResources.Plat});
            Data[16].special = "Increases Smith Special chance";
            Data[16].SetHPPointsWeight(hitPoints : 200f, scorePoints : 20, drawWeight : 3);


        Data[17] = new RelicDef(17, eRelicSlots.Wall, "Flux Capacitor", "Better keep your forging under 88 miles per hour.", 0, eAttributes.StreakOnCompleteAmount, new float[]{2,3,4,5}, new int[]{10,20,30,40},      new eResources[]{eResources.Plat,eResources.Plat,eResources.Plat,eResources.Plat});
            Data[17].special = "Increases amount of Streak Bonus on Gear Complete";
            Data[17].SetHPPointsWeight(hitPoints : 200f, scorePoints : 20, drawWeight : 2);

        #endregion


        #region Shelf Relics
        Data[18] = new RelicDef(18, eRelicSlots.Shelf, "Rubber Ducky", "A classic toy that will brighten up your smithery.", 0, eAttributes.PowerVsItems,       new float[]{2,4,6,8},   new int[]{750,250,625,1000},    new eResources[]{eResources.Gold,eResources.Gems,eResources.Gems,eResources.Gems});
            Data[18].special = "Increases frequency of Auto Hit";
            Data[18].SetHPPointsWeight(hitPoints : 200f, scorePoints : 20, drawWeight : 7);


        Data[19] = new RelicDef(19, eRelicSlots.Shelf, "Fish Bowl", "Don't overfeed your fish, new pet owner!", 0, eAttributes.StreakOnCompleteChance, new float[]{2,3,4,5},   new int[]{250,625,1000,5},      new eResources[]{eResources.Gems,eResources.Gems,eResources.Gems,eResources.Plat});
            Data[19].special = "Increases chance for Streak Bonus on Gear Complete";
            Data[19].SetHPPointsWeight(hitPoints : 200f, scorePoints : 20, drawWeight : 6);


        Data[20] = new RelicDef(20, eRelicSlots.Shelf, "Trophy", "Remember that really great thing you did that one time?", 0, eAttributes.PowerVsAccessory,          new float[]{4,6,8,10},  new int[]{625,1000,5,10},       new eResources[]{eResources.Gems,eResources.Gems,eResources.Plat,eResources.Plat});
            Data[20].special = "Increases Power vs Accessories";
            Data[20].SetHPPointsWeight(hitPoints : 200f, scorePoints : 20, drawWeight : 5);


        Data[21] = new RelicDef(21, eRelicSlots.Shelf, "Statue", "Have an eye for art? Put this on your shelf!", 0, eAttributes.UpgradeChestChance, new float[]{4,6,8,10},  new int[]{1000,5,10,15},        new eResources[]{eResources.Gems,eResources.Plat,eResources.Plat,eResources.Plat});
            Data[21].special = "Chance to upgrade Chest rarity";
            Data[21].SetHPPointsWeight(hitPoints : 200f, scorePoints : 20, drawWeight : 4);


        Data[22] = new RelicDef(22, eRelicSlots.Shelf, "Air Horn", "It's always important to have a signal device nearby.", 0, eAttributes.DurationOnCompleteChance, new float[]{.5f,1,1.5f,2},       new int[]{5,10,15,20},          new eResources[]{eResources.Plat,eResources.Plat,eResources.Plat,eResources.Plat});
            Data[22].special = "Chance to extend Smithing time on Gear Complete";
            Data[22].SetHPPointsWeight(hitPoints : 200f, scorePoints : 20, drawWeight : 3);


        Data[23] = new RelicDef(23, eRelicSlots.Shelf, "Lava Lamp", "Hypnotic decor for laid-back forges.", 0, eAttributes.EpicChestWeight, new float[]{2,3,4,5}, new int[]{10,20,30,40},      new eResources[]{eResources.Plat,eResources.Plat,eResources.Plat,eResources.Plat});
            Data[23].special = "Increases chance for Epic Chest to appear";
            Data[23].SetHPPointsWeight(hitPoints : 200f, scorePoints : 20, drawWeight : 2);

        #endregion


        #region Assistant Relics
        Data[24] = new RelicDef(24, eRelicSlots.Assistant, "Dog", "Loyal and fuzzy. A smith's best friend.", 0, eAttributes.PowerVsItems, new float[]{4,6,8,10},  new int[]{750,250,625,1000},    new eResources[]{eResources.Gold,eResources.Gems,eResources.Gems,eResources.Gems});
            Data[24].special = "Increases Power vs Items";
            Data[24].SetHPPointsWeight(hitPoints : 200f, scorePoints : 20, drawWeight : 7);


        // This is the only entry whose values are negative, running from -4 to -10; they are
        // stored as given for GnomeSpawnRate.
        Data[25] = new RelicDef(25, eRelicSlots.Assistant, "Cat", "Who doesn't need a shop cat? Get yours here!", 0, eAttributes.GnomeSpawnRate, new float[]{-4,-6,-8,-10},  new int[]{250,625,1000,5},    new eResources[]{eResources.Gems,eResources.Gems,eResources.Gems,eResources.Plat});
            Data[25].special = "Increases chance for Gnome to appear";
            Data[25].SetHPPointsWeight(hitPoints : 200f, scorePoints : 20, drawWeight : 6);


        Data[26] = new RelicDef(26, eRelicSlots.Assistant, "Parrot", "Like talkative pets? This bird is for you.", 0, eAttributes.TempOnCompleteAmount, new float[]{5,10,15,20}, new int[]{625,1000,5,10},    new eResources[]{eResources.Gems,eResources.Gems,eResources.Plat,eResources.Plat});
            Data[26].special = "Increases Temperature gained on Gear Complete";
            // Parrot is the only entry that assigns onEquipSound; every other relic keeps whatever
            // RelicDef holds by default.
            Data[26].onEquipSound = eSFX.AmbientParrot;
            Data[26].SetHPPointsWeight(hitPoints : 200f, scorePoints : 20, drawWeight : 5);


        Data[27] = new RelicDef(27, eRelicSlots.Assistant, "Assistant", "We all need a little help sometimes.", 0, eAttributes.IronAmount, new float[] { 2, 3, 4, 5 }, new int[]{1000,5,10,15},  new eResources[]{eResources.Gems,eResources.Plat,eResources.Plat,eResources.Plat});
            Data[27].special = "Increases Iron produced by Smelter";
            Data[27].SetHPPointsWeight(hitPoints : 200f, scorePoints : 20, drawWeight : 4);


        Data[28] = new RelicDef(28, eRelicSlots.Assistant, "Accountant", "You'll need a hand crunching all those numbers.", 0, eAttributes.DuplicateItemSellRate, new float[] { 7, 8, 9, 10 }, new int[] { 5,10,15,20 },  new eResources[]{eResources.Plat,eResources.Plat,eResources.Plat,eResources.Plat});
            Data[28].special = "Increases number of duplicate items sellable before gold reduction";
            Data[28].SetHPPointsWeight(hitPoints : 200f, scorePoints : 20, drawWeight : 3);


        Data[29] = new RelicDef(29, eRelicSlots.Assistant, "Ninja", "Whatever he does is assuredly silent and deadly.", 0, eAttributes.AutoHitPower, new float[] { 4, 6, 8, 10 }, new int[] { 10,20,30,40 },  new eResources[]{eResources.Plat,eResources.Plat,eResources.Plat,eResources.Plat});
            Data[29].special = "Increases Auto Hit Power";
            Data[29].SetHPPointsWeight(hitPoints : 200f, scorePoints : 20, drawWeight : 2);


        // Entries 30 to 34 sit inside the Assistant region, but each names its own slot: Floor,
        // Ceiling, Wall, Shelf and Assistant in turn. All of them cost 20 to 50 Plat.
        Data[30] = new RelicDef(30, eRelicSlots.Floor, "Anti-Gravity Platform", "It doesn't actually affect gravity, it's just a cool name.", 0, eAttributes.IronRate, new float[] { 1, 2, 3, 5 }, new int[] { 20, 30, 40, 50 },  new eResources[]{eResources.Plat,eResources.Plat,eResources.Plat,eResources.Plat});
            Data[30].special = "Increases Iron procuction rate";
            Data[30].SetHPPointsWeight(hitPoints : 200f, scorePoints : 20, drawWeight : 1);


        Data[31] = new RelicDef(31, eRelicSlots.Ceiling, "Concert Lighting", "Smithing is the new Heavy Metal.", 0, eAttributes.None, new float[] { 4, 6, 8, 10 }, new int[] { 20, 30, 40, 50 },  new eResources[]{eResources.Plat,eResources.Plat,eResources.Plat,eResources.Plat});
            Data[31].special = "Increases Temperature gained on Gear Complete";
            // The disabled flag keeps Concert Lighting out of GetAllRelicIngotPossibilities and
            // out of both totals in GetCounts. GetAllRelicsOfType and the two unseen checks do not
            // test this flag, so they still include it.
            Data[31].disabled = true;
            Data[31].SetHPPointsWeight(hitPoints : 200f, scorePoints : 20, drawWeight : 1);


        Data[32] = new RelicDef(32, eRelicSlots.Wall, "Flatscreen TV", "So big your Grandpa would buy it with his retirement money.", 0, eAttributes.TempOnCompleteChance, new float[] { 4, 6, 8, 10 }, new int[] { 20, 30, 40, 50 },  new eResources[]{eResources.Plat,eResources.Plat,eResources.Plat,eResources.Plat});
            Data[32].special = "Increases Temperature gained on Gear Complete";
            Data[32].SetHPPointsWeight(hitPoints : 200f, scorePoints : 20, drawWeight : 1);


        Data[33] = new RelicDef(33, eRelicSlots.Shelf, "Candy Machine", "It was great until all the gum melted.", 0, eAttributes.GoldOnCompleteChance, new float[] { 1, 2, 3, 5 }, new int[] { 20, 30, 40, 50 },  new eResources[]{eResources.Plat,eResources.Plat,eResources.Plat,eResources.Plat});
            Data[33].special = "Increases gold on complete chance";
            Data[33].SetHPPointsWeight(hitPoints : 200f, scorePoints : 20, drawWeight : 1);


        // Mascot's values are the smallest in the table, .1 to 1, against the whole-number steps
        // most entries use.
        Data[34] = new RelicDef(34, eRelicSlots.Assistant, "Mascot", "You would think that it gets hot in that costume. You'd be right.", 0, eAttributes.CritAutoCompleteChance, new float[] { .1f, .2f, .5f, 1 }, new int[] { 20, 30, 40, 50 },  new eResources[]{eResources.Plat,eResources.Plat,eResources.Plat,eResources.Plat});
            Data[34].special = "Increases chance to auto complete gear on critical hit";
            Data[34].SetHPPointsWeight(hitPoints : 200f, scorePoints : 20, drawWeight : 1);


        #endregion


        #region Background Relics
        // Background entries carry one-element arrays instead of four and never call
        // SetHPPointsWeight. Basic Smithery's arrays hold only default values, while the four
        // later backgrounds store 1 to 4 with a single 650 Gems cost.
        Data[35] = new RelicDef(35, eRelicSlots.Background, "Basic Smithery", "Just think of all the memories you've made in this place.", 0, eAttributes.None, new float[1], new int[1],   new eResources[]{eResources.Gems});
            Data[35].special = string.Empty;

        Data[36] = new RelicDef(36, eRelicSlots.Background, "Beach", "Aruba, Jamaica, ooh I want to take ya.", 25, eAttributes.None, new float[]{ 1 }, new int[]{ 650 },   new eResources[]{eResources.Gems});
            Data[36].special = string.Empty;

        Data[37] = new RelicDef(37, eRelicSlots.Background, "Temple", "Fortune and smithing, kid. Fortune and smithing.", 25, eAttributes.None, new float[]{ 2 }, new int[]{650},  new eResources[]{eResources.Gems});
            Data[37].special = string.Empty;

        Data[38] = new RelicDef(38, eRelicSlots.Background, "Laboratory", "Grandpa always said that smithing was a science.", 25, eAttributes.None, new float[]{ 3 }, new int[]{ 650 },  new eResources[]{eResources.Gems});
            Data[38].special = string.Empty;

        Data[39] = new RelicDef(39, eRelicSlots.Background, "Space Station", "Smithing in Zero-G is way more efficient.", 25, eAttributes.None, new float[]{ 4 }, new int[]{ 650 },  new eResources[]{eResources.Gems});
            Data[39].special = string.Empty;

        #endregion

    }


    /// <summary>
    /// Indexes Data directly, relying on each id matching its position. An id outside 0 to 39
    /// throws IndexOutOfRangeException, and a call before Init returns null.
    /// </summary>
    public static RelicDef GetDefByID(int id){
        return Data[id];
    }


    /// <summary>
    /// Scans every entry, disabled or not, and returns at the first one that is unlocked while its
    /// seen flag is still 0. The flag is read by loop position, so the active player's relicSeen
    /// must have at least Data.Length elements.
    /// </summary>
    public static bool HasUnseenRelics(){
        for (int i = 0; i < Data.Length; i++)
        {
            if(Data[i].IsUnlocked && SaveManager.ActivePlayer.relicSeen[i] == 0){
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Tests only the seen flag, read through def.id, and does not check IsUnlocked; the loop
    /// breaks at the first hit. A slot with no relics gives an empty list, so the result is false.
    /// </summary>
    public static bool HasUnseenRelicOfType(eRelicSlots type)
    {
        bool result = false;
        List<RelicDef> theList = GetAllRelicsOfType(type);
        for (int i = 0; i < theList.Count; i++)
        {
            RelicDef def = theList[i];
            if(SaveManager.ActivePlayer.relicSeen[def.id] == 0)
            {
                result = true;
                break;
            }
        }
        return result;
    }



    // Return a collection of all Relics that could be found as an Ingot
    public static List<RelicDef> GetAllRelicIngotPossibilities()
    {
        List<RelicDef> ingotPossibilities = new List<RelicDef>();

        // This keeps enabled relics at level 0 outside the Background slot. Background entries never
        // call SetHPPointsWeight, and this filter keeps them out of the weighted draw.
        ingotPossibilities = Data.Where(x => x.GetLevel() == 0 && x.slotType != eRelicSlots.Background && !x.disabled).ToList();

        // ToList makes a new list on each call, so callers such as GetRandRelicIngot can shuffle
        // it without reordering Data.
        return ingotPossibilities;
    }

    // Return a collection of all Relics for the given slot
    public static List<RelicDef> GetAllRelicsOfType(eRelicSlots type)
    {
        List<RelicDef> listOfRelics = new List<RelicDef>();
        // Disabled entries are kept here. The result follows Data order, so ids ascend.
        listOfRelics = Data.Where(x => x.slotType == type).ToList();
        return listOfRelics;
    }

    public static bool CanGetRelicIngots()
    {
        bool result;

        List<RelicDef> ingotPossibilities = GetAllRelicIngotPossibilities();
        // Runs the same filter GetRandRelicIngot uses, so a true result means that method will
        // draw from a non-empty pool rather than take its null path, as long as no relic levels
        // change between the two calls.
        result = (ingotPossibilities.Count > 0) ? true : false;

        return result;
    }

    // Return a random Relic Ingot based on chance
    public static RelicDef GetRandRelicIngot()
    {
        // Null is the result when no relic qualifies, so callers must check for it before using
        // the returned definition.
        RelicDef randRelic = null;

        List<RelicDef> ingotPossibilities = GetAllRelicIngotPossibilities();

        // Make sure list isn't empty
        if (ingotPossibilities.Count == 0) return randRelic;

        // Shuffling moves each relic to a new position, so the weights array is built only
        // afterwards, in the same shuffled order. That keeps weights[i] paired with
        // ingotPossibilities[i], and the index WeightChance returns still points at the relic
        // whose weight was chosen.
        TinyUtils.Shuffle(ingotPossibilities);

        int[] weights = new int[ingotPossibilities.Count];
        for (int i = 0; i < ingotPossibilities.Count; i++)
        {
            weights[i] = ingotPossibilities[i].weight;
        }

        // The returned index is used directly on the list, so it has to fall between 0 and Count -
        // 1.
        int randIndex = TinyUtils.WeightChance(weights);

        randRelic = ingotPossibilities[randIndex];

        return randRelic;
    }

    public static float[] GetCounts()
    {
        // Index 0 collects the sum of current levels and index 1 the sum of maximum levels, as
        // floats, over every entry that is not disabled; background relics are included. For
        // example, two enabled relics at levels 2 and 0, each with MaxLevel 4, give {2, 8}.
        float[] result = new float[2];

        for (int i = 0; i < Data.Length; i++)
        {
            RelicDef def = Data[i];
            if (!def.disabled)
            {
                result[0] += def.GetLevel();
                result[1] += def.MaxLevel;
            }
        }

        return result;
    }
}
