/*
 * Debug cheat sub-screen. When C.isDebug is set, Init shows containerCheats, whose named child
 * buttons were wired in Awake to handlers that edit the active player's save lists or game
 * resources directly; otherwise it shows containerLive instead. Init picks the container and
 * starts Sequence. Sequence scales the main container in, and if the player's SecretMenu secret
 * check passes it awards a smith and closes the screen. Every handler repeats the debug check, so
 * none of the edits run outside debug builds.
 */
using UnityEngine;
using System.Collections;
using System;

using System.Collections.Generic;
using System.Linq;



public class SubScreenCheats : GameSubScreen 
{
	/*******************************************************************
	* REFERENCES
	******************************************************************/
	private UIWidget containerCheats;
	private UIWidget containerLive;
    private ButtonNGUI buttonClose;

	/*******************************************************************
	* CONSTRUCTORS
	******************************************************************/
    
    public override void Awake()
    {
        base.Awake();
		
		/* INITIALIZE REFERENCES */
		containerCheats = transform.Find("containerCheats").GetComponent<UIWidget>();
		containerLive = transform.Find("containerLive").GetComponent<UIWidget>();

        buttonClose = transform.Find("buttonClose").GetComponent<ButtonNGUI>();
        // Close calls the inherited Exit directly, with no closing animation.
        buttonClose.ClickCallback = Exit;

		/* INIT BUTTONS */
		containerCheats.transform.Find("buttonDay").GetComponent<ButtonNGUI>().ClickCallback = CheatDay;
		containerCheats.transform.Find("buttonCurrency").GetComponent<ButtonNGUI>().ClickCallback = CheatCurrency;
		containerCheats.transform.Find("buttonClear").GetComponent<ButtonNGUI>().ClickCallback = CheatClear;
		containerCheats.transform.Find("buttonAddSmiths").GetComponent<ButtonNGUI>().ClickCallback = CheatAddSmiths;
		containerCheats.transform.Find("buttonRemoveSmiths").GetComponent<ButtonNGUI>().ClickCallback = CheatRemoveSmiths;
		containerCheats.transform.Find("buttonAddPatterns").GetComponent<ButtonNGUI>().ClickCallback = CheatAddPatterns;
		containerCheats.transform.Find("buttonUpgradePatterns").GetComponent<ButtonNGUI>().ClickCallback = CheatUpgradePatterns;
		containerCheats.transform.Find("buttonRemovePatterns").GetComponent<ButtonNGUI>().ClickCallback = CheatRemovePatterns;
		containerCheats.transform.Find("buttonAddKeyItems").GetComponent<ButtonNGUI>().ClickCallback = CheatAddKeyItems;
		containerCheats.transform.Find("buttonResetDailies").GetComponent<ButtonNGUI>().ClickCallback = CheatResetDailies;
		containerCheats.transform.Find("buttonAddMusic").GetComponent<ButtonNGUI>().ClickCallback = CheatAllMusic;
		containerCheats.transform.Find("buttonChartboost").GetComponent<ButtonNGUI>().ClickCallback = CheatChartboost;
		containerCheats.transform.Find("buttonUpgrades").GetComponent<ButtonNGUI>().ClickCallback = CheatUpgrades;
    }
	
	public override void Init(Context ctx = null)
    {
		base.Init(ctx);
		
		/* DETERMINE ACTIVE CONTAINER */
		containerLive.gameObject.SetActive(!C.isDebug);
		containerCheats.gameObject.SetActive(C.isDebug);
		// Cheat buttons are also made inactive outside debug, on top of the C.isDebug guard at the
		// start of each handler.
		foreach (ButtonNGUI button in containerCheats.GetComponentsInChildren<ButtonNGUI>()) button.Active = C.isDebug;
		
		StartCoroutine(Sequence());

    }

	IEnumerator Sequence()
	{
		// The close button stays hidden during the 0.5 second scale-in and any secret reward, so
		// the screen cannot be dismissed mid-sequence.
		buttonClose.gameObject.SetActive(false);
		
		/* SCALE UP */
		StartCoroutine(TinyUtils.Scale(
			containerMain.transform, 
			new Vector3(3.0f, 3.0f, 3.0f), 
			new Vector3(1.0f, 1.0f, 1.0f), 
			0.5f, 
			AnimCurves.Instance.animCurves[(int)eAnimCurves.CurveSqrt], 
			false));
		
		// Waits the same 0.5 seconds that the scale from 3x to 1x takes, so the secret check runs
		// once the screen has settled.
		yield return new WaitForSeconds(0.5f);
		
		bool leaveMenu = false;
		// When the secret is found now, the screen awards its smith after a 2 second pause (a gift:
		// no orb is taken and no day results follow) and then closes itself.
		if (SaveManager.ActivePlayer.CheckSecret(eSecrets.SecretMenu)) 
		{
			yield return new WaitForSeconds(2.0f);
			GameManager.Instance.AwardSmith(40, false, false);
			leaveMenu = true;
		}
		
		// After Exit the coroutine still carries on and re-shows the close button.
		if (leaveMenu) Exit();
		
		buttonClose.gameObject.SetActive(true);
	}
	
	private void CheatChartboost()
	{
		if (!C.isDebug) return;
		
		AdsManager.ShowVideoAd(
			false, null, false, eAdNetworks.Chartboost);
	}
	
	private void CheatAddSmiths()
	{
		if (!C.isDebug) return;
		
		// SmithSpecialChance is set to 25 before every smithy is unlocked at level 1.
		GameManager.Instance.attribs[(int)eAttributes.SmithSpecialChance] = 25;
		
		Player player = SaveManager.ActivePlayer;
		for (int i = 0; i < player.smithyLevels.Count; i++)
		{
			player.smithyLevels[i] = 1;
		}
	}
	
	private void CheatRemoveSmiths()
	{
		if (!C.isDebug) return;
		
		Player player = SaveManager.ActivePlayer;
		for (int i = 0; i < player.smithyLevels.Count; i++)
		{
			player.smithyLevels[i] = 0;
		}
		
		// After clearing, smithies 16 and 17 are set back to level 1, so smithyLevels must hold at
		// least 18 entries.
		player.smithyLevels[16] = 1;
		player.smithyLevels[17] = 1;
	}

	private void CheatAddPatterns()
	{
		if (!C.isDebug) return;
		
		Player player = SaveManager.ActivePlayer;
		for (int i = 0; i < player.patternLevels.Count; i++)
		{
			// The loop bound comes from patternLevels, so patternFound, patternBuilt and
			// patternProgress must each be at least as long; pattern levels themselves are not
			// changed here.
			player.patternFound[i] = 1;
			player.patternBuilt[i] = 500;
			player.patternProgress[i] = 500;
		}
	}	
	
	private void CheatUpgrades()
	{
		if (!C.isDebug) return;
		
		Player player = SaveManager.ActivePlayer;
		for (int i = 0; i < player.upgradeLevels.Count; i++)
		{
			// UpgradeData.Data is indexed in step with upgradeLevels, so it needs an entry for
			// every upgrade slot.
			player.upgradeLevels[i] = UpgradeData.Data[i].kMaxLevel;
		}
	}

	private void CheatUpgradePatterns()
	{
		if (!C.isDebug) return;
		
		Player player = SaveManager.ActivePlayer;
		for (int i = 0; i < player.patternLevels.Count; i++)
		{
			// Raises each pattern by one forge level, capped at its maximum: level 2 with a max of
			// 3 becomes 3, and a pattern already at 3 stays at 3.
			player.patternLevels[i] = Math.Min(BuildPatterns.Data[i].maxForgeLevels, player.patternLevels[i] + 1);
		}
	}	
	
	private void CheatAllMusic()
	{		
		if (!C.isDebug) return;
		
		Player player = SaveManager.ActivePlayer;
		for (int i = 0; i < player.musicFound.Count; i++)
		{
			player.musicFound[i] = 1;
		}
	}
	
	private void CheatRemovePatterns()
	{			
		if (!C.isDebug) return;
		
		Player player = SaveManager.ActivePlayer;
		for (int i = 0; i < player.patternLevels.Count; i++)
		{
			// patternProgress is left as it is; only found, built and level are zeroed.
			player.patternFound[i] = 0;
			player.patternBuilt[i] = 0;
			player.patternLevels[i] = 0;
		}
	}
	
	private void CheatAddKeyItems()
	{			
		if (!C.isDebug) return;
		
		Player player = SaveManager.ActivePlayer;
		for (int i = 0; i < player.keyItemStatus.Count; i++)
		{
			player.keyItemStatus[i] = 1;
		}
	}	
	
	private void CheatResetDailies()
	{			
		if (!C.isDebug) return;
		
		DailyTaskData.GenerateDailyTasks();
	}	
	
	private void CheatDay()
	{
		if (!C.isDebug) return;
		Player player = SaveManager.ActivePlayer;
		// Advances the day counter by one; this handler does nothing else.
		player.day++;
	}
	
	private void CheatClear()
    {
        if (!C.isDebug) return;

        // The popup receives its title, message and the callback to run on confirm, packed into an
        // object array.
        UIManager.Instance.SetPopup(ePopups.Confirmation, new object[] { "CONFIRM", "Are you sure you want to erase your datas?", (Action)clear });
    }

    private void clear()
    {
        if (!C.isDebug) return;

        // Wipes the active player's data and then quits the application; the debug check is
        // repeated because this also runs as the popup's callback.
        SaveManager.ClearActivePlayerData();
        Application.Quit();
    }

    private void CheatCurrency()
	{
		if (!C.isDebug) return;
		
		// Adds fixed amounts of each resource: 10000 gold, 1000 gems, 1000 iron and 100 plat.
		GameManager.Instance.ModifyResources(eResources.Gold, 10000, true);
		GameManager.Instance.ModifyResources(eResources.Gems, 1000, true);
		GameManager.Instance.ModifyResources(eResources.Iron, 1000, true);
		GameManager.Instance.ModifyResources(eResources.Plat, 100, true);
	}
}
