/*
 * Turns taps on the left or right half of the screen (or A/D and the arrow keys in the editor)
 * into hits by two characters, and applies each hit according to the current game mode. Tick runs
 * once per frame while play is active; it polls input through CheckInput, which calls HitCheck. In
 * Normal mode, AlterPowerFromAttribs builds the hit power and Hit adds it to curBuildCount until
 * the pattern's power is met. Completion sets setPatternTimer, and Tick then calls SetNewPattern,
 * which promotes nextBuildPattern and picks the next one. Forge mode requires each hit to match
 * the pattern's forgePattern entry, and Unlock mode feeds power to a relic ingot. Characters must
 * be assigned before Init or Reset, since Reset writes their states.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;

// Any access of data outside of the static libraries should be done from this class.
// The goal of this class is to act as a manager, use the game data and return the result.

/// <summary>
/// Controller.cs
/// class for detecting input and creating forges
/// </summary>

public class Controller : MonoBehaviour 
{
	
	//each game has one of these  on each side of the player; this includes input mapping and vis/audio fx
	[HideInInspector]
	public Character[] Characters = new Character[2];
    /// <summary>
    /// Index 0 is the left smith and index 1 the right one. Reset reloads both from the active
    /// player's smiths, and their specialChance is read on every hit in CheckInput.
    /// </summary>
    public SmithyDef[] SmithyDefs = new SmithyDef[2];

	/// <summary>
	/// Used only in Hit, as both the horizontal shake and the shake magnitude of a non-critical
	/// hit.
	/// </summary>
	const float inputThreshold = 0.1f;
    /// <summary>
    /// Seconds between finishing an item and Tick calling SetNewPattern. While that countdown runs,
    /// Normal-mode hits add no power.
    /// </summary>
    const float newPatternDelay = 0.25f;
    /// <summary>
    /// Side of the previous hit. HitCheck compares it with the new side to detect a repeat that can
    /// break the streak. It is None after Reset, so the first hit of a round never counts as a
    /// repeat.
    /// </summary>
    InputType lastHitType = InputType.None;
	/// <summary>
	/// A per-side latch. HitCheck closes it, and it reopens only when no touch remains on that half
	/// of the screen, or when the key is released in the editor. Holding a finger or key down
	/// therefore yields one hit, not one per frame.
	/// </summary>
	bool[] canInput = new bool[2];
	float[] timers = new float[2];
    public bool[] isInSpecial = new bool[2];

    public BuildPatternDef curBuildPattern;
    public BuildPatternDef nextBuildPattern;
	/// <summary>
	/// A float because Normal and Unlock modes add fractional hit power to it. Forge mode adds one
	/// per correct move. It is compared with GetPowerNeeded or GetTotalMoves depending on the mode.
	/// </summary>
	public float curBuildCount;
    /// <summary>
    /// Decremented on every Normal-mode hit and zeroed by Reset. A same-side repeat only breaks the
    /// streak once this is below zero. Starting from 0, the first repeat already counts; if it
    /// holds n &gt; 0, the next n hits are free repeats.
    /// </summary>
    public int tapBuffer;
    public int curBuildIndex; //in forge buttons mode this is the index of the expected hit type
    /// <summary>
    /// GetInputType compares this with the pattern's repeatCount to decide whether the upcoming
    /// slots wrap back to the start or show blanks.
    /// </summary>
    public int curBuildLoops;  //tracks how many times we've looped through the full forge pattern in forge mode

    /// <summary>
    /// Counts Normal-mode hits since the last streak step or loss. HitCheck raises CurStreak when
    /// this is a positive multiple of C.StreakAlternateFactor, then restarts it.
    /// </summary>
    public int alternateCount;
    /// <summary>
    /// The number of streak levels already rewarded since Reset. Bonuses fire only while CurStreak
    /// exceeds it, so a streak that is lost and rebuilt in the same round pays nothing until it
    /// climbs past the count already paid.
    /// </summary>
    public int streakBonus;
    /// <summary>
    /// Positive while counting down after a completed item, and -1 after SetNewPattern. Both Hit
    /// and the Normal branch of HitCheck add power only while it is zero or below.
    /// </summary>
    float setPatternTimer;
	
	#region Public Functions

	/// <summary>
	/// An explicit buildPattern id is only used when a new pattern is actually chosen. Reset runs
	/// in every case.
	/// </summary>
	public void Init(int buildPattern = -1)
	{
        // && binds tighter than ||, so a new pattern is chosen when there is none, or when the
        // current one is not a chest and C.KeepLastItem is off. An unfinished chest always
        // survives Init.
        if (curBuildPattern == null || curBuildPattern.subType != eSubTypes.Chest && !C.KeepLastItem)
        {
            SetNewPattern(buildPattern);
        }

        Reset();
	}

	/// <summary>
	/// Clears per-round input, streak and animation state. It requires both Characters and
	/// SaveManager.ActivePlayer to exist.
	/// </summary>
	public void Reset()
	{
        //reset game-specific data
        lastHitType = InputType.None;
		isInSpecial = new bool[2];
		// Both smiths start idle, so the special check in HitCheck sees no leftover Special state
		// from the last round.
		Characters[0].State = eAnimStates.IdleActive;
		Characters[1].State = eAnimStates.IdleActive;

        //load and apply current smith attribs
        SmithyDefs[0] = SmithyData.GetDefByID(SaveManager.ActivePlayer.activeSmiths[0]);
        SmithyDefs[1] = SmithyData.GetDefByID(SaveManager.ActivePlayer.activeSmiths[1]);

        // Zeroing tapBuffer means a same-side repeat can break the streak from the very first hit.
        // Zeroing streakBonus lets streak rewards pay out again.
        tapBuffer = 0;
        streakBonus = 0;

        for(int i = 0; i < 2; i++)
		{
            // Both latches open, so a finger or key still held from before the reset can hit
            // immediately.
            canInput[i] = true;
            timers[i] = 0;			
		}
	}

    /// <summary>
    /// Uses Time.deltaTime, so it expects one call per frame. Nothing happens unless the game state
    /// is Active, the player is not stunned and time remains.
    /// </summary>
    public void Tick()
	{
        if(GameManager.Instance.CurGameState == GameState.Active && !GameManager.Instance.IsStunned && GameManager.Instance.timeLeft > 0)
		{
            // Input is polled before the timers are updated, so a hit in this frame still sees the
            // old setPatternTimer.
            CheckInput();

            switch (GameManager.Instance.CurGameMode)
            {
                case GameMode.Normal:

                    // Runs only after a completed item. For example, after Hit sets 0.25, frames
                    // totalling 0.25 s bring it to zero or below, and SetNewPattern then stores
                    // -1, which lets hits add power again.
                    if (setPatternTimer > 0)
                    {
                        setPatternTimer -= Time.deltaTime;
                        if (setPatternTimer <= 0)
                        {
                            setPatternTimer = 0;
                            SetNewPattern();
                        }
                    }


                    // A seconds-based countdown kept in save data, so it carries across rounds. On
                    // expiry it is re-rolled between the two settings values and one gnome click
                    // object is spawned.
                    SaveManager.ActivePlayer.GnomeTicker -= Time.deltaTime;
                    if (SaveManager.ActivePlayer.GnomeTicker <= 0)
                    {
                        SaveManager.ActivePlayer.GnomeTicker = UnityEngine.Random.Range(C.Settings.GnomeTickerValues[0], C.Settings.GnomeTickerValues[1]);
                        GameManager.Instance.CreateClickObject(eClickObjects.Gnome);
                    }

                    // Only counted down here. HitCheck checks whether it has expired and re-rolls
                    // it when it spawns the ad item.
                    SaveManager.ActivePlayer.adOfferTicker -= Time.deltaTime;

                    // Slot 0 accumulates elapsed seconds, while Hit adds dealt power into slot 1.
                    GameManager.Instance.powerPerSecond[0] += Time.deltaTime;
                    break;
                case GameMode.Forge:

                    break;
                case GameMode.Unlock:

                    break;
                default:
                    break;
            }
		}
	}
	#endregion
	
	#region User Input
	void CheckInput()
	{
		//now detect input
		if (!Application.isEditor) 
		{
			// hasInput records which halves of the screen hold any touch at all. It is used only
			// to reopen latches, not to trigger hits.
			int touchCount = Input.touchCount;
			bool[] hasInput = new bool[2]{false,false};
			for(int i = 0; i < touchCount; i++)
			{
				Touch t = Input.GetTouch(i);
                hasInput[0] = hasInput[0] || t.position.x < Screen.width / 2;
                hasInput[1] = hasInput[1] || t.position.x >= Screen.width / 2;
			}
		
	        if(canInput[0] && touchCount > 0) 
	        {
                // Only the first touch decides the side, so at most one side can hit per frame on
                // device, even with a finger on each half.
                if(Input.GetTouch(0).position.x < Screen.width / 2) 
                {
                    // Special or Swing is rolled from the attribute plus the smith's own chance.
                    // In HitCheck, a Special state skips Hit, so no power label or build progress
                    // comes from that hit, and it also suppresses the swing effect.
                    Characters[0].State = TinyUtils.RollChance(GameManager.Instance.GetAttribValue(eAttributes.SmithSpecialChance), SmithyDefs[0].specialChance) ? eAnimStates.Special : eAnimStates.Swing;
                    HitCheck(InputType.Left);
				}
	        }
	        
	        if(canInput[1] && touchCount > 0)
	        {
                if(Input.GetTouch(0).position.x >= Screen.width / 2) 
		        {
                    Characters[1].State = TinyUtils.RollChance(GameManager.Instance.GetAttribValue(eAttributes.SmithSpecialChance), SmithyDefs[1].specialChance) ? eAnimStates.Special : eAnimStates.Swing;
                    HitCheck(InputType.Right);
		        }
	        }
	       
            // A latch reopens only on a frame with no touch on its half. A finger that slides
            // across the middle keeps the other side's latch open.
            for(int i = 0; i < hasInput.Length; i++)
            {
                if(!hasInput[i])
                {
                    canInput[i] = true;
                }
            }
		}
		// Editor input uses GetKey, which reports a held key on every frame. The canInput latch,
		// reopened only on GetKeyUp, is what limits a press to a single hit.
		if (Application.isEditor) 
		{
            if (canInput[0])
	        {
                if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
		        {
                    Characters[0].State = TinyUtils.RollChance(GameManager.Instance.GetAttribValue(eAttributes.SmithSpecialChance), SmithyDefs[0].specialChance) ? eAnimStates.Special : eAnimStates.Swing;
                    HitCheck(InputType.Left);
		        }
	        }
	        
	        if(canInput[1])
	        {
                if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
		        {
                    Characters[1].State = TinyUtils.RollChance(GameManager.Instance.GetAttribValue(eAttributes.SmithSpecialChance), SmithyDefs[1].specialChance) ? eAnimStates.Special : eAnimStates.Swing;
                    HitCheck(InputType.Right);
		        }
	        }

	        if(Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.LeftArrow))
	        {
                canInput[0] = true;
	        }
	        
	        if(Input.GetKeyUp(KeyCode.D) || Input.GetKeyUp(KeyCode.RightArrow))
	        {
                canInput[1] = true;
	        }

            // A mouse click only spawns the tap effect here and never counts as a hit.
            if (Input.GetMouseButtonDown(0))
            {
                GameManager.Instance.CreateFX(eFX.Tap, (Vector2)Input.mousePosition, eSpace.World);
            }

            // Editor-only shortcuts that open the ad-offer or music-found subscreen directly, with
            // none of the ticker conditions that HitCheck checks.
            if (Input.GetKeyDown(KeyCode.Space))
            {
                UIManager.Instance.SetSubscreen(eSubscreen.VideoAdOffer);
            }

            if (Input.GetKeyDown(KeyCode.M))
            {
                UIManager.Instance.SetSubscreen(eSubscreen.MusicFound); 
            }
        }
	}
	#endregion
	
	/// <summary>
	/// The hit handler for all game modes. It closes the input latch first, then applies the hit in
	/// a mode-specific way, and finally plays shared effects and records tap statistics. It is
	/// public, so it can also be called from code other than CheckInput.
	/// </summary>
	public void HitCheck(InputType hitType)
	{
        //HIT is the name of the main forge input function
        bool wasCrit = false;

        //reset idle timer
        GameManager.Instance.idleTimer = 0;

        //for testing taps/sec
        if (Dbg.IsDebug) GameManager.TapsPerSec++;

        //set input
        switch (hitType)
		{
            case InputType.Left:
                // Tap counts are kept per equipped smith id. A Both hit closes both latches but
                // credits neither smith.
                SaveManager.ActivePlayer.smithyTaps[SmithyData.GetEquippedSmiths()[0].id]++;
                canInput[0] = false;
				break;
            case InputType.Right:
                canInput[1] = false;
                SaveManager.ActivePlayer.smithyTaps[SmithyData.GetEquippedSmiths()[1].id]++;
                break;
            case InputType.Both:
				canInput[0] = false;
				canInput[1] = false;
				break;
			default:
				break;
		}


        //apply power
        if (GameManager.Instance.CurGameMode == GameMode.Forge)
        {
            // Forge mode does not use power. Each hit must equal the entry at curBuildIndex in the
            // pattern's forgePattern.
            bool correctInput = hitType == curBuildPattern.forgePattern[curBuildIndex];
            UIManager.Instance.ScreenHUD.DoForgeInput(correctInput);
            //check hit power
            if (correctInput)
            {
                GameManager.Instance.UpdateScore(1);
                curBuildIndex++;
                curBuildCount++;

                // The index wraps so the pattern repeats. For example, with a pattern of length 4,
                // the fourth correct hit makes the index 4, which is past 3, so it resets to 0 and
                // curBuildLoops becomes 1.
                if(curBuildIndex > curBuildPattern.forgePattern.Length - 1)
                {
                    curBuildIndex = 0;
                    curBuildLoops++;
                }

                // Completion counts correct moves across all loops, not the index. An item needing
                // 12 moves ends on the 12th correct hit, whatever position the index holds.
                if (curBuildCount >= curBuildPattern.GetTotalMoves())
                {
                    //finish item
                    GameManager.Instance.GameOver(curBuildPattern, true);
                    SoundManager.Instance.Play2DSound(eSFX.BuildComplete);
                    GameManager.Instance.CreateFX(eFX.ItemMade);
                    GameManager.Instance.CreateFX(eFX.Gear);

                    AchievementData.UpdateProgress(eAchievementGoal.ForgeItems, 1);
                    UIManager.Instance.ScreenHUD.ToggleInputContainer(false);
                    SoundManager.Instance.Play2DSound(eSFX.Achievement);
                }
                else
                {
                    GameManager.Instance.CreateFX(eFX.Spark);
                    SoundManager.Instance.Play2DSound(eSFX.HammerHit);
                }

                // Progress is the fraction of moves done. For example, 3 of 12 moves gives 0.25.
                GameManager.Instance.UpdateIngot(curBuildCount / curBuildPattern.GetTotalMoves());
            }
            else
            {
                // A miss stuns the player, which also stops Tick from polling input. The
                // right-hand character shows the angry state no matter which side missed.
                Characters[1].State = eAnimStates.Angry;
                GameManager.Instance.Stun(hitType);
                SoundManager.Instance.Play2DSound(eSFX.UI_Hit);
            }

        }
        else if (GameManager.Instance.CurGameMode == GameMode.Normal)
        {
            //normal mode

            tapBuffer--;

            // During the delay after a completed item, this hit adds no power, rolls no tickers
            // and touches no chest. The streak logic below still runs.
            if (setPatternTimer <= 0)
            {
                // The base power is truncated to a whole number before the bonuses, and it is read
                // for the hitting side.
                float hitPower = (int)GameManager.Instance.GetAttribValue(eAttributes.HitPower, (int)hitType);
                
                AlterPowerFromAttribs(ref hitPower, ref wasCrit, hitType);

                // An ad item spawns only when offers are enabled, the seconds ticker from Tick has
                // expired, the TV antenna key item is owned and the cached connection check
                // passes. The ticker is then re-rolled.
                if (C.Settings.ShouldShowVideoAdOffers && SaveManager.ActivePlayer.adOfferTicker <= 0 && KeyItemData.GetStatus(eKeyItems.TVAntenna) > 0 && ServerManager.CheckConnectionCached())
                {

                    SaveManager.ActivePlayer.adOfferTicker = UnityEngine.Random.Range(C.Settings.AdOfferTickerValues[0], C.Settings.AdOfferTickerValues[1]);
                    GameManager.Instance.CreateClickObject(eClickObjects.VideoAdItem);
                }

                // Unlike the ad ticker, this one counts hits, not seconds. It only runs while some
                // tracks are still unfound, and it only spawns once the jukebox is owned.
                if (MusicData.MusicFound < MusicData.TotalTracks)
                {
                    SaveManager.ActivePlayer.musicTrackTicker--;
                    if (SaveManager.ActivePlayer.musicTrackTicker <= 0 && KeyItemData.GetStatus(eKeyItems.Jukebox) > 0)
                    {
                        SaveManager.ActivePlayer.musicTrackTicker = UnityEngine.Random.Range(C.Settings.MusicTrackTickerValues[0], C.Settings.MusicTrackTickerValues[1]);
                        GameManager.Instance.CreateClickObject(eClickObjects.MusicTrackItem);
                    }
                }
                
                if (TinyUtils.RollChance(GameManager.Instance.GetAttribValue(eAttributes.GoldOnHitChance), 0))
                {
                    GameManager.Instance.bonusGold++;
                    GameManager.Instance.CreateFX(eFX.Coin);
                }
                
                // A Special swing deals no Hit damage, but the same hitPower still feeds a chest
                // or relic ingot below.
                if(Characters[(int)hitType].State != eAnimStates.Special)
                {
                    Hit(hitPower, wasCrit);
                }
            
                // Chests and relic ingots receive the power directly. Any other subtype only
                // nudges the chest ticker.
                if(curBuildPattern.subType == eSubTypes.Chest)
                {
                    GameManager.Instance.UpdateChest(hitPower);
                }
                else if (curBuildPattern.subType == eSubTypes.RelicIngot)
                {
                    GameManager.Instance.UpdateRelicIngot(hitPower);
                }
                else
                {
                    GameManager.Instance.ModifyChestTicker();
                }
            }

            // The streak is lost by hitting the same side twice in a row once tapBuffer has run
            // out. Alternating sides keeps it going.
            bool isOnStreak = hitType == lastHitType && tapBuffer < 0;

            // This is only rolled on a breaking hit. A successful roll sends the hit down the
            // streak-building branch instead.
            bool ignoreStreakReset = isOnStreak && TinyUtils.RollChance(GameManager.Instance.GetAttribValue(eAttributes.IgnoreStreakLossChance), 0);

            if (isOnStreak && !ignoreStreakReset)
            {
                // The record is saved before the streak is zeroed, because the zeroing would lose
                // the value.
                if (SaveManager.GetStat(eStats.HighestStreak) < SaveManager.ActivePlayer.CurStreak)
                {
                    SaveManager.SetStat(eStats.HighestStreak, SaveManager.ActivePlayer.CurStreak);
                }
                
                // The lost-streak HUD notice is shown, and the status effects tied to the streak
                // condition are removed, which undoes the bonuses granted at levels 10 to 40.
                if (SaveManager.ActivePlayer.CurStreak > 0)
                {
                    UIManager.Instance.ScreenHUD.SetStreakLost();
                    GameManager.Instance.RemoveStatusEffect(eStatusEffectCondition.Streak);

                }

                if (SaveManager.ActivePlayer.CurStreak > 5)
                {
                    SoundManager.Instance.Play2DSound(eSFX.SadSound);
                }

                SaveManager.ActivePlayer.CurStreak = 0;
                alternateCount = 0;
                
            }
            else
            {

                // Example with a factor of 4: hits 1 to 4 raise alternateCount to 4. Hit 5 finds 4
                // % 4 == 0, resets the count and raises the streak, and the increment below leaves
                // the count at 1. The streak then rises again on hits 9, 13 and so on.
                if (alternateCount > 0 && alternateCount % C.StreakAlternateFactor == 0)
                {
                    alternateCount = 0;

                    SaveManager.ActivePlayer.CurStreak++;

                    // Achievement progress receives the streak value itself rather than an
                    // increment of one.
                    AchievementData.UpdateProgress(eAchievementGoal.ReachStreak, SaveManager.ActivePlayer.CurStreak);
                    // streakBonus goes up by one each time this block runs, so each streak level
                    // pays at most once per round. Levels added by StreakOnCompleteAmount in Hit
                    // skip this block, so their milestones can be missed.
                    if ( streakBonus < SaveManager.ActivePlayer.CurStreak )
                    {
                        //streak bonuses go here
                        //adding timer bonus as well as streak bonus

                        if (SaveManager.ActivePlayer.CurStreak == 5)
                        {
                           // Level 5 adds one unit of time. The status effects granted at later
                           // levels use a Streak condition, so the code that removes effects on
                           // streak loss takes them away again.
                           GameManager.Instance.SetTimeLeft(GameManager.Instance.timeLeft + 1);
                            UIManager.Instance.SetCmp(eGameCmps.StreakBonus, "LIL\' STREAK!", "FUEL BONUS!");
                        }

                        if (SaveManager.ActivePlayer.CurStreak == 10)
                        {
                            GameManager.Instance.AddStatusEffect(new StatusEffect("STREAK 2 BONUS", eAttributes.TemperatureAccel, 1, -1, eStatusEffectCondition.Streak), default(Color));
                            // Level 10 both grants a temperature-acceleration effect and raises
                            // the temperature by 10 at once.
                            GameManager.Instance.Temperature += 10;

                            UIManager.Instance.SetCmp(eGameCmps.StreakBonus, "HOT STREAK!", "TEMPERATURE UP!");
                        }

                        if (SaveManager.ActivePlayer.CurStreak == 15)
                        {
                            GameManager.Instance.AddStatusEffect(new StatusEffect("STREAK 3 BONUS", eAttributes.PowerMultiplier, 0.15f, -1, eStatusEffectCondition.Streak), default(Color));
                            UIManager.Instance.SetCmp(eGameCmps.StreakBonus, "POWER STREAK!", "POWER UP!");
                        }

                        if (SaveManager.ActivePlayer.CurStreak == 20)
                        {
                            GameManager.Instance.AddStatusEffect(new StatusEffect("STREAK 4 BONUS", eAttributes.CriticalHitChance, 10, -1, eStatusEffectCondition.Streak), default(Color));
                            UIManager.Instance.SetCmp(eGameCmps.StreakBonus, "LUCK STREAK!", "CRITICAL HIT UP!");
                        }

                        if (SaveManager.ActivePlayer.CurStreak == 25)
                        {
                            GameManager.Instance.AddStatusEffect(new StatusEffect("STREAK 5 BONUS", eAttributes.SmithSpecialChance, 10, -1, eStatusEffectCondition.Streak), default(Color));
                            UIManager.Instance.SetCmp(eGameCmps.StreakBonus, "SPECIAL STREAK!", "SMITH SPECIAL UP!");
                        }

                        if (SaveManager.ActivePlayer.CurStreak == 30)
                        {
                            UIManager.Instance.SetCmp(eGameCmps.StreakBonus, "LUDICROUS STREAK!", "FUEL BONUS!");
                            GameManager.Instance.SetTimeLeft(GameManager.Instance.timeLeft + 3);
                        }

                        if (SaveManager.ActivePlayer.CurStreak == 40)
                        {
                            GameManager.Instance.AddStatusEffect(new StatusEffect("STREAK 7 BONUS", eAttributes.PointBonus, 2, -1, eStatusEffectCondition.Streak), default(Color));
                            UIManager.Instance.SetCmp(eGameCmps.StreakBonus, "SECRET STREAK!", "YOU... YOU ARE AWERSOME.");
                            SaveManager.ActivePlayer.CheckSecret(eSecrets.Streak);
                        }
                        
                        streakBonus++;

                        // Every fifth level plays the bigger streak sound and the HUD effect.
                        // Other levels only tick.
                        if (SaveManager.ActivePlayer.CurStreak % 5 == 0)
                        {
                            SoundManager.Instance.Play2DSound(eSFX.StreakBonus);
                            UIManager.Instance.ScreenHUD.fxStreak.Play();
                        }
                        else
                        {
                            SoundManager.Instance.Play2DSound(eSFX.TickEnd);
                        }
                    }
                }

                alternateCount++;
            }
        }
        else if (GameManager.Instance.CurGameMode == GameMode.Unlock)
        {
            // Unlock mode computes power the same way as Normal mode but skips the tickers and the
            // streak. The power reaches the relic ingot only when the current pattern is one.
            float hitPower = (int)GameManager.Instance.GetAttribValue(eAttributes.HitPower, (int)hitType);
            AlterPowerFromAttribs(ref hitPower, ref wasCrit, hitType);
            if (curBuildPattern.subType == eSubTypes.RelicIngot)
            {
                GameManager.Instance.UpdateRelicIngot(hitPower);
            }

            if (Characters[(int)hitType].State != eAnimStates.Special)
            {
                Hit(hitPower, wasCrit);
            }
            GameManager.Instance.CreateFX(eFX.Spark);
            SoundManager.Instance.Play2DSound(eSFX.HammerHit);
        }

        // lastHitType is updated only after the streak check, so the check above compared the new
        // hit with the previous one.
        UIManager.Instance.ScreenHUD.SetStreakFX();
        lastHitType = hitType;
        // The dust and swing effects only replay once the previous run reports IsReady.
        if (Characters[(int)hitType].fxDust.IsReady)
        {
            Characters[(int)hitType].fxDust.Play(0.1f);

        }

        if (Characters[(int)hitType].State != eAnimStates.Special && Characters[(int)hitType].fxSwing.IsReady)
        {
            Characters[(int)hitType].fxSwing.Play(0.1f);
        }
        
        // On device, the tap effect appears at the first touch. Editor key hits spawn none here.
        if(Input.touchCount > 0)
        {
            GameManager.Instance.CreateFX(eFX.Tap, Input.GetTouch(0).position, eSpace.World);
        }

        AchievementData.UpdateProgress(eAchievementGoal.Taps, 1);
        // SetStat is called with 1 and true, while tapsInDay is counted here and passed whole to
        // the daily achievement.
        SaveManager.SetStat(eStats.TotalTaps, 1, true);
        GameManager.Instance.tapsInDay++;
        AchievementData.UpdateProgress(eAchievementGoal.TapInDay, GameManager.Instance.tapsInDay);
	}

    /// <summary>
    /// Adds the bonuses in a fixed order: the subtype bonus, then the side's slot bonus, then the
    /// multiplier, then the critical roll. Example: base 10, weapon bonus 2 gives 12; slot bonus 1
    /// gives 13; a multiplier of 0.15 adds 1.95, for 14.95; a crit with power 1 doubles that to
    /// 29.9.
    /// </summary>
    public void AlterPowerFromAttribs(ref float hitPower, ref bool wasCrit, InputType hitType)
    {
        //check for item type bonus
        switch (curBuildPattern.subType)
        {
            // Each subtype bonus is truncated to a whole number before it is added. The multiplier
            // and critical terms below are not truncated.
            case eSubTypes.Armor:
                hitPower += (int)GameManager.Instance.GetAttribValue(eAttributes.PowerVsArmor, (int)hitType);
                break;
            case eSubTypes.Weapon:
                hitPower += (int)GameManager.Instance.GetAttribValue(eAttributes.PowerVsWeapon, (int)hitType);
                break;
            case eSubTypes.Accessory:
                hitPower += (int)GameManager.Instance.GetAttribValue(eAttributes.PowerVsAccessory, (int)hitType);
                break;
            case eSubTypes.Chest:
                hitPower += (int)GameManager.Instance.GetAttribValue(eAttributes.PowerVsChests, (int)hitType);
                break;
            case eSubTypes.Item:
                hitPower += (int)GameManager.Instance.GetAttribValue(eAttributes.PowerVsItems, (int)hitType);
                break;
            case eSubTypes.RelicIngot:
                hitPower += (int)GameManager.Instance.GetAttribValue(eAttributes.PowerVsRelicIngot, (int)hitType);
                break;

            default:
                break;
        }

        //check for slot bonus
        if (hitType == InputType.Left)
        {
            hitPower += (int)GameManager.Instance.GetAttribValue(eAttributes.PowerSlot0);
        }
        else if (hitType == InputType.Right)
        {
            hitPower += (int)GameManager.Instance.GetAttribValue(eAttributes.PowerSlot1);
        }

        //check for multiplier
        if (GameManager.Instance.GetAttribValue(eAttributes.PowerMultiplier) > 0)
        {
            // The multiplier always adds at least 1. For example, power 4 with 0.15 would add 0.6,
            // but Max raises that to 1, giving 5.
            hitPower += Mathf.Max(1, hitPower * GameManager.Instance.GetAttribValue(eAttributes.PowerMultiplier));
        }

        // wasCrit is overwritten on every call, so the caller's value is never carried over.
        wasCrit = TinyUtils.RollChance(GameManager.Instance.GetAttribValue(eAttributes.CriticalHitChance), 0);
        if (wasCrit)
        {
            hitPower += hitPower * GameManager.Instance.GetAttribValue(eAttributes.CriticalHitPower);
            AchievementData.UpdateProgress(eAchievementGoal.GetCriticalHits, 1);
        }
    }

    /// <summary>
    /// Adds power to the current build and reports it on screen. In Normal mode it also completes
    /// the item and pays its rewards. It returns the power unchanged.
    /// </summary>
    public float Hit(float power, bool isCritical = false, InputType hitType = InputType.None)
	{
        // Slot 1 accumulates dealt power, alongside the elapsed seconds that Tick adds to slot 0.
        GameManager.Instance.powerPerSecond[1] += power;
        //show text
        UIManager.Instance.CreateScrollLabel(Mathf.RoundToInt(power).ToString(), new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(0f, 0.5f)), isCritical ? Color.red : Color.yellow);

        AchievementData.UpdateProgress(eAchievementGoal.DamageDealt, power);

        if (TinyUtils.RollChance(25, 0))
        {
            GameManager.Instance.CreateFX(eFX.Spark);
        }

        //effects
        eSFX sfx = isCritical ? eSFX.HammerHitCritical : eSFX.CoinOnHit;
        // A non-critical hit reuses inputThreshold for both shake values. A crit shakes harder.
        float shakeX = isCritical ? 0.5f : inputThreshold;
        float shakeMag = isCritical ? 0.13f : inputThreshold;
        
        //screen shake
        GameManager.Instance.ShakeCamera(shakeMag, 0.03f, shakeX);

        if (isCritical)
        {               
            //fx
            GameManager.Instance.CreateFX(eFX.AnvilHit);

            //crit chance to build the whole thing
            if (GameManager.Instance.CurGameMode == GameMode.Normal && TinyUtils.RollChance(GameManager.Instance.GetAttribValue(eAttributes.CritAutoCompleteChance), 0))
            {
                // On a lucky crit in Normal mode, the count jumps straight to the full
                // requirement. This hit's power is still added below, so the item completes on
                // this hit unless the post-completion delay is running.
                curBuildCount = curBuildPattern.GetPowerNeeded();
            }
        }

        // Example: 100 needed, count 95, power 14.95 gives 109.95. The fraction 1.0995 goes to
        // UpdateIngot, and the item completes. The overshoot is not carried into the next pattern,
        // because SetNewPattern zeroes the count.
        if (setPatternTimer <= 0)
        {
            curBuildCount += power;
            GameManager.Instance.UpdateIngot(curBuildCount / curBuildPattern.GetPowerNeeded());
            // Chests and relic ingots never complete here. Their progress is handled by
            // UpdateChest and UpdateRelicIngot instead.
            if (curBuildPattern.subType != eSubTypes.Chest && curBuildPattern.subType != eSubTypes.RelicIngot && curBuildCount >= curBuildPattern.GetPowerNeeded())
            {
                GameManager.Instance.BuiltItem(curBuildPattern);
                //check for chance to raise temperature
                if (TinyUtils.RollChance(GameManager.Instance.GetAttribValue(eAttributes.TempOnCompleteChance), 0))
                {
                    GameManager.Instance.Temperature += GameManager.Instance.GetAttribValue(eAttributes.TempOnCompleteAmount);
                }

                //check for chance to raise streak
                if (TinyUtils.RollChance(GameManager.Instance.GetAttribValue(eAttributes.StreakOnCompleteChance), 0))
                {
                    // The streak is raised directly, without going through the milestone rewards
                    // in HitCheck.
                    SaveManager.ActivePlayer.CurStreak += (int)GameManager.Instance.GetAttribValue(eAttributes.StreakOnCompleteAmount);
                }

                //check for chance to raise duration
                if (TinyUtils.RollChance(GameManager.Instance.GetAttribValue(eAttributes.DurationOnCompleteChance), 0))
                {
                    GameManager.Instance.timeLeft += (int)GameManager.Instance.GetAttribValue(eAttributes.DurationOnCompleteAmount);
                }

                //check for chance to earn boosts
                if (KeyItemData.GetStatus(eKeyItems.Backpack) > 0 && SaveManager.ActivePlayer.day >= C.Settings.MinDayForBoostsAppear && TinyUtils.RollChance(GameManager.Instance.GetAttribValue(eAttributes.BoostOnCompleteChance), 0))
                {
                    // A boost requires the backpack, the minimum day from the settings and a
                    // successful roll. The chosen boost id is also passed to the effect as its
                    // payload.
                    int boostItem = BoostData.GetRandomItem();
                    GameManager.Instance.ModifyBoosts(boostItem, false, 1);
                    GameManager.Instance.CreateFX(eFX.BonusItem, default(Vector2), eSpace.PassThrough, new object[] { boostItem });
                }

                //sound
                sfx = eSFX.BuildComplete;
                // The completion sound plays at the end of Hit, in place of the normal hit sound.
                // This line adds an extra coin sound.
                SoundManager.Instance.Play2DSound(eSFX.CoinOnHit);

                //coin burst
                for (int i = 0; i < Mathf.Min(curBuildPattern.GetRewardAmount(), 8); i++)
                {
                    // A high reward amount still shows no more than 8 coins.
                    GameManager.Instance.CreateFX(eFX.Coin);
                }

                //fx burst
                eFX rarityFX = curBuildPattern.rarity < eRarity.Rare ? eFX.ItemMade : eFX.ItemMadeRare;
                // Items below Rare get the plain burst. Rare and above get the rare one.
                GameManager.Instance.CreateFX(rarityFX);
                GameManager.Instance.CreateFX(eFX.Gear);

                //achivements
                AchievementData.UpdateProgress(eAchievementGoal.BuildGear,1);
                // The daily build achievement is given the whole day's build count rather than
                // one.
                AchievementData.UpdateProgress(eAchievementGoal.BuildInDay, GameManager.Instance.buildCount);
                if (curBuildPattern.subType == eSubTypes.Armor)
                {
                    AchievementData.UpdateProgress(eAchievementGoal.SmithArmor,1);
                }
                else if (curBuildPattern.subType == eSubTypes.Weapon)
                {
                    AchievementData.UpdateProgress(eAchievementGoal.SmithWeapon, 1);
                }
                else if (curBuildPattern.subType == eSubTypes.Accessory)
                {
                    AchievementData.UpdateProgress(eAchievementGoal.SmithAccessory,1);
                }
                else if (curBuildPattern.subType == eSubTypes.Item)
                {
                    AchievementData.UpdateProgress(eAchievementGoal.SmithItem,1);
                }

                if (curBuildPattern.rarity == eRarity.Common)
                {
                    AchievementData.UpdateProgress(eAchievementGoal.SmithCommon,1);
                }
                else if (curBuildPattern.rarity == eRarity.Uncommon)
                {
                    AchievementData.UpdateProgress(eAchievementGoal.SmithUncommon,1);
                }
                else if (curBuildPattern.rarity == eRarity.Rare)
                {
                    AchievementData.UpdateProgress(eAchievementGoal.SmithRare,1);
                }
                else if (curBuildPattern.rarity == eRarity.Epic)
                {
                    AchievementData.UpdateProgress(eAchievementGoal.SmithEpic,1);
                }
                else if (curBuildPattern.rarity == eRarity.Mythic)
                {
                    AchievementData.UpdateProgress(eAchievementGoal.SmithMythic,1);
                }
                else if (curBuildPattern.rarity == eRarity.Legendary)
                {
                    AchievementData.UpdateProgress(eAchievementGoal.SmithLegendary,1);
                }

                //check gold bonus
                if (GameManager.Instance.RollChance(eAttributes.GoldOnCompleteChance, (int)hitType))
                {
                    // This adds a single gold, with the chance rolled for the hitType argument,
                    // whose default is None.
                    GameManager.Instance.ModifyResources(eResources.Gold, 1);
                }

                UIManager.Instance.ScreenHUD.DoItemCompleted();

                // The relic-ingot countdown runs only after that unlock event has been seen.
                // SetNewPattern queues a relic ingot once it reaches zero.
                if(SaveManager.ActivePlayer.eventsSeen[(int)eEvents.RelicIngotUnlock] != 0)
                SaveManager.ActivePlayer.relicIngotTicker--;

                // This starts the pause that Tick counts down. Until it ends, Normal-mode hits add
                // nothing, so the finished item cannot complete twice.
                setPatternTimer = newPatternDelay;
            }
        }


        // Plays BuildComplete if the item was finished on this hit. Otherwise it plays the
        // critical or coin sound chosen above.
        SoundManager.Instance.Play2DSound(sfx);
        

        return power;
	}

    public void SetNextPattern(int id)
    {
        // This only queues a pattern. It becomes current at the next SetNewPattern call that is
        // given no explicit id.
        nextBuildPattern = ChoosePattern(id);
    }

    /// <summary>
    /// Resets every progress counter before choosing, so each pattern starts from zero. Setting
    /// setPatternTimer to -1 lets hits add power at once.
    /// </summary>
    public void SetNewPattern(int id = -1)
    {
        curBuildIndex = 0;
        curBuildCount = 0;
        curBuildLoops = 0;
        setPatternTimer = -1;
        
        // An explicit id always wins. With no id, the queued next pattern is used, or a fresh pick
        // is made from temperature when nothing is queued.
        curBuildPattern = nextBuildPattern == null || id != -1 ? ChoosePattern(id) : nextBuildPattern;
        //create next pattern
        if (GameManager.Instance.chestsFound > 0)
        {
            // Found chests take priority for the next pattern. ChoosePattern consumes one from
            // chestsFound when the pick is a chest.
            nextBuildPattern = ChoosePattern(ChooseChest());
        }
        else if (SaveManager.ActivePlayer.relicIngotTicker <= 0 && GameManager.CanGetRelicIngots)
        {
            nextBuildPattern = GameManager.Instance.GetPatternDefFromRelicIngot();
            // The ticker is re-armed even when no relic-ingot pattern is available and a normal
            // pick is used instead.
            SaveManager.ActivePlayer.relicIngotTicker = C.Settings.RelicIngotBuildReq;
            if (nextBuildPattern == null)
            {
                nextBuildPattern = ChoosePattern();
            }
        }
        else
        {
            nextBuildPattern = ChoosePattern();
        }
        if (GameManager.Instance.CurGameMode == GameMode.Forge)
        {
            // In Forge mode, the round's time comes from the new pattern's BuildTime.
            GameManager.Instance.SetTimeLeft(curBuildPattern.BuildTime);
        }

        // Spawns the visible object that matches the subtype: a relic ingot, a chest with a
        // rarity-based appear effect, or an ordinary ingot.
        if (curBuildPattern != null)
        {
            if (curBuildPattern.subType == eSubTypes.RelicIngot)
            {
                GameManager.Instance.CreateRelicIngot();
            }
            else if (curBuildPattern.subType == eSubTypes.Chest)
            {
                eFX chestFX = curBuildPattern.rarity < eRarity.Rare ? eFX.ChestAppear : eFX.ChestAppearRare;
                GameManager.Instance.CreateFX(chestFX);
                GameManager.Instance.CreateChest(curBuildPattern);
            }
            else
            {
                GameManager.Instance.CreateIngot();
            }
        }
    }

    public int ChooseChest()
    {
        // The two arrays are parallel. The rarity returned by ChooseRarity, cast to int, indexes
        // both of them, and the first three entries carry a weight of zero.
        int[] chestWeightIDs = new int[]{(int)eItems.Special0, (int)eItems.Special1, (int)eItems.Special2, (int)eItems.Chest_Epic, (int)eItems.Chest_Mythic, (int)eItems.Chest_Legendary};

        int[] chestWeightValues = new int[]
        {
            0,
            0,
            0,
            Mathf.RoundToInt(GameManager.Instance.GetAttribValue(eAttributes.EpicChestWeight)),
            Mathf.RoundToInt(GameManager.Instance.GetAttribValue(eAttributes.MythicChestWeight)),
            Mathf.RoundToInt(GameManager.Instance.GetAttribValue(eAttributes.LegendaryChestWeight))
        };
		int overrideTemp = Mathf.RoundToInt(GameManager.Instance.Temperature);
        // The current temperature is rounded and passed along with the chest weights, and the
        // returned rarity selects the chest id.
        int chestPatternID = chestWeightIDs[(int)GameManager.Instance.ChooseRarity(overrideTemp, chestWeightValues)];
        
        // An upgrade moves to the next eItems value. For example, Chest_Epic becomes the value
        // that follows it. A legendary chest is never upgraded.
        if (chestPatternID != (int)eItems.Chest_Legendary && TinyUtils.RollChance(GameManager.Instance.GetAttribValue(eAttributes.UpgradeChestChance), 0))
        {
            chestPatternID++;
        }

        // While the ChestsFound stat is 3 or less, the result is always Special0. The weighted
        // roll and the upgrade chance are still made, but they are discarded.
        chestPatternID = (SaveManager.ActivePlayer.stats[(int)eStats.ChestsFound] <= 3) ? (int)eItems.Special0 : chestPatternID;

        return chestPatternID;
    }

	public BuildPatternDef ChoosePattern(int id = -1)
	{

        BuildPatternDef chosenPattern = default(BuildPatternDef);
        if (id != -1)
        {
            // An explicit id indexes the pattern table directly, skipping the level, temperature
            // and chest filters.
            chosenPattern = BuildPatterns.Data[id];
        }
        else
        {
            //find the best possible rarity of the item to build
            List<int> unlocked = new List<int>();
            for (int i = 0; i < BuildPatterns.Data.Length; i++)
            {
                BuildPatternDef curDef = BuildPatterns.Data[i];
                // A pattern is a candidate when its level is positive, the temperature lies within
                // its inclusive MinTemp..MaxTemp range and it is not a chest.
                if (curDef.GetLevel() > 0 && GameManager.Instance.Temperature >= curDef.MinTemp && GameManager.Instance.Temperature <= curDef.MaxTemp && curDef.subType != eSubTypes.Chest)
                {
                    unlocked.Add(curDef.ID);
                }
            }

            bool anyFound = false;
            float maxTemp = GameManager.Instance.Temperature;

            // One rarity is chosen from the temperature. Only candidates of exactly that rarity
            // are then considered.
            eRarity maxRarity = GameManager.Instance.ChooseRarity(maxTemp);
            List<int> bestOption = new List<int>();

            // The body runs exactly once, because anyFound is set to true at the end of the first
            // pass.
            while (!anyFound)
            {
                for (int j = 0; j < unlocked.Count; j++) //find patterns that match that and the temp values, add to the list
                {
                    if (BuildPatterns.Data[unlocked[j]].rarity == maxRarity)
                    {
                        bestOption.Add(unlocked[j]);
                    }
                }

                anyFound = true;
            }
            if (bestOption.Count > 0)
            {
                // Picks uniformly among the matches. If the temperature and rarity left nothing,
                // it falls back to Special0.
                chosenPattern = BuildPatterns.Data[bestOption[UnityEngine.Random.Range(0, bestOption.Count)]];
            }
            else
            {
                chosenPattern = BuildPatterns.Data[(int)eItems.Special0];
            }
        }
		
		// Picking any chest pattern, by id or otherwise, uses up one found chest. The count never
		// drops below zero here.
		if(chosenPattern.subType == eSubTypes.Chest && GameManager.Instance.chestsFound > 0)
        {
            GameManager.Instance.chestsFound--;
        }
        return chosenPattern;
		
	}

	//helper function that returns the type of input that should be at a given forge input slot	with 0 being the first half the player can see.
    public InputType GetInputType(int spriteIndex)
	{
        // && binds before ||, so slot 0 is blank before the first hit of the first loop, and every
        // slot is blank while no pattern is set.
        if (spriteIndex == 0 && curBuildIndex == 0 && curBuildLoops == 0 || curBuildPattern == null)
        {
            return InputType.None;
        }

        //handle repeating if we've looped around in the forge pattern
        int adjusted = curBuildIndex - 1 + spriteIndex;
        // Right after a wrap, slot 0 shows the last input of the pattern.
        if (adjusted < 0)
            adjusted += curBuildPattern.forgePattern.Length;
        // While loops remain, any slot past the end maps to index 0. For example, with a pattern
        // of length 4 and index 3, slot 2 gives 4 and slot 3 gives 5, and both show entry 0.
        if (adjusted >= curBuildPattern.forgePattern.Length && curBuildLoops < curBuildPattern.repeatCount)
        {
            adjusted = 0;
        }

        //even if the player hasn't hit the last input of the patter they should see blanks once they've repeated
        if (adjusted >= curBuildPattern.forgePattern.Length && curBuildLoops + 1 > curBuildPattern.repeatCount)
        {
            // Slots past the end are blank once the final allowed loop is underway.
            return InputType.None;
        }

        return curBuildPattern.forgePattern[adjusted];
	}

    /// <summary>
    /// Returns a fraction of the current build, with power used in Normal and relic-ingot Unlock
    /// mode and moves used in Forge mode. It returns 0 with no pattern or in any other unlock mode.
    /// It can exceed 1 after an overshooting hit, for example 109.95 of 100 gives 1.0995.
    /// </summary>
    public float GetBuildPercent()
    {
        if (curBuildPattern != null)
        {
            if(GameManager.Instance.CurGameMode == GameMode.Normal)
            {
            return curBuildCount / curBuildPattern.GetPowerNeeded();
            }
            else if(GameManager.Instance.CurGameMode == GameMode.Forge)
            {
                return curBuildCount / curBuildPattern.GetTotalMoves();
            }
            else if (GameManager.Instance.CurGameMode == GameMode.Unlock)
            {
                switch (GameManager.Instance.CurUnlockMode)
                {
                    case UnlockMode.RelicIngot:
                        return curBuildCount / curBuildPattern.GetPowerNeeded();
                    default:
                        break;
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Returns the same units as GetBuildPercent. It goes negative after an overshoot until the
    /// next pattern is set, for example 100 - 109.95 gives -9.95.
    /// </summary>
    public float GetBuildRemaining()
    {
        if (curBuildPattern != null)
        {
            switch (GameManager.Instance.CurGameMode)
            {
                case GameMode.Normal:
                    return curBuildPattern.GetPowerNeeded() - curBuildCount;
                case GameMode.Forge:
                    return curBuildPattern.GetTotalMoves() - curBuildCount;
                case GameMode.Unlock:
                    switch (GameManager.Instance.CurUnlockMode)
                    {
                        case UnlockMode.RelicIngot:
                            return curBuildPattern.GetPowerNeeded() - curBuildCount;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
        }

        return 0;
    }

	#region Setters/Getters
	#endregion
}
