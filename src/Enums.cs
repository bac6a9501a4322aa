/*
 * Declares the shared enums, small data structs and constant tables the game refers to by name,
 * grouped into regions by topic. Most enums end in a COUNT member whose value equals the number of
 * members above it, so it can size and bound arrays indexed by that enum. Members placed after
 * COUNT fall outside that range. A few enums pin explicit values that match ids held in data
 * tables, as their own comments state. The private jet subscreen indexes equippedRelics with
 * eRelicSlots, picks button colours with eUIColors and takes an animation curve through
 * eAnimCurves.
 */
using System.Collections.Generic;

#region General Enums

/// <summary>
/// RelicIngot is 0, so a default or unset UnlockMode reads as RelicIngot, not None.
/// </summary>
public enum UnlockMode
{
	RelicIngot,
	None
}
/// <summary>
/// None is 0, so a default-initialised value reports no failure.
/// </summary>
public enum DownloadFailureReason{
	None,
	FailedToGetTime,
	FailedToParseTime,
	FailedToDownloadSettings,
	FailedToParseJSON
}
/// <summary>
/// COUNT is 5, one past SpaceStation; ToString on the first member gives lower-case "smithery",
/// unlike the capitalised others.
/// </summary>
public enum eSmitheryBGs {
    smithery,
    Beach,
    Temple,
    Laboratory,
    SpaceStation,
    COUNT
}
/// <summary>
/// None is 2, after the two forge outcomes, so default(GameStatus) is ForgeSuccess rather than
/// None.
/// </summary>
public enum GameStatus {
    ForgeSuccess,
    ForgeFail,

    None
}
public enum GameState {
    Active,
    Inactive,
    FuelCheck
}
public enum GameMode {
    Normal,
    Forge,
    Unlock
}
/// <summary>
/// Both (2) and None (3) sit below COUNT, so COUNT is 4 and counts None as a member.
/// </summary>
public enum InputType {
    Left,
    Right,
    Both,
    None,
    COUNT
}

/// <summary>
/// None is 0 and COUNT is 5, so the four resources take values 1 to 4 and slot 0 of an array sized
/// by COUNT belongs to None.
/// </summary>
public enum eResources
{
	None,
	Gold,
	Gems,
    Iron,
    Plat,
	COUNT
}
public enum eLocks {
    MainMenuUpgrades,
    MainMenuForge,
    MainMenuRelics,
    COUNT
}
/// <summary>
/// COUNT is 28, one past FranchiseEarnings (27); values come from member order, so inserting a
/// member in the middle shifts every later value.
/// </summary>
public enum eStats
{
	Highscore,
	TotalTaps,
	TapsInDay,
	GearBuiltInDay,
	TotalGearBuilt,
	hTotalXP,
	TotalGoldEarned,
	TotalGoldSpent,
	TotalGearForged,
	TotalIronEarned,
	TotalIronSpent,
	TotalGemsEarned,
	TotalGemsBought,
	TotalGemsSpent,
    TotalPlatEarned,
    TotalPlatSpent,
    GnomeHits,
    HighestStreak,
    HighestPPS,
    ChestsFound,
    RewardedAdViews,
    AnniversaryGifts,
    PhotosTaken,
    SmitheryTradeIns,
    BlueprintsFound,
    hStarterPackages,
    FranchiseLevel,
    FranchiseEarnings,

    COUNT
}
/// <summary>
/// COUNT is 4, one past TimeSmithed.
/// </summary>
public enum eDailyStat {
    GoldEarned,
    IronEarned,
    GearBuilt,
    TimeSmithed,

    COUNT
}
/// <summary>
/// COUNT is 34, one past WatchTVAd (33); as with eStats, a member inserted mid-list renumbers all
/// that follow it.
/// </summary>
public enum eAchievementGoal {
    Taps,
    UnlockSmiths,
    BuildGear,
    FindBlueprint,
    ForgeItems,
    UpgradeCount,
    ReachStreak,
    ReachDay,
    RefuelTimes,
    CollectGold,
    CollectIron,
    OpenChests,
    PokeGnomes,
    GetCriticalHits,
    TapInDay,
    BuildInDay,
    ForgeLegendaryItems,
    CollectRelics,
    SpendGold,
    SmitheryTraded,
    DamageDealt,
    SmithArmor,
    SmithWeapon,
    SmithItem,
    SmithAccessory,
    SmithCommon,
    SmithUncommon,
    SmithRare,
    SmithEpic,
    SmithMythic,
    SmithLegendary,
    UseBoost,
    AcquireRecord,
    WatchTVAd,

    COUNT
}
/// <summary>
/// Values run Common 0 to Legendary 5 in declaration order, so numeric comparisons between rarities
/// follow that order; COUNT is 6.
/// </summary>
public enum eRarity
{
	Common,
	Uncommon,
	Rare,
	Epic,
	Mythic,
	Legendary,

	COUNT
}
/// <summary>
/// None is 0, so an unset attrib reads as None; SubScreenPrivateJet shows the gold icon beside a
/// relic's special text only when attrib differs from None.
/// </summary>
public enum eAttributes {
	None,
	Duration,
	PointBonus,
	HitPower,
	StunTime,
	MaxTemperature,
	TemperatureAccel,
	ForgeLevel,
	PowerVsWeapon,
	PowerVsArmor,
	PowerVsAccessory,
	GoldOnCompleteChance,
	CriticalHitChance,
	CriticalHitPower,
	RefuelAmount,
	RefuelLimit,
	RefuelBonus,
	GoldOnHitChance,
	IronRate,
	IronAmount,
	SmithSpecialChance,
	DuplicateItemSellRate,
	PowerMultiplier,
	BoostOnCompleteChance,
	UpgradeChestChance,
	StartTemperature,
	TempOnCompleteChance,
	TempOnCompleteAmount,
	PowerVsChests,
	PowerVsItems,
	PowerVsRelicIngot,
	EpicChestWeight,
	MythicChestWeight,
    LegendaryChestWeight,
    StreakOnCompleteChance,
    StreakOnCompleteAmount,
    DurationOnCompleteChance,
    DurationOnCompleteAmount,
    GnomeLife,
    GnomeSpawnRate,
    AutoHitRate,
    AutoHitPower,
    BonusIronChance,
    BonusIronAmount,
    MaxGold,
    PowerSlot0,
    PowerSlot1,
    StartDay2xStreak,
    StartDay3xStreak,
    DecreaseIronCostCommon,
    DoubleTreasureGnomeFinalRewardChance,
    IgnoreStreakLossChance,
    AutoRefuelChance,
    ReducedStunTimeinForge,
    IncreaseMerchantGold,
    CritAutoCompleteChance,
    ReduceHitCost,
    ReduceStunTime,
    PowerPerSecond,
    BonusSmithRollChance,
    BonusSmithRollChanceRare,
    BonusLegendaryChance,

	COUNT
}
public enum eBonusType {
	Smith,
	Prestige,
	Additive
}
/// <summary>
/// COUNT is 4, one past TemperatureBoost.
/// </summary>
public enum eBoostTypes
{
	Streak,
	DoublePower,
	ExtraTime,
	TemperatureBoost,

	COUNT
}
public enum eStoreItemCategory
{
    IAP,
	Chest,
    Trade,
    Boost,
    WatchAds,
    Special,
	COUNT
}
/// <summary>
/// None is 0, so an item with no flag set reads as None.
/// </summary>
public enum eStoreItemFlags {
    None,
    MostPopular,
    BestValue,
   COUNT
}
public enum eRewards
{
	Gold,
	Iron,
	Gems,
	Blueprint,
	Smith,
	Boost,
    KeyItem
}
public enum DisplayTypes
{
	None,
	Splitter
}
/// <summary>
/// None (7) follows COUNT (6), so it lies outside any array sized by COUNT.
/// </summary>
public enum eScreens
{
	Start,
	HUD,
	Warning,
	Intro,
	Camera,
	Screenshot,
	COUNT,
    None
}
public enum eSecrets {
    PokeGnome,
    JukeboxHero,
    Negotiate,
    HiddenPage,
    SecretUpgrade,
    SecretMenu,
    Streak,
    FoulBeast,
    IdleHands,
    DuckDynasty,
    NinjaLove,
    PlayerTwo,
    ChooChoo,
    COUNT
}
public enum eClickObjects {
    Gnome,
    VideoAdItem,
    MusicTrackItem,

    COUNT
}
/// <summary>
/// COUNT is 1, since Streak is the only condition; ANY (2) and NONE (3) lie beyond it.
/// </summary>
public enum eStatusEffectCondition {
    Streak,

    COUNT,

    ANY,
    NONE
}

/// <summary>
/// System.Serializable lets Unity serialize the two fields, so a field of this type can be filled
/// in the Inspector, pairing a MonoBehaviour with a name.
/// </summary>
[System.Serializable]
public struct CREntry
{
    public UnityEngine.MonoBehaviour Target;
    public string Name;
}

/// <summary>
/// Holds a store product id with its price as display text; it is not marked Serializable, so Unity
/// will not show it in the Inspector.
/// </summary>
public struct GameProduct
{
    public string id;
    public string localizedPrice;
}

#endregion

#region Platform

public enum ePlatforms
{
	IOS,
	Android,

	COUNT
}

public enum eSocialNetwork {
    Facebook,
    Twitter,
    All
}
public enum eSpace {
    PassThrough,
    UI,
    World
}

/// <summary>
/// Each member is a const string, so its value is copied into calling code at compile time;
/// changing one needs a rebuild of every assembly that uses it.
/// </summary>
public static class GooglePlayConstants
{
    public const string achievement_smiths = "YOUR_ACHIEVEMENT_SMITHS_ID";
    public const string achievement_build = "YOUR_ACHIEVEMENT_BUILD_ID";
    public const string achievement_blueprints = "YOUR_ACHIEVEMENT_BLUEPRINTS_ID";
    public const string achievement_forge = "YOUR_ACHIEVEMENT_FORGE_ID";
    public const string leaderboard_top_smiths = "YOUR_LEADERBOARD_TOP_SMITHS_ID";
    public const string achievement_tap = "YOUR_ACHIEVEMENT_TAP_ID";
    public const string achievement_upgrade = "YOUR_ACHIEVEMENT_UPGRADE_ID";
    public const string achievement_streak = "YOUR_ACHIEVEMENT_STREAK_ID";
    public const string achievement_day = "YOUR_ACHIEVEMENT_DAY_ID";
    public const string achievement_refuel = "YOUR_ACHIEVEMENT_REFUEL_ID";
    public const string achievement_gold = "YOUR_ACHIEVEMENT_GOLD_ID";
    public const string achievement_iron = "YOUR_ACHIEVEMENT_IRON_ID";
    public const string achievement_chests = "YOUR_ACHIEVEMENT_CHESTS_ID";
    public const string achievement_gnome = "YOUR_ACHIEVEMENT_GNOME_ID";
    public const string achievement_crit = "YOUR_ACHIEVEMENT_CRIT_ID";
    public const string achievement_tap_day = "YOUR_ACHIEVEMENT_TAP_DAY_ID";
    public const string achievement_build_day = "YOUR_ACHIEVEMENT_BUILD_DAY_ID";
    public const string achievement_legendary = "YOUR_ACHIEVEMENT_LEGENDARY_ID";
    public const string achievement_relics = "YOUR_ACHIEVEMENT_RELICS_ID";
    public const string achievement_spend = "YOUR_ACHIEVEMENT_SPEND_ID";
    public const string achievement_trade_in = "YOUR_ACHIEVEMENT_TRADE_IN_ID";
    public const string achievement_music = "YOUR_ACHIEVEMENT_MUSIC_ID";
    public const string achievement_video_ads = "YOUR_ACHIEVEMENT_VIDEO_ADS_ID";
}

/// <summary>
/// Each of its six constants has the same name and value as one in GooglePlayConstants, so either
/// class yields the same id for those six.
/// </summary>
public static class GooglePlayResources
{
    public const string achievement_smiths = "YOUR_ACHIEVEMENT_SMITHS_ID";
    public const string achievement_build = "YOUR_ACHIEVEMENT_BUILD_ID";
    public const string achievement_blueprints = "YOUR_ACHIEVEMENT_BLUEPRINTS_ID";
    public const string achievement_forge = "YOUR_ACHIEVEMENT_FORGE_ID";
    public const string leaderboard_top_smiths = "YOUR_LEADERBOARD_TOP_SMITHS_ID";
    public const string achievement_tap = "YOUR_ACHIEVEMENT_TAP_ID";
}
#endregion

#region Settings and Prefs

/// <summary>
/// COUNT is 3, one past NotificationId.
/// </summary>
public enum eSettings
{
	DisableMusic,
	DisableSound,
    NotificationId,
	COUNT
}

/// <summary>
/// COUNT is 12 and None is 13, outside an array sized by COUNT.
/// </summary>
public enum ePopups
{
	Confirmation,
	Dialog,
	WatchedAd,
	Squire,
	Reward,
	Anniversary,
	OpenChest,
    NewVersion,
    Message,
    ChestConfirm,
    Secrets,
    MusicTracks,
	COUNT,
	None
}

/// <summary>
/// Params is an untyped object array, so the receiver must know from Type how many arguments come,
/// in what order, and cast each one.
/// </summary>
internal struct UIPopupRequest
{
	public ePopups Type;
	public object[] Params;
}

#endregion

#region Sound
/// <summary>
/// COUNT is 9, one past Taptap.
/// </summary>
public enum eMusic{
    
    Main,
    Adv3,
    Adv2,
    Boss,
    Darkcastle,
    Lichbattle,
    Menu,
    Happy,
	Taptap,
   
    COUNT
}
/// <summary>
/// NONE is 0, so a default eSFX field names no sound; new sounds go before COUNT so it stays one
/// past the last value.
/// </summary>
public enum eSFX{
	NONE,
	DEFAULT,
	HammerHit,
	Start,
	Finish,
	MissHit,
	Coins,
	UI_MenuNeg,
	UI_MenuClick,
	BuildComplete,
	RecordScratch,
	HammerHitCritical,
	CoinOnHit,
	CoinSpend,
	GemAwarded,
	GemSpend,
    IronAwarded,
	IronSpend,
	ChestSpawn,
	ChestHit,
	ChestOpen,
	CountdownNumber,
	CountdownGo,
	Success,
	Failure,
	MerchantHit,
    SecretFound,
    CameraShutter,
    Fireworks,
    SelectSmithMale,
    SelectSmithFemale,
    SmithPurchased,
    UI_Pageturn,
    BoostSelected,
    AwardSmithCheer,
    AwardSmithRoar,
    AwardSmithSad,
    SmitheryTraded,

    SpecialGunfire,
    SpecialLaserVision,
    SpecialSword,
    SpecialLightning,
    SpecialLaserSwordAttack,
    SpecialTrumpGrunt,
    SpecialFireball,
    SpecialSing,

    AmbientParrot,
    AmbientNinja,
    Gnome_Hit,
    Dark_Lord_Breath,
    Fax_Machine,
    Text_Message_Send,
    Text_Message_Receive,
    Phone_Vibrate,
    
    Squire_Falls,
    Squire_Land,
    DialogChatter,
    Footsteps,
    Game_Over,
    
    UI_MenuAppear,
    UI_Shuffle,
    UI_Hit,
	Swoosh,

	Achievement,
	Streak,
	ItemAppeared,
    TakeDamage,
    SmithOrb,
    Refuel,
    SpecialHeatVision,
    SpecialTransform,
    SpecialEngine,
    RubberDucky,
    SpecialProtonLaser,
    StreakBonus,
    Warning_Noise,
    OrbRattle,
    Tick,
    TickEnd,
    TypeWriter,
    UI_MenuPositive,
    SadSound,
    SpecialWhipcrack,
    SpecialLaserSwordIgnite,
    CoinJingle,
	COUNT
}
#endregion
#region PlayerPrefs
public enum eActiveState {
    Active,
    Inactive
}
/// <summary>
/// The single member TopSmiths is 0; the trailing comma is allowed by C#.
/// </summary>
public enum eLeaderboard {
    TopSmiths,
}
#endregion
#region Game State

/// <summary>
/// COUNT is 11, one past PrivateJet.
/// </summary>
public enum eKeyItems {
    SmithGuide,
    Catalog,
    DraftTable,
    Jukebox,
    FaxMachine,
    Camera,
    Relics,
    JerryCan,
    TVAntenna,
    Backpack,
    PrivateJet,

    COUNT
}
/// <summary>
/// Background is 5; SubScreenPrivateJet uses (int)eRelicSlots.Background as the index into
/// equippedRelics, so slot values double as array positions and COUNT (6) is the slot count.
/// </summary>
public enum eRelicSlots {
    Floor,
    Ceiling,
    Wall,
    Shelf,
    Assistant,
    Background,

    COUNT
}
public enum eEnvObjects {
    Jukebox,

    COUNT
}
#endregion
#region Backgrounds
public enum eBackgrounds
{
    Smithery,
    Market,
    Intro,

    COUNT
}
#endregion

#region GUI

public enum eGameCmps
{
    SecretFound,
    BlueprintFound,
    Confetti,
    Transition,
    TapInstructions,
    TextNotif,
    StreakBonus,

    Debug,
    Tap,
    NowPlaying,
    TapGuide,

    COUNT
}

/// <summary>
/// Backed by byte, so each value fits in one byte; the values are explicit, so reordering members
/// leaves every tag unchanged.
/// </summary>
public enum TS_SerializedType : byte
{
    Int=17,
    Float=255,
    Bool=187,
    String=204,
    Array=170,
    List=119,
    Object=238
}

#endregion 
#region Sprites
public enum eSmithys
{
    a,
    b,
    c,
    d,
    e,
    f,
    g,
    h,
    i,
    j,
    k,
    l,
    m,
    n,
    o,
    p
}
#endregion
#region GUI Notifs
/// <summary>
/// COUNT is 5, one past StartFaxMachine.
/// </summary>
public enum eButtonNotifs {
    GuideBookStats,
    GuideBookAchievements,
    GuideBookKeyItems,
    GuideBookBonuses,
    StartFaxMachine,

    COUNT
}
#endregion
#region Animations
public enum eAnimStates {
    Idle,
    IdleActive,
    Swing,
    Angry,
    Sorry,
    Special
}
#endregion

#region TapObject
public enum TapGuideType {
    Achievement,
    SmithBonus,
    FirstSmithAquired,
    FirstRelicUnlocked,
    UnlockedFaxMachine,
    UnlockedGoldShop,

    COUNT
}
#endregion
#region Prestige
/// <summary>
/// Smith1 to Smith6 take 0 to 5 and Prestige1 to Prestige5 take 6 to 10, so COUNT is 11.
/// </summary>
public enum eBonuses
{
	Smith1,
	Smith2,
	Smith3,
	Smith4,
	Smith5,
	Smith6,
	Prestige1,
	Prestige2,
	Prestige3,
	Prestige4,
	Prestige5,
	COUNT
}
#endregion

#region Events
/// <summary>
/// COUNT is 15, one past RecievedJukebox (14), whose spelling must be kept wherever the name is
/// matched.
/// </summary>
public enum eEvents {
	FirstMarketBonus,
	FirstForgeScreen,
	FirstUpgradeScreen,
	FirstRelicScreen,
	FirstSmithScreen,
	ForgeIronBonus,
	Starter5Days,
	StarterLastDay,
    TapGuideAchievements,
    TapGuideSmithBonus,
    TapGuideFirstSmith,
    RelicIngotUnlock,
    TapGuideFaxMachine,
    TapGuideGoldShop,
    RecievedJukebox,

	COUNT
}
#endregion
#region FX
/// <summary>
/// COUNT is 26, one past DelorianFromRight.
/// </summary>
public enum eFX {
	AnvilHit,
	Coin,
	Spark,
	ItemMade,
	ItemMadeRare,
	Gear,
	SmithOrb,
	Blueprint,
	Iron,
	Gem,
	Tap,
	IronBar,
	BonusItem,
	SmithOrbRare,
	ChestAppear,
	ChestAppearRare,
	TextOomph,
	TextPow,
	Refueled,
    OutOfFuel,
    CollectReward,
    SamusMissile,
    SamusExplosion,
    RelicIngotAppear,
    DelorianFromLeft,
    DelorianFromRight,

	COUNT
}
#endregion

#region Cloud

/// <summary>
/// Unlike most enums here it has no COUNT member.
/// </summary>
public enum eMetrics
{
	DailyTaskComplete,
	RefuelStart,
	RefuelWatchedAd,
	RefuelPaidGems,
	VideoAdOfferStart,
	VideoAdOfferGold,
	VideoAdOfferIron,
    VideoAdOfferGems,
    MusicTrackOfferStart,
    MusicTrackOfferBoughtGold,
    MusicTrackOfferBoughtGems,
	AwardSmithRerollStart,
	AwardSmithRerollWatchedAd,
	AwardSmithRerollPaidGems,
	DayOver,
	DayOverGearTotal,
	DayOverGoldTotal,
	StoreTransaction,
    StorePurchaseIAP,
    GameLoaded,
    ResourceGoldEarned,
    ResourceGoldSpent,
    ResourceGemEarned,
    ResourceGemSpent,
    ResourceIronEarned,
    ResourceIronSpent,
    ResourcePlatEarned,
    ResourcePlatSpent,
	AchievementCollected,
	ForgeSuccess,
	ForgeRetryWatchedAd,
	ForgeRetryPaidIron,
	RelicBought,
	UpgradeBought,
	SmithAwarded,
	SmithBought,
	SmithUsed,
	BoostUsed,
    FollowFB,
    FollowTwitter,
    RateUsYes,
    RateUsNo,
    SmitheryTradeIn,
    FollowDashQuest,
    BoughtStarterPackage,
    FollowHappyCube,
    FollowTurretGuy
}
#endregion

#region Ads

/// <summary>
/// None is 3, the last member, so a default eAdNetworks value is Unity, not None.
/// </summary>
public enum eAdNetworks
{
    Unity,
    Chartboost,
    Admob,
    None
}
public enum eAdType
{
    Interstitial,
    Video
}
#endregion

#region Other game enums

/// <summary>
/// Values equal the UIManager.SubScreens slots; None follows COUNT, as in eScreens and ePopups.
/// </summary>
public enum eSubscreen
{
	Smiths,
	Upgrade,
	Forge,
	GameOver,
	ForgeOver,
	OutOfFuel,
	AwardSmith,
	Relics,
	Shop,
	Options,
	MusicFound,
	VideoAdOffer,
	GuideBook,
	Prestige,
	Rate,
	BlueprintsFound,
	Cheats,
	DailyTask,
	Starter,
	Franchise,
	PrivateJet,
	COUNT,
	None
}
public enum eStoreItemTypes
{
	Gems,
	ConvertToGold,
	ConvertToIron,
	WatchAdForGold,
	Boost,
	BlueprintCrate,
	SquireChest,
	KingChest,
	StarterPackage,
	Franchise
}
/// <summary>
/// Names are lower-cased into sprite paths; the order is the sort order of the pattern lists.
/// </summary>
public enum eSubTypes
{
	Weapon,
	Armor,
	Accessory,
	Item,
	Chest,
	RelicIngot
}
public enum eUnlockType
{
	Normal,
	Buy,
	Facebook,
	Twitter,
	DownloadDashQuest,
	DownloadTurretGuy,
	DownloadHappyCube
}
public enum eVideoOfferType
{
	BonusGold,
	BonusIron,
	BonusGems
}
/// <summary>
/// BuildPatterns ids of the chests. They must stay consecutive: ChooseChest upgrades a chest by
/// adding 1 to its id.
/// </summary>
public enum eItems
{
	/// <summary>
	/// Special0 is 11, so the rest follow as 12, 13, then Chest_Epic 14, Chest_Mythic 15 and
	/// Chest_Legendary 16; adding 1 to 14 gives Mythic and to 15 gives Legendary, while 16 plus 1
	/// matches no member.
	/// </summary>
	Special0 = 11,
	Special1,
	Special2,
	Chest_Epic,
	Chest_Mythic,
	Chest_Legendary
}
/// <summary>
/// BuildPatterns ids. SimpleKey is the first blueprint a player finds and the fallback pattern:
/// 127 "Pewter Ring", the first common pattern that has a blueprint.
/// </summary>
public enum ePatterns
{
	SimpleKey = 127,
	/// <summary>
	/// 171 is a BuildPatterns id like SimpleKey; the two members are not consecutive.
	/// </summary>
	Chest_Weapon_Forge_RelicIngot = 171
}
/// <summary>
/// RelicData ids. Weapon_Rack is 29, the Ninja assistant relic: its "hearts" show when a Ninja
/// smith works beside it (the NinjaLove secret).
/// </summary>
public enum eRelicIDs
{
	Weapon_Rack = 29,
	/// <summary>
	/// DefaultBackground is 35, a RelicData id like Weapon_Rack.
	/// </summary>
	DefaultBackground = 35
}
/// <summary>
/// Locked is 0, the value of a new save.
/// </summary>
public enum eLockStatus
{
	Locked,
	UnlockedAndSeen
}
public enum eKeyStatus
{
	NotCollected,
	Collected
}
/// <summary>
/// Indices into C.UIColors.
/// </summary>
public enum eUIColors
{
	/// <summary>
	/// Button is 6 and Header is 8; SubScreenPrivateJet colours its Equip button Header when the
	/// relic is equipped and Button otherwise.
	/// </summary>
	textColor0,
	textColor1,
	textColor2,
	textColor3,
	textColor4,
	textColor5,
	Button,
	Orange,
	Header,
	COUNT
}
/// <summary>
/// Indices into AnimCurves.animCurves; the other slots are used by number.
/// </summary>
public enum eAnimCurves
{
	/// <summary>
	/// ExpoOut is slot 0; SubScreenPrivateJet passes animCurves[(int)eAnimCurves.ExpoOut] when it
	/// pops the relic icon.
	/// </summary>
	ExpoOut = 0,
	CurveLinear = 3,
	CurveSqrt = 6
}
/// <summary>
/// SFX must stay 0: ScreenStart passes (int)eAudioMixers.SFX in Play2DSound's repeatCount place,
/// so the sound plays once.
/// </summary>
public enum eAudioMixers
{
	SFX
}
#endregion
