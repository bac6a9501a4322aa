/*
 * Builds a static catalogue of 172 BuildPatternDef records and answers queries over it. Init fills
 * a table of 36 Left/Right input sequences and puts a def in every Data slot, each with a name,
 * rarity, subtype, temperature pair, one of those sequences, a cost ladder and a repeat count. A
 * closing pass then overwrites each def's temperature pair and repeat count from its rarity and
 * builds SortedList ordered by rarity and subtype. The query methods scan Data directly: one looks
 * up by index, one totals blueprints that can be forged now, two pick a random slot within given
 * rarities, and one sums levels. Init must complete before any query, because every query reads
 * Data[i] for each slot without a null check.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// All members are static and shared by every caller. Nothing is usable until Init has run, and a
/// later Init replaces the contents rather than editing them.
/// </summary>
public static class BuildPatterns
{
	/// <summary>
	/// Each slot holds the def whose first constructor argument equals the slot index, so slot n
	/// carries ID n for n from 0 to 171. The array length must be the highest ID plus one. Every
	/// slot must be filled, because the final loop in Init and every query method dereference
	/// Data[i] for all indices.
	/// </summary>
	public static BuildPatternDef[] Data = new BuildPatternDef[172];
	/// <summary>
	/// This is rebuilt inside Init from Data in slot order; Init clears it first, so a second call
	/// (the scene reloads after the save is erased) keeps one entry per slot.
	/// </summary>
	public static List<BuildPatternDef> SortedList = new List<BuildPatternDef>();
	/// <summary>
	/// The defs hold a reference to one of these arrays, not a copy. For example, index 0 is shared
	/// by Short Sword, Copper Mail, Pipe Wrench, Arm Cannon and others, so changing an element in
	/// place would change the sequence of every def pointing at it. Init allocates a new table on
	/// each call.
	/// </summary>
	public static InputType[][] ForgePatterns;

	/// <summary>
	/// Rebuilds everything from scratch in four steps: a fresh ForgePatterns table, a new
	/// BuildPatternDef in each Data slot, a pass that rewrites temperature bounds and repeat counts
	/// by rarity, and the sorted list. Previous def objects are replaced, not updated, so a
	/// BuildPatternDef reference taken before a second call points at an object that is no longer
	/// in Data.
	/// </summary>
	public static void Init()
	{
		// The 36 sequences come in three length bands: indices 0 to 11 have four inputs, 12 to 23
		// have five, and 24 to 35 have six. Some indices hold equal sequences in separate arrays:
		// 2 and 10, 3 and 11, 4 and 9, 5 and 8, 12/17/22, 24 and 26, 25 and 33, and 29 and 32.
		// Editing one of these leaves its twin unchanged.
		ForgePatterns =  new InputType[36][];
		// Many neighbouring pairs are left/right mirrors of each other, made by swapping every
		// Left for Right: 0 and 1, 2 and 3, 4 and 5, 6 and 7, 13 and 14, 15 and 16, 19 and 20, and
		// 33 and 34.
		ForgePatterns[0] = new InputType[] {InputType.Right, InputType.Left, InputType.Left, InputType.Right};
		ForgePatterns[1] = new InputType[] {InputType.Left, InputType.Right, InputType.Right, InputType.Left};
		ForgePatterns[2] = new InputType[] {InputType.Right, InputType.Right, InputType.Right, InputType.Left};
		ForgePatterns[3] = new InputType[] {InputType.Left, InputType.Left, InputType.Left, InputType.Right};
		ForgePatterns[4] = new InputType[] {InputType.Right, InputType.Left, InputType.Right, InputType.Left};
		ForgePatterns[5] = new InputType[] {InputType.Left, InputType.Right, InputType.Left, InputType.Right};
		ForgePatterns[6] = new InputType[] {InputType.Left, InputType.Left, InputType.Right, InputType.Left};
		ForgePatterns[7] = new InputType[] {InputType.Right, InputType.Right, InputType.Left, InputType.Right};
		ForgePatterns[8] = new InputType[] {InputType.Left, InputType.Right, InputType.Left, InputType.Right};
		ForgePatterns[9] = new InputType[] {InputType.Right, InputType.Left, InputType.Right, InputType.Left};
		ForgePatterns[10] = new InputType[] {InputType.Right, InputType.Right, InputType.Right, InputType.Left};
		ForgePatterns[11] = new InputType[] {InputType.Left, InputType.Left, InputType.Left, InputType.Right};
		// This is the start of the five-input band. In most entries below, the chosen index falls
		// in a band of six that tracks rarity: Common 0–5, Uncommon 6–11, Rare 12–17, Epic 18–23,
		// Mythic 24–29, Legendary 30–35. So Common and Uncommon items mostly get four inputs and
		// Mythic and Legendary items six.
		ForgePatterns[12] = new InputType[] {InputType.Right, InputType.Right, InputType.Left, InputType.Right, InputType.Right};
		ForgePatterns[13] = new InputType[] {InputType.Right, InputType.Left, InputType.Right, InputType.Right, InputType.Left};
		ForgePatterns[14] = new InputType[] {InputType.Left, InputType.Right, InputType.Left, InputType.Left, InputType.Right};
		ForgePatterns[15] = new InputType[] {InputType.Right, InputType.Right, InputType.Right, InputType.Left, InputType.Left};
		ForgePatterns[16] = new InputType[] {InputType.Left, InputType.Left, InputType.Left, InputType.Right, InputType.Right};
		ForgePatterns[17] = new InputType[] {InputType.Right, InputType.Right, InputType.Left, InputType.Right, InputType.Right};
		ForgePatterns[18] = new InputType[] {InputType.Left, InputType.Left, InputType.Right, InputType.Left, InputType.Left};
		ForgePatterns[19] = new InputType[] {InputType.Left, InputType.Right, InputType.Left, InputType.Right, InputType.Left};
		ForgePatterns[20] = new InputType[] {InputType.Right, InputType.Left, InputType.Right, InputType.Left, InputType.Right};
		ForgePatterns[21] = new InputType[] {InputType.Right, InputType.Left, InputType.Left, InputType.Right, InputType.Left};
		ForgePatterns[22] = new InputType[] {InputType.Right, InputType.Right, InputType.Left, InputType.Right, InputType.Right};
		ForgePatterns[23] = new InputType[] {InputType.Left, InputType.Left, InputType.Right, InputType.Left, InputType.Right};
		// This is the start of the six-input band, used by most Mythic and Legendary entries.
		// Index 24 repeats L,R three times, and index 26 holds that same sequence in a separate
		// array.
		ForgePatterns[24] = new InputType[] {InputType.Left, InputType.Right, InputType.Left, InputType.Right, InputType.Left, InputType.Right};
		ForgePatterns[25] = new InputType[] {InputType.Left, InputType.Left, InputType.Left, InputType.Right, InputType.Right, InputType.Right};
		ForgePatterns[26] = new InputType[] {InputType.Left, InputType.Right, InputType.Left, InputType.Right, InputType.Left, InputType.Right};
		ForgePatterns[27] = new InputType[] {InputType.Right, InputType.Left, InputType.Right, InputType.Right, InputType.Right, InputType.Left};
		ForgePatterns[28] = new InputType[] {InputType.Left, InputType.Right, InputType.Right, InputType.Left, InputType.Left, InputType.Right};
		ForgePatterns[29] = new InputType[] {InputType.Right, InputType.Left, InputType.Right, InputType.Right, InputType.Left, InputType.Right};
		ForgePatterns[30] = new InputType[] {InputType.Left, InputType.Right, InputType.Right, InputType.Left, InputType.Right, InputType.Right};
		ForgePatterns[31] = new InputType[] {InputType.Right, InputType.Left, InputType.Left, InputType.Right, InputType.Left, InputType.Right};
		ForgePatterns[32] = new InputType[] {InputType.Right, InputType.Left, InputType.Right, InputType.Right, InputType.Left, InputType.Right};
		ForgePatterns[33] = new InputType[] {InputType.Left, InputType.Left, InputType.Left, InputType.Right, InputType.Right, InputType.Right};
		ForgePatterns[34] = new InputType[] {InputType.Right, InputType.Right, InputType.Right, InputType.Left, InputType.Left, InputType.Left};
		ForgePatterns[35] = new InputType[] {InputType.Left, InputType.Right, InputType.Left, InputType.Left, InputType.Right, InputType.Right};

		// Slot 0 is also the value GetRandomInRarity returns when nothing matches. Because
		// hasBlueprint is set false below, neither random picker can choose this slot for real. So
		// a 0 from them signals the fallback, as long as this flag stays false.
		Data[0] = new BuildPatternDef(0, "Short Sword", eRarity.Common, eSubTypes.Weapon);
		// Each entry writes its own two-element array, but the final loop of Init overwrites both
		// elements. Here {105, 255} becomes {C.Settings.RarityTempThresholds[(int)eRarity.Common],
		// 1000}. Only the thresholds table and the constant 1000 decide the bounds that reach the
		// rest of the program.
		Data[0].tempRange = new float[]{105, 255};
		Data[0].forgePattern = ForgePatterns[0];
		// Every entry gets its own five-element cost array, rising in equal steps. Slots 0 and 124
		// to 131 use this 0-to-20 ladder. Slots 1 to 9 use ladders that start at 0, 10, 20 or 30,
		// and from slot 10 on the rest use 30 to 70.
		Data[0].resourceCost = new int[]{0,5,10,15,20};
		// The final loop replaces this with a value from the rarity table {2, 3, 3, 4, 4, 5}. So
		// the 2 written here, and on every entry below, survives only when the rarity's integer
		// value is 0.
		Data[0].repeatCount = 2;
		// The only readers of this flag in this class are the two random pickers, which skip the
		// slot. ReadyToForge, GetCounts and SortedList still include it.
		Data[0].hasBlueprint = false;

		// The sequence at index 6 is also given to Bronze Ring (slot 8), Bronze Circlet (slot 43)
		// and Shiny Rapier (slot 166), so all four share one array object.
		Data[1] = new BuildPatternDef(1, "Broad Sword", eRarity.Uncommon, eSubTypes.Weapon);
		Data[1].tempRange = new float[]{125,300};
		Data[1].forgePattern = ForgePatterns[6];
		Data[1].resourceCost = new int[]{10,20,30,40,50};
		Data[1].repeatCount = 2;

		// Index 12 has the same content as 17 and 22 but is a separate array. Iron Gauntlets (slot
		// 68) shares this exact object. Legionnaire's Ring, Iron Stiletto and Mighty Golden
		// Gauntlets share index 17's object, and Gold Mage's Sigil uses index 22.
		Data[2] = new BuildPatternDef(2, "Buster Sword", eRarity.Rare, eSubTypes.Weapon);
		Data[2].tempRange = new float[]{175,350};
		Data[2].forgePattern = ForgePatterns[12];
		Data[2].resourceCost = new int[]{20,30,40,50,60};
		Data[2].repeatCount = 2;


		Data[3] = new BuildPatternDef(3, "Gold Sword", eRarity.Epic, eSubTypes.Weapon);
		Data[3].tempRange = new float[]{225,475};
		Data[3].forgePattern = ForgePatterns[18];
		Data[3].resourceCost = new int[]{30,40,50,60,70};
		Data[3].repeatCount = 2;


		// requiresSmith is assigned on only some entries; the others keep whatever the constructor
		// leaves. The value 3 appears here and again on Replica ED-208 (slot 107), and 29 appears
		// on both slot 76 and slot 122, so the values are not unique per def.
		Data[4] = new BuildPatternDef(4, "Copper Buckler", eRarity.Common, eSubTypes.Armor);
		Data[4].tempRange = new float[]{110,255};
		Data[4].forgePattern = ForgePatterns[4];
		Data[4].resourceCost = new int[]{0,10,20,30,40};
		Data[4].repeatCount = 2;
		Data[4].requiresSmith = 3;

		Data[5] = new BuildPatternDef(5, "Bronze Hauberk", eRarity.Common, eSubTypes.Armor);
		Data[5].tempRange = new float[]{130,300};
		Data[5].forgePattern = ForgePatterns[3];
		Data[5].resourceCost = new int[]{10,20,30,40,50};
		Data[5].repeatCount = 2;

		Data[6] = new BuildPatternDef(6, "Iron Mail", eRarity.Uncommon, eSubTypes.Armor);
		Data[6].tempRange = new float[]{185,325};
		Data[6].forgePattern = ForgePatterns[8];
		Data[6].resourceCost = new int[]{20,30,40,50,60};
		Data[6].repeatCount = 2;

		// This Rare entry takes index 7, a four-input sequence from the Uncommon band. Most other
		// Rare entries use indices 12 to 17. Honey Pot (slot 138), a Rare using index 21, is the
		// other exception.
		Data[7] = new BuildPatternDef(7, "Golden Helmet", eRarity.Rare, eSubTypes.Armor);
		Data[7].tempRange = new float[]{235,475};
		Data[7].forgePattern = ForgePatterns[7];
		Data[7].resourceCost = new int[]{30,40,50,60,70};
		Data[7].repeatCount = 2;

		// This ring is typed Accessory, while Copper Ring (slot 33) and the rings and necklaces
		// from 33 to 45 use Item. In this class the subtype affects only the ThenBy ordering of
		// SortedList and the Chest test in the random pickers.
		Data[8] = new BuildPatternDef(8, "Bronze Ring", eRarity.Uncommon, eSubTypes.Accessory);
		Data[8].tempRange = new float[]{150,300};
		Data[8].forgePattern = ForgePatterns[6];
		Data[8].resourceCost = new int[]{10,20,30,40,50};
		Data[8].repeatCount = 2;

		Data[9] = new BuildPatternDef(9, "Legionnaire's Ring", eRarity.Rare, eSubTypes.Accessory);
		Data[9].tempRange = new float[]{200,325};
		Data[9].forgePattern = ForgePatterns[17];
		Data[9].resourceCost = new int[]{30,40,50,60,70};
		Data[9].repeatCount = 2;

		// From this entry on, most defs also assign rarity after the constructor, always to the
		// same value passed to the constructor. This field is what the final loop and the sort
		// read, so if the two ever disagree, the later assignment wins.
		Data[10] = new BuildPatternDef(10, "Mythril Amulet of Light", eRarity.Mythic, eSubTypes.Accessory);
		Data[10].tempRange = new float[]{275,500};
		Data[10].forgePattern = ForgePatterns[26];
		Data[10].resourceCost = new int[]{30,40,50,60,70};
		Data[10].repeatCount = 2;
		Data[10].rarity = eRarity.Mythic;

		// IDs jump from 10 to 17 because slots 11 to 16 hold the chests, which are assigned near
		// the end of Init. The order of assignment does not matter, as long as every slot is
		// filled before the final loop runs.
		Data[17] = new BuildPatternDef(17, "Rending Shadow Sabre", eRarity.Mythic, eSubTypes.Weapon);
		Data[17].tempRange = new float[]{285,500};
		Data[17].forgePattern = ForgePatterns[29];
		Data[17].resourceCost = new int[]{30,40,50,60,70};
		Data[17].repeatCount = 2;
		Data[17].rarity = eRarity.Mythic;

		Data[18] = new BuildPatternDef(18, "Titan's Mighty Claymore", eRarity.Legendary, eSubTypes.Weapon);
		Data[18].tempRange = new float[]{325, 500};
		Data[18].forgePattern = ForgePatterns[30];
		Data[18].resourceCost = new int[]{30,40,50,60,70};
		Data[18].repeatCount = 2;
		Data[18].rarity = eRarity.Legendary;



		// This Uncommon shield shares index 7's array with Golden Helmet (slot 7), Brass Dirk
		// (slot 49) and Bronze Pauldorons (slot 132), even though their rarities differ.
		Data[19] = new BuildPatternDef(19, "Bronze Shield", eRarity.Uncommon, eSubTypes.Armor);
		Data[19].tempRange = new float[]{140,300};
		Data[19].forgePattern = ForgePatterns[7];
		Data[19].resourceCost = new int[]{30,40,50,60,70};
		Data[19].repeatCount = 2;
		Data[19].rarity = eRarity.Uncommon;


		Data[20] = new BuildPatternDef(20, "Iron Blocker", eRarity.Rare, eSubTypes.Armor);
		Data[20].tempRange = new float[]{210,325};
		Data[20].forgePattern = ForgePatterns[15];
		Data[20].resourceCost = new int[]{30,40,50,60,70};
		Data[20].repeatCount = 2;
		Data[20].rarity = eRarity.Rare;

		Data[21] = new BuildPatternDef(21, "Gold-Plated Buckler", eRarity.Epic, eSubTypes.Armor);
		Data[21].tempRange = new float[]{245,475};
		Data[21].forgePattern = ForgePatterns[20];
		Data[21].resourceCost = new int[]{30,40,50,60,70};
		Data[21].repeatCount = 2;
		Data[21].rarity = eRarity.Epic;

		Data[22] = new BuildPatternDef(22, "Dark Iron Guard", eRarity.Mythic, eSubTypes.Armor);
		Data[22].tempRange = new float[]{300,500};
		Data[22].forgePattern = ForgePatterns[26];
		Data[22].resourceCost = new int[]{30,40,50,60,70};
		Data[22].repeatCount = 2;
		Data[22].rarity = eRarity.Mythic;

		Data[23] = new BuildPatternDef(23, "Shield of Eternal Light", eRarity.Legendary, eSubTypes.Armor);
		Data[23].tempRange = new float[]{330,500};
		Data[23].forgePattern = ForgePatterns[32];
		Data[23].resourceCost = new int[]{30,40,50,60,70};
		Data[23].repeatCount = 2;
		Data[23].rarity = eRarity.Legendary;


		// Copper Mail reuses index 0, the same array object held by Short Sword. From about here
		// on, nearly every entry uses the 30-to-70 cost ladder whatever its rarity.
		Data[24] = new BuildPatternDef(24, "Copper Mail", eRarity.Common, eSubTypes.Armor);
		Data[24].tempRange = new float[]{115,255};
		Data[24].forgePattern = ForgePatterns[0];
		Data[24].resourceCost = new int[]{30,40,50,60,70};
		Data[24].repeatCount = 2;
		Data[24].rarity = eRarity.Common;


		Data[25] = new BuildPatternDef(25, "Golden Mail", eRarity.Epic, eSubTypes.Armor);
		Data[25].tempRange = new float[]{250,475};
		Data[25].forgePattern = ForgePatterns[21];
		Data[25].resourceCost = new int[]{30,40,50,60,70};
		Data[25].repeatCount = 2;
		Data[25].rarity = eRarity.Epic;

		Data[26] = new BuildPatternDef(26, "Obsidian Knight's Mail", eRarity.Mythic, eSubTypes.Armor);
		Data[26].tempRange = new float[]{310,500};
		Data[26].forgePattern = ForgePatterns[24];
		Data[26].resourceCost = new int[]{30,40,50,60,70};
		Data[26].repeatCount = 2;
		Data[26].rarity = eRarity.Mythic;

		Data[27] = new BuildPatternDef(27, "Noble Mail of Virtue", eRarity.Legendary, eSubTypes.Armor);
		Data[27].tempRange = new float[]{340,500};
		Data[27].forgePattern = ForgePatterns[34];
		Data[27].resourceCost = new int[]{30,40,50,60,70};
		Data[27].repeatCount = 2;
		Data[27].rarity = eRarity.Legendary;

		Data[28] = new BuildPatternDef(28, "Copper Coif", eRarity.Common, eSubTypes.Armor);
		Data[28].tempRange = new float[]{120,255};
		Data[28].forgePattern = ForgePatterns[5];
		Data[28].resourceCost = new int[]{30,40,50,60,70};
		Data[28].repeatCount = 2;
		Data[28].rarity = eRarity.Common;

		Data[29] = new BuildPatternDef(29, "Bronze Cap", eRarity.Uncommon, eSubTypes.Armor);
		Data[29].tempRange = new float[]{150,300};
		Data[29].forgePattern = ForgePatterns[10];
		Data[29].resourceCost = new int[]{30,40,50,60,70};
		Data[29].repeatCount = 2;
		Data[29].rarity = eRarity.Uncommon;

		Data[30] = new BuildPatternDef(30, "Iron Armet", eRarity.Rare, eSubTypes.Armor);
		Data[30].tempRange = new float[]{220,325};
		Data[30].forgePattern = ForgePatterns[16];
		Data[30].resourceCost = new int[]{30,40,50,60,70};
		Data[30].repeatCount = 2;
		Data[30].rarity = eRarity.Rare;

		Data[31] = new BuildPatternDef(31, "Demon Knight's Sallet", eRarity.Mythic, eSubTypes.Armor);
		Data[31].tempRange = new float[]{325,500};
		Data[31].forgePattern = ForgePatterns[29];
		Data[31].resourceCost = new int[]{30,40,50,60,70};
		Data[31].repeatCount = 2;
		Data[31].rarity = eRarity.Mythic;

		Data[32] = new BuildPatternDef(32, "Heaven's Great Helm", eRarity.Legendary, eSubTypes.Armor);
		Data[32].tempRange = new float[]{360,500};
		Data[32].forgePattern = ForgePatterns[35];
		Data[32].resourceCost = new int[]{30,40,50,60,70};
		Data[32].repeatCount = 2;
		Data[32].rarity = eRarity.Legendary;

		// This ring is typed Item, while Bronze Ring (slot 8) and the rings from slot 126 on are
		// Accessory. It therefore sorts in a different subtype group within the Common block of
		// SortedList.
		Data[33] = new BuildPatternDef(33, "Copper Ring", eRarity.Common, eSubTypes.Item);
		Data[33].tempRange = new float[]{125,255};
		Data[33].forgePattern = ForgePatterns[4];
		Data[33].resourceCost = new int[]{30,40,50,60,70};
		Data[33].repeatCount = 2;
		Data[33].rarity = eRarity.Common;

		Data[34] = new BuildPatternDef(34, "Dark Iron Necklace", eRarity.Rare, eSubTypes.Item);
		Data[34].tempRange = new float[]{280,325};
		Data[34].forgePattern = ForgePatterns[14];
		Data[34].resourceCost = new int[]{30,40,50,60,70};
		Data[34].repeatCount = 2;
		Data[34].rarity = eRarity.Rare;

		Data[35] = new BuildPatternDef(35, "Enchanted Steel Ring", eRarity.Epic, eSubTypes.Item);
		Data[35].tempRange = new float[]{260,475};
		Data[35].forgePattern = ForgePatterns[20];
		Data[35].resourceCost = new int[]{30,40,50,60,70};
		Data[35].repeatCount = 2;
		Data[35].rarity = eRarity.Epic;

		Data[36] = new BuildPatternDef(36, "Blessed Silver Ring", eRarity.Mythic, eSubTypes.Item);
		Data[36].tempRange = new float[]{340,500};
		Data[36].forgePattern = ForgePatterns[26];
		Data[36].resourceCost = new int[]{30,40,50,60,70};
		Data[36].repeatCount = 2;
		Data[36].rarity = eRarity.Mythic;

		Data[37] = new BuildPatternDef(37, "Spectral Band of Power", eRarity.Legendary, eSubTypes.Item);
		Data[37].tempRange = new float[]{380,500};
		Data[37].forgePattern = ForgePatterns[33];
		Data[37].resourceCost = new int[]{30,40,50,60,70};
		Data[37].repeatCount = 2;
		Data[37].rarity = eRarity.Legendary;

		Data[38] = new BuildPatternDef(38, "Copper Pendant", eRarity.Common, eSubTypes.Item);
		Data[38].tempRange = new float[]{130,255};
		Data[38].forgePattern = ForgePatterns[2];
		Data[38].resourceCost = new int[]{30,40,50,60,70};
		Data[38].repeatCount = 2;
		Data[38].rarity = eRarity.Common;

		Data[39] = new BuildPatternDef(39, "Bronze Necklace", eRarity.Uncommon, eSubTypes.Item);
		Data[39].tempRange = new float[]{160,300};
		Data[39].forgePattern = ForgePatterns[11];
		Data[39].resourceCost = new int[]{30,40,50,60,70};
		Data[39].repeatCount = 2;
		Data[39].rarity = eRarity.Uncommon;

		Data[40] = new BuildPatternDef(40, "Gold Mage's Sigil", eRarity.Epic, eSubTypes.Item);
		Data[40].tempRange = new float[]{270,475};
		Data[40].forgePattern = ForgePatterns[22];
		Data[40].resourceCost = new int[]{30,40,50,60,70};
		Data[40].repeatCount = 2;
		Data[40].rarity = eRarity.Epic;

		Data[41] = new BuildPatternDef(41, "Dragonheart Amulet", eRarity.Legendary, eSubTypes.Item);
		Data[41].tempRange = new float[]{390,500};
		Data[41].forgePattern = ForgePatterns[31];
		Data[41].resourceCost = new int[]{30,40,50,60,70};
		Data[41].repeatCount = 2;
		Data[41].rarity = eRarity.Legendary;

		Data[42] = new BuildPatternDef(42, "Copper Band", eRarity.Common, eSubTypes.Item);
		Data[42].tempRange = new float[]{135,255};
		Data[42].forgePattern = ForgePatterns[2];
		Data[42].resourceCost = new int[]{30,40,50,60,70};
		Data[42].repeatCount = 2;
		Data[42].rarity = eRarity.Common;

		Data[43] = new BuildPatternDef(43, "Bronze Circlet", eRarity.Uncommon, eSubTypes.Item);
		Data[43].tempRange = new float[]{200,300};
		Data[43].forgePattern = ForgePatterns[6];
		Data[43].resourceCost = new int[]{30,40,50,60,70};
		Data[43].repeatCount = 2;
		Data[43].rarity = eRarity.Uncommon;

		// Iron Bracer is typed Armor, between Item entries on either side. Nearby bracers and
		// armbands switch subtypes, e.g. Golden Armband (slot 45) is Item, which again only
		// changes where each lands in SortedList.
		Data[44] = new BuildPatternDef(44, "Iron Bracer", eRarity.Rare, eSubTypes.Armor);
		Data[44].tempRange = new float[]{290,325};
		Data[44].forgePattern = ForgePatterns[13];
		Data[44].resourceCost = new int[]{30,40,50,60,70};
		Data[44].repeatCount = 2;
		Data[44].rarity = eRarity.Rare;

		Data[45] = new BuildPatternDef(45, "Golden Armband", eRarity.Epic, eSubTypes.Item);
		Data[45].tempRange = new float[]{280,475};
		Data[45].forgePattern = ForgePatterns[21];
		Data[45].resourceCost = new int[]{30,40,50,60,70};
		Data[45].repeatCount = 2;
		Data[45].rarity = eRarity.Epic;

		Data[46] = new BuildPatternDef(46, "Meteor Silver Bracer", eRarity.Mythic, eSubTypes.Armor);
		Data[46].tempRange = new float[]{350,500};
		Data[46].forgePattern = ForgePatterns[24];
		Data[46].resourceCost = new int[]{30,40,50,60,70};
		Data[46].repeatCount = 2;
		Data[46].rarity = eRarity.Mythic;

		Data[47] = new BuildPatternDef(47, "Enchanted Elven Bracer", eRarity.Legendary, eSubTypes.Armor);
		Data[47].tempRange = new float[]{410,500};
		Data[47].forgePattern = ForgePatterns[30];
		Data[47].resourceCost = new int[]{30,40,50,60,70};
		Data[47].repeatCount = 2;
		Data[47].rarity = eRarity.Legendary;

		Data[48] = new BuildPatternDef(48, "Copper Shiv", eRarity.Common, eSubTypes.Weapon);
		Data[48].tempRange = new float[]{140,255};
		Data[48].forgePattern = ForgePatterns[5];
		Data[48].resourceCost = new int[]{30,40,50,60,70};
		Data[48].repeatCount = 2;
		Data[48].rarity = eRarity.Common;

		Data[49] = new BuildPatternDef(49, "Brass Dirk", eRarity.Uncommon, eSubTypes.Weapon);
		Data[49].tempRange = new float[]{240,300};
		Data[49].forgePattern = ForgePatterns[7];
		Data[49].resourceCost = new int[]{30,40,50,60,70};
		Data[49].repeatCount = 2;
		Data[49].rarity = eRarity.Uncommon;

		Data[50] = new BuildPatternDef(50, "Iron Stiletto", eRarity.Rare, eSubTypes.Weapon);
		Data[50].tempRange = new float[]{240,325};
		Data[50].forgePattern = ForgePatterns[17];
		Data[50].resourceCost = new int[]{30,40,50,60,70};
		Data[50].repeatCount = 2;
		Data[50].rarity = eRarity.Rare;

		Data[51] = new BuildPatternDef(51, "Tempered Gold Knife", eRarity.Epic, eSubTypes.Weapon);
		Data[51].tempRange = new float[]{290,475};
		Data[51].forgePattern = ForgePatterns[19];
		Data[51].resourceCost = new int[]{30,40,50,60,70};
		Data[51].repeatCount = 2;
		Data[51].rarity = eRarity.Epic;

		Data[52] = new BuildPatternDef(52, "Griffin Tooth Dagger", eRarity.Mythic, eSubTypes.Weapon);
		Data[52].tempRange = new float[]{360,500};
		Data[52].forgePattern = ForgePatterns[28];
		Data[52].resourceCost = new int[]{30,40,50,60,70};
		Data[52].repeatCount = 2;
		Data[52].rarity = eRarity.Mythic;

		Data[53] = new BuildPatternDef(53, "Mythril Wyvern Fang", eRarity.Legendary, eSubTypes.Weapon);
		Data[53].tempRange = new float[]{425,500};
		Data[53].forgePattern = ForgePatterns[34];
		Data[53].resourceCost = new int[]{30,40,50,60,70};
		Data[53].repeatCount = 2;
		Data[53].rarity = eRarity.Legendary;

		Data[54] = new BuildPatternDef(54, "Blunt Axe", eRarity.Common, eSubTypes.Weapon);
		Data[54].tempRange = new float[]{145,255};
		Data[54].forgePattern = ForgePatterns[4];
		Data[54].resourceCost = new int[]{30,40,50,60,70};
		Data[54].repeatCount = 2;
		Data[54].rarity = eRarity.Common;

		Data[55] = new BuildPatternDef(55, "Great Axe", eRarity.Uncommon, eSubTypes.Weapon);
		Data[55].tempRange = new float[]{250,300};
		Data[55].forgePattern = ForgePatterns[8];
		Data[55].resourceCost = new int[]{30,40,50,60,70};
		Data[55].repeatCount = 2;
		Data[55].rarity = eRarity.Uncommon;

		Data[56] = new BuildPatternDef(56, "Executioner's Axe", eRarity.Rare, eSubTypes.Weapon);
		Data[56].tempRange = new float[]{260,325};
		Data[56].forgePattern = ForgePatterns[13];
		Data[56].resourceCost = new int[]{30,40,50,60,70};
		Data[56].repeatCount = 2;
		Data[56].rarity = eRarity.Rare;

		Data[57] = new BuildPatternDef(57, "Weathered Battle Axe", eRarity.Epic, eSubTypes.Weapon);
		Data[57].tempRange = new float[]{300,475};
		Data[57].forgePattern = ForgePatterns[20];
		Data[57].resourceCost = new int[]{30,40,50,60,70};
		Data[57].repeatCount = 2;
		Data[57].rarity = eRarity.Epic;

		Data[58] = new BuildPatternDef(58, "Colossal War Axe", eRarity.Mythic, eSubTypes.Weapon);
		Data[58].tempRange = new float[]{375,500};
		Data[58].forgePattern = ForgePatterns[24];
		Data[58].resourceCost = new int[]{30,40,50,60,70};
		Data[58].repeatCount = 2;
		Data[58].rarity = eRarity.Mythic;

		Data[59] = new BuildPatternDef(59, "Brutal Axe of Cleaving", eRarity.Legendary, eSubTypes.Weapon);
		Data[59].tempRange = new float[]{475,500};
		Data[59].forgePattern = ForgePatterns[34];
		Data[59].resourceCost = new int[]{30,40,50,60,70};
		Data[59].repeatCount = 2;
		Data[59].rarity = eRarity.Legendary;

		Data[60] = new BuildPatternDef(60, "Copper Cuirass", eRarity.Common, eSubTypes.Armor);
		Data[60].tempRange = new float[]{150,255};
		Data[60].forgePattern = ForgePatterns[3];
		Data[60].resourceCost = new int[]{30,40,50,60,70};
		Data[60].repeatCount = 2;
		Data[60].rarity = eRarity.Common;


		Data[61] = new BuildPatternDef(61, "Bronze Cuirass", eRarity.Uncommon, eSubTypes.Armor);
		Data[61].tempRange = new float[]{260,300};
		Data[61].forgePattern = ForgePatterns[10];
		Data[61].resourceCost = new int[]{30,40,50,60,70};
		Data[61].repeatCount = 2;
		Data[61].rarity = eRarity.Uncommon;

		Data[62] = new BuildPatternDef(62, "Iron Cuirass", eRarity.Rare, eSubTypes.Armor);
		Data[62].tempRange = new float[]{250,325};
		Data[62].forgePattern = ForgePatterns[15];
		Data[62].resourceCost = new int[]{30,40,50,60,70};
		Data[62].repeatCount = 2;
		Data[62].rarity = eRarity.Rare;

		Data[63] = new BuildPatternDef(63, "Gold-Plated Cuirass", eRarity.Epic, eSubTypes.Armor);
		Data[63].tempRange = new float[]{310,475};
		Data[63].forgePattern = ForgePatterns[23];
		Data[63].resourceCost = new int[]{30,40,50,60,70};
		Data[63].repeatCount = 2;
		Data[63].rarity = eRarity.Epic;

		Data[64] = new BuildPatternDef(64, "Obsidian Gladiator Cuirass", eRarity.Mythic, eSubTypes.Armor);
		Data[64].tempRange = new float[]{385,500};
		Data[64].forgePattern = ForgePatterns[29];
		Data[64].resourceCost = new int[]{30,40,50,60,70};
		Data[64].repeatCount = 2;
		Data[64].rarity = eRarity.Mythic;

		Data[65] = new BuildPatternDef(65, "Odin's Storm Cuirass", eRarity.Legendary, eSubTypes.Armor);
		Data[65].tempRange = new float[]{485,500};
		Data[65].forgePattern = ForgePatterns[32];
		Data[65].resourceCost = new int[]{30,40,50,60,70};
		Data[65].repeatCount = 2;
		Data[65].rarity = eRarity.Legendary;

		Data[66] = new BuildPatternDef(66, "Tarnished Copper Gauntlets", eRarity.Common, eSubTypes.Armor);
		Data[66].tempRange = new float[]{155,255};
		Data[66].forgePattern = ForgePatterns[1];
		Data[66].resourceCost = new int[]{30,40,50,60,70};
		Data[66].repeatCount = 2;
		Data[66].rarity = eRarity.Common;

		Data[67] = new BuildPatternDef(67, "Bronze Gauntlets", eRarity.Uncommon, eSubTypes.Armor);
		Data[67].tempRange = new float[]{260,300};
		Data[67].forgePattern = ForgePatterns[11];
		Data[67].resourceCost = new int[]{30,40,50,60,70};
		Data[67].repeatCount = 2;
		Data[67].rarity = eRarity.Uncommon;

		Data[68] = new BuildPatternDef(68, "Iron Gauntlets", eRarity.Rare, eSubTypes.Armor);
		Data[68].tempRange = new float[]{270,325};
		Data[68].forgePattern = ForgePatterns[12];
		Data[68].resourceCost = new int[]{30,40,50,60,70};
		Data[68].repeatCount = 2;
		Data[68].rarity = eRarity.Rare;

		Data[69] = new BuildPatternDef(69, "Mighty Golden Gauntlets", eRarity.Epic, eSubTypes.Armor);
		Data[69].tempRange = new float[]{320,475};
		Data[69].forgePattern = ForgePatterns[17];
		Data[69].resourceCost = new int[]{30,40,50,60,70};
		Data[69].repeatCount = 2;
		Data[69].rarity = eRarity.Epic;

		Data[70] = new BuildPatternDef(70, "Willbreaker Gauntlets", eRarity.Mythic, eSubTypes.Armor);
		Data[70].tempRange = new float[]{400,500};
		Data[70].forgePattern = ForgePatterns[24];
		Data[70].resourceCost = new int[]{30,40,50,60,70};
		Data[70].repeatCount = 2;
		Data[70].rarity = eRarity.Mythic;

		Data[71] = new BuildPatternDef(71, "Honored Gauntlets of Purity", eRarity.Legendary, eSubTypes.Armor);
		Data[71].tempRange = new float[]{410,500};
		Data[71].forgePattern = ForgePatterns[30];
		Data[71].resourceCost = new int[]{30,40,50,60,70};
		Data[71].repeatCount = 2;
		Data[71].rarity = eRarity.Legendary;

		Data[72] = new BuildPatternDef(72, "Pipe Wrench", eRarity.Common, eSubTypes.Item);
		Data[72].tempRange = new float[]{160,255};
		Data[72].forgePattern = ForgePatterns[0];
		Data[72].resourceCost = new int[]{30,40,50,60,70};
		Data[72].repeatCount = 2;
		Data[72].rarity = eRarity.Common;

		Data[73] = new BuildPatternDef(73, "Master's Sword", eRarity.Mythic, eSubTypes.Weapon);
		Data[73].tempRange = new float[]{490,500};
		Data[73].forgePattern = ForgePatterns[25];
		Data[73].resourceCost = new int[]{30,40,50,60,70};
		Data[73].repeatCount = 2;
		Data[73].rarity = eRarity.Mythic;

		Data[74] = new BuildPatternDef(74, "Gunblade", eRarity.Uncommon, eSubTypes.Weapon);
		Data[74].tempRange = new float[]{280,300};
		Data[74].forgePattern = ForgePatterns[9];
		Data[74].resourceCost = new int[]{30,40,50,60,70};
		Data[74].repeatCount = 2;
		Data[74].rarity = eRarity.Uncommon;

		Data[75] = new BuildPatternDef(75, "Arm Cannon", eRarity.Common, eSubTypes.Weapon);
		Data[75].tempRange = new float[]{165,255};
		Data[75].forgePattern = ForgePatterns[0];
		Data[75].resourceCost = new int[]{30,40,50,60,70};
		Data[75].repeatCount = 2;
		Data[75].rarity = eRarity.Common;

		// This is the first Item entry with requiresSmith; the value 29 is reused by Curiosity
		// Block (slot 122).
		Data[76] = new BuildPatternDef(76, "Super Smithio Go-Kart", eRarity.Common, eSubTypes.Item);
		Data[76].tempRange = new float[]{170,255};
		Data[76].forgePattern = ForgePatterns[3];
		Data[76].resourceCost = new int[]{30,40,50,60,70};
		Data[76].repeatCount = 2;
		Data[76].rarity = eRarity.Common;
		Data[76].requiresSmith = 29;

		Data[77] = new BuildPatternDef(77, "Jet Pack", eRarity.Common, eSubTypes.Item);
		Data[77].tempRange = new float[]{175,255};
		Data[77].forgePattern = ForgePatterns[2];
		Data[77].resourceCost = new int[]{30,40,50,60,70};
		Data[77].repeatCount = 2;
		Data[77].rarity = eRarity.Common;

		Data[78] = new BuildPatternDef(78, "Mjolnir", eRarity.Legendary, eSubTypes.Weapon);
		Data[78].tempRange = new float[]{480,500};
		Data[78].forgePattern = ForgePatterns[33];
		Data[78].resourceCost = new int[]{30,40,50,60,70};
		Data[78].repeatCount = 2;
		Data[78].rarity = eRarity.Legendary;

		Data[79] = new BuildPatternDef(79, "The Samaritan", eRarity.Epic, eSubTypes.Weapon);
		Data[79].tempRange = new float[]{450,475};
		Data[79].forgePattern = ForgePatterns[20];
		Data[79].resourceCost = new int[]{30,40,50,60,70};
		Data[79].repeatCount = 2;
		Data[79].rarity = eRarity.Epic;

		Data[80] = new BuildPatternDef(80, "BFG", eRarity.Legendary, eSubTypes.Weapon);
		Data[80].tempRange = new float[]{475,500};
		Data[80].forgePattern = ForgePatterns[34];
		Data[80].resourceCost = new int[]{30,40,50,60,70};
		Data[80].repeatCount = 2;
		Data[80].rarity = eRarity.Legendary;

		Data[81] = new BuildPatternDef(81, "Sword of Omens", eRarity.Mythic, eSubTypes.Weapon);
		Data[81].tempRange = new float[]{450,500};
		Data[81].forgePattern = ForgePatterns[27];
		Data[81].resourceCost = new int[]{30,40,50,60,70};
		Data[81].repeatCount = 2;
		Data[81].rarity = eRarity.Mythic;

		Data[82] = new BuildPatternDef(82, "Aluminium Bat", eRarity.Common, eSubTypes.Item);
		Data[82].tempRange = new float[]{180,255};
		Data[82].forgePattern = ForgePatterns[4];
		Data[82].resourceCost = new int[]{30,40,50,60,70};
		Data[82].repeatCount = 2;
		Data[82].rarity = eRarity.Common;

		Data[83] = new BuildPatternDef(83, "Masamune", eRarity.Rare, eSubTypes.Weapon);
		Data[83].tempRange = new float[]{305,325};
		Data[83].forgePattern = ForgePatterns[15];
		Data[83].resourceCost = new int[]{30,40,50,60,70};
		Data[83].repeatCount = 2;
		Data[83].rarity = eRarity.Rare;

		Data[84] = new BuildPatternDef(84, "Hanzo Sword", eRarity.Uncommon, eSubTypes.Weapon);
		Data[84].tempRange = new float[]{280,300};
		Data[84].forgePattern = ForgePatterns[10];
		Data[84].resourceCost = new int[]{30,40,50,60,70};
		Data[84].repeatCount = 2;
		Data[84].rarity = eRarity.Uncommon;

		Data[85] = new BuildPatternDef(85, "Patriot's Shield", eRarity.Epic, eSubTypes.Armor);
		Data[85].tempRange = new float[]{425,475};
		Data[85].forgePattern = ForgePatterns[21];
		Data[85].resourceCost = new int[]{30,40,50,60,70};
		Data[85].repeatCount = 2;
		Data[85].rarity = eRarity.Epic;

		Data[86] = new BuildPatternDef(86, "Anti-Zombie Chainsaw", eRarity.Rare, eSubTypes.Item);
		Data[86].tempRange = new float[]{305,325};
		Data[86].forgePattern = ForgePatterns[16];
		Data[86].resourceCost = new int[]{30,40,50,60,70};
		Data[86].repeatCount = 2;
		Data[86].rarity = eRarity.Rare;

		Data[87] = new BuildPatternDef(87, "Lancer Assault Rifle", eRarity.Mythic, eSubTypes.Weapon);
		Data[87].tempRange = new float[]{440,500};
		Data[87].forgePattern = ForgePatterns[24];
		Data[87].resourceCost = new int[]{30,40,50,60,70};
		Data[87].repeatCount = 2;
		Data[87].rarity = eRarity.Mythic;

		Data[88] = new BuildPatternDef(88, "Needle Gun", eRarity.Rare, eSubTypes.Weapon);
		Data[88].tempRange = new float[]{305,325};
		Data[88].forgePattern = ForgePatterns[13];
		Data[88].resourceCost = new int[]{30,40,50,60,70};
		Data[88].repeatCount = 2;
		Data[88].rarity = eRarity.Rare;

		Data[89] = new BuildPatternDef(89, "Wrist Blade", eRarity.Uncommon, eSubTypes.Weapon);
		Data[89].tempRange = new float[]{280,300};
		Data[89].forgePattern = ForgePatterns[8];
		Data[89].resourceCost = new int[]{30,40,50,60,70};
		Data[89].repeatCount = 2;
		Data[89].rarity = eRarity.Uncommon;

		Data[90] = new BuildPatternDef(90, "Keyblade", eRarity.Epic, eSubTypes.Weapon);
		Data[90].tempRange = new float[]{425,475};
		Data[90].forgePattern = ForgePatterns[23];
		Data[90].resourceCost = new int[]{30,40,50,60,70};
		Data[90].repeatCount = 2;
		Data[90].rarity = eRarity.Epic;

		Data[91] = new BuildPatternDef(91, "Gjallarhorn", eRarity.Legendary, eSubTypes.Weapon);
		Data[91].tempRange = new float[]{490,500};
		Data[91].forgePattern = ForgePatterns[33];
		Data[91].resourceCost = new int[]{30,40,50,60,70};
		Data[91].repeatCount = 2;
		Data[91].rarity = eRarity.Legendary;

		Data[92] = new BuildPatternDef(92, "Chaos Swords", eRarity.Epic, eSubTypes.Weapon);
		Data[92].tempRange = new float[]{450,475};
		Data[92].forgePattern = ForgePatterns[21];
		Data[92].resourceCost = new int[]{30,40,50,60,70};
		Data[92].repeatCount = 2;
		Data[92].rarity = eRarity.Epic;

		Data[93] = new BuildPatternDef(93, "Morningstar Whip", eRarity.Common, eSubTypes.Weapon);
		Data[93].tempRange = new float[]{185,255};
		Data[93].forgePattern = ForgePatterns[2];
		Data[93].resourceCost = new int[]{30,40,50,60,70};
		Data[93].repeatCount = 2;
		Data[93].rarity = eRarity.Common;

		Data[94] = new BuildPatternDef(94, "Heirloom Mallet", eRarity.Common, eSubTypes.Item);
		Data[94].tempRange = new float[]{190,255};
		Data[94].forgePattern = ForgePatterns[4];
		Data[94].resourceCost = new int[]{30,40,50,60,70};
		Data[94].repeatCount = 2;
		Data[94].rarity = eRarity.Common;
		// This is an explicit 0, unlike entries that leave requiresSmith unassigned, whose value
		// comes from the constructor.
		Data[94].requiresSmith = 0;

		Data[95] = new BuildPatternDef(95, "Ace of Spades Helmet", eRarity.Common, eSubTypes.Armor);
		Data[95].tempRange = new float[]{200,255};
		Data[95].forgePattern = ForgePatterns[1];
		Data[95].resourceCost = new int[]{30,40,50,60,70};
		Data[95].repeatCount = 2;
		Data[95].rarity = eRarity.Common;
		Data[95].requiresSmith = 1;

		Data[96] = new BuildPatternDef(96, "Steel Shutter Shades", eRarity.Common, eSubTypes.Item);
		Data[96].tempRange = new float[]{205,255};
		Data[96].forgePattern = ForgePatterns[2];
		Data[96].resourceCost = new int[]{30,40,50,60,70};
		Data[96].repeatCount = 2;
		Data[96].rarity = eRarity.Common;
		Data[96].requiresSmith = 5;

		Data[97] = new BuildPatternDef(97, "Steel Pocket Protector", eRarity.Common, eSubTypes.Item);
		Data[97].tempRange = new float[]{210,255};
		Data[97].forgePattern = ForgePatterns[3];
		Data[97].resourceCost = new int[]{30,40,50,60,70};
		Data[97].repeatCount = 2;
		Data[97].rarity = eRarity.Common;
		Data[97].requiresSmith = 6;

		Data[98] = new BuildPatternDef(98, "Metal Cane", eRarity.Common, eSubTypes.Item);
		Data[98].tempRange = new float[]{215,255};
		Data[98].forgePattern = ForgePatterns[4];
		Data[98].resourceCost = new int[]{30,40,50,60,70};
		Data[98].repeatCount = 2;
		Data[98].rarity = eRarity.Common;
		Data[98].requiresSmith = 7;

		Data[99] = new BuildPatternDef(99, "Diaper Pin", eRarity.Common, eSubTypes.Item);
		Data[99].tempRange = new float[]{220,255};
		Data[99].forgePattern = ForgePatterns[4];
		Data[99].resourceCost = new int[]{30,40,50,60,70};
		Data[99].repeatCount = 2;
		Data[99].rarity = eRarity.Common;
		Data[99].requiresSmith = 8;

		Data[100] = new BuildPatternDef(100, "Peace Medallion", eRarity.Common, eSubTypes.Item);
		Data[100].tempRange = new float[]{225,255};
		Data[100].forgePattern = ForgePatterns[3];
		Data[100].resourceCost = new int[]{30,40,50,60,70};
		Data[100].repeatCount = 2;
		Data[100].rarity = eRarity.Common;
		Data[100].requiresSmith = 13;

		Data[101] = new BuildPatternDef(101, "Bronze Yo-Yo", eRarity.Common, eSubTypes.Item);
		Data[101].tempRange = new float[]{230,255};
		Data[101].forgePattern = ForgePatterns[1];
		Data[101].resourceCost = new int[]{30,40,50,60,70};
		Data[101].repeatCount = 2;
		Data[101].rarity = eRarity.Common;
		Data[101].requiresSmith = 16;

		Data[102] = new BuildPatternDef(102, "Platinum Record", eRarity.Common, eSubTypes.Item);
		Data[102].tempRange = new float[]{235,255};
		Data[102].forgePattern = ForgePatterns[0];
		Data[102].resourceCost = new int[]{30,40,50,60,70};
		Data[102].repeatCount = 2;
		Data[102].rarity = eRarity.Common;
		Data[102].requiresSmith = 22;

		Data[103] = new BuildPatternDef(103, "Charm Bracelet", eRarity.Common, eSubTypes.Item);
		Data[103].tempRange = new float[]{235,255};
		Data[103].forgePattern = ForgePatterns[2];
		Data[103].resourceCost = new int[]{30,40,50,60,70};
		Data[103].repeatCount = 2;
		Data[103].rarity = eRarity.Common;
		Data[103].requiresSmith = 17;

		Data[104] = new BuildPatternDef(104, "Antique Brooch", eRarity.Common, eSubTypes.Item);
		Data[104].tempRange = new float[]{235,255};
		Data[104].forgePattern = ForgePatterns[3];
		Data[104].resourceCost = new int[]{30,40,50,60,70};
		Data[104].repeatCount = 2;
		Data[104].rarity = eRarity.Common;
		Data[104].requiresSmith = 10;

		Data[105] = new BuildPatternDef(105, "Steel Briefcase", eRarity.Common, eSubTypes.Item);
		Data[105].tempRange = new float[]{240,255};
		Data[105].forgePattern = ForgePatterns[2];
		Data[105].resourceCost = new int[]{30,40,50,60,70};
		Data[105].repeatCount = 2;
		Data[105].rarity = eRarity.Common;
		Data[105].requiresSmith = 11;

		Data[106] = new BuildPatternDef(106, "Yoga Mat", eRarity.Common, eSubTypes.Item);
		Data[106].tempRange = new float[]{240,255};
		Data[106].forgePattern = ForgePatterns[3];
		Data[106].resourceCost = new int[]{30,40,50,60,70};
		Data[106].repeatCount = 2;
		Data[106].rarity = eRarity.Common;
		Data[106].requiresSmith = 27;

		// A Common entry written with {480, 500}, far above the other Common entries. The final
		// loop still resets it to the Common threshold and 1000, so the written numbers never
		// reach other code.
		Data[107] = new BuildPatternDef(107, "Replica ED-208", eRarity.Common, eSubTypes.Weapon);
		Data[107].tempRange = new float[]{480,500};
		Data[107].forgePattern = ForgePatterns[4];
		Data[107].resourceCost = new int[]{30,40,50,60,70};
		Data[107].repeatCount = 2;
		Data[107].rarity = eRarity.Common;
		Data[107].requiresSmith = 3;

		Data[108] = new BuildPatternDef(108, "Inanimate Carbon Rod", eRarity.Epic, eSubTypes.Item);
		Data[108].tempRange = new float[]{400,475};
		Data[108].forgePattern = ForgePatterns[20];
		Data[108].resourceCost = new int[]{30,40,50,60,70};
		Data[108].repeatCount = 2;
		Data[108].rarity = eRarity.Epic;
		Data[108].requiresSmith = 18;

		Data[109] = new BuildPatternDef(109, "Epic Crowbar", eRarity.Epic, eSubTypes.Item);
		Data[109].tempRange = new float[]{400,475};
		Data[109].forgePattern = ForgePatterns[19];
		Data[109].resourceCost = new int[]{30,40,50,60,70};
		Data[109].repeatCount = 2;
		Data[109].rarity = eRarity.Epic;
		Data[109].requiresSmith = 24;

		Data[110] = new BuildPatternDef(110, "Gold Money Clip", eRarity.Epic, eSubTypes.Item);
		Data[110].tempRange = new float[]{350,475};
		Data[110].forgePattern = ForgePatterns[18];
		Data[110].resourceCost = new int[]{30,40,50,60,70};
		Data[110].repeatCount = 2;
		Data[110].rarity = eRarity.Epic;
		Data[110].requiresSmith = 19;

		Data[111] = new BuildPatternDef(111, "Commando Combat Knife", eRarity.Mythic, eSubTypes.Weapon);
		Data[111].tempRange = new float[]{350,500};
		Data[111].forgePattern = ForgePatterns[26];
		Data[111].resourceCost = new int[]{30,40,50,60,70};
		Data[111].repeatCount = 2;
		Data[111].rarity = eRarity.Mythic;
		Data[111].requiresSmith = 2;

		Data[112] = new BuildPatternDef(112, "Machine Bug", eRarity.Mythic, eSubTypes.Item);
		Data[112].tempRange = new float[]{460,500};
		Data[112].forgePattern = ForgePatterns[28];
		Data[112].resourceCost = new int[]{30,40,50,60,70};
		Data[112].repeatCount = 2;
		Data[112].rarity = eRarity.Mythic;
		Data[112].requiresSmith = 4;

		Data[113] = new BuildPatternDef(113, "Inscrutable Disguise Glasses", eRarity.Legendary, eSubTypes.Item);
		Data[113].tempRange = new float[]{350,500};
		Data[113].forgePattern = ForgePatterns[35];
		Data[113].resourceCost = new int[]{30,40,50,60,70};
		Data[113].repeatCount = 2;
		Data[113].rarity = eRarity.Legendary;
		Data[113].requiresSmith = 9;

		Data[114] = new BuildPatternDef(114, "Bat-Themed Grappling Hook", eRarity.Legendary, eSubTypes.Item);
		Data[114].tempRange = new float[]{400,500};
		Data[114].forgePattern = ForgePatterns[31];
		Data[114].resourceCost = new int[]{30,40,50,60,70};
		Data[114].repeatCount = 2;
		Data[114].rarity = eRarity.Legendary;
		Data[114].requiresSmith = 12;

		Data[115] = new BuildPatternDef(115, "Rock Legend's Mic Stand", eRarity.Mythic, eSubTypes.Item);
		Data[115].tempRange = new float[]{300,500};
		Data[115].forgePattern = ForgePatterns[24];
		Data[115].resourceCost = new int[]{30,40,50,60,70};
		Data[115].repeatCount = 2;
		Data[115].rarity = eRarity.Mythic;
		Data[115].requiresSmith = 15;

		Data[116] = new BuildPatternDef(116, "Laser Sword", eRarity.Legendary, eSubTypes.Weapon);
		// {500, 500} is a zero-width pair as written. Like every other entry, it is replaced by
		// the Legendary threshold and 1000 in the final loop.
		Data[116].tempRange = new float[]{500,500};
		Data[116].forgePattern = ForgePatterns[33];
		Data[116].resourceCost = new int[]{30,40,50,60,70};
		Data[116].repeatCount = 2;
		Data[116].rarity = eRarity.Legendary;
		Data[116].requiresSmith = 14;

		Data[117] = new BuildPatternDef(117, "West Philly B-Ball Net", eRarity.Mythic, eSubTypes.Item);
		Data[117].tempRange = new float[]{375,500};
		Data[117].forgePattern = ForgePatterns[29];
		Data[117].resourceCost = new int[]{30,40,50,60,70};
		Data[117].repeatCount = 2;
		Data[117].rarity = eRarity.Mythic;
		Data[117].requiresSmith = 20;

		Data[118] = new BuildPatternDef(118, "Relic Goblet", eRarity.Legendary, eSubTypes.Item);
		Data[118].tempRange = new float[]{325,500};
		Data[118].forgePattern = ForgePatterns[31];
		Data[118].resourceCost = new int[]{30,40,50,60,70};
		Data[118].repeatCount = 2;
		Data[118].rarity = eRarity.Legendary;
		Data[118].requiresSmith = 21;

		Data[119] = new BuildPatternDef(119, "Wonder Tiara", eRarity.Legendary, eSubTypes.Item);
		Data[119].tempRange = new float[]{375,500};
		Data[119].forgePattern = ForgePatterns[34];
		Data[119].resourceCost = new int[]{30,40,50,60,70};
		Data[119].repeatCount = 2;
		Data[119].rarity = eRarity.Legendary;
		Data[119].requiresSmith = 23;

		Data[120] = new BuildPatternDef(120, "Lich's Demise", eRarity.Mythic, eSubTypes.Weapon);
		Data[120].tempRange = new float[]{400,500};
		Data[120].forgePattern = ForgePatterns[26];
		Data[120].resourceCost = new int[]{30,40,50,60,70};
		Data[120].repeatCount = 2;
		Data[120].rarity = eRarity.Mythic;
		Data[120].requiresSmith = 26;

		Data[121] = new BuildPatternDef(121, "Tractor Trailer", eRarity.Legendary, eSubTypes.Item);
		Data[121].tempRange = new float[]{450,500};
		Data[121].forgePattern = ForgePatterns[30];
		Data[121].resourceCost = new int[]{30,40,50,60,70};
		Data[121].repeatCount = 2;
		Data[121].rarity = eRarity.Legendary;
		Data[121].requiresSmith = 28;

		Data[122] = new BuildPatternDef(122, "Curiosity Block", eRarity.Legendary, eSubTypes.Item);
		Data[122].tempRange = new float[]{440,500};
		Data[122].forgePattern = ForgePatterns[32];
		Data[122].resourceCost = new int[]{30,40,50,60,70};
		Data[122].repeatCount = 2;
		Data[122].rarity = eRarity.Legendary;
		Data[122].requiresSmith = 29;

		Data[123] = new BuildPatternDef(123, "Master Smith's Helmet", eRarity.Legendary, eSubTypes.Armor);
		Data[123].tempRange = new float[]{430,500};
		Data[123].forgePattern = ForgePatterns[33];
		Data[123].resourceCost = new int[]{30,40,50,60,70};
		Data[123].repeatCount = 2;
		Data[123].rarity = eRarity.Legendary;
		Data[123].requiresSmith = 30;

		// Rusty Sword, Flimsy Shield (125) and Scrap Metal Ring (126) copy slot 0's setup: the
		// 0-to-20 ladder and hasBlueprint false. They are kept out of both random pickers in the
		// same way as slot 0.
		Data[124] = new BuildPatternDef(124, "Rusty Sword", eRarity.Common, eSubTypes.Weapon);
		Data[124].tempRange = new float[]{100,255};
		Data[124].forgePattern = ForgePatterns[2];
		Data[124].resourceCost = new int[]{0,5,10,15,20};
		Data[124].repeatCount = 2;
		Data[124].hasBlueprint = false;
		Data[124].rarity = eRarity.Common;

		Data[125] = new BuildPatternDef(125, "Flimsy Shield", eRarity.Common, eSubTypes.Armor);
		Data[125].tempRange = new float[]{100,255};
		Data[125].forgePattern = ForgePatterns[1];
		Data[125].resourceCost = new int[]{0,5,10,15,20};
		Data[125].repeatCount = 2;
		Data[125].hasBlueprint = false;
		Data[125].rarity = eRarity.Common;

		Data[126] = new BuildPatternDef(126, "Scrap Metal Ring", eRarity.Common, eSubTypes.Accessory);
		Data[126].tempRange = new float[]{100,255};
		Data[126].forgePattern = ForgePatterns[0];
		Data[126].resourceCost = new int[]{0,5,10,15,20};
		Data[126].repeatCount = 2;
		Data[126].hasBlueprint = false;
		Data[126].rarity = eRarity.Common;

		// From Pewter Ring to Championship Ring (slots 127 to 131), entries use the starter cost
		// ladder but do not set hasBlueprint. Whether the random pickers can return them depends
		// on the value the constructor leaves.
		Data[127] = new BuildPatternDef(127, "Pewter Ring", eRarity.Common, eSubTypes.Accessory);
		Data[127].tempRange = new float[]{100,255};
		Data[127].forgePattern = ForgePatterns[0];
		Data[127].resourceCost = new int[]{0,5,10,15,20};
		Data[127].repeatCount = 2;
		Data[127].rarity = eRarity.Common;

		Data[128] = new BuildPatternDef(128, "Copper Bracelet", eRarity.Common, eSubTypes.Accessory);
		Data[128].tempRange = new float[]{100,255};
		Data[128].forgePattern = ForgePatterns[1];
		Data[128].resourceCost = new int[]{0,5,10,15,20};
		Data[128].repeatCount = 2;
		Data[128].rarity = eRarity.Common;

		Data[129] = new BuildPatternDef(129, "Tarnished Medallion", eRarity.Common, eSubTypes.Accessory);
		Data[129].tempRange = new float[]{100,255};
		Data[129].forgePattern = ForgePatterns[2];
		Data[129].resourceCost = new int[]{0,5,10,15,20};
		Data[129].repeatCount = 2;
		Data[129].rarity = eRarity.Common;

		Data[130] = new BuildPatternDef(130, "Sporty Trophy", eRarity.Common, eSubTypes.Accessory);
		Data[130].tempRange = new float[]{100,255};
		Data[130].forgePattern = ForgePatterns[3];
		Data[130].resourceCost = new int[]{0,5,10,15,20};
		Data[130].repeatCount = 2;
		Data[130].rarity = eRarity.Common;


		Data[131] = new BuildPatternDef(131, "Championship Ring", eRarity.Common, eSubTypes.Accessory);
		Data[131].tempRange = new float[]{100,255};
		Data[131].forgePattern = ForgePatterns[5];
		Data[131].resourceCost = new int[]{0,5,10,15,20};
		Data[131].repeatCount = 2;
		Data[131].rarity = eRarity.Common;

		Data[132] = new BuildPatternDef(132, "Bronze Pauldorons", eRarity.Uncommon, eSubTypes.Armor);
		Data[132].tempRange = new float[]{140,300};
		Data[132].forgePattern = ForgePatterns[7];
		Data[132].resourceCost = new int[]{30,40,50,60,70};
		Data[132].repeatCount = 2;
		Data[132].rarity = eRarity.Uncommon;

		Data[133] = new BuildPatternDef(133, "Bronze Legguards", eRarity.Uncommon, eSubTypes.Armor);
		Data[133].tempRange = new float[]{140,300};
		Data[133].forgePattern = ForgePatterns[8];
		Data[133].resourceCost = new int[]{30,40,50,60,70};
		Data[133].repeatCount = 2;
		Data[133].rarity = eRarity.Uncommon;

		Data[134] = new BuildPatternDef(134, "Bronze Polearm", eRarity.Uncommon, eSubTypes.Weapon);
		Data[134].tempRange = new float[]{140,300};
		Data[134].forgePattern = ForgePatterns[9];
		Data[134].resourceCost = new int[]{30,40,50,60,70};
		Data[134].repeatCount = 2;
		Data[134].rarity = eRarity.Uncommon;

		Data[135] = new BuildPatternDef(135, "Butterfly Knife", eRarity.Uncommon, eSubTypes.Weapon);
		Data[135].tempRange = new float[]{140,300};
		Data[135].forgePattern = ForgePatterns[10];
		Data[135].resourceCost = new int[]{30,40,50,60,70};
		Data[135].repeatCount = 2;
		Data[135].rarity = eRarity.Uncommon;



		// From here the requiresSmith values jump into the 40s and above, up to 62 on Weaponized
		// Car (slot 142), the largest value set in this file.
		Data[136] = new BuildPatternDef(136, "Knights Helm", eRarity.Rare, eSubTypes.Armor);
		Data[136].tempRange = new float[]{170,325};
		Data[136].forgePattern = ForgePatterns[13];
		Data[136].resourceCost = new int[]{30,40,50,60,70};
		Data[136].repeatCount = 2;
		Data[136].rarity = eRarity.Rare;
		Data[136].requiresSmith = 41;

		Data[137] = new BuildPatternDef(137, "Happy Cube", eRarity.Rare, eSubTypes.Accessory);
		Data[137].tempRange = new float[]{175,325};
		Data[137].forgePattern = ForgePatterns[15];
		Data[137].resourceCost = new int[]{30,40,50,60,70};
		Data[137].repeatCount = 2;
		Data[137].rarity = eRarity.Rare;
		Data[137].requiresSmith = 43;


		Data[138] = new BuildPatternDef(138, "Honey Pot", eRarity.Rare, eSubTypes.Accessory);
		Data[138].tempRange = new float[]{175,325};
		Data[138].forgePattern = ForgePatterns[21];
		Data[138].resourceCost = new int[]{30,40,50,60,70};
		Data[138].repeatCount = 2;
		Data[138].rarity = eRarity.Rare;
		Data[138].requiresSmith = 45;


		Data[139] = new BuildPatternDef(139, "Gold Leggings", eRarity.Epic, eSubTypes.Armor);
		Data[139].tempRange = new float[]{320,475};
		Data[139].forgePattern = ForgePatterns[23];
		Data[139].resourceCost = new int[]{30,40,50,60,70};
		Data[139].repeatCount = 2;
		Data[139].rarity = eRarity.Epic;

		Data[140] = new BuildPatternDef(140, "Gold-Plated Plackart", eRarity.Epic, eSubTypes.Armor);
		Data[140].tempRange = new float[]{320,475};
		Data[140].forgePattern = ForgePatterns[22];
		Data[140].resourceCost = new int[]{30,40,50,60,70};
		Data[140].repeatCount = 2;
		Data[140].rarity = eRarity.Epic;

		Data[141] = new BuildPatternDef(141, "Pirate's Cutlass", eRarity.Mythic, eSubTypes.Weapon);
		Data[141].tempRange = new float[]{400,500};
		Data[141].forgePattern = ForgePatterns[28];
		Data[141].resourceCost = new int[]{30,40,50,60,70};
		Data[141].repeatCount = 2;
		Data[141].rarity = eRarity.Mythic;
		Data[141].requiresSmith = 42;

		Data[142] = new BuildPatternDef(142, "Weaponized Car", eRarity.Legendary, eSubTypes.Accessory);
		Data[142].tempRange = new float[]{460,500};
		Data[142].forgePattern = ForgePatterns[31];
		Data[142].resourceCost = new int[]{30,40,50,60,70};
		Data[142].repeatCount = 2;
		Data[142].rarity = eRarity.Legendary;
		Data[142].requiresSmith = 62;

		Data[143] = new BuildPatternDef(143, "Nuclear Accelerator Pack", eRarity.Legendary, eSubTypes.Weapon);
		Data[143].tempRange = new float[]{430,500};
		Data[143].forgePattern = ForgePatterns[32];
		Data[143].resourceCost = new int[]{30,40,50,60,70};
		Data[143].repeatCount = 2;
		Data[143].rarity = eRarity.Legendary;
		Data[143].requiresSmith = 53;

		Data[144] = new BuildPatternDef(144, "Hoverboard", eRarity.Legendary, eSubTypes.Accessory);
		Data[144].tempRange = new float[]{430,500};
		Data[144].forgePattern = ForgePatterns[30];
		Data[144].resourceCost = new int[]{30,40,50,60,70};
		Data[144].repeatCount = 2;
		Data[144].rarity = eRarity.Legendary;
		Data[144].requiresSmith = 48;

		Data[145] = new BuildPatternDef(145, "Egg Sac", eRarity.Mythic, eSubTypes.Accessory);
		Data[145].tempRange = new float[]{375,500};
		Data[145].forgePattern = ForgePatterns[29];
		Data[145].resourceCost = new int[]{30,40,50,60,70};
		Data[145].repeatCount = 2;
		Data[145].rarity = eRarity.Mythic;
		Data[145].requiresSmith = 49;

		Data[146] = new BuildPatternDef(146, "Arcade Cabinet", eRarity.Mythic, eSubTypes.Accessory);
		Data[146].tempRange = new float[]{375,500};
		Data[146].forgePattern = ForgePatterns[27];
		Data[146].resourceCost = new int[]{30,40,50,60,70};
		Data[146].repeatCount = 2;
		Data[146].rarity = eRarity.Mythic;
		Data[146].requiresSmith = 50;
		// disabled is set only here and on slot 147. Both random pickers and GetCounts skip these
		// two slots. They are still added to SortedList, scanned by ReadyToForge and returned by
		// GetDefByID.
		Data[146].disabled = true;

		Data[147] = new BuildPatternDef(147, "World Champion's Belt", eRarity.Legendary, eSubTypes.Accessory);
		Data[147].tempRange = new float[]{485,500};
		Data[147].forgePattern = ForgePatterns[34];
		Data[147].resourceCost = new int[]{30,40,50,60,70};
		Data[147].repeatCount = 2;
		Data[147].rarity = eRarity.Legendary;
		Data[147].requiresSmith = 51;
		// The second and last disabled slot. Like slot 146 it still goes through the final loop,
		// so it receives a threshold and repeat count by rarity.
		Data[147].disabled = true;

		Data[148] = new BuildPatternDef(148, "Tommy Gun", eRarity.Mythic, eSubTypes.Weapon);
		Data[148].tempRange = new float[]{350,500};
		Data[148].forgePattern = ForgePatterns[28];
		Data[148].resourceCost = new int[]{30,40,50,60,70};
		Data[148].repeatCount = 2;
		Data[148].rarity = eRarity.Mythic;
		Data[148].requiresSmith = 52;

		Data[149] = new BuildPatternDef(149, "Chain Gun", eRarity.Mythic, eSubTypes.Weapon);
		Data[149].tempRange = new float[]{360,500};
		Data[149].forgePattern = ForgePatterns[26];
		Data[149].resourceCost = new int[]{30,40,50,60,70};
		Data[149].repeatCount = 2;
		Data[149].rarity = eRarity.Mythic;
		Data[149].requiresSmith = 54;

		Data[150] = new BuildPatternDef(150, "8-Bit Axe", eRarity.Rare, eSubTypes.Weapon);
		Data[150].tempRange = new float[]{305,325};
		Data[150].forgePattern = ForgePatterns[16];
		Data[150].resourceCost = new int[]{30,40,50,60,70};
		Data[150].repeatCount = 2;
		Data[150].rarity = eRarity.Rare;
		Data[150].requiresSmith = 47;

		Data[151] = new BuildPatternDef(151, "Copper Platemail", eRarity.Common, eSubTypes.Armor);
		Data[151].tempRange = new float[]{140,255};
		Data[151].forgePattern = ForgePatterns[2];
		Data[151].resourceCost = new int[]{30,40,50,60,70};
		Data[151].repeatCount = 2;
		Data[151].rarity = eRarity.Common;

		Data[152] = new BuildPatternDef(152, "Cyan Falcon", eRarity.Epic, eSubTypes.Item);
		Data[152].tempRange = new float[]{400,475};
		Data[152].forgePattern = ForgePatterns[20];
		Data[152].resourceCost = new int[]{30,40,50,60,70};
		Data[152].repeatCount = 2;
		Data[152].rarity = eRarity.Epic;

		Data[153] = new BuildPatternDef(153, "Transport Star", eRarity.Epic, eSubTypes.Item);
		Data[153].tempRange = new float[]{400,475};
		Data[153].forgePattern = ForgePatterns[21];
		Data[153].resourceCost = new int[]{30,40,50,60,70};
		Data[153].repeatCount = 2;
		Data[153].rarity = eRarity.Epic;

		Data[154] = new BuildPatternDef(154, "Iron Kite Shield", eRarity.Rare, eSubTypes.Armor);
		Data[154].tempRange = new float[]{270,325};
		Data[154].forgePattern = ForgePatterns[15];
		Data[154].resourceCost = new int[]{30,40,50,60,70};
		Data[154].repeatCount = 2;
		Data[154].rarity = eRarity.Rare;

		Data[155] = new BuildPatternDef(155, "Bronze Crossbow", eRarity.Uncommon, eSubTypes.Weapon);
		Data[155].tempRange = new float[]{140,300};
		Data[155].forgePattern = ForgePatterns[8];
		Data[155].resourceCost = new int[]{30,40,50,60,70};
		Data[155].repeatCount = 2;
		Data[155].rarity = eRarity.Uncommon;

		Data[156] = new BuildPatternDef(156, "Elven Bow", eRarity.Uncommon, eSubTypes.Weapon);
		Data[156].tempRange = new float[]{160,300};
		Data[156].forgePattern = ForgePatterns[10];
		Data[156].resourceCost = new int[]{30,40,50,60,70};
		Data[156].repeatCount = 2;
		Data[156].rarity = eRarity.Uncommon;

		Data[157] = new BuildPatternDef(157, "Anti-Zombie Katana", eRarity.Common, eSubTypes.Weapon);
		Data[157].tempRange = new float[]{140,255};
		Data[157].forgePattern = ForgePatterns[4];
		Data[157].resourceCost = new int[]{30,40,50,60,70};
		Data[157].repeatCount = 2;
		Data[157].rarity = eRarity.Common;
		Data[157].requiresSmith = 57;

		Data[158] = new BuildPatternDef(158, "Calamity Hammer", eRarity.Legendary, eSubTypes.Weapon);
		Data[158].tempRange = new float[]{480,500};
		Data[158].forgePattern = ForgePatterns[32];
		Data[158].resourceCost = new int[]{30,40,50,60,70};
		Data[158].repeatCount = 2;
		Data[158].rarity = eRarity.Legendary;

		Data[159] = new BuildPatternDef(159, "High Jump Boots", eRarity.Mythic, eSubTypes.Armor);
		Data[159].tempRange = new float[]{350,500};
		Data[159].forgePattern = ForgePatterns[26];
		Data[159].resourceCost = new int[]{30,40,50,60,70};
		Data[159].repeatCount = 2;
		Data[159].rarity = eRarity.Mythic;
		Data[159].requiresSmith = 58;

		Data[160] = new BuildPatternDef(160, "Enchanted Flail", eRarity.Epic, eSubTypes.Weapon);
		Data[160].tempRange = new float[]{410,475};
		Data[160].forgePattern = ForgePatterns[20];
		Data[160].resourceCost = new int[]{30,40,50,60,70};
		Data[160].repeatCount = 2;
		Data[160].rarity = eRarity.Epic;

		Data[161] = new BuildPatternDef(161, "ACME Anvil", eRarity.Epic, eSubTypes.Accessory);
		// The upper bound 485 differs from the 475 of the other Epic entries, but it is
		// overwritten with 1000 in the final loop like all the others.
		Data[161].tempRange = new float[]{420,485};
		Data[161].forgePattern = ForgePatterns[21];
		Data[161].resourceCost = new int[]{30,40,50,60,70};
		Data[161].repeatCount = 2;
		Data[161].rarity = eRarity.Epic;

		Data[162] = new BuildPatternDef(162, "Taps by Smith", eRarity.Epic, eSubTypes.Accessory);
		Data[162].tempRange = new float[]{420,475};
		Data[162].forgePattern = ForgePatterns[23];
		Data[162].resourceCost = new int[]{30,40,50,60,70};
		Data[162].repeatCount = 2;
		Data[162].rarity = eRarity.Epic;

		Data[163] = new BuildPatternDef(163, "Smith-e-ball", eRarity.Rare, eSubTypes.Accessory);
		Data[163].tempRange = new float[]{270,325};
		Data[163].forgePattern = ForgePatterns[13];
		Data[163].resourceCost = new int[]{30,40,50,60,70};
		Data[163].repeatCount = 2;
		Data[163].rarity = eRarity.Rare;

		Data[164] = new BuildPatternDef(164, "Dark Iron Ring", eRarity.Rare, eSubTypes.Accessory);
		Data[164].tempRange = new float[]{305,325};
		Data[164].forgePattern = ForgePatterns[15];
		Data[164].resourceCost = new int[]{30,40,50,60,70};
		Data[164].repeatCount = 2;
		Data[164].rarity = eRarity.Rare;

		Data[165] = new BuildPatternDef(165, "Expert Chef's Knife", eRarity.Rare, eSubTypes.Weapon);
		Data[165].tempRange = new float[]{270,325};
		Data[165].forgePattern = ForgePatterns[14];
		Data[165].resourceCost = new int[]{30,40,50,60,70};
		Data[165].repeatCount = 2;
		Data[165].rarity = eRarity.Rare;

		Data[166] = new BuildPatternDef(166, "Shiny Rapier", eRarity.Uncommon, eSubTypes.Weapon);
		Data[166].tempRange = new float[]{140,300};
		Data[166].forgePattern = ForgePatterns[6];
		Data[166].resourceCost = new int[]{30,40,50,60,70};
		Data[166].repeatCount = 2;
		Data[166].rarity = eRarity.Uncommon;

		Data[167] = new BuildPatternDef(167, "Bronze Nodachi", eRarity.Uncommon, eSubTypes.Weapon);
		Data[167].tempRange = new float[]{160,300};
		Data[167].forgePattern = ForgePatterns[10];
		Data[167].resourceCost = new int[]{30,40,50,60,70};
		Data[167].repeatCount = 2;
		Data[167].rarity = eRarity.Uncommon;

		Data[168] = new BuildPatternDef(168, "Great Sword", eRarity.Uncommon, eSubTypes.Weapon);
		Data[168].tempRange = new float[]{140,255};
		Data[168].forgePattern = ForgePatterns[11];
		Data[168].resourceCost = new int[]{30,40,50,60,70};
		Data[168].repeatCount = 2;
		Data[168].rarity = eRarity.Uncommon;


		Data[169] = new BuildPatternDef(169, "Dented Bracers", eRarity.Common, eSubTypes.Armor);
		Data[169].tempRange = new float[]{140,255};
		Data[169].forgePattern = ForgePatterns[0];
		Data[169].resourceCost = new int[]{30,40,50,60,70};
		Data[169].repeatCount = 2;
		Data[169].rarity = eRarity.Common;

		Data[170] = new BuildPatternDef(170, "Longsword", eRarity.Common, eSubTypes.Weapon);
		Data[170].tempRange = new float[]{150,255};
		Data[170].forgePattern = ForgePatterns[3];
		Data[170].resourceCost = new int[]{30,40,50,60,70};
		Data[170].repeatCount = 2;
		Data[170].rarity = eRarity.Common;






		//Chests

		Data[11] = new BuildPatternDef(11, "Basic Chest", eRarity.Common, eSubTypes.Chest, 15);
		// Slots 11 to 16 (this line and its neighbours) get a fifth constructor argument that
		// grows with rarity: 15, 40, 75, 125, 250, 500. They are not given tempRange, forgePattern
		// or resourceCost here. The final loop still writes tempRange[0] and tempRange[1] on them,
		// so the constructor must leave a float array of at least two elements, or Init throws.
		Data[12] = new BuildPatternDef(12, "Magical Chest", eRarity.Uncommon, eSubTypes.Chest, 40);
		Data[13] = new BuildPatternDef(13, "Rare Chest", eRarity.Rare, eSubTypes.Chest, 75);
		Data[14] = new BuildPatternDef(14, "Epic Chest", eRarity.Epic, eSubTypes.Chest, 125);
		Data[15] = new BuildPatternDef(15, "Mythic Chest", eRarity.Mythic, eSubTypes.Chest, 250);
		Data[16] = new BuildPatternDef(16, "Legendary Chest", eRarity.Legendary, eSubTypes.Chest, 500);

		// Slot 171 is typed RelicIngot, not Chest, so the subType != Chest test in the random
		// pickers does not exclude it; its rarity, hasBlueprint and disabled fields decide. With
		// Common rarity, it gets the Common threshold and the first repeat count in the final
		// loop.
		Data[171] = new BuildPatternDef(171, "Relic Chest", eRarity.Common, eSubTypes.RelicIngot, 200);


		// This must run after every slot above has been assigned, since it reads each Data[i] and
		// would throw on an unfilled slot. A second Init (the scene reloads after the save is
		// erased) starts the list afresh.
		SortedList.Clear();
		// Index order here puts SortedList in ID order before it is sorted. Because that sort is
		// stable, this order breaks ties.
		for(var i = 0; i < Data.Length; i += 1)
		{
			// The lower bound is read from C.Settings.RarityTempThresholds at the rarity's integer
			// value, so that table needs an entry for each rarity rank that occurs. The write
			// changes only this def, because each entry above was given its own new array.
			Data[i].tempRange[0] = C.Settings.RarityTempThresholds[(int)Data[i].rarity];
			// The upper bound is fixed at 1000 for every def, replacing the 255, 300, 325, 475,
			// 485 or 500 written above.
			Data[i].tempRange[1] = 1000;

            // One repeat count per rarity rank: rank 0 gives 2, ranks 1 and 2 give 3, ranks 3 and
            // 4 give 4, and rank 5 gives 5. A rarity whose integer value is 6 or more would throw
            // IndexOutOfRangeException here.
            var repeats = new int[] { 2, 3, 3, 4, 4, 5 };
            // Example: a def whose rarity casts to 3 reads repeats[3] and ends with repeatCount 4,
            // whatever it was given earlier.
            Data[i].repeatCount = repeats[(int)Data[i].rarity];

			SortedList.Add(Data[i]);
		}

		// OrderBy and ThenBy are stable, so defs with equal rarity and subtype keep their slot
		// order; Short Sword (slot 0) stays ahead of Rusty Sword (slot 124), both Common weapons.
		// ThenBy orders eSubTypes by the enum's underlying value. ToList builds a new list that
		// replaces the field, so code holding the earlier List reference still sees the unsorted
		// one.
		SortedList = SortedList.OrderBy(o => (int)o.rarity).ThenBy(o => o.subType).ToList();
	}

	/// <summary>
	/// This is a plain array index with no range or null check. An id outside 0 to 171 throws
	/// IndexOutOfRangeException, and before Init runs every slot is null. Since each def was built
	/// with its own slot number, the returned def carries the requested ID.
	/// </summary>
	public static BuildPatternDef GetDefByID(int id)
	{
		return Data[id];
	}

	/// <summary>
	/// Returns a total of blueprints, not a number of defs. For each def reporting CanUpgrade,
	/// where GameManager.Instance.HasResources confirms enough Iron for GetForgeCost(), it adds
	/// that def's GetBlueprints(). Two such defs with 3 and 2 blueprints give 5. No subtype,
	/// disabled or hasBlueprint test applies, so chests and disabled slots count whenever their own
	/// checks pass.
	/// </summary>
	public static float ReadyToForge()
	{
		var count = 0f;

		for(var i = 0; i < Data.Length; i += 1)
		{
			var def = Data[i];
			// Because && short-circuits, GetForgeCost and the resource lookup run only for defs
			// already passing CanUpgrade.
			if(def.CanUpgrade && GameManager.Instance.HasResources(eResources.Iron, def.GetForgeCost()))
				count += def.GetBlueprints();
		}

		return count;
	}

	/// <summary>
	/// Collects the slot index of each def that is not a Chest, whose rarity appears in rarities,
	/// which has hasBlueprint set and is not disabled. It then returns one of them chosen
	/// uniformly. An empty array, or one whose rarities match nothing, returns 0. A null array
	/// makes Array.IndexOf throw ArgumentNullException.
	/// </summary>
	public static int GetRandomInRarity(eRarity[] rarities)
	{
		var items = new List<int>();

		for(var i = 0; i < Data.Length; i += 1)
		{
			var def = Data[i];
			// Array.IndexOf returns -1 when the def's rarity is absent from the array, so != -1 is
			// the membership test. Duplicate rarities in the argument have no effect on the
			// result.
			if(def.subType != eSubTypes.Chest && Array.IndexOf(rarities, def.rarity) != -1 && def.hasBlueprint && def.disabled == false)
				items.Add(i);
		}

		// Unity's integer Random.Range excludes its upper bound, so with three matches it yields
		// 0, 1 or 2, and the stored slot index at that position is returned.
		if(items.Count > 0)
			return items[UnityEngine.Random.Range(0,items.Count)];
		else
			return 0;
	}

	/// <summary>
	/// Applies the same filter as GetRandomInRarity, plus a test that the active player's
	/// patternFound entry for the def's ID is zero. When every candidate is already found, it hands
	/// off to GetRandomInRarity, so the result may then be a pattern the player already has, or 0
	/// if even that finds nothing.
	/// </summary>
	public static int GetRandomInRarityUnOwned(eRarity[] rarities)
	{
		var items = new List<int>();

		for(var i = 0; i < Data.Length; i += 1)
		{
			var def = Data[i];

			// This is read for every slot, chests and disabled ones included, before the filter is
			// applied. So SaveManager.ActivePlayer must be set and patternFound must cover IDs up
			// to 171 whatever rarities are requested. Any non-zero value counts as owned.
			bool isOwned = SaveManager.ActivePlayer.patternFound[def.ID] != 0;
			bool isOfRarity = Array.IndexOf(rarities, def.rarity) != -1;


			if(def.subType != eSubTypes.Chest && isOfRarity && def.hasBlueprint && def.disabled == false && isOwned == false)
				items.Add(i);
		}

		// As in GetRandomInRarity, the upper bound of Random.Range is exclusive, so the pick
		// always lands inside the list.
		if(items.Count > 0)
			return items[UnityEngine.Random.Range(0,items.Count)];
		else
			return GetRandomInRarity(rarities);
	}

	/// <summary>
	/// Returns two sums over every def that is not disabled: element 0 adds GetLevel() and element
	/// 1 adds maxForgeLevels. Chests and slot 171 are included; only slots whose disabled flag is
	/// set, 146 and 147 after Init, are left out. Example: two enabled defs at levels 3 and 1, each
	/// with maxForgeLevels 5, give {4, 10}.
	/// </summary>
	public static float[] GetCounts()
	{
		// A fresh array starts at zeros, so with no enabled defs the result is {0, 0}; callers
		// dividing element 0 by element 1 must handle that case.
		var counts = new float[2];
		for(var i = 0; i < Data.Length; i += 1)
		{
			if(Data[i].disabled == false)
			{
				counts[0] += Data[i].GetLevel();
				counts[1] += Data[i].maxForgeLevels;
			}
		}

		return counts;
	}


}
