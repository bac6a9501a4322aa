/*
 * Runs one scene's game as a single MonoBehaviour that other classes reach through the static
 * Instance. Awake builds the object pools, loads the save, the data tables and the room objects,
 * and connects ads, the server and the store. Start sets the base attribute values and shows the
 * first screen, and Update advances the day while CurGameState is Active. A Normal day goes
 * StartGame → StartGameCR (reset, controller init, wait for a tap) → Active ticking of timer,
 * temperature, auto hits and iron → time runs out → a refuel through RefuelCR, or GameOver →
 * GameOverCR, which pays out, saves and advances the day. Gameplay numbers come from
 * GetAttribValue, which adds upgrades, smiths, relics, boosts, bonuses and status effects to the
 * attribs array, and effects come from a static pool keyed by name.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.SocialPlatforms;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Random = UnityEngine.Random;

/// <summary>
/// Class that manages the state and contexts of the game.
/// This is implemented with the general game state machine per the following Game Programming Patterns:
/// http://gameprogrammingpatterns.com/state.html#a-single-state-machine
/// </summary>
public class GameManager : MonoBehaviour
{
    #region public
    /// <summary>
    /// Setting the flag also sets the debug component's Alpha to 1 or 0, so UIManager.Instance must
    /// already exist; Awake writes the backing field directly for that reason, while Start and
    /// DebugChecks go through this setter.
    /// </summary>
    public bool DisplayDebug
    {
        get { return displayDebug; }
        set { displayDebug = value; UIManager.Instance.Cmps[(int)eGameCmps.Debug].Alpha = value ? 1 : 0; }
    }

    //Initalized.
    public static GameManager Instance;
    /// <summary>
    /// Base value per attribute, indexed by eAttributes; Start fills some entries and the rest stay
    /// 0, and GetAttribValue adds every modifier on top of the value stored here.
    /// </summary>
    [NonSerialized]
    public float[] attribs = new float[(int)eAttributes.COUNT];
    /// <summary>
    /// Number of items built this day per pattern ID, sized to the pattern table; BuiltItem
    /// increments it, GetRewardAmount walks it to price the day, and ResetStats swaps in a new
    /// zeroed array.
    /// </summary>
    [NonSerialized]
    public int[] buildList = new int[BuildPatterns.Data.Length];
    /// <summary>
    /// Pattern IDs in the order they were built this day; BuiltItem appends and ResetStats clears
    /// it.
    /// </summary>
    [NonSerialized]
    public List<int> buildListOrdered = new List<int>();
    /// <summary>
    /// Blueprint definitions found this day, appended by ModifyBlueprint and cleared by ResetStats;
    /// a blueprint found twice is listed twice.
    /// </summary>
    [NonSerialized]
    public List<BuildPatternDef> blueprintsFound = new List<BuildPatternDef>();
    /// <summary>
    /// Two slots that ResetStats replaces with a fresh zeroed array each day.
    /// </summary>
    [NonSerialized]
    public float[] powerPerSecond = new float[2];
    /// <summary>
    /// Boosts chosen for the day; ModifyCurBoosts edits it, GetAttribValue adds each entry's value
    /// to its attribute, StartGameCR takes one of each from the saved stock, and GameOverCR swaps
    /// in an empty list after a Normal day.
    /// </summary>
    [NonSerialized]
    public List<BoostDef> curBoosts = new List<BoostDef>();
    /// <summary>
    /// Scales how fast Update advances the day timer, temperature, auto-hit timer and iron ticker;
    /// ResetStats puts it back to 1.
    /// </summary>
    [NonSerialized]
    public float timeMultiple = 1;
    /// <summary>
    /// Index of the room shown, or -1 before the first SetBackground call so that call is not
    /// skipped as a repeat.
    /// </summary>
    [NonSerialized]
    public int currentBackground = -1;
    /// <summary>
    /// Attribute modifiers that GetAttribValue adds in; Update counts down every effect whose time
    /// is not -1 and drops it once its time falls below zero, so -1 marks one that only
    /// RemoveStatusEffect clears.
    /// </summary>
    [NonSerialized]
    public List<StatusEffect> statusEffects = new List<StatusEffect>();
    /// <summary>
    /// Net change of each resource this day; ModifyResources adds to the gold and iron entries
    /// only, and ResetStats replaces the array.
    /// </summary>
    [NonSerialized]
    public float[] dailyStats = new float[(int)eResources.COUNT];
    /// <summary>
    /// Room roots found by name in Awake; SetBackground also uses each index to place the camera 40
    /// units per room along X.
    /// </summary>
    [NonSerialized]
    public Transform[] Backgrounds = new Transform[(int)eBackgrounds.COUNT];
    /// <summary>
    /// Five backdrops instantiated in Awake from resources numbered 0 to 4; SetCurrentSmitheryBG
    /// activates the one whose index is stored in the equipped background relic.
    /// </summary>
    [NonSerialized]
    public GameObject[] SmitheryBGs = new GameObject[5];
    /// <summary>
    /// Scene object per key item; only the entries filled in Awake are set, and SetEnvKeyItem skips
    /// the null ones.
    /// </summary>
    [NonSerialized]
    public GameObject[] EnvKeyItems = new GameObject[(int)eKeyItems.COUNT];
    /// <summary>
    /// StartGameCR puts this back to None each time the day turns Active.
    /// </summary>
    [NonSerialized]
    public GameStatus GameStatus = GameStatus.None; //Login, Purchase, Adpod etc. to track whats happening with Application.
    /// <summary>
    /// Wrapper for login, leaderboard, achievements, purchases and cloud saves, set up in Awake
    /// with the Handle methods below as callbacks.
    /// </summary>
    [NonSerialized]
    public UnityServices Services = new UnityServices();

    /// <summary>
    /// Seconds spent waiting with no popup and no tap instructions; once past idleTapReminderBuffer
    /// the tap reminder appears.
    /// </summary>
    [NonSerialized]
    public float idleTimer;
    /// <summary>
    /// Countdown after the fuel runs out; it starts at endOfDayBuffer, and Update treats exact
    /// equality with that start value as the first out-of-fuel frame so the effect plays once.
    /// </summary>
    [NonSerialized]
    public float endOfDayTimer;
    [NonSerialized]
    public float checkConnectionTimer;

    /// <summary>
    /// Set when the tap reminder has been shown so Update does not show it again each frame;
    /// ResetStats clears it.
    /// </summary>
    [NonSerialized]
    public bool isIdle;
    /// <summary>
    /// Latch that lets GameOver start GameOverCR once per day unless forced; ResetStats clears it.
    /// </summary>
    [NonSerialized]
    public bool isGameOver;
    /// <summary>
    /// True while a coroutine waits for the first tap or for the free-boost popup to close; Update
    /// runs the idle reminder while it is set.
    /// </summary>
    [NonSerialized]
    public bool waitingToStart;
    /// <summary>
    /// Keeps the low-time warning sound to one play per day, the first frame with two seconds or
    /// less left.
    /// </summary>
    [NonSerialized]
    public bool playedWarning;
    /// <summary>
    /// Makes the automatic refuel chance roll once per run-out; Refuel and StartGame clear it so a
    /// later run-out rolls again.
    /// </summary>
    [NonSerialized]
    public bool AutoRefuelChanceRolled;
    [NonSerialized]
    public int score;
    [NonSerialized]
    public int tapsInDay;
    /// <summary>
    /// Refuels used this day; Update compares it with the RefuelLimit attribute before offering
    /// another, and GameOverCR only runs the ad logic while it is zero.
    /// </summary>
    [NonSerialized]
    public int refuelCount;
    /// <summary>
    /// Raw value behind the Temperature property, which clamps reads to zero or more.
    /// </summary>
    [NonSerialized]
    public float temperature;
    /// <summary>
    /// Seconds of fuel left; Update lowers it by deltaTime × timeMultiple and clamps it between 0
    /// and roundTime.
    /// </summary>
    [NonSerialized]
    public float timeLeft;
    /// <summary>
    /// Upper clamp for timeLeft; SetTimeLeft uses the Duration attribute in Normal mode and the
    /// given time in other modes.
    /// </summary>
    [NonSerialized]
    public float roundTime;
    /// <summary>
    /// Seconds of stun left; IsStunned reads it, and Update lowers it and clears the stun display
    /// when it reaches zero.
    /// </summary>
    [NonSerialized]
    public float stunTimer;
    /// <summary>
    /// Scaled time since the last automatic hit; it is set back to zero, not reduced, when a hit
    /// fires, so any overshoot past the rate is dropped.
    /// </summary>
    [NonSerialized]
    public float autoHitTimer;
    [NonSerialized]
    public int buildCount;
    /// <summary>
    /// Chests queued this day by ModifyChestTicker; ResetStats zeroes it.
    /// </summary>
    [NonSerialized]
    public int chestsFound;
    [NonSerialized]
    public int relicIngotFound;
    /// <summary>
    /// Extra gold that GetRewardAmount adds to the day's payout; ResetStats zeroes it.
    /// </summary>
    [NonSerialized]
    public int bonusGold;
    [NonSerialized]
    public int watchedAdSmithRerollCount;
    /// <summary>
    /// Set once in Awake and passed to the services wrapper.
    /// </summary>
    [NonSerialized]
    public DateTime loginTime;

    /// <summary>
    /// The scene's ingot, found by name in Awake; CreateIngot, CreateChest and CreateRelicIngot
    /// toggle it so one hit target shows at a time.
    /// </summary>
    [NonSerialized]
    public Ingot Ingot;
    /// <summary>
    /// Instantiated from chestPrefab on the first CreateChest, then reactivated and re-initialised
    /// on later calls.
    /// </summary>
    [NonSerialized]
    public Chest Chest;
    /// <summary>
    /// Instantiated from relicIngotPrefab on the first CreateRelicIngot, then reactivated on later
    /// calls.
    /// </summary>
    [NonSerialized]
    public RelicIngot relicIngot = null;
    /// <summary>
    /// Relic chosen by GetPatternDefFromRelicIngot and passed to the relic ingot's Init.
    /// </summary>
    [NonSerialized]
    public RelicDef relicIngotDefSelected = null;
    /// <summary>
    /// Created on first request by CreateClickObject; StartGameCR and GameOverCR change its state
    /// only when it is not Hidden.
    /// </summary>
    [NonSerialized]
    public Gnome Gnome;
    
    /// <summary>
    /// Every EnvObject in the scene when Awake runs; UpdateEnvironment calls Init on each.
    /// </summary>
    [NonSerialized]
    public EnvObject[] EnvObjects;
    /// <summary>
    /// Scene relic objects sorted by slot number in Awake, so with one object per slot an
    /// eRelicSlots value indexes this array, as the Assistant hearts lookups do.
    /// </summary>
    [NonSerialized]
    public EnvRelic[] EnvRelics;

    /// <summary>
    /// Component on this same GameObject; ticked every frame and called for hits, resets and
    /// pattern changes.
    /// </summary>
    [NonSerialized]
    public Controller Controller; 
    /// <summary>
    /// Taken from the main camera; SetBackground also moves the camera through it.
    /// </summary>
    [NonSerialized]
    public CameraShake CamShake;
    /// <summary>
    /// Only Active advances the day in Update, and Inactive listens for the escape key; coroutines
    /// switch it to pause play during refuels and game over.
    /// </summary>
    [NonSerialized]
    public GameState CurGameState;
    /// <summary>
    /// Decides whether the timer runs, how a day ends, and what GameOverCR pays out.
    /// </summary>
    [NonSerialized]
    public GameMode CurGameMode;
    [NonSerialized]
    public UnlockMode CurUnlockMode;
    /// <summary>
    /// Added as a component in Awake before Init is called on it.
    /// </summary>
    [NonSerialized]
    public ServerManager Server;

    /// <summary>
    /// Root under this object for every pooled instance that MakeGeneric creates.
    /// </summary>
    [NonSerialized]
    public static GameObject GenericsParent;
    /// <summary>
    /// Holds the coins, iron and gems made up front by PreloadRawResources.
    /// </summary>
    [NonSerialized]
    public static GameObject GenericsPreLoadedParent;
    [NonSerialized]
    public static GameObject SoundsParent;
    /// <summary>
    /// Loaded at the end of Awake and instantiated by CreateRelicIngot.
    /// </summary>
    [NonSerialized]
    public static RelicIngot relicIngotPrefab;

    /// <summary>
    /// Refreshed on each StartGame from RelicData; decides whether the relic ingot day can switch
    /// the mode to Unlock.
    /// </summary>
    [NonSerialized]
    public static bool CanGetRelicIngots;
    #endregion

    #region static

    /// <summary>
    /// Prefab per pool name, filled by AddGenericPrefabToDic; GetGeneric can only instantiate names
    /// registered here.
    /// </summary>
    [NonSerialized]
    public static Dictionary<string, Component> genericPoolPrefabs = new Dictionary<string, Component>();
    /// <summary>
    /// Queue of inactive pooled objects per name; GetGeneric creates a name's queue on its first
    /// request, and GenericDead only queues objects whose name already has one.
    /// </summary>
    [NonSerialized]
    public static Dictionary<string, Queue<Component>> genericPoolInctive = new Dictionary<string, Queue<Component>>();
    /// <summary>
    /// Filled in Awake with one entry per relic table row, keyed by the icon name built from the
    /// row index.
    /// </summary>
    [NonSerialized]
    public static Dictionary<string, Sprite> relicIconSprites;
    /// <summary>
    /// Minimum seconds between UI refreshes during Active play, so at most about twenty refreshes
    /// per second.
    /// </summary>
    [NonSerialized]
    public static float UIUpdateDelay = 0.05f;
    [NonSerialized]
    public static float UICurDelayVal = 0;
    /// <summary>
    /// Cleared at the start of StartGameCR and set once the free-boost popup has closed.
    /// </summary>
    [NonSerialized]
    public static bool gotFirstFreeBoosts = false;



    int FrameCount = 0;
    float Timer = 0;
    float FPS = 0;
    /// <summary>
    /// Frames counted in the current second by DebugChecks; displayPerSec keeps the last full
    /// second's count for the debug text.
    /// </summary>
    public static int updatesPerSec;
    public static int displayPerSec;
    /// <summary>
    /// Mean frame time over the last full second measured by DebugChecks.
    /// </summary>
    public static float avgDTperSec;
    public static float curUpdateTime;
    /// <summary>
    /// UI refreshes in the current second, counted in Update; DebugChecks copies it into
    /// CurUIUpdatesPerSec and zeroes it each second.
    /// </summary>
    public static int UIUpdatesPerSec;
    public static int CurUIUpdatesPerSec;

    /// <summary>
    /// Tap rate counter; DebugChecks copies it to CurTapsPerSec and zeroes it each second.
    /// </summary>
    public static int TapsPerSec;
    public static int CurTapsPerSec;
    /// <summary>
    /// World-space bounds of the main camera's view, set in Start and again whenever gizmos draw;
    /// the drive-by effect uses them to start and end off screen.
    /// </summary>
    public static float MAXX = 0f;
    public static float MAXY = 0f;
    public static float MINX = 0f;
    public static float MINY = 0f;
    /// <summary>
    /// While true, Update stops lowering timeLeft while temperature, auto hits and iron keep
    /// running; DelorianDriveByCR sets and clears it.
    /// </summary>
    public static bool TimeDecrementPaused;
    public static bool otherTimeStats = false;
    public static List<float> updatesDTAccum = new List<float>();

    #endregion

    #region private

    //Unserialized.
    public static ScrollLabelNGUI scrollLabelPrefab;
    /// <summary>
    /// Loaded in Awake and instantiated by CreateChest.
    /// </summary>
    public static Chest chestPrefab;

    /// <summary>
    /// Shared result of CreateFX: slot 0 the main effect, slot 1 the text effect. Each call returns
    /// this same array, so a caller that keeps it sees the next call's results.
    /// </summary>
    private GameObject[] FXResult = new GameObject[2];

    float UpdateInterval = 0.5f;

    /// <summary>
    /// Seconds between running out of time and ending the day, letting the last hit finish.
    /// </summary>
    float endOfDayBuffer = 0.5f;
    /// <summary>
    /// Seconds of idle waiting before the tap reminder appears.
    /// </summary>
    float idleTapReminderBuffer = 3;
    /// <summary>
    /// Left smith spawn point; SpawnCharacter mirrors X for slot 1: -4.1 + (-4.1 × -2) × 1 = 4.1.
    /// </summary>
    float spawnY = -2;
    float spawnX = -4.1f;

    //Debug.

    private bool displayDebug;


    #endregion

    #region derived
    /// <summary>
    /// True while any stun time remains.
    /// </summary>
    public bool IsStunned
    {
        get
        {
            return stunTimer > 0;
        }
    }

    /// <summary>
    /// Reads never go below zero while writes are stored as given, so setting -2 reads back as 0.
    /// </summary>
    public float Temperature
    {
        get
        {
            return Mathf.Max(temperature, 0);
        }
        set
        {
            temperature = value;
        }
    }

    /// <summary>
    /// Normal plus rare smith rolls held; GameOverCR goes to the smith award instead of the game
    /// over screen when this is above zero.
    /// </summary>
    public int SmithOrbCount
    {
        get
        {
            return SaveManager.ActivePlayer.smithRolls + SaveManager.ActivePlayer.smithRollsRare;
        }
    }
    #endregion

    #region init
    /// <summary>
    /// Order matters: the pool roots must exist before LoadFXPrefabs and PreloadRawResources, the
    /// save must load before PlayerLoaded, SetCurrentSmitheryBG and the store loop, and
    /// StoreItemData must be initialised before its bundle IDs are split. A duplicate manager is
    /// destroyed, and Destroy only takes effect at the end of the frame.
    /// </summary>
    void Awake()
    {
        //Set debug.
        if (Dbg.IsDebug)
            displayDebug = true;

		// Started before the singleton check and all loading below.
		PlayIntroMovie.Play();

        //Set instance to this.
        if (Instance == null)
            Instance = this;

        //If the instance isn't this, destroy this
        else if (Instance != this)
            Destroy(gameObject);

        //Create object pools.
        GenericsParent = new GameObject("Generic Pool");
        // Parents to Instance rather than this, so the pools sit under the manager that holds the
        // singleton.
        GenericsParent.transform.SetParent(Instance.transform);

        GenericsPreLoadedParent = new GameObject("Generics PreLoaded");
        GenericsPreLoadedParent.transform.SetParent(GenericsParent.transform);

        SoundsParent = new GameObject("Sound Pool");
        SoundsParent.transform.SetParent(Instance.transform);

		SoundManager.PreLoadSoundSources();


        // Prefab for scrolling labels, kept in a static field.
        scrollLabelPrefab = Resources.Load<ScrollLabelNGUI>("ui/CmpScrollingLabel");

        // Preload icon sprites per relic:
        relicIconSprites = new Dictionary<string, Sprite>();

        loginTime = DateTime.Now;

        //Turn off exceptions for MissingReferenceException (destroyed object still in pool).
        Assert.raiseExceptions = false;

        //Load player's save file.
        SaveManager.Init();

        //Find rooms.
        Backgrounds[(int)eBackgrounds.Smithery] = GameObject.Find("BG_Smithery").transform;
        Backgrounds[(int)eBackgrounds.Market] = GameObject.Find("BG_Market").transform;
        Backgrounds[(int)eBackgrounds.Intro] = GameObject.Find("BG_Intro").transform;
        // The scene must contain objects with these exact names; GameObject.Find returns null when
        // no match exists and the member access after it then fails.
        Ingot = GameObject.Find("Ingot").GetComponent<Ingot>();

        //Find objects and equip them.
        EnvObjects = FindObjectsOfType<EnvObject>();
        // Sorting by slot number makes array position follow eRelicSlots order.
        EnvRelics = FindObjectsOfType<EnvRelic>().OrderBy(x => (int) x.relicSlot).ToArray();

		// Populate EnvKeyItems.
		EnvKeyItems[(int)eKeyItems.Jukebox] = Backgrounds[(int)eBackgrounds.Smithery].transform.Find ("Jukebox").gameObject;
		// Key items are children of the smithery room, looked up by name under it.
		EnvKeyItems[(int)eKeyItems.FaxMachine] = Backgrounds[(int)eBackgrounds.Smithery].transform.Find ("FaxMachine").gameObject;

        //Set controller and camera shake references.
        Controller = GetComponent<Controller>();
        // Camera.main is the enabled camera tagged MainCamera; CamShake stays null if it has no
        // CameraShake component, and ShakeCamera checks for that.
        CamShake = Camera.main.gameObject.GetComponent<CameraShake>();

        //Initialize other objects.
        SaveManager.ActivePlayer.PlayerLoaded();

        // Gives the ad system a getter and a setter for music volume plus callbacks; the second
        // callback counts a rewarded ad view, which GameOverCR uses for the ad avoidance chance,
        // and the last logs an error and shows a connection popup.
        AdsManager.Init(gameObject, () => SoundManager.Instance.MusicVolume, (float Volume) => SoundManager.Instance.MusicVolume = Volume, () => false, () =>
        {
        },

        () =>
        {
            SaveManager.SetStat(eStats.RewardedAdViews, 1);
        },

        () =>
        {
            Debug.LogError("[Error] Failed to watch ad!");
            UIManager.Instance.SetPopup(ePopups.Squire, new object[] { "Whoops! Please check your connection and try again.", null, "_red" });
        });

        // Services
        Server = gameObject.AddComponent<ServerManager>();
        // HandleServerSettings receives the downloaded settings; it builds the app version from
        // the same literal.
        Server.Init("1.2.4", HandleServerSettings);

        // Loading data first ...
        SoundData.Init();
        MusicData.Init();
        BuildPatterns.Init();
        UpgradeData.Init();
        SmithyData.Init();
        RelicData.Init();
        AchievementData.Init();
        StoreItemData.Init();
        BoostData.Init();
        VideoAdOfferData.Init();
        KeyItemData.Init();
        BonusData.Init();
        AnniversaryData.Init();
        DailyTaskData.Init();
        RewardData.Init();
        LoadFXPrefabs();
        // Relies on LoadFXPrefabs having just registered the coin, iron and gem prefabs, since
        // GetGeneric cannot create unregistered names.
        PreloadRawResources();



        // Store products are split by whether they are consumable; only IAP and Special entries
        // with a bundle ID go to the store.
        List<string> consumableIds = new List<string>();
        List<string> nonConsumableIds = new List<string>();

        for (int i = 0; i < StoreItemData.Data.Length; ++i)
        {
            StoreItemDef def = StoreItemData.Data[i];

            if (string.IsNullOrEmpty(def.bundleID))
                continue;

            if ((def.category == eStoreItemCategory.IAP || def.category == eStoreItemCategory.Special))
            {
                if (def.consumable)
                    consumableIds.Add(def.bundleID);
                else
                    nonConsumableIds.Add(def.bundleID);
            }
        }

        // Services
        Services.Init
        (
            new[] { "ts_leaderboard_0" },
            new[] { "YOUR_ACHIEVEMENT_ID" },
            consumableIds.ToArray(),
            nonConsumableIds.ToArray(),
            HandleAuthentication,
            HandlePurchaseSucceded,
            HandlePurchaseFailed,
            HandleStoreInitializationFailed,
            loginTime,
            (Func<byte[]>)SaveManager.SaveToBytes,
            (Action<string>)SaveManager.LoadPlayerFromCloud,
            HandlePurchaseBegin,
            HandlePurchaseEnd
        );

        // Reported after the services are set up.
        ServerManager.ReportLogin();
        ServerManager.PingTest();

        // *************

        Transform p = Backgrounds[(int)eBackgrounds.Smithery];

        // Each backdrop is instantiated under the smithery room, named after its index and
        // deactivated; SetCurrentSmitheryBG then turns on the equipped one.
        for(int i = 0; i < SmitheryBGs.Length; ++i)
        {
            string resourceName = "enviro/BGs/static_" + i;
            GameObject bgPrefab = Instantiate(Resources.Load(resourceName)) as GameObject;
            TinyUtils.SetParent(bgPrefab, p, false);
            TinyUtils.SetName(bgPrefab, "static_" + i);
            bgPrefab.SetActive(false);
            SmitheryBGs[i] = bgPrefab;
        }

        

        // Needs SmitheryBGs filled and the player loaded, which is why it follows both.
        SetCurrentSmitheryBG();

        // Icon key "relicIcon_" plus the row index, e.g. row 3 is stored under relicIcon_3; a
        // missing sprite is stored as null.
        for (int i = 0; i < RelicData.Data.Length; i++)
        {
            string iconName = "relicIcon_" + i;
            relicIconSprites[iconName] = Resources.Load<Sprite>("relicIcons/" + iconName);
        }

        relicIngotPrefab = Resources.Load<RelicIngot>("RelicIngot");
        chestPrefab = Resources.Load<Chest>("Chest");
    }

    /// <summary>
    /// Base attribute values; attributes not set here keep a base of 0, so StunTime,
    /// StartTemperature, IronRate, AutoHitPower and others come entirely from upgrades, smiths,
    /// relics, boosts, bonuses or effects.
    /// </summary>
    void Start()
    {
        attribs[(int)eAttributes.TemperatureAccel] = 5;
        attribs[(int)eAttributes.ReduceHitCost] = 1;
        attribs[(int)eAttributes.Duration] = 10;
        attribs[(int)eAttributes.MaxTemperature] = 5;
        attribs[(int)eAttributes.AutoHitRate] = 1;
        attribs[(int)eAttributes.ReduceStunTime] = 5;
        attribs[(int)eAttributes.PowerPerSecond] = 1;
        attribs[(int)eAttributes.RefuelAmount] = 0.5f;
        attribs[(int)eAttributes.AutoRefuelChance] = 25;
        attribs[(int)eAttributes.RefuelLimit] = 1;
        attribs[(int)eAttributes.BonusSmithRollChance] = 1;
        attribs[(int)eAttributes.BonusSmithRollChanceRare] = 1;
        attribs[(int)eAttributes.BonusLegendaryChance] = 1;
        attribs[(int)eAttributes.DuplicateItemSellRate] = 1;

        // The game opens paused; StartGameCR later switches to Active.
        CurGameState = GameState.Inactive;

        //Set
        Ingot.gameObject.SetActive(false);
        // Brings env objects, relics, key items and the jukebox in line with the loaded save
        // before the first screen shows.
        UpdateEnvironment();
        UIManager.Instance.Init(eScreens.Warning);
        SpawnCharacter();

        //Start default background music.
        SoundManager.Instance.SetMusicTrack(eMusic.Main, 3);

        //Start default room.
        SetBackground(eBackgrounds.Smithery, true);

        //Disable debug in build.
        if (!Dbg.IsDebug)
            DisplayDebug = false;

        // Caches the camera bounds once; OnDrawGizmos refreshes them while gizmos draw.
        MAXX = TinyUtils.CamToWorldMaxX(Camera.main);
        MAXY = TinyUtils.CamToWorldMaxY(Camera.main);
        MINX = TinyUtils.CamToWorldMinX(Camera.main);
        MINY = TinyUtils.CamToWorldMinY(Camera.main);
    }
    #endregion

    #region update
    /// <summary>
    /// Each frame: UI tick, debug checks, controller tick, the idle reminder while waiting or
    /// inactive, then the state switch. The UI refresh at the end of the Active case is throttled
    /// by UIUpdateDelay.
    /// </summary>
    void Update()
    {
        UIManager.Instance.Tick();
        DebugChecks();

        //Control smiths.
        Controller.Tick();



        // The idle reminder counts only while no popup and no tap instructions are showing, so
        // opening one of them pauses the count.
        if (waitingToStart || CurGameState == GameState.Inactive)
        {
            // SetCmp for the tap reminder runs only on the first frame past the buffer; isIdle
            // then holds it off.
            if (UIManager.Instance.activePopup == ePopups.None && !UIManager.Instance.Cmps[(int)eGameCmps.TapInstructions].isActiveAndEnabled)
            {
                idleTimer += Time.deltaTime;

                if (idleTimer > idleTapReminderBuffer)
                {
                    if (!isIdle)
                        UIManager.Instance.SetCmp(eGameCmps.Tap);

                    isIdle = true;
                }               
            }
        }

        switch (CurGameState)
        {
            case GameState.Active:

                //Do logic modifiers.
                if (statusEffects.Count > 0)
                {
                    // The index steps back after RemoveAt so the element that shifts into this
                    // slot is not skipped.
                    for (int i = 0; i < statusEffects.Count; i++)
                    {
                        if (statusEffects[i].time != -1)
                        {
                            statusEffects[i].time -= Time.deltaTime;

                            if (statusEffects[i].time < 0)
                                statusEffects.RemoveAt(i--);
                        }
                    }
                }

                //Decrement stun timer.
                if (stunTimer > 0)
                    stunTimer -= Time.deltaTime;

                // Runs only on the frame the stun ends, since SetStun(false) turns StunActive off
                // afterwards.
                if (stunTimer <= 0 && UIManager.Instance.ScreenHUD.StunActive)
                {
                    UIManager.Instance.ScreenHUD.SetStun(false);
                    Controller.Reset();
                }

                // Unlock mode skips this block, so the timer, temperature, auto hits and iron
                // stand still on the relic ingot day.
                if (CurGameMode != GameMode.Unlock)
                {
                    //Decrement time and handle timer early warning.
                    if (timeLeft > 0)
                    {
                        // Timer and temperature only advance while time remains; at zero the
                        // end-of-day code below takes over.
                        if (timeLeft <= 2 && !playedWarning)
                        {
							playedWarning = true;
                            SoundManager.Instance.Play2DSound(eSFX.Warning_Noise, 1, 1, 0, 0, 0);
                        }
						// After the timer step, temperature rises by TemperatureAccel per second
						// of scaled time up to MaxTemperature plus StartTemperature; with base
						// values 5 and 5 and nothing else, one second at multiple 1 goes from 0 to
						// 5 and stops there.
						if (!TimeDecrementPaused)
							timeLeft = Mathf.Clamp(timeLeft - Time.deltaTime * timeMultiple, 0, roundTime);

                        //Increment temperature.
                        Temperature = Mathf.Clamp(Temperature + (Time.deltaTime * GetAttribValue(eAttributes.TemperatureAccel)) * timeMultiple, 0, GetAttribValue(eAttributes.MaxTemperature) + GetAttribValue(eAttributes.StartTemperature));

                        //Tick auto hit timer.
                        autoHitTimer += Time.deltaTime * timeMultiple;
                        // AutoHitRate is a period in seconds: at the base of 1 a hit of
                        // AutoHitPower lands each second of scaled time, and a value of 0 or less
                        // turns auto hits off.
                        float autoHitRate = GetAttribValue(eAttributes.AutoHitRate);

                        if (autoHitRate > 0)
                        {
                            if (autoHitTimer >= autoHitRate)
                            {
                                autoHitTimer = 0;
                                Controller.Hit(GetAttribValue(eAttributes.AutoHitPower));
                            }
                        }

                        //Give resources.
                        if (UpgradeData.GetDefByID((int)eUpgrades.IronMethod).GetLevel() > 0)
                        {
                            // Clamping with the ticker itself as the ceiling only stops it going
                            // below zero.
                            SaveManager.ActivePlayer.IronTicker = Mathf.Clamp(SaveManager.ActivePlayer.IronTicker - Time.deltaTime * timeMultiple, 0, SaveManager.ActivePlayer.IronTicker);

                            //Award iron.
                            if (SaveManager.ActivePlayer.IronTicker <= 0)
                            {
                                ModifyResources(eResources.Iron, (int)GetAttribValue(eAttributes.IronAmount));
                                // The ticker restarts at IronRate, so iron arrives once every
                                // IronRate seconds of scaled time.
                                SaveManager.ActivePlayer.IronTicker = GetAttribValue(eAttributes.IronRate);

                                CreateFX(eFX.IronBar);

                                //Chance to award more resources.
                                if (TinyUtils.RollChance(GetAttribValue(eAttributes.BonusIronChance)))
                                    ModifyResources(eResources.Iron, (int)GetAttribValue(eAttributes.BonusIronAmount));
                            }
                        }
                    }
                }

                // Handle end of day timer, chetk for refuel.
                bool eod = timeLeft <= 0;
                // Each run-out rolls the AutoRefuelChance once, and Forge days are excluded; on
                // success Refuel starts with the next pattern and the rest of the end-of-day
                // handling is skipped this frame.
                if (eod && AutoRefuelChanceRolled == false && CurGameMode != GameMode.Forge)
                {
                    AutoRefuelChanceRolled = true;
                    if (TinyUtils.RollChance(Instance.GetAttribValue(eAttributes.AutoRefuelChance)))
                    {
                        Refuel(Controller.nextBuildPattern);
                        eod = false;
                    }
                }

                if (eod)
                {
                    // Exact equality holds only on the first frame after a reset to
                    // endOfDayBuffer, so the effect and sound fire once per run-out.
                    if (endOfDayTimer == endOfDayBuffer)
                    {
                        CreateFX(eFX.OutOfFuel);
                        SoundManager.Instance.Play2DSound(eSFX.Game_Over);
                    }

                    //This is a buffer to allow last hit to gib.
                    endOfDayTimer -= Time.deltaTime;

                    // Once the buffer has elapsed, the mode decides the outcome; Unlock mode
                    // matches no case here.
                    if (endOfDayTimer <= 0)
                    {
                        //Do switch statement to check how the round ended (GameOver or Refuel).
                        switch (CurGameMode)
                        {
                            case GameMode.Forge:
                                GameOver(Controller.curBuildPattern);
                                break;
                            case GameMode.Normal:

                                // A Normal day offers a refuel once the day count reaches the
                                // refuel setting and fewer refuels than RefuelLimit (base 1) have
                                // been used; otherwise the day ends.
                                if (SaveManager.ActivePlayer.day >= C.Settings.RefuelDayRequirement && refuelCount < GetAttribValue(eAttributes.RefuelLimit))
                                {
                                    Controller.tapBuffer = 3;

                                    // Both branches stop Active play first so this block does not
                                    // repeat; without the JerryCan the popup with id 10 gets
                                    // Refuel as its callback, and with it the out-of-fuel
                                    // subscreen is shown.
                                    if (KeyItemData.GetStatus(eKeyItems.JerryCan) == 0)
                                    {
                                        CurGameState = GameState.Inactive;
                                        UIManager.Instance.SetPopup(ePopups.Anniversary, new object[] { 10, (Action)(() => Refuel()) }, false);
                                    }
                                    else
                                    {
                                        CurGameState = GameState.Inactive;
                                        UIManager.Instance.SetSubscreen(eSubscreen.OutOfFuel);
                                    }

                                }
                                else
                                {
                                    GameOver(Controller.curBuildPattern);
                                }
                                break;
                        }
                    }

                }
                //UPDATE UI
                float dt = Time.deltaTime;
                // Frame times add up until 0.05 s has passed; at 60 frames per second that is
                // about every third frame.
                UICurDelayVal += dt;
                if (UICurDelayVal >= UIUpdateDelay)
                {
                    UICurDelayVal = 0;

                    UIUpdatesPerSec++;

                    UpdateUI();
                }
                break;
            case GameState.Inactive:



                // Escape asks to confirm leaving only when no popup is open; confirming saves and
                // quits in a coroutine.
                if (Input.GetKeyDown(KeyCode.Escape) && UIManager.Instance.activePopup == ePopups.None)
                {
                    UIManager.Instance.SetPopup(ePopups.Confirmation, new object[] { "EXIT?", "Would you like to leave your fine lookin' Smithery?", new Action(() =>
                    {
                        StartCoroutine(SaveManager.SaveAndQuit());
                    })
                }, true);
                    break;


                }
                break;
            
        }
    }



    #endregion

    #region gameCode
    /// <summary>
    /// Collects the background-slot relics, gives and equips the default background when its level
    /// is 0, then activates each backdrop whose index is in a background relic's first value only
    /// if that relic is equipped. The save's relic lists are changed in place through the local
    /// references. Example: with background relics holding 0 and 2 and the second equipped,
    /// static_2 shows and static_0 is hidden; backdrops no relic points to are left as they are.
    /// </summary>
    public void SetCurrentSmitheryBG()
    {
        List<RelicDef> backgroundRelics = new List<RelicDef>();

        for (int i = 0; i < RelicData.Data.Length; i++)
        {
            RelicDef r = RelicData.Data[i];

            if (r.slotType != eRelicSlots.Background)
                continue;

            backgroundRelics.Add(r);
        }

        List<int> relicLevels = SaveManager.ActivePlayer.relicLevels;
        int[] equippedRelics = SaveManager.ActivePlayer.equippedRelics;

        for(int i = 0; i < backgroundRelics.Count; ++i)
        {
            RelicDef b = backgroundRelics[i];

            // Ensures a new save has a background equipped before the visibility pass below.
            if(b.id == (int)eRelicIDs.DefaultBackground && relicLevels[b.id] == 0)
            {
                relicLevels[b.id] = 1;
                equippedRelics[(int)eRelicSlots.Background] = b.id;
            }

            // The relic's first value is read as the backdrop index.
            SmitheryBGs[(int)b.values[0]].gameObject.SetActive(equippedRelics[(int)eRelicSlots.Background] == b.id);
        }
    }

    void HandlePurchaseBegin()
    {
    }

    /// <summary>
    /// Drops the click shield once a purchase finishes, whatever its outcome.
    /// </summary>
    void HandlePurchaseEnd()
    {
        UIManager.Instance.SetClickshield(false, string.Empty);
    }

    /// <summary>
    /// In Normal mode the ceiling stays at the Duration attribute even if the given time is larger,
    /// so with Duration 10 and a time of 15 the next Active frame clamps timeLeft to 10; in Forge
    /// and Unlock the given time becomes the ceiling.
    /// </summary>
    public void SetTimeLeft(float _timeLeft)
    {
        timeLeft = _timeLeft;

        if (CurGameMode == GameMode.Normal)
            roundTime = GetAttribValue(eAttributes.Duration);
        else
            roundTime = _timeLeft;
    }

    /// <summary>
    /// Does nothing on a failed download. Otherwise it may show a notification once per id, passes
    /// the ad network lists on, copies the franchise day, and, when the server time is valid,
    /// drives the daily task clock.
    /// </summary>
    void HandleServerSettings(GameServerSettings Settings, bool Success, DownloadFailureReason Reason)
    {
        if (!Success)
            return;

        // Handle in-game notification:
        GameNotification Notification = Settings.Notification;

        // System.Version compares part by part, so 1.10 counts as newer than 1.9.
        Version CurrentVersion = new Version("1.2.4");
        Version NotifcationVersion = new Version(Notification.MinVersion);

        int LastShownNotificationID = SaveManager.GetSetting(eSettings.NotificationId);

        // All must hold: a notification id other than -1, not already shown, app version at or
        // above the notification's minimum, past day 1, and a non-empty message; the id is saved
        // before the popup so it is not shown again.
        if (Notification.Id != -1 && LastShownNotificationID != Notification.Id && CurrentVersion >= NotifcationVersion && SaveManager.ActivePlayer.day > 1 && !string.IsNullOrEmpty(Settings.Notification.Message))
        {
            SaveManager.SetSetting(eSettings.NotificationId, Notification.Id);
            UIManager.Instance.SetPopup(ePopups.Message, new object[] { Settings.Notification.Title, Settings.Notification.Message });
        }

        // Handle ad networks:
        AdsManager.InterNetworks = Settings.Ads.Inter;
        // Both lists come from the server settings.
        AdsManager.VideoNetworks = Settings.Ads.Video;

        // Handle franchise day:
        SaveManager.ActivePlayer.franchiseDay = C.Settings.FranchiseAvailableDay;

        // Handle login valid:
        if (Settings.EstablishedValidTime)
        {
            // The stamp is stored as text with ToString and read back with DateTime.TryParse, and
            // both use the current culture's date format.
            string LastLoginStamp = SaveManager.ActivePlayer.lastDailyTaskTimeStamp;

            if (string.IsNullOrEmpty(LastLoginStamp))
            {
                SaveManager.ActivePlayer.lastDailyTaskTimeStamp = Settings.CurrentTimeUTC.ToString();
            }
            else
            {
                DateTime LastLoginTime;

                if (DateTime.TryParse(LastLoginStamp, out LastLoginTime))
                {
                    TimeSpan LoginDifference = Settings.CurrentTimeUTC - LastLoginTime;

                    // New day check:
                    if (LoginDifference.TotalHours >= C.Settings.DailyTaskHourRequirement)
                    {
                        // At least DailyTaskHourRequirement hours since the stamp starts a new
                        // period and creates tasks if the fax machine is owned; otherwise the
                        // remaining wait is stored, e.g. a 24-hour period with 20 hours elapsed
                        // leaves 4 hours.
                        SaveManager.ActivePlayer.lastDailyTaskTimeStamp = Settings.CurrentTimeUTC.ToString();
                        
                        if(DailyTaskData.OwnsFaxMachine())
                            DailyTaskData.GenerateDailyTasks();
                    }
                    else
                    {
                        TimeSpan TimeToWait = DailyTaskData.GetDailyTaskTimePeriod();
                        DailyTaskData.TimeTillNextDailyTask = TimeToWait - LoginDifference;
                    }


                }
                else
                    Debug.LogError("[Error] Couldn't parse login date: " + LastLoginStamp);
            }
        }
    }

    /// <summary>
    /// On success the local user's id, when present, becomes the services player id, and
    /// achievements are loaded; failure is only logged.
    /// </summary>
    void HandleAuthentication(bool success)
    {
        if (success)
        {
            ILocalUser USER = Social.localUser;

            if (USER != null)
                UnityServices.PlayerId = USER.id;

            UnityServices.LoadAchievements();

            Debug.Log("[Services] Successfully authentciated");
        }
        else
        {
            Debug.Log("[Services] Error failed to authentciate");
        }
    }

    void HandleStoreInitializationFailed(string failureReason)
    {
        Debug.LogError(string.Format("[Services ERROR] Couldn't initialize purchasing. Reason: {0}", failureReason));
    }

    void HandlePurchaseFailed(GameProduct product, string failureReason)
    {
        Debug.LogError(string.Format("[Services ERROR] Player tried to purchase gold pack: {0} but it failed: {1}", product.id, failureReason));
    }

    /// <summary>
    /// Maps the product id back to its store item by bundle ID, applies it through Use, refreshes
    /// the shop if it is open, and reports the sale with its localized price; an unknown id is
    /// logged and nothing is granted.
    /// </summary>
    void HandlePurchaseSucceded(GameProduct product)
    {
        string BundleID = product.id;
        StoreItemDef StoreItem = StoreItemData.GetDefByBundleID(BundleID);

        if (StoreItem == null)
        {
            Debug.LogError("[Purchase] Store item not found. ID: " + BundleID);
            return;
        }

       
        Debug.Log("[Purchase] Player successfully purchased: " + BundleID + " item type: " + StoreItem.itemType);

        StoreItem.Use();

        // Refresh the shop tab:
        if (UIManager.Instance.activeSubscreen == eSubscreen.Shop)
            UIManager.RefreshShopItems();

        // Report purchase:
        ServerManager.ReportPurchase(BundleID, product.localizedPrice);

    }

    /// <summary>
    /// Runs only when C.isDebug is set; the timing block gathers per-second frame counts, mean
    /// frame time, and UI refresh and tap rates, and keys R and 1 to 6 trigger test actions.
    /// </summary>
    void DebugChecks()
    {
        if (!C.isDebug)
            return;

        if (otherTimeStats || Dbg.IsDebug)
        {
            float dt = Time.deltaTime;
            curUpdateTime += dt;
            updatesDTAccum.Add(dt);
            updatesPerSec++;
            // Once a second of frame time has built up, e.g. 60 frames of 1/60 s, the counters are
            // copied for display and zeroed; the accumulator resets to 0 rather than subtracting
            // 1, so overshoot is dropped.
            if (curUpdateTime >= 1)
            {
                CurUIUpdatesPerSec = UIUpdatesPerSec;
                CurTapsPerSec = TapsPerSec;
                UIUpdatesPerSec = 0;
                TapsPerSec = 0;
                //choose the array

                float avg = 0;
                for (int i = 0; i < updatesDTAccum.Count; i++)
                {
                    avg += updatesDTAccum[i];
                }

                // Mean of the frame times collected over that second.
                avgDTperSec = avg / updatesDTAccum.Count;
                updatesDTAccum.Clear();
                displayPerSec = updatesPerSec;
                updatesPerSec = 0;

                curUpdateTime = 0;
            }
        }

        // R runs the reward with index 0; 1 toggles the debug display; 2 logs MaxTemperature and
        // sets the timer to 10; 3 to 6 open the franchise subscreen, create daily tasks, play the
        // transition and save.
        if (Input.GetKeyDown(KeyCode.R))
        {
            RewardData.Use(0);
        }

        if (Input.GetKeyDown(KeyCode.Alpha1))
            DisplayDebug = !DisplayDebug;

        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            Debug.Log(GetAttribValue(eAttributes.MaxTemperature));
            Debug.Log("Up: " + SaveManager.ActivePlayer.upgradeLevels[(int)eUpgrades.Radiators]);
            SetTimeLeft(10);
        }

        if (Input.GetKeyDown(KeyCode.Alpha3))
            UIManager.Instance.SetSubscreen(eSubscreen.Franchise);

        if (Input.GetKeyDown(KeyCode.Alpha4))
            DailyTaskData.GenerateDailyTasks();

        if (Input.GetKeyDown(KeyCode.Alpha5))
            UIManager.Instance.SetCmp(eGameCmps.Transition);

        if (Input.GetKeyDown(KeyCode.Alpha6))
            SaveManager.SaveDataToDisk();

        //Do debug drawing.
        if (DisplayDebug)
        {
            DebugCode();
        }
    }

    void DebugCode()
    {

        UIManager.Instance.SetCmp(eGameCmps.Debug, new object[] { "GAME FPS: " + displayPerSec +
            " \nUI      FPS: " + CurUIUpdatesPerSec +
            " \nTAPS    PS: " + CurTapsPerSec + " \n" });
    }

    /// <summary>
    /// Sets the mode, makes sure both smiths exist, rolls the day's bonuses and counts use of both
    /// equipped smiths, then starts StartGameCR. On a Normal day at day 30 or later with the relic
    /// ingot event unseen, the event is marked seen and, when relic ingots can be had, the day
    /// turns into an Unlock day with the relic ingot pattern.
    /// </summary>
    public void StartGame(GameMode _gameMode, int _specificId = -1)
    {
        CurGameMode = _gameMode;
        SpawnCharacter();

        // setup bonus pattern
        BonusData.GenerateAppliedBonuses();

        // Assumes at least two equipped smiths; each use is counted locally and reported.
        SaveManager.ActivePlayer.smithyUsed[SmithyData.GetEquippedSmiths()[0].id]++;
        SaveManager.ActivePlayer.smithyUsed[SmithyData.GetEquippedSmiths()[1].id]++;

        ServerManager.ReportMetric(eMetrics.SmithUsed, SmithyData.GetEquippedSmiths()[0].id);
        ServerManager.ReportMetric(eMetrics.SmithUsed, SmithyData.GetEquippedSmiths()[1].id);

        SoundManager.Instance.Play2DSound(eSFX.Start);

        AutoRefuelChanceRolled = false;

        // RelicIngots:
        CanGetRelicIngots = RelicData.CanGetRelicIngots();

        // Marking the event here means the relic ingot day is tried once, even when
        // CanGetRelicIngots is false and a normal day runs instead.
        if (SaveManager.ActivePlayer.eventsSeen[(int)eEvents.RelicIngotUnlock] == 0 && SaveManager.ActivePlayer.day >= 30 && _gameMode == GameMode.Normal)
        {
            SaveManager.ActivePlayer.CheckEvent(eEvents.RelicIngotUnlock);

            if (CanGetRelicIngots)
            {
                CurGameMode = GameMode.Unlock;
                CurUnlockMode = UnlockMode.RelicIngot;
                StartCoroutine(StartGameCR((int)ePatterns.Chest_Weapon_Forge_RelicIngot));
            }
            else
                StartCoroutine(StartGameCR(_specificId));
        }
        else
        {
            StartCoroutine(StartGameCR(_specificId));
        }
    }
    
    /// <summary>
    /// Saves, clears leftover objects, may give free boosts and wait for their popup, resets the
    /// day and sets up the controller, then either plays the scripted relic ingot day or plays the
    /// HUD sequence, spends boosts and waits for a tap before turning Active.
    /// </summary>
    IEnumerator StartGameCR(int _specificId = -1)
    {       
        //Save all progress this point for reconnects.
        SaveManager.SaveDataToDisk();

        //Clean environment.
        if (Chest != null)
            if (!C.KeepLastItem)
                Chest.gameObject.SetActive(false);

        if (relicIngot != null)
            relicIngot.gameObject.SetActive(false);

        if (CurGameMode == GameMode.Unlock)
            if (Ingot != null)
                Ingot.gameObject.SetActive(false);

        gotFirstFreeBoosts = false;
        // Free boosts go out when the day meets the minimum and the Backpack key item status is 0
        // or less; one of each of three boost types is added to the saved stock, and
        // waitingToStart keeps the idle reminder running while the popup is open.
        bool meetsDayStipulation = SaveManager.ActivePlayer.day >= C.Settings.MinDayForBoostsAppear;
        if (meetsDayStipulation && KeyItemData.GetStatus(eKeyItems.Backpack) <= 0)
        {
            waitingToStart = true;
            UIManager.Instance.SetPopup(ePopups.Anniversary, new object[] { 11 }, false);                  //Give away one time boosts
            ModifyBoosts(BoostData.Data[(int)eBoostTypes.TemperatureBoost], false, 1);
            ModifyBoosts(BoostData.Data[(int)eBoostTypes.DoublePower], false, 1);
            ModifyBoosts(BoostData.Data[(int)eBoostTypes.ExtraTime], false, 1);
            // Checks once per frame until no popup is open.
            while (UIManager.Instance.activePopup != ePopups.None)
            {
                yield return null;
            }
            gotFirstFreeBoosts = true;
        }

        // Chooses the relic the ingot will hold before the controller is set up.
        if (CurGameMode == GameMode.Unlock)
            GetPatternDefFromRelicIngot();

        //Reset variables.
        ResetStats();
        Controller.Init(_specificId);
        UIManager.Instance.SetActiveScreen(eScreens.HUD);
        UpdateUI();
        
        //START SEQUENCE

        if (CurGameMode == GameMode.Unlock)
        {
            if (Ingot != null)
                Ingot.gameObject.SetActive(false);

            // Short pause after the HUD switch before the scripted sequence starts.
            yield return new WaitForSeconds(0.1f);

            switch (CurUnlockMode)
            {
                case UnlockMode.RelicIngot:

                    // RELIC INGOT EVENT
                    // Wait for button click or delay.
                    yield return new WaitForSeconds(1);
                    UIManager.Instance.SetPopup(ePopups.Squire, new object[] { "Whoa Boss! What is THAT?", null, "", new string[] { "Let's smash it open and see what’s inside!" }, 2.5f }, true);
                    yield return new CustomWaitBool(() => UIManager.Instance.activePopup != ePopups.None);
                    // The HUD sequence runs to its end before play turns Active.
                    yield return StartCoroutine(UIManager.Instance.ScreenHUD.Sequence());

                    //Start game.
                    UIManager.Instance.ScreenHUD.StartedGame();

                    CurGameState = GameState.Active;
                    GameStatus = GameStatus.None;

                    //Wait while chest is gibbed.
                    yield return new CustomWaitBool(() => !Instance.relicIngot.opened);

                    yield return new WaitForSeconds(1);
                    UIManager.Instance.SetPopup(ePopups.Squire, new object[] { "Boss! I know what that is! ", null, "", new string[] { "That’s a relic!", "Your Grandpa used to collect those. Let's go check it out!" }, 2.5f }, true);
                    yield return new CustomWaitBool(() => UIManager.Instance.activePopup != ePopups.None);

                    // The scripted day ends here without GameOver: the day count goes up directly,
                    // the start screen returns, and the relic tap guide is flagged for
                    // TapGuideCheck.
                    SaveManager.ActivePlayer.day++;
                    UIManager.Instance.SetActiveScreen(eScreens.Start);
                    UIManager.ShowRelicUnlockTapGuide = true;

                    yield break;
            }
        }

        //UPDATE:
        yield return StartCoroutine(UIManager.Instance.ScreenHUD.Sequence());

        if (CurGameMode == GameMode.Normal)
        {
            AchievementData.UpdateProgress(eAchievementGoal.ReachDay, SaveManager.ActivePlayer.day);

            // The picked boosts count in the day's values; the streaks set below stay.
            if (curBoosts.Count > 0)
                ResetStats();

            // A 3x start streak wins over 2x; Streak boosts then add their value on top of that.
            if (GetAttribValue(eAttributes.StartDay3xStreak) > 0)
                SaveManager.ActivePlayer.CurStreak = 3;
            else if (GetAttribValue(eAttributes.StartDay2xStreak) > 0)
                SaveManager.ActivePlayer.CurStreak = 2;

            if (curBoosts.Count > 0)
            {
                // Spending takes one of each from the saved stock, but the boosts stay in
                // curBoosts, so GetAttribValue keeps counting them all day until GameOverCR
                // empties the list.
                for (int i = 0; i < curBoosts.Count; ++i)
                {
                    ModifyBoosts(curBoosts[i], false, -1);
                    ServerManager.ReportMetric(eMetrics.BoostUsed, curBoosts[i].id);

                    if (curBoosts[i].boostType == eBoostTypes.Streak)
                        SaveManager.ActivePlayer.CurStreak += (int)curBoosts[i].value;
                }

                Controller.Init(_specificId);
                UpdateUI();

                //Do achievements progress.
                AchievementData.UpdateProgress(eAchievementGoal.UseBoost, curBoosts.Count);
            }
        }

        //Start Gnome appearing code.
        if (Gnome != null)
            if (Gnome.GnomeState != Gnome.eGnomeState.Hidden)
                Gnome.GnomeState = Gnome.eGnomeState.Run;

        // In Forge mode the pattern's BuildTime becomes both timeLeft and the clamp ceiling.
        if (CurGameMode == GameMode.Forge)
            SetTimeLeft(BuildPatterns.GetDefByID(_specificId).BuildTime);

        waitingToStart = true;
        UpdateUI();
        // Checks for a click or the A or D key once per frame; the day turns Active only after
        // one.
        while (waitingToStart)
        {
            if (GetPlayerInputted())
                waitingToStart = false;

            yield return null;
        }

        //Start game.
        UIManager.Instance.ScreenHUD.StartedGame();

        CurGameState = GameState.Active;
        GameStatus = GameStatus.None;


        //Discover secrets.
        if (RelicData.GetDefByID((int)eRelicIDs.Weapon_Rack).IsEquipped)
        {
            if (SaveManager.ActivePlayer.activeSmiths[0] == (int)eSmithIDs.Ninja || SaveManager.ActivePlayer.activeSmiths[1] == (int)eSmithIDs.Ninja)
            {
                SaveManager.ActivePlayer.CheckSecret(eSecrets.NinjaLove);
                // Indexing by the Assistant slot relies on EnvRelics being sorted by slot in
                // Awake.
                if (EnvRelics[(int)eRelicSlots.Assistant].relicComponents.TryGetValue("hearts", out Transform hearts))
                    hearts.gameObject.SetActive(true);
            }
        }

        yield return null;
    }

    /// <summary>
    /// Puts every per-day value back to its start: score, timers, counters, streak, build lists and
    /// effects. Temperature starts at the Furnace upgrade's base value plus StartTemperature and
    /// timeLeft at the current Duration attribute, so calling it again after boosts apply picks up
    /// their changes.
    /// </summary>
    void ResetStats()
    {
        score = 0;
        idleTimer = 0;
        isIdle = false;
        roundTime = GetAttribValue(eAttributes.Duration);
        stunTimer = 0;
        // Uses the Furnace upgrade's base value directly, not its current level value.
        Temperature = (UpgradeData.Data[(int)eUpgrades.Furnace].valueBase) + GetAttribValue(eAttributes.StartTemperature);
        timeLeft = roundTime;
        buildCount = 0;
        refuelCount = 0;
        chestsFound = 0;
        bonusGold = 0;
        tapsInDay = 0;
        timeMultiple = 1;
        watchedAdSmithRerollCount = 0;
        Controller.alternateCount = 0;
        isGameOver = false;
        playedWarning = false;
        buildList = new int[BuildPatterns.Data.Length];
        dailyStats = new float[(int)eResources.COUNT];
        endOfDayTimer = endOfDayBuffer;
        waitingToStart = false;
        SaveManager.ActivePlayer.CurStreak = 0;

        // Clear ordered items list:
        if (buildListOrdered != null)
            buildListOrdered.Clear();
        else
            buildListOrdered = new List<int>();

        // Clear blueprints found:
        blueprintsFound.Clear();

        // clear depricated ones:
        powerPerSecond = new float[2];

        // The iron ticker carries over between days and is refilled only when empty, to IronRate
        // but never below C.MinIronRate.
        if (SaveManager.ActivePlayer.IronTicker <= 0)
            SaveManager.ActivePlayer.IronTicker = Mathf.Max(GetAttribValue(eAttributes.IronRate), C.MinIronRate);

        if (!C.KeepLastItem)
            Controller.curBuildPattern = null;

        RemoveStatusEffect(eStatusEffectCondition.ANY);
    }

    //Wait a second.
    public void GameOver(BuildPatternDef buildPattern = null, bool forgeSuccess = false, bool forceGameover = false)
    {
        // isGameOver is set even when no coroutine starts, so another call in the same day does
        // nothing unless forced; each accepted call lowers the rating counter by one when ratings
        // are on and it is above zero.
        if (!isGameOver || forceGameover)
        {
            if (C.Settings.ShouldShowRating && SaveManager.ActivePlayer.rateUsCounter > 0)
                SaveManager.ActivePlayer.rateUsCounter--;

            StartCoroutine(GameOverCR(buildPattern, forgeSuccess, forceGameover));
        }

        isGameOver = true;
    }

    /// <summary>
    /// Runs only when play is not already Inactive, or when forced. It stops play, waits half a
    /// second, pays out by mode, then tidies the scene, saves to disk and cloud, submits
    /// achievement progress and may show an interstitial.
    /// </summary>
    IEnumerator GameOverCR(BuildPatternDef buildPattern = null, bool forgeSuccess = false, bool force = false)
    {
        if (CurGameState != GameState.Inactive || force)
        {
            CurGameState = GameState.Inactive;
            SoundManager.Instance.Play2DSound(eSFX.Finish);

            yield return new WaitForSeconds(0.5f);

            //Do game over stuff.
            switch (CurGameMode)
            {
                case GameMode.Normal:

                    // The day's gold from GetRewardAmount, which ModifyResources withholds
                    // entirely when the vault is full.
                    ModifyResources(eResources.Gold, GetRewardAmount());

                    // With a smith orb held the day ends on the smith award; otherwise the
                    // transition runs and both of its timings pass before the game over subscreen
                    // shows.
                    if (SmithOrbCount > 0)
                    {
                        AwardSmith();
                    }
                    else
                    {
                        StartCoroutine(UIManager.Instance.Transition());
                        yield return new WaitForSeconds(C.transitionTimes[0] + C.transitionTimes[1]);
                        UIManager.Instance.SetSubscreen(eSubscreen.GameOver);
                    }

                    //Daily stuff.
                    SaveManager.ActivePlayer.day++;

                    //Update stats.
                    SaveManager.SetStat(eStats.Highscore, Mathf.Max(score, SaveManager.GetStat(eStats.Highscore)), false);
                    // Best-of stats store the larger of today's value and the saved one; the
                    // running total passes true with today's count, the same way ModifyResources
                    // records totals.
                    SaveManager.SetStat(eStats.GearBuiltInDay, Mathf.Max(buildCount, SaveManager.GetStat(eStats.GearBuiltInDay)), false);
                    SaveManager.SetStat(eStats.TotalGearBuilt, buildCount, true);
                    SaveManager.SetStat(eStats.TapsInDay, Mathf.Max(tapsInDay, SaveManager.GetStat(eStats.TapsInDay)), false);

                    // Submit score:
                    UnityServices.SubmitScore((int)SaveManager.GetStat(eStats.Highscore), UnityServices.GetLeaderboardId((int)eLeaderboard.TopSmiths));

                    // A fresh list drops the day's boosts, so they stop counting in
                    // GetAttribValue.
                    curBoosts = new List<BoostDef>();
                    
                    break;
                // A successful forge adds a level to the pattern; the result screen receives the
                // status and pattern id through a Context disposed after use.
                case GameMode.Forge:

                    //Add level to pattern.
                    if (buildPattern != null)
                        if (forgeSuccess)
                            AddForgeLevel(buildPattern.ID);

                    //Present results.
                    using (Context context = Context.Get())
                    {
                        context["ForgeStatus"] = forgeSuccess;
                        context["ForgeID"] = buildPattern.ID;
                        UIManager.Instance.SetSubscreen(eSubscreen.ForgeOver, context);
                    }
 
                    UIManager.Instance.ScreenHUD.SetStun(false);
                    break;
                default:
                    break;
            }

            //Adjust gnome state  
            if (Gnome != null)
                if (Gnome.GnomeState != Gnome.eGnomeState.Hidden)
                    Gnome.GnomeState = Gnome.eGnomeState.Idle;

            //Update the UI.
            UpdateUI();

            // Hides the tap reminder if it is still showing.
            if (UIManager.Instance.Cmps[(int)eGameCmps.Tap].isActiveAndEnabled)
                UIManager.Instance.Cmps[(int)eGameCmps.Tap].gameObject.SetActive(false);

            
            // Clean up relics:
            if (RelicData.GetDefByID((int)eRelicIDs.Weapon_Rack).IsEquipped)
            {
                if (SaveManager.ActivePlayer.activeSmiths[0] == (int)eSmithIDs.Ninja || SaveManager.ActivePlayer.activeSmiths[1] == (int)eSmithIDs.Ninja)
                {
                    if (EnvRelics[(int)eRelicSlots.Assistant].relicComponents.TryGetValue("hearts", out Transform hearts))
                        hearts.gameObject.SetActive(false);
                }
            }

            // Hide rest of environment icons:
            Ingot.gameObject.SetActive(false);
            if (Chest != null)
                if (!C.KeepLastItem)
                    Chest.gameObject.SetActive(false);
            if (relicIngot != null)
                relicIngot.gameObject.SetActive(false);

            RemoveStatusEffect(eStatusEffectCondition.ANY);
            // Saves after all payout and cleanup above so the saved state includes them.
            SaveManager.SaveDataToDiskAndCloud();

            // Submit achievements:
            for (int i = 0; i < AchievementData.Data.Length; i++)
            {
                // Each achievement's progress is sent as a percentage under its platform id.
                AchievementDef Def = AchievementData.Data[i];

                // Calculate achievement progress:
                float[] Progress = Def.GetProgress();
                // Progress[0] is done and Progress[1] the goal, e.g. 3 of 10 gives 30.
                float Percent = (Progress[0] / Progress[1]) * 100;

                // Get platform dependant ID and submit progress:
                string Id = Def.GetPlatformDependentId();
                UnityServices.SubmitAchievement(Percent, Id);               
            }

            // ad stuff
            if (refuelCount <= 0 && SaveManager.GetStat(eStats.TotalGemsBought) <= 0 && SaveManager.GetStat(eStats.hStarterPackages) <= 0)
            {
                // Reduce the number of days the player must wait until the next ad screen:
                SaveManager.ActivePlayer.daysUntilAd--;

                // Calculate ad avoidance chance:
                float Chance = SaveManager.GetStat(eStats.RewardedAdViews) * C.Settings.AdAvoidMultiple;
                // The chance grows with rewarded ad views, e.g. 4 views × a multiple of 5 gives
                // 20, and is capped by the setting; this block only runs for players with no
                // refuel today and no gem or starter pack purchases.
                Chance = Mathf.Min(Chance, C.Settings.AdAvoidanceCap);

                // The interstitial needs the roll, the day requirement and a finished countdown;
                // showing one restarts the countdown at AdFrequency.
                if (TinyUtils.RollChance(Chance) && SaveManager.ActivePlayer.day >= C.Settings.AdDayRequirement && SaveManager.ActivePlayer.daysUntilAd <= 0)
                {
                    SaveManager.ActivePlayer.daysUntilAd = C.Settings.AdFrequency;
                    AdsManager.ShowInterstitial();
                }
            }
        }
    }

    /// <summary>
    /// Fills character slots from the first, stopping at the first one already filled, so a call
    /// after both exist creates nothing. Smith i spawns at spawnX + 8.2 × i, i.e. -4.1 and 4.1, at
    /// height -2.
    /// </summary>
    public void SpawnCharacter()
    {
        for (int i = 0; i < Controller.Characters.Length; i++)
        {
            if (Controller.Characters[i] != null)
                break;

            GameObject smith = ((GameObject)Instantiate(Resources.Load("Character"), new Vector2(spawnX + (spawnX * -2) * i, spawnY), Quaternion.identity));
            Controller.Characters[i] = smith.GetComponent<Character>();
            Controller.Characters[i].Init(i, SmithyData.GetEquippedSmiths()[i].id);
        }

        // Slot 1 is turned to face the other way by a negative X scale; this expects at least two
        // slots with slot 1 filled.
        Controller.Characters[1].transform.localScale = new Vector3(-1, 1);
    }

    /// <summary>
    /// Re-initialises every env object and relic, refreshes hammer sprites, shows each key item
    /// whose status is 1, and turns the jukebox on unless music is disabled; AddUpgradeLevel and
    /// Prestige call it after changing upgrades.
    /// </summary>
    public void UpdateEnvironment()
    {
        //Apply env objects.
        foreach (EnvObject envObject in EnvObjects)
            envObject.Init();

        foreach (EnvRelic envRelic in EnvRelics)
            envRelic.Init();

        if (Controller.Characters != null && Controller.Characters.Length > 0)
        {
            for (int i = 0; i < Controller.Characters.Length; i++)
            {
                if (Controller.Characters[i] != null)
                    Controller.Characters[i].SetHammerSprites();
            }
        }

        //Set the Env KeyItems
        for (int i = 0; i < EnvKeyItems.Length; i++)
            SetEnvKeyItem((eKeyItems)i, KeyItemData.GetStatus((eKeyItems)i) == 1);

        // Set the Jukebox
        SetEnvObject(eEnvObjects.Jukebox, SaveManager.GetSetting(eSettings.DisableMusic) == 0);
    }

    /// <summary>
    /// Stun lasts StunTime minus the Forge-only reduction, but at least 0.1 s, e.g. 1.5 minus 2
    /// gives 0.1. The smith on the side of the miss plays Sorry and the other Angry.
    /// </summary>
    public void Stun(InputType hitType)
    {
        UIManager.Instance.ScreenHUD.SetStun(true);

        //Check for reduced stun time.
        float reducedStunTime = 0;
        if (CurGameMode == GameMode.Forge)
            reducedStunTime = Instance.GetAttribValue(eAttributes.ReducedStunTimeinForge);

        stunTimer = Mathf.Max(GetAttribValue(eAttributes.StunTime) - reducedStunTime, 0.1f);
        Controller.Characters[0].State = hitType == InputType.Left ? eAnimStates.Sorry : eAnimStates.Angry;
        Controller.Characters[1].State = hitType == InputType.Right ? eAnimStates.Sorry : eAnimStates.Angry;

        //Play sound:
        SoundManager.Instance.Play2DSound(eSFX.MissHit);
    }

    public void UpdateUI()
    {
        UIManager.Instance.UpdateUI();
    }

    /// <summary>
    /// Optionally swaps in a pattern, counts the refuel, rearms the end-of-day buffer and the
    /// auto-refuel roll, then hands over to RefuelCR, which pauses play.
    /// </summary>
    public void Refuel(BuildPatternDef setPattern = null)
    {
        if (setPattern != null)
            Controller.SetNewPattern(setPattern.ID);

        refuelCount++;
        endOfDayTimer = endOfDayBuffer;
        AutoRefuelChanceRolled = false;

        //Do achievements.
        AchievementData.UpdateProgress(eAchievementGoal.RefuelTimes, 1);

        //Do refuel.
        StartCoroutine(RefuelCR());
    }

    /// <summary>
    /// Adds RefuelAmount in 25 steps 0.02 s apart, about half a second, refreshing the HUD each
    /// step; with the base 0.5 each step adds 0.02. timeLeft is then set to exactly RefuelAmount,
    /// which drops float drift from the stepped additions, and play waits for a tap before
    /// resuming.
    /// </summary>
    IEnumerator RefuelCR()
    {
        //Pause gameplay.
        CurGameState = GameState.Inactive;

        //Add fuel.
        SoundManager.Instance.Play2DSound(eSFX.Refuel);
        float timeToAdd = GetAttribValue(eAttributes.RefuelAmount);
        float inc = timeToAdd / 25;
        // Float rounding can leave a tiny positive remainder and add one extra step; the exact
        // assignment after the loop evens this out.
        while (timeToAdd > 0)
        {
            timeToAdd -= inc;
            timeLeft += inc;
            UIManager.Instance.ScreenHUD.UpdateUI();
            yield return new WaitForSeconds(0.02f);
        }

        //Once fueld, unpause.
        timeLeft = GetAttribValue(eAttributes.RefuelAmount);
        CreateFX(eFX.Refueled);
        UIManager.Instance.ScreenHUD.UpdateUI();

        //Wait just a little bit to unpause.
        waitingToStart = true;
        // Remains Inactive during the short pause and the wait for a tap, so Update does not tick
        // the day.
        CurGameState = GameState.Inactive;
        yield return new WaitForSeconds(0.15f);
        while (waitingToStart)
        {
            if (GetPlayerInputted())
                waitingToStart = false;

            yield return null;
        }

        //Start.
        Controller.Reset();
        CurGameState = GameState.Active;
    }

    /// <summary>
    /// Alerts are checked only on the start screen with no subscreen open, run as a coroutine on
    /// that screen.
    /// </summary>
    public void CheckAlert()
    {
        UIManager ui = UIManager.Instance;

        if (ui.activeScreen == eScreens.Start && ui.activeSubscreen == eSubscreen.None)
            ui.ScreenStart.StartCoroutine(ui.ScreenStart.CheckAlerts());
    }

    /// <summary>
    /// Per pattern, copies pay less in tiers: price × (1 − 0.25 × min(tier, 3)), at least 1, with
    /// the tier going up after every DuplicateItemSellRate copies. At price 100 and rate 1, five
    /// builds pay 100, 75, 50, 25, 25; at rate 2, four builds pay 100, 100, 75, 75. bonusGold is
    /// added at the end.
    /// </summary>
    public int GetRewardAmount()
    {
        //Calculate gold earned by items built.
        int goldEarned = 0;

        if (buildCount > 0)
        {
            if (buildList != null)
            {
                for (int i = 0; i < buildList.Length; i++)
                {
                    BuildPatternDef buildDef = BuildPatterns.Data[i];

                    //See if anything was built with this pattern.
                    if (buildList[i] > 0)
                    {
                        int timesBuilt = 0;
                        int duped = 0;

                        // timesBuilt is the price tier and duped counts copies sold within the
                        // current tier.
                        for (int j = 0; j < buildList[i]; j++)
                        {
                            //Check to see if dupe.
                            int goldVal = timesBuilt > 0 ? Mathf.Max(Mathf.RoundToInt(buildDef.GetRewardAmount() * ((1) - (Mathf.Min(timesBuilt, 3) * 0.25f))), 1) : buildDef.GetRewardAmount();

                            goldEarned += goldVal;
                            duped++;

                            // A rate of 1 or less moves to the next tier after every copy.
                            if (duped >= GetAttribValue(eAttributes.DuplicateItemSellRate))
                            {
                                duped = 0;
                                timesBuilt++;
                            }
                        }
                    }
                }
            }
        }

        // Add bonus gold from bonuses:
        goldEarned += bonusGold;

        return goldEarned;
    }

    #endregion

    #region modifyers

    /// <summary>
    /// Charges the upgrade's current cost, then raises the level by one, capped at
    /// UpgradesRequired[maxLevel], and refreshes the environment, UI, achievements, metrics and
    /// sound.
    /// </summary>
    public void AddUpgradeLevel(UpgradeDef _upgradeDef)
    {
        //Deduct resources.
        ModifyResources(_upgradeDef.GetCostType(), -_upgradeDef.GetCost());

        //Give the player the upgrade.
        SaveManager.ActivePlayer.upgradeLevels[(int)_upgradeDef.upgrade] = Mathf.Min(SaveManager.ActivePlayer.upgradeLevels[(int)_upgradeDef.upgrade] + 1,
            _upgradeDef.UpgradesRequired[_upgradeDef.maxLevel]);

        //Update the UI.
        UpdateEnvironment();
        UpdateUI();

        //Do achievements.
        AchievementData.UpdateProgress(eAchievementGoal.UpgradeCount, 1);

        ServerManager.ReportMetric(eMetrics.UpgradeBought, _upgradeDef.ID);

        //Play sound:
        SoundManager.Instance.Play2DSound(eSFX.Coins);
    }

    /// <summary>
    /// The legendary forge achievement counts only when forging from level 0; the level is capped
    /// at maxForgeLevels.
    /// </summary>
    public void AddForgeLevel(int _patternID)
    {
        //Add it.
        BuildPatternDef pattern = BuildPatterns.Data[_patternID];
        
        //Do achievements.
        if (pattern.GetLevel() == 0 && pattern.rarity == eRarity.Legendary)
            AchievementData.UpdateProgress(eAchievementGoal.ForgeLegendaryItems, 1);

        SaveManager.ActivePlayer.patternLevels[pattern.ID] = Mathf.Min(SaveManager.ActivePlayer.patternLevels[pattern.ID] + 1, pattern.maxForgeLevels);

        // Above level 1, the pattern's build progress counter starts again from zero.
        if (pattern.GetLevel() > 1)
            SaveManager.ActivePlayer.patternProgress[_patternID] = 0;

        //Update the UI.
        UpdateUI();

        //Play sound:
        SoundManager.Instance.Play2DSound(eSFX.Coins);
    }

    /// <summary>
    /// Raises the smith's level with no cap; only the first level counts toward the unlock
    /// achievement. Saves to disk at once.
    /// </summary>
    public void AddSmithyLevel(int _id)
    {
        //Add it.
        SmithyDef smithDef = SmithyData.Data[_id];
        bool alreadyOwned = smithDef.GetLevel() > 0;
        if (!alreadyOwned)
        {
            AchievementData.UpdateProgress(eAchievementGoal.UnlockSmiths, 1);
        }
        SaveManager.ActivePlayer.smithyLevels[_id]++;

        //Update the UI.
        UpdateUI();

        //Save data.
        ServerManager.ReportMetric(eMetrics.SmithAwarded, _id);
        SoundManager.Instance.Play2DSound(eSFX.Coins);
        SaveManager.SaveDataToDisk();
    }

    /// <summary>
    /// Charges the relic's cost and raises its level, capped at MaxLevel; the first level counts
    /// toward the collection achievement.
    /// </summary>
    public void AddRelicLevel(int _id)
    {
        //Add it.
        RelicDef relicDef = RelicData.GetDefByID(_id);

        //Do achievements.
        if (relicDef.GetLevel() == 0)
            AchievementData.UpdateProgress(eAchievementGoal.CollectRelics, 1);

        // GetCost is read before the level goes up, so the price paid is the one for the current
        // level.
        ModifyResources(relicDef.GetCostType(), -relicDef.GetCost());
        SaveManager.ActivePlayer.relicLevels[_id] = Mathf.Min(SaveManager.ActivePlayer.relicLevels[_id] + 1, relicDef.MaxLevel);


        ServerManager.ReportMetric(eMetrics.RelicBought, _id);

        //Play sound:
        SoundManager.Instance.Play2DSound(eSFX.Coins);
    }

    public void ModifyCurBoosts(BoostDef boost, bool add = true)
    {
        if (add)
        {
            // Adding the same boost twice puts two entries in the list, and GetAttribValue counts
            // both.
            curBoosts.Add(boost);
        }
        else
        {
            // Remove leaves the list as it is when the boost is not in it.
            curBoosts.Remove(boost);
        }
    }

    /// <summary>
    /// Changes the saved stock by _amount, which may be negative; when gold is charged it is the
    /// boost's cost once per call, not per unit.
    /// </summary>
    public void ModifyBoosts(BoostDef _boost, bool _deductGold = false, int _amount = 1)
    {
        SaveManager.ActivePlayer.boosts[_boost.id] += _amount;

        if (_deductGold)
            ModifyResources(eResources.Gold, -_boost.cost);
    }

    /// <summary>
    /// -1 picks a random pattern from the whole table, including ones already found.
    /// </summary>
    public void ModifyBlueprint(int _id = -1, int amount = 1)
    {
        int id = _id;

        if (id == -1)
            id = Random.Range(0, BuildPatterns.Data.Length);

        SaveManager.ActivePlayer.patternFound[id] += amount;

        //Do achievements.
        AchievementData.UpdateProgress(eAchievementGoal.FindBlueprint, 1);

        //Add to blueprints found.
        blueprintsFound.Add(BuildPatterns.Data[id]);

        //Update the UI.
        UpdateUI();
    }

    public void UpdateScore(int value)
    {
        score += value;
        UpdateUI();
    }

    //Increments the item built values.
    public void BuiltItem(BuildPatternDef pattern)
    {
        // Each build updates the day's lists and the saved per-pattern counters, then UpdateScore
        // adds the pattern's points and refreshes the UI.
        buildCount++;
        buildList[pattern.ID]++;
        buildListOrdered.Add(pattern.ID);
        SaveManager.ActivePlayer.patternBuilt[pattern.ID]++;
        SaveManager.ActivePlayer.patternProgress[pattern.ID]++;
        UpdateScore(pattern.GetPoints());
    }

    /// <summary>
    /// Hits with exactly the power still missing, e.g. 20 needed with 12 done gives a hit of 8.
    /// </summary>
    public void CompleteCurrentItem(bool crit)
    {
        float cost = Instance.Controller.curBuildPattern.GetPowerNeeded() - Instance.Controller.curBuildCount;
        Instance.Controller.Hit(cost, crit);
    }
    #endregion

    #region util calls

    /// <summary>
    /// Sum of the base value and every matching modifier: upgrades, active smiths, equipped relics
    /// at their level, current boosts, applied bonuses and status effects, with no clamp.
    /// _smithSlot -1 counts both smiths' bonuses, while 0 or 1 counts only that slot's, as
    /// RollChance passes. Example: a base MaxTemperature of 5, an upgrade adding 2 and a boost
    /// adding 1 give 8.
    /// </summary>
    public float GetAttribValue(eAttributes _attrib, int _smithSlot = -1)
    {
        float value = attribs[(int)_attrib];

        // Continuous upgrades //
        for (int i = 0; i < UpgradeData.Data.Length; i++)
        {
            if (UpgradeData.Data[i].attrib == _attrib)
                value += UpgradeData.Data[i].GetAttribValue();
        }

        // Smiths //
        for (int i = 0; i < SaveManager.ActivePlayer.activeSmiths.Length; i++)
        {
            // A smith adds its attribValue only when its attribute matches, and only for the
            // requested slot.
            if (_attrib == SmithyData.Data[SaveManager.ActivePlayer.activeSmiths[i]].attrib)
            {
                //Checking wheter smith slot is -1, or the smithslot point we are calculating for.
                if (_smithSlot == -1 || _smithSlot == i)
                    value += SmithyData.Data[SaveManager.ActivePlayer.activeSmiths[i]].attribValue;
            }
        }
        // Relics //
        for (int i = 0; i < SaveManager.ActivePlayer.equippedRelics.Length; i++)
            if (SaveManager.ActivePlayer.equippedRelics[i] != -1)
            {
                RelicDef relic = RelicData.GetDefByID(SaveManager.ActivePlayer.equippedRelics[i]);

                // values is indexed by level − 1, so level 1 reads values[0].
                if (_attrib == relic.attrib && relic.GetLevel() > 0 && relic.IsEquipped)
                    value += relic.values[relic.GetLevel() - 1];
            }

        // Current boosts //
        for (int i = 0; i < curBoosts.Count; i++)
        {
            if (curBoosts[i].attrib == _attrib)
                value += curBoosts[i].value;
        }

        // Current bonuses:
        for (int i = 0; i < BonusData.appliedBonus.Count; ++i)
        {
            // Each applied bonus may hold a modifier for this attribute in its attribMods map.
            float boni = 0;
            if (BonusData.appliedBonus[i].attribMods.TryGetValue(_attrib, out boni))
                value += boni;
        }

        // Status effects //
        if (statusEffects.Count > 0)
        {
            foreach (StatusEffect se in statusEffects)
                if (_attrib == se.attrib)
                    value += se.value;
        }

        //Return it.
        return value;
    }

    /// <summary>
    /// Non-streak effects mark both smiths as buffed, tinted with the given colour, or white when
    /// it is the default; streak effects are added without a visual change.
    /// </summary>
    public void AddStatusEffect(StatusEffect effect, Color buffColor = default(Color))
    {
        statusEffects.Add(effect);

        if (effect.condition != eStatusEffectCondition.Streak)
        {
            Controller.Characters[0].Buffed = true;
            Controller.Characters[1].Buffed = true;
            Controller.Characters[0].SetBuffColor(buffColor != default(Color) ? buffColor : Color.white);
            Controller.Characters[1].SetBuffColor(buffColor != default(Color) ? buffColor : Color.white);
        }
    }

    /// <summary>
    /// ANY matches every effect. Returns how many were removed; the buff visuals turn off whenever
    /// the list is empty afterwards, even if nothing was removed.
    /// </summary>
    public int RemoveStatusEffect(eStatusEffectCondition _condition)
    {
        int count = 0;

        //Run through and remove effects.
        for (int i = 0; i < statusEffects.Count; i++)
        {
            if (statusEffects[i].condition == _condition || _condition == eStatusEffectCondition.ANY)
            {
                statusEffects.RemoveAt(i);
                i--;
                count++;
            }
        }

        // The streak notice shows only when at least one streak effect was actually removed.
        if (count > 0 && _condition == eStatusEffectCondition.Streak)
            UIManager.Instance.SetCmp(eGameCmps.TextNotif, new object[] { "STREAK BONUSES REMOVED!" });

        // Assumes both character slots are filled.
        if (statusEffects.Count == 0)
        {
            Controller.Characters[0].Buffed = false;
            Controller.Characters[1].Buffed = false;
        }

        return count;
    }

    /// <summary>
    /// Hides any chest and relic ingot, then shows and re-initialises the scene ingot as the hit
    /// target.
    /// </summary>
    public void CreateIngot()
    {
        // Unity's object truth test also treats a destroyed chest as absent.
        if (Chest)
            Chest.gameObject.SetActive(false);

        if (relicIngot)
            relicIngot.gameObject.SetActive(false);

        Ingot.gameObject.SetActive(true);
        Ingot.Init();
    }

    public void UpdateIngot(float progress)
    {
        if (Ingot.gameObject.activeSelf)
            Ingot.SetValue(progress);
    }

    /// <summary>
    /// The first call destroys any objects tagged Chest still in the scene before creating one at
    /// (0, -1.5); later calls reactivate and re-initialise the same chest. The ingot is hidden in
    /// both cases.
    /// </summary>
    public void CreateChest(BuildPatternDef _pattern)
    {
        if (Chest == null)
        {
            GameObject[] allChests = GameObject.FindGameObjectsWithTag("Chest");

            foreach (GameObject chest in allChests)
                Destroy(chest);

            Chest = Instantiate(chestPrefab, new Vector3(0, -1.5f, 0), Quaternion.identity);
            Chest.Init(_pattern);
        }
        else
        {
            Chest.gameObject.SetActive(true);
            Chest.Init(_pattern);
        }

        Ingot.gameObject.SetActive(false);
    }

    /// <summary>
    /// Plays the appear effect and confetti, then creates the relic ingot at (0, 1.5) on first use
    /// or reactivates it, passing the relic chosen earlier.
    /// </summary>
    public void CreateRelicIngot()
    {
        Instance.CreateFX(eFX.RelicIngotAppear);
        UIManager.Instance.SetCmp(eGameCmps.Confetti);

        if (relicIngot == null)
        {
            relicIngot = Instantiate(relicIngotPrefab, new Vector3(0, 1.5f, 0), Quaternion.identity);
            relicIngot.Init(relicIngotDefSelected);
        }
        else
        {
            relicIngot.gameObject.SetActive(true);
            relicIngot.Init(relicIngotDefSelected);
        }

        Ingot.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns the relic ingot pattern when a relic could be chosen, otherwise null.
    /// </summary>
    public BuildPatternDef GetPatternDefFromRelicIngot()
    {
        BuildPatternDef patternDef = null;
        relicIngotDefSelected = RelicData.GetRandRelicIngot();
        if (relicIngotDefSelected != null)
        {
            patternDef = BuildPatterns.Data[(int)ePatterns.Chest_Weapon_Forge_RelicIngot];
        }
        return patternDef;
    }

    public void UpdateChest(float progress)
    {
        Chest.Hit(progress);
    }

    public void UpdateRelicIngot(float progress)
    {
        relicIngot.Hit(progress);
    }

    /// <summary>
    /// A candidate must be levelled or have MinTemp 0 (unless checkLevel is false) and have
    /// Temperature within MinTemp to MaxTemp (unless checkTemp is false); one is drawn uniformly.
    /// At temperature 3, a levelled pattern ranging 2 to 6 qualifies and one ranging 4 to 8 does
    /// not.
    /// </summary>
    public BuildPatternDef GetRandomPattern(bool checkLevel = true, bool checkTemp = true, bool checkForge = true)
    {
        List<int> rangeables = new List<int>();

        for (int i = 0; i < BuildPatterns.Data.Length; i++)
        {
            BuildPatternDef def = BuildPatterns.Data[i];

            //Check if level.
            if (!checkLevel || def.GetLevel() > 0 || def.MinTemp == 0)
            {
                //Check temp.
                if (!checkTemp || Temperature >= def.MinTemp)
                {
                    //Check max temp.
                    if (!checkTemp || Temperature <= def.MaxTemp)
                    rangeables.Add(def.ID);
                }
            }
        }

        // With no candidates the simple key is the fallback.
        if (rangeables.Count == 0)
            return BuildPatterns.Data[(int)ePatterns.SimpleKey];

        return BuildPatterns.Data[rangeables[Random.Range(0, rangeables.Count)]];
    }

    /// <summary>
    /// The character is re-initialised only if that slot has one.
    /// </summary>
    public void SetEquippedSmith(int slot, int id)
    {
        SaveManager.ActivePlayer.activeSmiths[slot] = id;

        if (Controller.Characters[slot] != null)
            Controller.Characters[slot].Init(slot, id);
    }

    public int GetResources(eResources resource)
    {
        return SaveManager.ActivePlayer.resources[(int)resource];
    }

    /// <summary>
    /// Records stats and metrics and plays a sound by resource and sign, then adds amount to the
    /// saved total. Gold gains return early and add nothing when the vault is full, outside debug
    /// and unless shouldCap is false. Zero is treated as spending, and the balance is not checked
    /// here; HasResources does that separately.
    /// </summary>
    public void ModifyResources(eResources resource, int amount, bool shouldCap = true)
    {
        switch (resource)
        {
            case eResources.Gold:
                {
                    if (amount > 0)
                    {
                        AchievementData.UpdateProgress(eAchievementGoal.CollectGold, amount);

                        SaveManager.SetStat(eStats.TotalGoldEarned, Mathf.Abs(amount), true);
                        ServerManager.ReportMetric(eMetrics.ResourceGoldEarned, amount);

                        // The achievement, total earned stat and metric are already recorded
                        // before this cap check.
                        if (!C.isDebug && shouldCap && SaveManager.ActivePlayer.HasMaxGold)
                        {
                            UIManager.Instance.SetCmp(eGameCmps.TextNotif, new object[] { "[FFFF00]Max Gold Reached![-]\nUpgrade your Vault." });
                            return;
                        }
                    }
                    else
                    {
                        AchievementData.UpdateProgress(eAchievementGoal.SpendGold, -amount);

                        SaveManager.SetStat(eStats.TotalGoldSpent, Mathf.Abs(amount), true);
                        ServerManager.ReportMetric(eMetrics.ResourceGoldSpent, amount);
                        SoundManager.Instance.Play2DSound(eSFX.CoinSpend);
                    }

                    // Gems and platinum do not add to dailyStats.
                    dailyStats[(int)eResources.Gold] += amount;
                } break;

            case eResources.Iron:
                {
                    if (amount > 0)
                    {
                        AchievementData.UpdateProgress(eAchievementGoal.CollectIron, amount);

                        SaveManager.SetStat(eStats.TotalIronEarned, Mathf.Abs(amount), true);
                        ServerManager.ReportMetric(eMetrics.ResourceIronEarned, amount);
                        SoundManager.Instance.Play2DSound(eSFX.IronAwarded);
                    }
                    else
                    {
                        SaveManager.SetStat(eStats.TotalIronSpent, Mathf.Abs(amount), true);
                        ServerManager.ReportMetric(eMetrics.ResourceIronSpent, amount);
                        SoundManager.Instance.Play2DSound(eSFX.IronSpend);
                    }

                    dailyStats[(int)eResources.Iron] += amount;
                } break;

            case eResources.Gems:
                {
                    if (amount > 0)
                    {
                        SaveManager.SetStat(eStats.TotalGemsEarned, Mathf.Abs(amount), true);
                        ServerManager.ReportMetric(eMetrics.ResourceGemEarned, amount);
                        SoundManager.Instance.Play2DSound(eSFX.GemAwarded);
                    }
                    else
                    {
                        SaveManager.SetStat(eStats.TotalGemsSpent, Mathf.Abs(amount), true);
                        ServerManager.ReportMetric(eMetrics.ResourceGemSpent, amount);
                        SoundManager.Instance.Play2DSound(eSFX.GemSpend);
                    }
                } break;

            case eResources.Plat:
                {
                    if (amount > 0)
                    {
                        SaveManager.SetStat(eStats.TotalPlatEarned, Mathf.Abs(amount), true);
                        ServerManager.ReportMetric(eMetrics.ResourcePlatEarned, amount);
                    }
                    else
                    {
                        SaveManager.SetStat(eStats.TotalPlatSpent, Mathf.Abs(amount), true);
                        ServerManager.ReportMetric(eMetrics.ResourcePlatSpent, amount);
                    }
                } break;
        }

        // Every path that reaches here adds the amount; only the full-vault gold path returns
        // before it.
        SaveManager.ActivePlayer.resources[(int)resource] += amount;
    }

    public bool HasResources(eResources resource, int amount)
    {
        return GetResources(resource) >= amount;
    }

    /// <summary>
    /// A rare orb is used first when one is held, and its flags go to GetRandomSmith. Passing an id
    /// skips the roll. owned is captured before AddSmithyLevel raises the level, so the award
    /// screen can tell a new smith from a repeat.
    /// </summary>
    public void AwardSmith(int id = -1, bool removeOrb = true, bool goMarketScreen = true)
    {
        //Determine rare roll.
        bool rareRoll = SaveManager.ActivePlayer.smithRollsRare > 0 ? true : false;

        //Take off player's orb count.
        if (removeOrb)
        {
            if (rareRoll)
                SaveManager.ActivePlayer.smithRollsRare--;
            else
                SaveManager.ActivePlayer.smithRolls--;
        }

        //Roll the smith.
        int finalId = id == -1 ? SmithyData.GetRandomSmith(!rareRoll, rareRoll ? 100 : 0) : id;
        // Read before AddSmithyLevel runs, since that call changes the level.
        bool owned = SmithyData.GetDefByID(finalId).GetLevel() > 0;
        AddSmithyLevel(finalId);

        //Present results.
        using (Context context = Context.Get())
        {
            context["SmithID"] = finalId;
            context["Owned"] = owned;
            context["GoMarket"] = goMarketScreen;
            UIManager.Instance.SetSubscreen(eSubscreen.AwardSmith, context);
        }
    }

    /// <summary>
    /// Counts down by one per call, stopping at zero; at zero, when the next pattern is known and
    /// not already a chest, a chest is counted and the ticker refilled by SetNextChestValue.
    /// Returns the ticker after the update.
    /// </summary>
    public int ModifyChestTicker()
    {
        if (SaveManager.ActivePlayer.chestTicker > 0)
            SaveManager.ActivePlayer.chestTicker--;

        //If it's 0, get next pattern and show chest off camera.
        if (SaveManager.ActivePlayer.chestTicker <= 0)
        {
            if (Controller.nextBuildPattern != null)
            {
                if (Controller.nextBuildPattern.subType != eSubTypes.Chest)
                {
                    chestsFound++;
                    SetNextChestValue();
                }
            }
        }

        return SaveManager.ActivePlayer.chestTicker;
    }

    /// <summary>
    /// Taps until the next chest = min(base + step × chests found, cap) from ChestAppearValues,
    /// e.g. 50 + 10 × 3 = 80 under a cap of 200. The saved chest counter goes up first, so the
    /// first chest ever uses a count of 1.
    /// </summary>
    public void SetNextChestValue()
    {
        SaveManager.ActivePlayer.stats[(int)eStats.ChestsFound]++;
        int amountOfChests = (int)SaveManager.ActivePlayer.stats[(int)eStats.ChestsFound];
        int tapsNeeded = Mathf.Min(C.Settings.ChestAppearValues[0] + (C.Settings.ChestAppearValues[1] * amountOfChests), C.Settings.ChestAppearValues[2]);
        SaveManager.ActivePlayer.chestTicker = tapsNeeded;
        SaveManager.ActivePlayer.chestTapsNeeded = tapsNeeded;
    }

    /// <summary>
    /// Random.Range with ints excludes the maximum, giving 0 to 99, so a value of 25 wins 25 times
    /// in 100, 0 or less never wins and 100 or more always wins.
    /// </summary>
    public bool RollChance(eAttributes _attrib, int _smith = -1)
    {
        return Random.Range(0, 100) < GetAttribValue(_attrib, _smith);
    }

    /// <summary>
    /// Each roll draws one reward uniformly from the array, so the same reward can come up more
    /// than once.
    /// </summary>
    public void ChooseReward(GameReward[] _rewards, int _rolls = 1, Vector3 fxPos = default(Vector3), bool GuarenteedToNotOwn = false)
    {
        int rolls = _rolls;
        for (int i = 0; i < rolls; i++)
        {
            int index = Random.Range(0, _rewards.Length);

            GameReward reward = _rewards[index];

            int amount = reward.amount;

            switch (reward.reward)
            {
                case eRewards.Gold:
                    // Coin effects number a third of the gold, between 1 and 50, e.g. 30 gold
                    // shows 10 coins and 300 shows 50; the full reward amount is still credited.
                    amount = Mathf.Clamp(amount / 3, 1, 50);
                    for (int j = 0; j < amount; j++)
                        CreateFX(eFX.Coin, fxPos);
                    ModifyResources(eResources.Gold, reward.amount);
                    break;
                case eRewards.Gems:
                    for (int j = 0; j < reward.amount; j++)
                        CreateFX(eFX.Gem, fxPos);
                    ModifyResources(eResources.Gems, reward.amount);
                    break;
                case eRewards.Iron:
                    for (int j = 0; j < reward.amount; j++)
                        CreateFX(eFX.Iron, fxPos);
                    ModifyResources(eResources.Iron, reward.amount);
                    break;
                case eRewards.Blueprint:

                    // The reward's treasureValue is read as the blueprint rarity.
                    eRarity[] rarity = { (eRarity)reward.treasureValue };

                    int bpId = 0;

                    // Unowned-only picks are used when the caller asks for them.
                    if (GuarenteedToNotOwn)
                        bpId = BuildPatterns.GetRandomInRarityUnOwned(rarity);
                    else
                        bpId = BuildPatterns.GetRandomInRarity(rarity);

                    // The very first blueprint found is always the simple key:
                    if (SaveManager.GetStat(eStats.BlueprintsFound) == 0)
                        bpId = (int)ePatterns.SimpleKey;

                    ModifyBlueprint(bpId);
                    SaveManager.SetStat(eStats.BlueprintsFound, 1);
                    CreateFX(eFX.Blueprint, fxPos);
                    UIManager.Instance.SetCmp(eGameCmps.BlueprintFound, new object[] { BuildPatterns.GetDefByID(bpId) });
                    break;
                // Smith rewards add one normal roll regardless of the reward amount.
                case eRewards.Smith:
                    SaveManager.ActivePlayer.smithRolls += 1;
                    CreateFX(eFX.SmithOrb, fxPos);
                    break;
                case eRewards.Boost:
                    CreateFX(eFX.BonusItem, fxPos);
                    ModifyBoosts(BoostData.GetRandomItem(), false, reward.amount);
                    break;
            }
        }
    }

    /// <summary>
    /// UI positions go through the UI camera, World positions through the mouse-or-touch
    /// conversion, and anything else passes through unchanged.
    /// </summary>
    public Vector2 ConvertVectorToSpace(eSpace Space, Vector3 Position)
    {
        switch (Space)
        {
            case eSpace.UI:
                return UIManager.UICamera.ScreenToWorldPoint(Position);
            case eSpace.World:
                return TinyUtils.ConvertMouseTouchToWorld(Position);
            default:
                return Position;
        }
    }

    /// <summary>
    /// Registers each effect under its file name; these names are the keys that CreateFX,
    /// PreloadRawResources and the drive-by pass to GetGeneric.
    /// </summary>
    public void LoadFXPrefabs()
    {
        AddGenericPrefabToDic<Transform>("fx/", "hitFX");
        AddGenericPrefabToDic<ArcObject>("fx/", "coin");
        AddGenericPrefabToDic<Transform>("fx/", "spark0");
        AddGenericPrefabToDic<Transform>("fx/", "spark1");
        AddGenericPrefabToDic<Transform>("fx/", "spark2");
        AddGenericPrefabToDic<Transform>("fx/", "itemMade");
        AddGenericPrefabToDic<Transform>("fx/", "itemMadeRare");
        AddGenericPrefabToDic<Transform>("fx/", "ironBar");
        AddGenericPrefabToDic<Transform>("fx/", "gear");
        AddGenericPrefabToDic<ArcObject>("fx/", "smithOrb");
        AddGenericPrefabToDic<Transform>("fx/", "blueprint");
        AddGenericPrefabToDic<ArcObject>("fx/", "iron");
        AddGenericPrefabToDic<ArcObject>("fx/", "gem");
        AddGenericPrefabToDic<Transform>("fx/", "tapFX");
        AddGenericPrefabToDic<ArcObject>("fx/", "bonusitem");
        AddGenericPrefabToDic<ArcObject>("fx/", "smithOrbRare");
        AddGenericPrefabToDic<Transform>("fx/", "chestAppear");
        AddGenericPrefabToDic<Transform>("fx/", "chest_text");
        AddGenericPrefabToDic<Transform>("fx/", "chestAppearRare");
        AddGenericPrefabToDic<Transform>("fx/", "chest_text_rare");
        AddGenericPrefabToDic<Transform>("fx/", "textOomph");
        AddGenericPrefabToDic<Transform>("fx/", "textPow");
        AddGenericPrefabToDic<Transform>("fx/", "text_outoffuel");
        AddGenericPrefabToDic<Transform>("fx/", "text_refueled");
        AddGenericPrefabToDic<Transform>("fx/", "fxCollect");
        AddGenericPrefabToDic<Transform>("fx/", "samusMissile");
        AddGenericPrefabToDic<Transform>("fx/", "samusExplosion");
        AddGenericPrefabToDic<Transform>("fx/", "relic_Text");
        AddGenericPrefabToDic<Transform>("fx/", "Lightning");
        AddGenericPrefabToDic<SpriteRenderer>("fx/", "delorian");
        AddGenericPrefabToDic<SpriteRenderer>("fx/", "fireTrail");
    }
    /// <summary>
    /// Makes 70 coins, 70 iron and 10 gems at load and returns them all to the pool, so the first
    /// bursts reuse them instead of instantiating.
    /// </summary>
    public static void PreloadRawResources()
    {
        int numCoinsCopperIron = 70;
        int numSpawnedGems = 10;
       
        ArcObject[] copperPool = new ArcObject[numCoinsCopperIron];
        ArcObject[] ironPool = new ArcObject[numCoinsCopperIron];
        ArcObject[] gemPool = new ArcObject[numSpawnedGems];

        // Every object is taken before any is returned; returning inside the same loop would let
        // GetGeneric hand back the same one each time.
        for (int i = 0; i < numCoinsCopperIron; i++)
        {
            copperPool[i] = GetGeneric<ArcObject>("coin", Vector2.zero, Quaternion.identity);
            ironPool[i] = GetGeneric<ArcObject>("iron", Vector2.zero, Quaternion.identity);

            copperPool[i].transform.SetParent(GenericsPreLoadedParent.transform, true);
            ironPool[i].transform.SetParent(GenericsPreLoadedParent.transform, true);
        }

        for (int i = 0; i < numSpawnedGems; i++)
        {
            gemPool[i] = GetGeneric<ArcObject>("gem", Vector2.zero, Quaternion.identity);
            gemPool[i].transform.SetParent(GenericsPreLoadedParent.transform, true);
        }

        // Returning them also creates nothing new, as GetGeneric already made each name's queue.
        for (int i = 0; i < numCoinsCopperIron; i++)
        {
            GenericDead(copperPool[i], "coin");
            GenericDead(ironPool[i], "iron");
        }

        for (int i = 0; i < numSpawnedGems; i++)
        {
            GenericDead(gemPool[i], "gem");
        }
    }
    /// <summary>
    /// A position equal to the default selects the effect's fixed spot, and any other position is
    /// converted from the given space first. ArcObject effects are not placed in the result. In UI
    /// space the returned effects are scaled to a tenth.
    /// </summary>
    public GameObject[] CreateFX(eFX fx, Vector2 _pos = default(Vector2), eSpace space = eSpace.PassThrough, object[] parms = null)
    {
        GameObject fxInst = null;
        GameObject textFxInst = null;

        switch (fx)
        {
            case eFX.AnvilHit:
                {
                    // Because the default is (0, 0), a caller passing exactly the origin gets the
                    // fixed spot instead.
                    _pos = _pos == default(Vector2) ? new Vector2(0, -1.34f) : ConvertVectorToSpace(space, _pos);
                    fxInst = GetGeneric<Transform>("hitFX", Quick.V3(_pos), Quaternion.identity).gameObject;
                    break;
                }
            case eFX.Coin:
                {
                    _pos = _pos == default(Vector2) ? new Vector2(0, -0.65f) : ConvertVectorToSpace(space, _pos);
                    ArcObject arc = GetGeneric<ArcObject>("coin", Quick.V3(_pos), Quaternion.identity);
                    arc.Init(15, 2, 15, 3, 2.5f, 1.5f);
                    break;
                }
            case eFX.Spark:
                {
                    _pos = _pos == default(Vector2) ? new Vector2(0, -0.65f) : ConvertVectorToSpace(space, _pos);
                    // The int Range(0, 3) picks spark0, spark1 or spark2.
                    fxInst = GetGeneric<Transform>("spark" + UnityEngine.Random.Range(0, 3), Quick.V3(_pos), Quaternion.identity).gameObject;
                    break;
                }
            case eFX.ItemMade:
                {
                    _pos = _pos == default(Vector2) ? new Vector2(0, -1.34f) : ConvertVectorToSpace(space, _pos);
                    fxInst = GetGeneric<Transform>("itemMade", Quick.V3(_pos), Quaternion.identity).gameObject;
                    break;
                }
            case eFX.ItemMadeRare:
                {
                    _pos = _pos == default(Vector2) ? new Vector2(0, -1.34f) : ConvertVectorToSpace(space, _pos);
                    fxInst = GetGeneric<Transform>("itemMadeRare", Quick.V3(_pos), Quaternion.identity).gameObject;
                    break;
                }
            case eFX.IronBar:
                {
                    _pos = _pos == default(Vector2) ? new Vector2(-7.57f, 2.47f) : ConvertVectorToSpace(space, _pos);
                    fxInst = GetGeneric<Transform>("ironBar", Quick.V3(_pos), Quaternion.identity).gameObject;
                    break;
                }
            case eFX.Gear:
                {
                    _pos = _pos == default(Vector2) ? new Vector2(0, 0) : ConvertVectorToSpace(space, _pos);
                    fxInst = GetGeneric<Transform>("gear", Quick.V3(_pos), Quaternion.identity).gameObject;
                    SpriteRenderer spriteRend = fxInst.GetComponentInChildren<SpriteRenderer>();
                    // The gear icon follows the controller's current pattern, so curBuildPattern
                    // must be set.
                    spriteRend.sprite = Resources.Load<Sprite>("gearIcons/patternIcon_" + Controller.curBuildPattern.ID);
                    break;
                }
            case eFX.SmithOrb:
                {
                    _pos = _pos == default(Vector2) ? new Vector2(0, -0.65f) : ConvertVectorToSpace(space, _pos);
                    ArcObject arc = GetGeneric<ArcObject>("smithOrb", Quick.V3(_pos), Quaternion.identity);
                    arc.Init(20, 2, 20, 3, 4, 1.5f);
                    break;
                }
            case eFX.Blueprint:
                {
                    _pos = _pos == default(Vector2) ? new Vector2(0, -0.65f) : ConvertVectorToSpace(space, _pos);
                    fxInst = GetGeneric<Transform>("blueprint", Quick.V3(_pos), Quaternion.identity).gameObject;
                    break;
                }
            case eFX.Iron:
                {
                    _pos = _pos == default(Vector2) ? new Vector2(0, -0.65f) : ConvertVectorToSpace(space, _pos);
                    ArcObject arc = GetGeneric<ArcObject>("iron", Quick.V3(_pos), Quaternion.identity);
                    arc.Init(20, 2, 20, 3, 4, 1.5f);
                    break;
                }
            case eFX.Gem:
                {
                    _pos = _pos == default(Vector2) ? new Vector2(0, -0.65f) : ConvertVectorToSpace(space, _pos);
                    ArcObject arc = GetGeneric<ArcObject>("gem", Quick.V3(_pos), Quaternion.identity);
                    arc.Init(20, 2, 20, 3, 4, 1.5f);
                    break;
                }
            case eFX.Tap:
                {            
                    _pos = _pos == default(Vector2) ? new Vector2(0, 0) : ConvertVectorToSpace(space, _pos);
                    fxInst = GetGeneric<Transform>("tapFX", Quick.V3(_pos), Quaternion.identity).gameObject;
                    fxInst.transform.rotation = Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360));
                    break;
                }
            case eFX.BonusItem:
                {
                    _pos = _pos == default(Vector2) ? new Vector2(0, -0.65f) : ConvertVectorToSpace(space, _pos);
                    // parms[0] picks the boost sprite, defaulting to 0 when no parms are passed.
                    int itemId = (parms != null) ? (int)parms[0] : 0;
                    ArcObject arc = GetGeneric<ArcObject>("bonusitem", Quick.V3(_pos), Quaternion.identity);
                    arc.Init(20, 2, 20, 3, 4, 1.5f);
                    AnimatedSprite sprite = arc.gameObject.GetComponentInChildren<AnimatedSprite>();
                    if (sprite != null)
                    {
                        sprite.SetSprite("fx/sprites/boostItem_" + itemId);
                    }
                } break;

            case eFX.SmithOrbRare:
                {
                    _pos = _pos == default(Vector2) ? new Vector2(0, -0.65f) : ConvertVectorToSpace(space, _pos);
                    ArcObject arc = GetGeneric<ArcObject>("smithOrbRare", Quick.V3(_pos), Quaternion.identity);
                    arc.Init(20, 2, 20, 3, 4, 1.5f);
                    break;
                }
            case eFX.ChestAppear:
                {
                    _pos = _pos == default(Vector2) ? new Vector2(0, 0) : ConvertVectorToSpace(space, _pos);
                    fxInst = GetGeneric<Transform>("chestAppear", Quick.V3(_pos), Quaternion.identity).gameObject;
                    textFxInst = GetGeneric<Transform>("chest_text", Quick.V3(_pos), Quaternion.identity).gameObject;
                    break;
                }
            case eFX.ChestAppearRare:
                {
                    _pos = _pos == default(Vector2) ? new Vector2(0, 0) : ConvertVectorToSpace(space, _pos);
                    fxInst = GetGeneric<Transform>("chestAppearRare", Quick.V3(_pos), Quaternion.identity).gameObject;
                    textFxInst = GetGeneric<Transform>("chest_text_rare", Quick.V3(_pos), Quaternion.identity).gameObject;
                    break;
                }
            case eFX.TextOomph:
                {
                    _pos = _pos == default(Vector2) ? new Vector2(0, 0) : ConvertVectorToSpace(space, _pos);
                    fxInst = GetGeneric<Transform>("textOomph", Quick.V3(_pos), Quaternion.identity).gameObject;
                    break;
                }
            case eFX.TextPow:
                {
                    _pos = _pos == default(Vector2) ? new Vector2(0, 0) : ConvertVectorToSpace(space, _pos);
                    fxInst = GetGeneric<Transform>("textPow", Quick.V3(_pos), Quaternion.identity).gameObject;
                    break;
                }
            case eFX.OutOfFuel:
                {
                    _pos = _pos == default(Vector2) ? new Vector2(0, 0) : ConvertVectorToSpace(space, _pos);
                    fxInst = GetGeneric<Transform>("text_outoffuel", Quick.V3(_pos), Quaternion.identity).gameObject;
                    break;
                }
            case eFX.Refueled:
                {
                    _pos = _pos == default(Vector2) ? new Vector2(0, 0) : ConvertVectorToSpace(space, _pos);
                    fxInst = GetGeneric<Transform>("text_refueled", Quick.V3(_pos), Quaternion.identity).gameObject;
                    break;
                }
            case eFX.CollectReward:
                {
                    _pos = _pos == default(Vector2) ? new Vector2(0, 0) : ConvertVectorToSpace(space, _pos);
                    fxInst = GetGeneric<Transform>("fxCollect", Quick.V3(_pos), Quaternion.identity).gameObject;
                    break;
                }
            case eFX.SamusMissile:
                {
                    _pos = _pos == default(Vector2) ? new Vector2(0, 0) : ConvertVectorToSpace(space, _pos);
                    fxInst = GetGeneric<Transform>("samusMissile", Quick.V3(_pos), Quaternion.identity).gameObject;
                    break;
                }
            case eFX.SamusExplosion:
                {
                    _pos = _pos == default(Vector2) ? new Vector2(0, 0) : ConvertVectorToSpace(space, _pos);
                    fxInst = GetGeneric<Transform>("samusExplosion", Quick.V3(_pos), Quaternion.identity).gameObject;
                    break;
                }
            case eFX.RelicIngotAppear:
                {
                    _pos = _pos == default(Vector2) ? new Vector2(0.2f, 0.73f) : ConvertVectorToSpace(space, _pos);
                    fxInst = GetGeneric<Transform>("relic_Text", Quick.V3(_pos), Quaternion.identity).gameObject;
                    textFxInst = GetGeneric<Transform>("chestAppearRare", Quick.V3(_pos), Quaternion.identity).gameObject;
                    break;
                }
            default:
                break;
        }

        // Only main and text effects are scaled here; arc effects keep their size.
        if(space == eSpace.UI)
        {
            if (fxInst)
                fxInst.transform.localScale *= 0.1f;

            if (textFxInst)
                textFxInst.transform.localScale *= 0.1f;
        }

        // Overwrites both slots on every call, so an effect that makes no object leaves nulls.
        FXResult[0] = fxInst;
        FXResult[1] = textFxInst;
        return FXResult;
    }

   public static void DelorianDriveBy(bool comeInFromRight = false)
   {
       Instance.StartCoroutine(DelorianDriveByCR(comeInFromRight));
   }

   /// <summary>
   /// Pauses the day timer and drives the car across the screen in one second from just beyond one
   /// edge to just beyond the other, strikes lightning a quarter of the way in, hides the car from
   /// halfway and drops flames behind it. The flames then fade one every 0.05 s; the timer resumes
   /// once bonus time passes 3 s, and in any case when the last flame is gone.
   /// </summary>
   public static IEnumerator DelorianDriveByCR(bool comeInFromRight = false)
   {
       TimeDecrementPaused = true;
       SpriteRenderer delorian = GetGeneric<SpriteRenderer>("delorian", Vector3.zero, Quaternion.identity);
       delorian.color = Color.white;

       List<SpriteRenderer> flames = new List<SpriteRenderer>();

       float spawnOffset = 1.5f;
       float bumperOffset = 1.0f;
       float yPos = MINY + 2;
       float flameYPos = yPos - 1;
       // Start and end sit 1.5 units beyond the camera bounds on opposite sides, and the car is
       // flipped when it comes from the right.
       Vector3 SpawnPos = comeInFromRight ? new Vector3(MAXX + spawnOffset, yPos): new Vector3(MINX - spawnOffset, yPos);
       Vector3 FinalPos = comeInFromRight ? new Vector3(MINX - spawnOffset, yPos) : new Vector3(MAXX + spawnOffset, yPos);

       delorian.flipX = comeInFromRight;

       float curTravelTime = 0;
       float travelTime = 1f;

       float curBonusTime = 0;
       float BonusTime = 3.0f;
       
       SpriteRenderer lastFlame = null;

       bool triggeredLightning = false;

       while(curTravelTime < travelTime)
       {
           curTravelTime += Time.deltaTime;

           curBonusTime += Time.deltaTime;

            // On the last frame amount can pass 1, and LerpUnclamped then places the car slightly
            // beyond the end point.
            float amount = curTravelTime / travelTime;
            delorian.transform.position = Vector3.LerpUnclamped(SpawnPos, FinalPos, amount);

           //If a quarter of the way, trigger lightning.
           if(amount >= 0.25f && !triggeredLightning)
           {
               triggeredLightning = true;
               LightningStrike(-3.19f);
           }

           //If at halfway make delorian clear.
           if(amount >= 0.5f)
           {
               // The car is hidden but keeps moving, so flames continue to the far edge.
               delorian.color = Color.clear;
           } 

           float xPos = comeInFromRight ? delorian.transform.position.x + bumperOffset : delorian.transform.position.x - bumperOffset;
           Vector3 CarBumperPos = new Vector3(xPos, flameYPos);

           // A new flame drops at the bumper point, one unit behind the car and one below it,
           // whenever the last flame's bounds no longer contain that point.
           if(lastFlame == null || !lastFlame.bounds.Contains(CarBumperPos))
           {
               SpriteRenderer newFlame = GetGeneric<SpriteRenderer>("fireTrail", Vector3.zero, Quaternion.identity);
               newFlame.color = Color.white;
               newFlame.transform.position = CarBumperPos;
               flames.Add(newFlame);
               lastFlame = newFlame;
           }

           yield return null;
       }

       //Destroy delorian.

       GenericDead(delorian, "delorian");

       //Destory flames with set time.

       for(int i = 0; i < flames.Count; ++i)
       {
            // Each flame fades over 0.3 s on its own coroutine, started 0.05 s apart.
            Instance.StartCoroutine(FadeAndDestroyCR(flames[i], "fireTrail", 0.3f));

            float wait = 0.05f;

            yield return new WaitForSeconds(wait);

            // Bonus time counts the waits as well as the frame times.
            curBonusTime += Time.deltaTime + wait;

            if(curBonusTime > BonusTime)
            {
                TimeDecrementPaused = false;
            }
       }

       // Flames leave the list once FadeAndDestroyCR has returned them to the pool and deactivated
       // them.
       while(flames.Count != 0)
       {
            for(int i = 0; i < flames.Count; ++i)
            {
                if(!flames[i].gameObject.activeSelf)
                {
                    flames.RemoveAt(i);
                }
            }

            curBonusTime += Time.deltaTime;

            if(curBonusTime > BonusTime)
            {
                TimeDecrementPaused = false;
            }

            yield return null;
       }

       // Resumes the timer in case the 3 s mark was not reached.
       TimeDecrementPaused = false;
   }

   /// <summary>
   /// Fades from the current colour to clear over the given time, then returns the sprite to the
   /// named pool; DelorianDriveByCR sets reused flames back to white when it takes them.
   /// </summary>
   public static IEnumerator FadeAndDestroyCR(SpriteRenderer sr, string genericName, float time)
   {
       float fadeTime = time;

       float curFade = 0;

       Color OrigColor = sr.color;

       while(curFade < fadeTime)
       {
           curFade += Time.deltaTime;

           float fadeAmount = curFade / fadeTime;

           sr.color = Color.Lerp(OrigColor, Color.clear, fadeAmount);

           yield return null;
       }

       GenericDead(sr, genericName);

       yield return null;
   }

   /// <summary>
   /// Spawns the lightning at x 0 and plays the sound at once; 0.2 s later a hit of 999 power lands
   /// and the camera shakes.
   /// </summary>
   public static void LightningStrike(float yPos)
   {
       GetGeneric<Transform>("Lightning", new Vector3(0, yPos, 0), Quaternion.identity);

        Instance.StartCoroutine(DelayedAction(() =>
        {
            Instance.Controller.Hit(999f);
            Instance.CamShake.Init(0.3f, 0.1f, 0.1f, 0.25f);
        }, 0.2f));
        
       SoundManager.Instance.Play2DSound(eSFX.SpecialLightning);
   }

    /// <summary>
    /// The gnome is made once, off screen at (-100, -100), and re-initialised only when its life is
    /// spent; the two item kinds are new instances each time, launched on an arc with a random
    /// sideways speed. The return value is null in every case.
    /// </summary>
    public ClickObject CreateClickObject(eClickObjects clickObject)
    {
        switch (clickObject)
        {
            case eClickObjects.Gnome:
                GameObject o;

                //Create gnome if not exist.
                if (Gnome == null)
                {
                    o = (GameObject)Instantiate(Resources.Load("Gnome"), new Vector3(-100, -100, 0), Quaternion.identity);
                    Gnome = o.GetComponent<Gnome>().Init();
                }
                else
                //Reset gnome if it has been used.
                if (Gnome.life <= 0)
                {
                    Gnome.Init();
                }
                break;
            case eClickObjects.MusicTrackItem:
                o = (GameObject)Instantiate(Resources.Load("MusicTrackItem", typeof(GameObject)), new Vector3(0, -0.65f, 0), Quaternion.identity);
                // Each item gets a new ArcObject added after instantiation.
                o.AddComponent<ArcObject>().Init(15, 2, 15, 3, 4.5f, -1, new Vector2(), false, UnityEngine.Random.Range(-1f, -3.5f));
                break;
            case eClickObjects.VideoAdItem:
                o = (GameObject)Instantiate(Resources.Load("VideoAdItem", typeof(GameObject)), new Vector3(0, -0.65f, 0), Quaternion.identity);
                o.AddComponent<ArcObject>().Init(15, 2, 15, 3, 4.5f, -1, new Vector2(), false, UnityEngine.Random.Range(-1f, -3.5f));
                break;
            default:
                break;
        }

        return null;
    }
    #endregion

    #region misc

    /// <summary>
    /// Does nothing when screen shake is disabled in settings or no CameraShake was found.
    /// </summary>
    public void ShakeCamera(float _duration, float _amountX, float _amountY, float _decreaseFactor = 1f)
    {
        //Check screenshake setting.
        if (C.DisableScreenShake)
            return;

        if (CamShake != null)
            CamShake.Init(_duration, _amountX, _amountY, _decreaseFactor);
    }

    /// <summary>
    /// Adds done and total counts from each source and returns their ratio from 0 to 1, not a
    /// percentage, e.g. 30 done of 120 gives 0.25. Key items count their status values as done
    /// against the number of key items.
    /// </summary>
    public float GetCompletePercent()
    {
        float[] counts = new float[2];

        //Count up all of the individual progress achievements.
        counts[0] += SmithyData.GetCounts()[0];
        counts[1] += SmithyData.GetCounts()[1];

        counts[0] += UpgradeData.GetCounts()[0];
        counts[1] += UpgradeData.GetCounts()[1];

        counts[0] += BuildPatterns.GetCounts()[0];
        counts[1] += BuildPatterns.GetCounts()[1];

        counts[0] += RelicData.GetCounts()[0];
        counts[1] += RelicData.GetCounts()[1];

        counts[0] += SaveManager.ActivePlayer.SecretsFoundCount;
        counts[1] += SaveManager.ActivePlayer.secretsFound.Count;

        counts[0] += AchievementData.GetCounts()[0];
        counts[1] += AchievementData.GetCounts()[1];

        counts[0] += TinyUtils.GetSum(SaveManager.ActivePlayer.keyItemStatus);
        counts[1] += SaveManager.ActivePlayer.keyItemStatus.Count;

        // With zero totals the float division gives NaN.
        return (counts[0] / counts[1]);

    }

    /// <summary>
    /// True only on the frame of a left click or an A or D key press.
    /// </summary>
    public bool GetPlayerInputted()
    {
        return (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.D));
    }

    /// <summary>
    /// True while the mouse button is held or any touch is on screen.
    /// </summary>
    public bool GetPlayerInputHolding()
    {
        return (Input.GetMouseButton(0) || Input.touchCount > 0);
    }

    /// <summary>
    /// Picks a random music track index not yet found, or -1 when all are found.
    /// </summary>
    public int GetUnownedMusicTrack()
    {
        List<int> availableTracks = new List<int>();

        for (int i = 0; i < SaveManager.ActivePlayer.musicFound.Count; i++)
        {
            if (SaveManager.ActivePlayer.musicFound[i] == 0)
                availableTracks.Add(i);
        }

        if (availableTracks.Count > 0)
            return availableTracks[Random.Range(0, availableTracks.Count)];

        return -1;
    }
    /// <summary>
    /// Shows at most one guide per call, checked in order: smith bonus, achievements, first smith,
    /// relic unlock, day 5 fax machine, day 6 gold shop; each marks its event seen so it shows
    /// once, and the result says whether one showed. Once an earlier branch's outer test passes,
    /// later guides are skipped that call even if it shows nothing, e.g. an unseen first-smith
    /// event with no new smith blocks the ones after it.
    /// </summary>
    public bool TapGuideCheck()
    {
        bool playedTutorial = false;

        // check for bonuses first
        if (BonusData.IsApplied(BonusData.Data[(int)eBonuses.Smith1]) && SaveManager.ActivePlayer.eventsSeen[(int)eEvents.TapGuideSmithBonus] == 0)
        {
            SaveManager.ActivePlayer.CheckEvent(eEvents.TapGuideSmithBonus);
            UIManager.Instance.SetCmp(eGameCmps.TapGuide, new object[] { TapGuideType.SmithBonus });
            playedTutorial = true;
        }
        else if (SaveManager.ActivePlayer.eventsSeen[(int)eEvents.TapGuideAchievements] == 0 && AchievementData.ReadyToCollect() > 0)
        {
            // first achievement unlocked
            int total = 0;

            AchievementDef[] achievementsArray = AchievementData.Data;

            for (int i = 0; i < achievementsArray.Length; ++i)
            {
                AchievementDef a = achievementsArray[i];

                if (a.CanCollect)
                {
                    total += 1;
                }
            }

            int collectMinAmnt = 1;
            // Either side of this test reduces to total being at least 1.
            if ((total >= collectMinAmnt && total < 5) || (total >= 5))
            {
                SaveManager.ActivePlayer.CheckEvent(eEvents.TapGuideAchievements);
                UIManager.Instance.SetCmp(eGameCmps.TapGuide, new object[] { TapGuideType.Achievement });
                playedTutorial = true;
            }
        }
        else if (SaveManager.ActivePlayer.eventsSeen[(int)eEvents.TapGuideFirstSmith] == 0)
        {
            // first smith unlocked
            SmithyDef[] smithsArray = SmithyData.Data;
            bool hasSeenNewSmith = false;

            for (int i = 0; i < smithsArray.Length; ++i)
            {
                SmithyDef a = smithsArray[i];

                if (a.GetLevel() > 0 && SaveManager.ActivePlayer.smithySeen[a.id] == 0)
                {
                    hasSeenNewSmith = true;
                    break;
                }
            }

            if (hasSeenNewSmith)
            {
                SaveManager.ActivePlayer.CheckEvent(eEvents.TapGuideFirstSmith);
                UIManager.Instance.SetCmp(eGameCmps.TapGuide, new object[] { TapGuideType.FirstSmithAquired });
                playedTutorial = true;
            }
        }
        else if (UIManager.ShowRelicUnlockTapGuide)
        {
            UIManager.ShowRelicUnlockTapGuide = false;
            UIManager.Instance.SetCmp(eGameCmps.TapGuide, new object[] { TapGuideType.FirstRelicUnlocked });
            playedTutorial = true;
        }
        else if(SaveManager.ActivePlayer.day == 5 && SaveManager.ActivePlayer.eventsSeen[(int)eEvents.TapGuideFaxMachine] == 0)
        {
            SaveManager.ActivePlayer.CheckEvent(eEvents.TapGuideFaxMachine);
            UIManager.Instance.SetCmp(eGameCmps.TapGuide, new object[] { TapGuideType.UnlockedFaxMachine });
            playedTutorial = true;
        }
        else if(SaveManager.ActivePlayer.day == 6 && SaveManager.ActivePlayer.eventsSeen[(int)eEvents.TapGuideGoldShop] == 0)
        {
            SaveManager.ActivePlayer.CheckEvent(eEvents.TapGuideGoldShop);
            UIManager.Instance.SetCmp(eGameCmps.TapGuide, new object[] { TapGuideType.UnlockedGoldShop });
            playedTutorial = true;
        }

        return playedTutorial;
    }

    /// <summary>
    /// Looks up the smithery child named after the enum value; an object that is missing is left
    /// alone, and only the jukebox has handling.
    /// </summary>
    public void SetEnvObject(eEnvObjects obj, bool isOn)
    {
        // Grab the object if it already exists
        Transform environmentObject = Backgrounds[(int)eBackgrounds.Smithery].transform.Find(obj.ToString());
        if (environmentObject != null)
        {
            switch(obj)
            {
                case eEnvObjects.Jukebox:
                    environmentObject.transform.Find("spriteOn").gameObject.SetActive(isOn);
                    environmentObject.transform.Find("spriteOff").gameObject.SetActive(!isOn);
                    Jukebox jukebox = environmentObject.GetComponent<Jukebox>();
                    if (jukebox != null)
                        jukebox.State = isOn ? eActiveState.Active : eActiveState.Inactive;
                    break;
                default:
                break;
            }
        }
    }

    public void SetEnvKeyItem(eKeyItems obj, bool isOn)
    {
        if (EnvKeyItems[(int)obj] != null)
            EnvKeyItems[(int)obj].SetActive(isOn);
    }

    /// <summary>
    /// Does nothing when the room is already current. Otherwise it shows that room, hides the
    /// others when asked, and moves the camera to x = 40 × room index, e.g. index 2 goes to x 80.
    /// </summary>
    public void SetBackground(eBackgrounds background, bool disableOthers = true)
    {
        if (currentBackground == -1 || currentBackground != (int)background)
        {
            currentBackground = (int)background;

            float camXOffset = 0;

            for (int i = 0; i < Backgrounds.Length; i++)
            {
                if (i == (int)background)
                {
                    camXOffset = 40 * i;
                    Backgrounds[i].gameObject.SetActive(true);
                }
                else if (disableOthers)
                    Backgrounds[i].gameObject.SetActive(false);
            }

            // y 1 and z -10 are fixed; only x follows the room.
            CamShake.SetPosition(new Vector3(camXOffset, 1, -10));
        }
    }

    /// <summary>
    /// Needs PrestigeUpgradesRequired completed upgrades. Platinum is paid before gold and iron are
    /// zeroed because GetPrestigeAmount reads both; then all upgrade levels reset and the default
    /// upgrades are given back.
    /// </summary>
    public void Prestige()
    {
        float upgradesComplete = UpgradeData.GetCounts()[0];
        if(upgradesComplete >= C.Settings.PrestigeUpgradesRequired)
        {
            int platGained = GetPrestigeAmount();
            ModifyResources(eResources.Plat, platGained);

            //Reset variables.
            for (int i = 0; i < UpgradeData.Data.Length; i++)
                SaveManager.ActivePlayer.upgradeLevels[i] = 0;

            // Iron is still spent under the hood for the correct smithy level calculations:
            SaveManager.ActivePlayer.resources[(int)eResources.Iron] = 0;

            SaveManager.ActivePlayer.resources[(int)eResources.Gold] = 0;

            // Gets player the two default continuous upgrades based on new upgrade data:
            SaveManager.ActivePlayer.SetDefaultUpgrades();

            SaveManager.SetStat(eStats.SmitheryTradeIns, 1, true);
            AchievementData.UpdateProgress(eAchievementGoal.SmitheryTraded, 1);
            ServerManager.ReportMetric(eMetrics.SmitheryTradeIn, 1);
            UpdateEnvironment();
        }        
    }

    /// <summary>
    /// Platinum = 1 + min(gold ÷ 2500, 5) + min(iron ÷ 250, 5) + min(upgrades ÷ 15, 20), rounded;
    /// gold and iron use integer division. With 6000 gold, 300 iron and 45 upgrades: 1 + 2 + 1 + 3
    /// = 7.
    /// </summary>
    public int GetPrestigeAmount()
    {
        //This is just an example, plat formula will be different depending on game.
        float plat = 1;

        int goldForPlat = 2500;
        int ironForPlat = 250;
        float upgradeForPlat = 15;
        int goldCap = 5;
        int ironCap = 5;
        int upgradeCap = 20;

        int playerGold = GetResources(eResources.Gold);
        int playerIron = GetResources(eResources.Iron);

        int goldPlat = playerGold / goldForPlat;
        int ironPlat = playerIron / ironForPlat;
        float upgradePlat = UpgradeData.GetCounts()[0] / upgradeForPlat;

        plat += Mathf.Min(goldPlat, goldCap);
        plat += Mathf.Min(ironPlat, ironCap);
        plat += Mathf.Min(upgradePlat, upgradeCap);

        return Mathf.RoundToInt(plat);
    }

    /// <summary>
    /// Never below 0, so it reads 0 once enough upgrades are complete.
    /// </summary>
    public int GetPrestigeUpgradesRequired()
    {
        return Mathf.RoundToInt(Mathf.Max(0, C.Settings.PrestigeUpgradesRequired - UpgradeData.GetCounts()[0]));
    }

    /// <summary>
    /// Common has no threshold and falls as fire rises, while the others get weight only at or
    /// above their threshold, and the top three grow with fire. At fire 350 the weights are 100,
    /// 80, 60, 60, 60, 60 for thresholds met; at 550 they are 10, 30, 43, 80, 93, 260.
    /// </summary>
    public eRarity ChooseRarity(float fire, int[] bonusWeights = null)
    {
        int[] weights = new int[(int)eRarity.COUNT];
        // The sized initializer compiles only when eRarity.COUNT equals the six rarities listed.
        int[] values = new int[(int)eRarity.COUNT] { (int)eRarity.Common, (int)eRarity.Uncommon, (int)eRarity.Rare, (int)eRarity.Epic, (int)eRarity.Mythic, (int)eRarity.Legendary };

        // Chances that are static always
        weights[(int)eRarity.Common] = Mathf.RoundToInt(Mathf.Max(10, 100 - (fire - 350) / 2));

        // Chances that increase progressively as fire increases
        weights[(int)eRarity.Uncommon] = (fire >= C.Settings.RarityTempThresholds[(int)eRarity.Uncommon]) ? Mathf.RoundToInt(Mathf.Max(10, 80 - (fire - 350) / 4)) : 0;
        weights[(int)eRarity.Rare] = (fire >= C.Settings.RarityTempThresholds[(int)eRarity.Rare]) ? Mathf.RoundToInt(Mathf.Max(10, 60 - (fire - 350) / 12)) : 0;
        weights[(int)eRarity.Epic] = (fire >= C.Settings.RarityTempThresholds[(int)eRarity.Epic]) ? Mathf.RoundToInt(Mathf.Max(10, 60 + (fire - 350) / 10)) : 0;
        weights[(int)eRarity.Mythic] = (fire >= C.Settings.RarityTempThresholds[(int)eRarity.Mythic]) ? Mathf.RoundToInt(Mathf.Max(10, 60 + (fire - 350) / 6)) : 0;
        weights[(int)eRarity.Legendary] = (fire >= C.Settings.RarityTempThresholds[(int)eRarity.Legendary]) ? Mathf.RoundToInt(Mathf.Max(10, 60 + (fire - 350))) : 0;

        // Bonus items have a better chance to show up in higher temperature.
        if (bonusWeights != null)
        {
            for (int i = 0; i < bonusWeights.Length; i++)
            {
                weights[i] += bonusWeights[i];
            }
        }

        // bonusWeights is added by rarity index before the weighted pick.
        return (eRarity)TinyUtils.GetWeightedChoice(values, weights);
    }
    #endregion
    #region coroutines

    /// <summary>
    /// Static shortcuts that run or stop coroutines on Instance, so static methods can start them.
    /// </summary>
    public static void StartCR(string Routine)
    {
        Instance.StartCoroutine(Routine);
    }

    public static Coroutine StartCR(IEnumerator Routine)
    {
        return Instance.StartCoroutine(Routine);
    }

    public static void StopCR(IEnumerator Routine)
    {
        Instance.StopCoroutine(Routine);
    }

    public static void StopCR(string Routine)
    {
        Instance.StopCoroutine(Routine);
    }

    /// <summary>
    /// Waits the delay, then calls the action once.
    /// </summary>
    public static IEnumerator DelayedAction(System.Action act, float delay)
    {
        yield return new WaitForSeconds(delay);

        act();
    }
    #endregion
    #region pooling

    /// <summary>
    /// This will spawn the inital amount of objects defined when you call it then deactivate them to titra up a pool.
    /// </summary>
    public static void GenericFill<T>(string name, int count) where T : Component
    {
        // All objects are taken before any is returned, so each is a separate instance that ends
        // up queued.
        Component[] check = new Component[count];
        for (int i = 0; i < count; i++)
            check[i] = GetGeneric<T>(name, Quick.ZERO, Quaternion.identity);
        for (int i = 0; i < count; i++)
        {
            GenericDead(check[i], name);
        }
    }



    /// <summary>
    /// This is called to initally set it up what to instaciate when a generic item is spawned in the generic pool.
    /// </summary>
    public static void AddGenericPrefabToDic<T>(string path, string name) where T : Component
    {
        // The first registration of a name wins; later calls with that name are ignored, even with
        // another path. Resources.Load returns null for a missing asset, and null is stored.
        if (!genericPoolPrefabs.ContainsKey(name))
        {
            path += name;
            T prefabBase = Resources.Load<T>(path);
            genericPoolPrefabs[name] = prefabBase;
        }
    }

    /// <summary>
    /// This is called by all objects that need to pull one from the pool.
    /// </summary>
    public static T GetGeneric<T>(string gName, Vector3 pos, Quaternion rot) where T : Component
    {
        // Three cases: a first request creates the name's queue and instantiates; later, a queued
        // object is moved, rotated and reactivated; with an empty queue a new one is made. An
        // unregistered name returns null. New instances keep pos as their local position under the
        // pool root.
        Component ret = null;
        Queue<Component> stackObject;

        if (!genericPoolInctive.TryGetValue(gName, out stackObject))
        {
            genericPoolInctive[gName] = stackObject = new Queue<Component>();
            Component genericPrefab;
            if (genericPoolPrefabs.TryGetValue(gName, out genericPrefab))
            {
                ret = MakeGeneric<T>(genericPrefab, pos, rot, gName);
            }
        }
        else
        if (stackObject.Count > 0)
        {
            ret = stackObject.Dequeue();
            ret.transform.position = pos;
            ret.transform.rotation = rot;
            ret.gameObject.SetActive(true);
        }
        else
        {
            Component genericPrefab;
            if (genericPoolPrefabs.TryGetValue(gName, out genericPrefab))
            {
                ret = MakeGeneric<T>(genericPrefab, pos, rot, gName);
            }
        }
        // as T gives null when the stored component is of another type.
        return ret as T;
    }

    /// <summary>
    /// This is called to turn off the object and return it to the pool.
    /// </summary>
    public static void GenericDead(Component component, string name)
    {
        // Deactivates the object in every case, but queues it only when its name already has a
        // queue.
        component.gameObject.SetActive(false);
        Queue<Component> stackObject;
        if (genericPoolInctive.TryGetValue(name, out stackObject))
        {
            stackObject.Enqueue(component);
        }
    }

    /// <summary>
    /// This is called internally by GetGeneric this is really the function the create the instance.
    /// </summary>
    public static T MakeGeneric<T>(Component prefab, Vector3 _pos, Quaternion rot, string prefabName) where T : Component
    {
        T ret = Instantiate(prefab, _pos, rot) as T;
        ret.transform.name = prefabName;
        // false keeps the local values from Instantiate, so pos becomes the position relative to
        // the pool root.
        ret.transform.SetParent(GenericsParent.transform, false);
        return ret;
    }

    public static void TimedGenericPoolDestroy(Component component, float time)
    {
        StartCR(TimedGenericPoolDestroyCR(component, time));
    }

    static IEnumerator TimedGenericPoolDestroyCR(Component component, float time)
    {
        yield return new WaitForSeconds(time);
        // Skips destroyed or already returned objects and uses the object's name as the pool key,
        // which MakeGeneric set to the pool name.
        if (component != null && component.gameObject.activeSelf)
            GenericDead(component, component.name);
    }

    /// <summary>
    /// Recomputes the camera bounds and marks the view's four corners with red spheres whenever the
    /// editor draws gizmos.
    /// </summary>
    void OnDrawGizmos()
    {
        float r = 0.5f;

        MAXX = TinyUtils.CamToWorldMaxX(Camera.main);
        MAXY = TinyUtils.CamToWorldMaxY(Camera.main);
        MINX = TinyUtils.CamToWorldMinX(Camera.main);
        MINY = TinyUtils.CamToWorldMinY(Camera.main);

        Gizmos.color = Color.red;

        Gizmos.DrawSphere(new Vector3(MINX, MINY), r);
        Gizmos.DrawSphere(new Vector3(MAXX, MINY), r);
        Gizmos.DrawSphere(new Vector3(MAXX, MAXY), r);
        Gizmos.DrawSphere(new Vector3(MINX, MAXY), r);
    }
    #endregion
}
