/*
 * Runs the game's start menu. Awake finds every widget by its hierarchy name and wires each button
 * to a handler. Init then refreshes the labels, parks the animated containers off-screen with
 * Reset, and starts the Sequence coroutine before incrementing loadCount. Sequence reads that
 * count before the increment: on the first Init it plays the title and slides everything in; on
 * later Inits it snaps to SetFinalStatus and fades in. UpdateUI turns save data into label text,
 * button visibility, lock overlays and badges. The canStart flag, set by Sequence and CheckAlerts,
 * decides whether ButtonStart may begin a run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DaldaTo;
using Tiny;
using Galtanor.events;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class ScreenStart : GameScreen
{
	/// <summary>
	/// Each value is an index into buttonsMain, and COUNT sizes that array. A new button needs its
	/// entry before COUNT, so the array grows with it and the loops over buttonsMain.Length reach
	/// it.
	/// </summary>
	public enum eButtonsMain : int
	{
		Smiths = 0,
		Upgrade = 1,
		Forge = 2,
		Relics = 3,
		Shop = 4,
		Options = 5,
		Leaderboard = 6,
		Stats = 7,
		Camera = 8,
		Guide = 9,
		Daily = 10,
		Starter = 11,
		Franchise = 12,
		PrivateJet = 13,
		COUNT = 14
	}

	public ButtonNGUI[] buttonsMain = new ButtonNGUI[(int)eButtonsMain.COUNT];
	/// <summary>
	/// Lock overlays on three main buttons: index 0 is on Upgrade, 1 on Forge and 2 on Relics, in
	/// the same order CheckLock uses.
	/// </summary>
	ButtonNGUI[] buttonsLock = new ButtonNGUI[3];
	/// <summary>
	/// Counts finished Init calls. Sequence and UpdateUI both read it during Init before the
	/// increment, so the first Init sees 0, the second 1, and so on.
	/// </summary>
	int loadCount = 0;
	UIWidget anchorTop;
	UIWidget anchorTopLeft;
	UIWidget anchorTopRight;
	UIWidget anchorBottom;
	UIWidget anchorBottomLeft;
	UIWidget anchorBottomRight;
	UIWidget containerTopLeft;
	UIWidget containerCurrency;
	UIWidget containerSideButtons;
	UIWidget containerForge;
	UIWidget containerUpgrade;
	UIWidget containerRelics;
	UIWidget containerSmiths;
	UIWidget containerShop;
	UIWidget containerTitle;
	UIWidget containerTap;
	UIWidget containerSmithLevel;
	UIWidget containerCamera;
    UIWidget containerPrivateJet;
    UIWidget containerDaily;
	UIWidget containerGuideBook;
	UIWidget containerStarter;
	UIWidget containerFranchise;
	UILabel labelGold;
	UILabel labelGems;
	UILabel labelIron;
	UILabel labelPlat;
	UILabel labelBest;
	UILabel labelDay;
	UILabel labelLevel;
	UILabel labelStarter;
	UISprite spriteGold;
	UISprite spriteGems;
	UISprite spriteIron;
	UISprite spritePlat;
	UISprite spriteSale;
	UISprite spriteTap;
	/// <summary>
	/// ButtonStart only starts a game while this is true. Reset and the start of CheckAlerts clear
	/// it; Sequence and every exit from CheckAlerts set it again.
	/// </summary>
	bool canStart;
	bool checkedForUpdate;
	/// <summary>
	/// Set while a ping started by ButtonShop is pending, so repeated taps cannot queue more pings.
	/// Both ping callbacks and Reset clear it.
	/// </summary>
	bool initializingShop;

	/// <summary>
	/// Every named child must exist under the parent used here. Transform.Find returns null for a
	/// missing name, so the GetComponent call that follows throws, and the fields after it stay
	/// unassigned.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		loadCount = 0;
		anchorTop = transform.Find("anchorTop").GetComponent<UIWidget>();
		anchorTopLeft = transform.Find("anchorTopLeft").GetComponent<UIWidget>();
		anchorTopRight = transform.Find("anchorTopRight").GetComponent<UIWidget>();
		anchorBottom = transform.Find("anchorBottom").GetComponent<UIWidget>();
		anchorBottomLeft = transform.Find("anchorBottomLeft").GetComponent<UIWidget>();
		anchorBottomRight = transform.Find("anchorBottomRight").GetComponent<UIWidget>();
		containerTopLeft = anchorTopLeft.transform.Find("containerTopLeft").GetComponent<UIWidget>();
		containerCurrency = anchorTop.transform.Find("containerCurrency").GetComponent<UIWidget>();
		containerSideButtons = anchorTopRight.transform.Find("containerSideButtons").GetComponent<UIWidget>();
		containerForge = anchorBottom.transform.Find("containerForge").GetComponent<UIWidget>();
		containerUpgrade = anchorBottom.transform.Find("containerUpgrade").GetComponent<UIWidget>();
		containerRelics = anchorBottom.transform.Find("containerRelics").GetComponent<UIWidget>();
		containerShop = anchorBottomRight.transform.Find("containerShop").GetComponent<UIWidget>();
		containerSmiths = anchorBottomLeft.transform.Find("containerSmiths").GetComponent<UIWidget>();
		containerTap = transform.Find("containerTap").GetComponent<UIWidget>();
		containerTitle = transform.Find("containerTitle").GetComponent<UIWidget>();
		containerCamera = containerTopLeft.transform.Find("containerCamera").GetComponent<UIWidget>();
        containerPrivateJet = containerTopLeft.transform.Find("containerPrivateJet").GetComponent<UIWidget>();
        containerDaily = containerTopLeft.transform.Find("containerDaily").GetComponent<UIWidget>();
		containerSmithLevel = containerTopLeft.transform.Find("containerSmithLevel").GetComponent<UIWidget>();
		containerGuideBook = containerTopLeft.transform.Find("containerGuide").GetComponent<UIWidget>();
		containerStarter = anchorTopRight.transform.Find("containerStarter").GetComponent<UIWidget>();
		containerFranchise = anchorTopRight.transform.Find("containerFranchise").GetComponent<UIWidget>();

		// Slots that Awake does not fill stay null. SetNotif checks for null, so they cause no
		// error.
		buttonsMain[(int)eButtonsMain.Smiths] = containerSmiths.transform.Find(                   "buttonSmiths").GetComponent<ButtonNGUI>();
		buttonsMain[(int)eButtonsMain.Upgrade] = containerUpgrade.transform.Find(                   "buttonUpgrade").GetComponent<ButtonNGUI>();
		buttonsMain[(int)eButtonsMain.Forge] = containerForge.transform.Find(                  "buttonForge").GetComponent<ButtonNGUI>();
		buttonsMain[(int)eButtonsMain.Relics] = containerRelics.transform.Find(                   "buttonRelics").GetComponent<ButtonNGUI>();
		buttonsMain[(int)eButtonsMain.Shop] = containerShop.transform.Find(                   "buttonShop").GetComponent<ButtonNGUI>();
		buttonsMain[(int)eButtonsMain.Options] = containerSideButtons.transform.Find(               "buttonOptions").GetComponent<ButtonNGUI>();
		buttonsMain[(int)eButtonsMain.Camera] = containerCamera.GetComponentInChildren<ButtonNGUI>();
		buttonsMain[(int)eButtonsMain.Guide] = containerGuideBook.GetComponentInChildren<ButtonNGUI>();
		buttonsMain[(int)eButtonsMain.Daily] = containerDaily.GetComponentInChildren<ButtonNGUI>();
		buttonsMain[(int)eButtonsMain.Starter] = containerStarter.GetComponentInChildren<ButtonNGUI>();
		buttonsMain[(int)eButtonsMain.Franchise] = containerFranchise.GetComponentInChildren<ButtonNGUI>();
        buttonsMain[(int)eButtonsMain.PrivateJet] = containerPrivateJet.GetComponentInChildren<ButtonNGUI>();
        // These lookups depend on the main buttons found just above, so this block must stay after
        // them.
        buttonsLock[0]  = buttonsMain[(int)eButtonsMain.Upgrade].transform.Find(                "spriteLock").GetComponent<ButtonNGUI>();
		buttonsLock[1]  = buttonsMain[(int)eButtonsMain.Forge].transform.Find(                "spriteLock").GetComponent<ButtonNGUI>();
		buttonsLock[2]  = buttonsMain[(int)eButtonsMain.Relics].transform.Find(                "spriteLock").GetComponent<ButtonNGUI>();
		labelGold       = containerCurrency.transform.Find(     "labelGold" ).GetComponent<UILabel>();
		labelGems       = containerCurrency.transform.Find(     "labelGems" ).GetComponent<UILabel>();
		labelIron       = containerCurrency.transform.Find(     "labelIron").GetComponent<UILabel>();
		labelPlat       = containerCurrency.transform.Find(     "labelPlat").GetComponent<UILabel>();
		labelBest       = anchorTop.transform.Find(                      "labelBestScore").GetComponent<UILabel>();
		labelDay        = containerCurrency.transform.Find(     "labelDay" ).GetComponent<UILabel>();
		labelLevel      = containerSmithLevel.GetComponentInChildren<UILabel>();
		labelStarter    = buttonsMain[(int)eButtonsMain.Starter].GetComponentInChildren<UILabel>();
		spriteGold      = labelGold.GetComponentInChildren<UISprite>();
		spriteGems      = labelGems.GetComponentInChildren<UISprite>();
		spriteIron      = labelIron.GetComponentInChildren<UISprite>();
		spritePlat      = labelPlat.GetComponentInChildren<UISprite>();
		spriteSale      = containerShop.transform.Find(         "spriteSale").GetComponent<UISprite>();
		spriteTap       = containerTap.transform.Find(          "spriteTap" ).GetComponent<UISprite>();

		// Plain assignment replaces any callback a button already had, so each button runs only
		// the handler set here.
		transform.Find("buttonStart").GetComponent<ButtonNGUI>().ClickCallback                                     = ButtonStart;
		containerSmithLevel.GetComponentInChildren<ButtonNGUI>().ClickCallback                                     = ButtonSmithLevel;
		buttonsMain[(int)eButtonsMain.Smiths].ClickCallback                                                        = ButtonSmiths;
		buttonsMain[(int)eButtonsMain.Upgrade].ClickCallback                                                       = ButtonUpgrade;
		buttonsMain[(int)eButtonsMain.Forge].ClickCallback                                                         = ButtonForge;
		buttonsMain[(int)eButtonsMain.Relics].ClickCallback                                                        = ButtonRelics;
		buttonsMain[(int)eButtonsMain.Shop].ClickCallback                                                          = ButtonShop;
		buttonsMain[(int)eButtonsMain.Options].ClickCallback                                                       = ButtonOptions;
		buttonsMain[(int)eButtonsMain.Camera].ClickCallback                                                        = ButtonCamera;
		buttonsMain[(int)eButtonsMain.Guide].ClickCallback                                                         = ButtonGuide;
		buttonsMain[(int)eButtonsMain.Daily].ClickCallback                                                         = ButtonDaily;
		buttonsMain[(int)eButtonsMain.Starter].ClickCallback                                                       = ButtonStarter;
		buttonsMain[(int)eButtonsMain.Franchise].ClickCallback                                                       = ButtonFranchise;
		buttonsMain[(int)eButtonsMain.PrivateJet].ClickCallback                                                       = ButtonPrivateJet;
		buttonsLock[0].ClickCallback                                                                               = ButtonLockUpgrades;
		buttonsLock[1].ClickCallback                                                                               = ButtonLockForge;
		buttonsLock[2].ClickCallback                                                                               = ButtonLockRelics;
		labelGold.GetComponentInChildren<ButtonNGUI>().ClickCallback                                               = ButtonHeaderGold;
		labelGems.GetComponentInChildren<ButtonNGUI>().ClickCallback                                               = ButtonHeaderGems;
		labelDay.GetComponentInChildren<ButtonNGUI>().ClickCallback                                                = ButtonHeaderDay;
		labelIron.GetComponentInChildren<ButtonNGUI>().ClickCallback                                               = ButtonHeaderIron;
		labelPlat.GetComponentInChildren<ButtonNGUI>().ClickCallback                                               = ButtonHeaderPlat;

		// Hides every badge at start-up. UpdateUI turns the right ones back on once save data is
		// read.
		for (int i = 0; i < buttonsMain.Length; i++) {
            SetNotif((eButtonsMain)i, false);
        }
		spriteSale.gameObject.SetActive(false);
	}

	public override void Init()
	{
		base.Init();
		// The shop only appears from day 6 on: on day 5 it is hidden, on day 6 it is shown.
		containerShop.gameObject.SetActive(SaveManager.ActivePlayer.day >= 6);
		// UpdateUI runs before Reset, so on the third and later Init any SetFinalStatus it
		// triggers is undone by Reset at once. Sequence then sets the final layout again.
		UpdateUI();
		Reset();
		// StartCoroutine runs Sequence up to its first yield before returning. So Sequence sees
		// loadCount before the increment on the next line.
		StartCoroutine(Sequence());
		loadCount++;
	}

	void ButtonStarter()
	{
		// Both this and ButtonFranchise only open their subscreen once Unity Services are
		// initialized. Otherwise they show the Squire popup with the same three-part argument form
		// used for errors elsewhere in this class.
		if (UnityServices.IsInitialized())
			UIManager.Instance.SetSubscreen(eSubscreen.Starter);
		else UIManager.Instance.SetPopup(ePopups.Squire, new object[] { "Whoops! Please make sure you're authenticated and try again.", null, "_red"});
	}

	void ButtonFranchise()
	{
		if (UnityServices.IsInitialized())
			UIManager.Instance.SetSubscreen(eSubscreen.Franchise);
		else UIManager.Instance.SetPopup(ePopups.Squire, new object[] { "Whoops! Please make sure you're authenticated and try again.", null, "_red"});
	}

	void ButtonHeaderGold()
	{
		UIManager.Instance.SetPopup(ePopups.Squire, new object[] { "This is your Gold. Use it to upgrade your Smithery." });
	}

	void ButtonHeaderGems()
	{
		UIManager.Instance.SetSubscreen(eSubscreen.Shop);
	}

	void ButtonHeaderDay()
	{
		UIManager.Instance.SetPopup(ePopups.Squire, new object[] { "This is your Smithin' Day. Hmm... I wonder what happens when you reach a year?" });
	}

	void ButtonHeaderIron()
	{
		UIManager.Instance.SetPopup(ePopups.Squire, new object[] { "Use Iron to upgrade and forge new items. Your Smeltor upgrade produces Iron." });
	}

	void ButtonHeaderPlat()
	{
		UIManager.Instance.SetPopup(ePopups.Squire, new object[] { "Ahh, Plat. I don't know much about this rare resource." });
	}

	void ButtonSmithLevel()
	{
		UIManager.Instance.SetPopup(ePopups.Squire, new object[] { "This is your Smith Level. Unlock new Smiths to increase it!" });
	}

	void ButtonLockUpgrades()
	{
		UIManager.Instance.SetPopup(ePopups.Squire, new object[] { "Upgrades unlock after Day 3. Get Smithin'!" });
	}

	void ButtonLockForge()
	{
		UIManager.Instance.SetPopup(ePopups.Squire, new object[] { "Forging unlocks after you find a blueprint. Look out for Chests!" });
	}

	void ButtonLockRelics()
	{
		// The relic key item's display name is read when the popup opens, so the text follows
		// whatever KeyItemData returns for that ID.
		UIManager.Instance.SetPopup(ePopups.Squire, new object[] { "Relics unlock after you find the " + KeyItemData.GetDefByID((int)eKeyItems.Relics).name + "." });
	}

	void ButtonStart()
	{
		// Taps while canStart is false are dropped silently, for example during the title
		// animation or while CheckAlerts is running.
		if (canStart) {
			GameManager.Instance.StartGame(GameMode.Normal);
		}
	}

	void ButtonForge()
	{
		UIManager.Instance.SetSubscreen(eSubscreen.Forge);
    }

	void ButtonUpgrade()
	{
		UIManager.Instance.SetSubscreen(eSubscreen.Upgrade);
	}

	void ButtonSmiths()
	{
		UIManager.Instance.SetSubscreen(eSubscreen.Smiths);
	}

	void ButtonRelics()
	{
		UIManager.Instance.SetSubscreen(eSubscreen.Relics);
	}

	void ButtonShop()
	{
		// Ignores taps while a ping from an earlier tap is still pending.
		if (initializingShop) return;

		if (UnityServices.IsInitialized()) {
			initializingShop = true;
			// The first delegate runs when the ping succeeds and the second when it fails. Both
			// clear initializingShop so the button works again.
			ServerManager.PingTest(
				() =>
				{
					// The player may have left the start screen while the ping was pending. The
					// shop only opens if this screen is still the active one.
					if (UIManager.Instance.activeScreen == eScreens.Start)
						UIManager.Instance.SetSubscreen(eSubscreen.Shop);

					initializingShop = false;
				},
				() =>
				{
					UIManager.Instance.SetPopup(ePopups.Squire, new object[] { "Whoops! Please check your connection and try again.", null, "_red" });
					initializingShop = false;
				}
			);
		}
		else UIManager.Instance.SetPopup(ePopups.Squire, new object[] { "Whoops! Please make sure you're authenticated and try again.", null, "_red"});
	}

	void ButtonOptions()
	{
		UIManager.Instance.SetSubscreen(eSubscreen.Options);
	}

	void ButtonCamera()
	{
		UIManager.Instance.SetActiveScreen(eScreens.Screenshot);
		SoundManager.Instance.Play2DSound(eSFX.CameraShutter, 1f, 1f, 0f, (int)eAudioMixers.SFX, 0f);
	}

	void ButtonGuide()
	{
		UIManager.Instance.SetSubscreen(eSubscreen.GuideBook);
	}
    
	void ButtonDaily()
	{
        // Only a success callback is passed, so the Daily Task subscreen opens only after a ping
        // succeeds.
        ServerManager.PingTest(
            () =>
            {
                UIManager.Instance.SetSubscreen(eSubscreen.DailyTask);
            });
    }

    void ButtonPrivateJet()
    {
        UIManager.Instance.SetSubscreen(eSubscreen.PrivateJet);
    }

    public override void UpdateUI()
	{
		base.UpdateUI();
		// All values come from SaveManager.ActivePlayer and the stats. Calling this again at any
		// time redraws the header from current data.
		labelBest.text                                     = "hi-score: " + SaveManager.GetStat(eStats.Highscore).ToString();
		labelGold.text                                     = SaveManager.ActivePlayer.resources[(int)eResources.Gold].ToString();
		// Gold is drawn in a highlight colour once it reaches the MaxGold attribute, and in white
		// below it.
		labelGold.color                                    = SaveManager.ActivePlayer.resources[(int)eResources.Gold] >= GameManager.Instance.GetAttribValue(eAttributes.MaxGold) ? TinyUtils.HexToColor("FFE412FF") : Color.white;
		labelGems.text                                     = SaveManager.ActivePlayer.resources[(int)eResources.Gems].ToString();
		labelIron.text                                     = SaveManager.ActivePlayer.resources[(int)eResources.Iron].ToString();
		labelPlat.text                                     = SaveManager.ActivePlayer.resources[(int)eResources.Plat].ToString();
		labelDay.text                                      = "day " + SaveManager.ActivePlayer.day.ToString();
		labelLevel.text                                    = SaveManager.ActivePlayer.PlayerLevel.ToString();
		// Hides the hi-score label until some score above 0 has been recorded.
		labelBest.alpha                                    = SaveManager.GetStat(eStats.Highscore) > 0 ? 1 : 0;
		// Days until the starter offer ends. For example, if StarterEnd is 30 and day is 25, left
		// is 5. The label wraps the count in NGUI colour markup taken from C.UIColors[2], and [-]
		// ends the colour.
		int left = C.Settings.StarterEnd - SaveManager.ActivePlayer.day;
		labelStarter.text                                  = "[" + C.UIColors[2] + "]" + left + "[-] DAYS\nLEFT";
		spriteTap.gameObject.SetActive(UIManager.Instance.activeSubscreen == eSubscreen.None);
		buttonsMain[(int)eButtonsMain.Camera].gameObject.SetActive(KeyItemData.GetStatus(eKeyItems.Camera) == (int)eKeyStatus.Collected);
		buttonsMain[(int)eButtonsMain.Daily].gameObject.SetActive(KeyItemData.GetStatus(eKeyItems.FaxMachine) == (int)eKeyStatus.Collected);
		buttonsMain[(int)eButtonsMain.PrivateJet].gameObject.SetActive(KeyItemData.GetStatus(eKeyItems.PrivateJet) == (int)eKeyStatus.Collected);
		buttonsMain[(int)eButtonsMain.Starter].gameObject.SetActive(SaveManager.ActivePlayer.CanBuyStarter());
        // The franchise icon has three variants, so the level is clamped to 1–3. Level 0 shows
        // variant 1, and level 5 shows variant 3.
        int playerFranLvl = Mathf.Clamp(SaveManager.ActivePlayer.franchiseLevel, 1, 3);
        buttonsMain[(int)eButtonsMain.Franchise].GetComponent<UISprite>().spriteName = "keyItemIcon_Franchise" + playerFranLvl;
        // Shown only from franchiseDay on, and only while franchiseLevel is below MaxFranchises.
        buttonsMain[(int)eButtonsMain.Franchise].gameObject.SetActive(SaveManager.ActivePlayer.day >= SaveManager.ActivePlayer.franchiseDay && SaveManager.ActivePlayer.franchiseLevel < C.Settings.MaxFranchises);
		// The locks are checked before the badges because the Forge and Relics badges below read
		// the lockStatus that CheckLock may just have changed.
		CheckLock(eLocks.MainMenuUpgrades);
		CheckLock(eLocks.MainMenuForge);
		CheckLock(eLocks.MainMenuRelics);
		SetNotif(eButtonsMain.Upgrade, UpgradeData.IsUpgradeAvailable());
		SetNotif(eButtonsMain.Forge, BuildPatterns.ReadyToForge() > 0 && SaveManager.ActivePlayer.lockStatus[(int)eLocks.MainMenuForge] != (int)eLockStatus.Locked);
		SetNotif(eButtonsMain.Smiths, SmithyData.HasUnseenSmith());
		SetNotif(eButtonsMain.Relics, RelicData.HasUnseenRelics() && SaveManager.ActivePlayer.lockStatus[(int)eLocks.MainMenuRelics] != (int)eLockStatus.Locked);
		SetNotif(eButtonsMain.Guide, AchievementData.ReadyToCollect() > 0);
		SetNotif(eButtonsMain.Camera, SaveManager.GetStat(eStats.PhotosTaken) == 0);
		// The badge stays on until the StartFaxMachine notif flag is non-zero.
		SetNotif(eButtonsMain.Daily, DailyTaskData.ReadyToCollect() > 0 || SaveManager.ActivePlayer.buttonNotif[(int)eButtonNotifs.StartFaxMachine] == 0);
		SetNotif(eButtonsMain.Starter, true);
		// The badge is on within five days either side of franchiseDay. With franchiseDay 20, days
		// 15 to 25 show it, but before day 20 the button itself is hidden by the visibility test
		// above.
		SetNotif(eButtonsMain.Franchise, Mathf.Abs(SaveManager.ActivePlayer.day - SaveManager.ActivePlayer.franchiseDay) <= 5);
		SetNotif(eButtonsMain.PrivateJet, false);

		// loadCount is above 1 only after two Inits. Until then UpdateUI leaves the container
		// positions to Sequence, so calls made during the first intro, such as the one at the end
		// of CheckAlerts, do not snap the layout.
		if (loadCount > 1)
			SetFinalStatus();
	}

	void CheckLock(eLocks locktype)
	{
		// Each case works the same way. Once the key item's status is above 0, the save's lock
		// entry is set to UnlockedAndSeen. Nothing here sets it back to Locked, and the overlay is
		// shown only while the entry is still Locked.
		switch (locktype) {
			case eLocks.MainMenuUpgrades:
				if (KeyItemData.GetStatus(eKeyItems.Catalog) > 0)
					SaveManager.ActivePlayer.lockStatus[(int)eLocks.MainMenuUpgrades] = (int)eLockStatus.UnlockedAndSeen;

				buttonsLock[0].gameObject.SetActive(SaveManager.ActivePlayer.lockStatus[(int)eLocks.MainMenuUpgrades] == (int)eLockStatus.Locked);
				break;
			case eLocks.MainMenuForge:
				if (KeyItemData.GetStatus(eKeyItems.DraftTable) > 0)
					SaveManager.ActivePlayer.lockStatus[(int)eLocks.MainMenuForge] = (int)eLockStatus.UnlockedAndSeen;

				buttonsLock[1].gameObject.SetActive(SaveManager.ActivePlayer.lockStatus[(int)eLocks.MainMenuForge] == (int)eLockStatus.Locked);
				break;
			case eLocks.MainMenuRelics:
				if (KeyItemData.GetStatus(eKeyItems.Relics) > 0)
					SaveManager.ActivePlayer.lockStatus[(int)eLocks.MainMenuRelics] = (int)eLockStatus.UnlockedAndSeen;

				buttonsLock[2].gameObject.SetActive(SaveManager.ActivePlayer.lockStatus[(int)eLocks.MainMenuRelics] == (int)eLockStatus.Locked);
				break;
		}
	}

	void GetNewVersion()
	{
		Application.OpenURL(C.URL_ApplicationByPortal);
	}

	public IEnumerator CheckAlerts()
	{
		// Checks the alerts in a fixed priority order and acts on at most one per call. Each
		// branch that fires sets canStart again and leaves with yield break.
		canStart = false;

		//New Blueprint
		if (UIManager.Instance.activeSubscreen == eSubscreen.None && GameManager.Instance.blueprintsFound.Count > 0 && UIManager.Instance.activeSubscreen != eSubscreen.BlueprintsFound) {
			UIManager.Instance.SetSubscreen(eSubscreen.BlueprintsFound);
			canStart = true;
			yield break;
		}

		//Blueprint Found Anniversary
		if (SaveManager.GetStat(eStats.BlueprintsFound) > 0 && KeyItemData.GetStatus(eKeyItems.DraftTable) == (int)eKeyStatus.NotCollected) {
			UIManager.Instance.SetPopup(ePopups.Anniversary, new object[] { 7 }, false);
			canStart = true;
			yield break;
		}

		//Private Jet Bonus Reward
		if (SaveManager.ActivePlayer.day >= ServerManager.Settings.Misc.BGUnlockDay && KeyItemData.GetStatus(eKeyItems.PrivateJet) == (int)eKeyStatus.NotCollected) {
			UIManager.Instance.SetPopup(ePopups.Anniversary, new object[] {13}, false);
			canStart = true;
			yield break;
		}

		//New Smith
		if (UIManager.Instance.activeSubscreen == eSubscreen.None && GameManager.Instance.SmithOrbCount > 0) {
			GameManager.Instance.AwardSmith(-1, true, false);
			canStart = true;
			yield break;
		}

		//Anniversary
		int annVal = AnniversaryData.GetIsAnniversaryReady();
		if (UIManager.Instance.activeSubscreen == eSubscreen.None && annVal != -1) {
			UIManager.Instance.SetPopup(ePopups.Anniversary, new object[] { annVal }, false);
			canStart = true;
			yield break;
		}

		//Jukebox
		if (SaveManager.ActivePlayer.eventsSeen[(int)eEvents.RecievedJukebox] == 0 && SaveManager.ActivePlayer.day >= 7 && SaveManager.ActivePlayer.keyItemStatus[(int)eKeyItems.Jukebox] == 0) {
			UIManager.Instance.SetCmp(eGameCmps.Confetti, null);
			UIManager.Instance.SetPopup(ePopups.Anniversary, new object[] { 1 }, false);
			canStart = true;
			SaveManager.ActivePlayer.CheckEvent(eEvents.RecievedJukebox);
			SaveManager.ActivePlayer.keyItemStatus[(int)eKeyItems.Jukebox] = (int)eKeyStatus.Collected;
			yield break;
		}

		//Rate Us
		if (UIManager.Instance.activeSubscreen == eSubscreen.None && UIManager.Instance.activePopup == ePopups.None && ServerManager.CheckConnectionCached() && !SaveManager.ActivePlayer.ratedUs && SaveManager.ActivePlayer.rateUsCounter == 0 && GameManager.Instance.CurGameMode != GameMode.Forge) {
			// The prompt only fires while rateUsCounter is 0. Setting the counter to the
			// configured value stops it firing here until the counter is back at 0.
			SaveManager.ActivePlayer.rateUsCounter = C.Settings.RateUsCounter;
			UIManager.Instance.SetSubscreen(eSubscreen.Rate);
			canStart = true;
			yield break;
		}

		//Starter
		if (UnityServices.IsInitialized() && SaveManager.ActivePlayer.CanBuyStarter() && ServerManager.CheckConnectionCached()) {
			int left = C.Settings.StarterEnd - SaveManager.ActivePlayer.day;
			// Acts only on the day with 5 days left and on the last day. With StarterEnd 30, day
			// 25 gives the five-day text, and day 30 gives the last-day text whose OK button opens
			// the Starter subscreen.
			if (left == 5 || left == 0) {
				eEvents eventToRead = (eEvents)(left == 5 ? eEvents.Starter5Days : eEvents.StarterLastDay);
				string text = left == 5 ? "Hey Boss, don't forget about that Care Package Grandpa left. Only here for 5 more days!" : "Hey Boss, it's the last day for that Care Package from Grandpa. Let's take a look-see!";
				// CheckEvent's result decides whether the popup shows. Either way the method
				// returns, so the later checks are skipped on these two days.
				if (SaveManager.ActivePlayer.CheckEvent(eventToRead)) {
					System.Action okCallback = left == 0 ? () => UIManager.Instance.SetSubscreen(eSubscreen.Starter) : (System.Action)null;
					UIManager.Instance.SetPopup(ePopups.Squire, new object[] { text, okCallback }, false);
				}
				canStart = true;
				yield break;
			}
		}

		//Tap guide
		if (UIManager.Instance.activeSubscreen == eSubscreen.None && UIManager.Instance.activePopup == ePopups.None && GameManager.Instance.TapGuideCheck()) {
			canStart = true;
			yield break;
		}

		// Reached only when no alert fired. The header is redrawn before the half-second wait, and
		// the wait only delays a caller that yields on this coroutine.
		canStart = true;
		UpdateUI();
		yield return new WaitForSeconds(0.5f);
	}

	/// <summary>
	/// Sets each animated container to the start point of its slide in Sequence, for example
	/// Upgrade at y −300 rising to 0. It also hides the currency, side buttons, hi-score and tap
	/// prompt until they fade in.
	/// </summary>
	void Reset()
	{
		canStart                        = false;
		initializingShop                = false;
		containerUpgrade.transform.localPosition    = new Vector3(-195, -300, 0);
		containerForge.transform.localPosition      = new Vector3(   0, -300, 0);
		containerRelics.transform.localPosition     = new Vector3( 195, -300, 0);
		containerShop.transform.localPosition       = new Vector3( 300,    0, 0);
		containerSmiths.transform.localPosition     = new Vector3(-300,    0, 0);
		containerSmithLevel.transform.localPosition = new Vector3(-300,  -81, 0);
		containerGuideBook.transform.localPosition  = new Vector3(-300, -208, 0);
        containerCamera.transform.localPosition     = new Vector3(-300, -422, 0);
        containerDaily.transform.localPosition      = new Vector3(-300, -319, 0);
        containerStarter.transform.localPosition    = new Vector3( 300, -205, 0);
		containerFranchise.transform.localPosition  = new Vector3( 300, -385, 0);
        containerPrivateJet.transform.localPosition      = new Vector3(-300, -526, 0);
        containerCurrency.alpha         = 0;
		containerSideButtons.alpha      = 0;
		labelBest.alpha                 = 0;
		spriteTap.gameObject.SetActive(false);
	}

	/// <summary>
	/// The resting layout. It must match the Move targets in Sequence.
	/// </summary>
	void SetFinalStatus()
	{
		containerUpgrade.transform.localPosition    = new Vector3(-195, 0, 0);
		containerForge.transform.localPosition      = new Vector3(0, 0, 0);
		containerRelics.transform.localPosition     = new Vector3(195, 0, 0);
		containerShop.transform.localPosition       = new Vector3(0, 0, 0);
		containerSmiths.transform.localPosition     = new Vector3(0, 0, 0);
		containerSmithLevel.transform.localPosition = new Vector3(90, -81);
		containerGuideBook.transform.localPosition  = new Vector3(90, -208);
		containerCamera.transform.localPosition     = new Vector3(90, -422);
		containerDaily.transform.localPosition      = new Vector3(90, -319);
		containerStarter.transform.localPosition    = new Vector3(-62, -205, 0);
		containerFranchise.transform.localPosition  = new Vector3(-62, -385, 0);
		containerPrivateJet.transform.localPosition      = new Vector3(90, -526);
		containerCurrency.alpha                     = 1;
		containerSideButtons.alpha                  = 1;
		labelBest.alpha                             = 1;
	}

	IEnumerator TitleSequence()
	{
		spriteTap.gameObject.SetActive(false);
		containerMain.alpha = 0;
		containerTitle.alpha = 0;
		StartCoroutine(TinyUtils.Fade(containerMain, 0, 1, 0.5f));
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(TinyUtils.Fade(containerTitle, 0, 1, 0.1f));
		StartCoroutine(TinyUtils.Scale(containerTitle.transform, new Vector3(1.25f, 1.25f, 1.25f), Vector3.one, 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.CurveSqrt]));
		SoundManager.Instance.Play2DSound(eSFX.UI_MenuNeg, 1f, 1f, 0.05f, (int)eAudioMixers.SFX);
		yield return new WaitForSeconds(0.5f);
	}

	public IEnumerator Sequence()
	{
		if (loadCount == 0) {
			// On the first load only, the title plays first: containerMain fades in over 0.5 s,
			// then the title pops from 1.25 scale, for about 1 s in total.
			yield return StartCoroutine(TitleSequence());
			// On day 1 or earlier the sequence stops after the title. The containers stay where
			// Reset put them, and the sale sprite and CheckAlert at the end are skipped.
			if (SaveManager.ActivePlayer.day <= 1) {
				canStart = true;
				spriteTap.gameObject.SetActive(true);
				yield break;
			}

			canStart = true;

			var s = ServerManager.Settings;
			// System.Version compares each component as a number, so "1.10" counts as newer than
			// "1.2". LatestVersion must parse as two to four numeric components, or the
			// constructor throws.
			if (s != null && s.EstablishedValidTime) {
				System.Version localVersion = new System.Version("1.2.4");
				System.Version serverVersion = new System.Version(s.CurrentPlatform.LatestVersion);
				if (serverVersion > localVersion && SaveManager.ActivePlayer.day > 1)
					UIManager.Instance.SetPopup(ePopups.NewVersion, new object[] { "Not needed" });
			}

			StartCoroutine(TinyUtils.Fade(labelBest, 0, 1, 0.25f));
			
			// Each container slides from its Reset position to its SetFinalStatus position, so
			// those three sets of coordinates must change together. With all three optional
			// buttons present, the waits add up to 2.8 s from title to tap prompt; without them
			// they add up to 2.5 s.
			StartCoroutine(TinyUtils.Move(containerSmithLevel.transform, new Vector3(-300, -81, 0), new Vector3(90, -81, 0), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.CurveLinear]));
			SoundManager.Instance.Play2DSound(eSFX.UI_Hit, 0.25f, 1f, 0.05f, (int)eAudioMixers.SFX);
			yield return new WaitForSeconds(0.1f);
			StartCoroutine(TinyUtils.Move(containerGuideBook.transform, new Vector3(-300, -208, 0), new Vector3(90, -208, 0), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.CurveLinear]));
			SoundManager.Instance.Play2DSound(eSFX.UI_Hit, 0.25f, 1f, 0.05f, (int)eAudioMixers.SFX);

			yield return new WaitForSeconds(0.1f);
			// The optional buttons slide in when their key item status is above 0. UpdateUI shows
			// them only when the status equals Collected.
			if (KeyItemData.GetStatus(eKeyItems.FaxMachine) > 0) {
				StartCoroutine(TinyUtils.Move(containerDaily.transform, new Vector3(-300, -319, 0), new Vector3(90, -319, 0), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.CurveLinear]));
				SoundManager.Instance.Play2DSound(eSFX.UI_Hit, 0.25f, 1f, 0.05f, (int)eAudioMixers.SFX);
				yield return new WaitForSeconds(0.1f);
			}
			if (KeyItemData.GetStatus(eKeyItems.Camera) > 0) {
				StartCoroutine(TinyUtils.Move(containerCamera.transform, new Vector3(-300, -422, 0), new Vector3(90, -422, 0), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.CurveLinear]));
				SoundManager.Instance.Play2DSound(eSFX.UI_Hit, 0.25f, 1f, 0.05f, (int)eAudioMixers.SFX);
				yield return new WaitForSeconds(0.1f);
			}
			if (KeyItemData.GetStatus(eKeyItems.PrivateJet) > 0) {
				StartCoroutine(TinyUtils.Move(containerPrivateJet.transform, new Vector3(-300, -526, 0), new Vector3(90, -526, 0), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.CurveLinear]));
				SoundManager.Instance.Play2DSound(eSFX.UI_Hit, 0.25f, 1f, 0.05f, (int)eAudioMixers.SFX);
                yield return new WaitForSeconds(0.1f);
			}
            // Upgrade, Forge and Relics rise from y −300 one after another, 0.15 s apart, followed
            // by Shop and Smiths together from the sides.
            StartCoroutine(TinyUtils.Move(containerUpgrade.transform, new Vector3(-195, -300, 0), new Vector3(-195, 0, 0), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.CurveLinear]));
			SoundManager.Instance.Play2DSound(eSFX.UI_Hit, 0.25f, 1f, 0.05f, (int)eAudioMixers.SFX);
			yield return new WaitForSeconds(0.15f);
			StartCoroutine(TinyUtils.Move(containerForge.transform, new Vector3(0, -300, 0), new Vector3(0, 0, 0), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.CurveLinear]));
			SoundManager.Instance.Play2DSound(eSFX.UI_Hit, 0.25f, 1f, 0.05f, (int)eAudioMixers.SFX);
			yield return new WaitForSeconds(0.15f);
			StartCoroutine(TinyUtils.Move(containerRelics.transform, new Vector3(195, -300, 0), new Vector3(195, 0, 0), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.CurveLinear]));
			SoundManager.Instance.Play2DSound(eSFX.UI_Hit, 0.25f, 1f, 0.05f, (int)eAudioMixers.SFX);
			yield return new WaitForSeconds(0.25f);
			StartCoroutine(TinyUtils.Move(containerShop.transform, new Vector3(300, 0, 0), new Vector3(0, 0, 0), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.CurveLinear]));
			SoundManager.Instance.Play2DSound(eSFX.UI_Hit, 0.25f, 1f, 0.05f, (int)eAudioMixers.SFX);
			StartCoroutine(TinyUtils.Move(containerSmiths.transform, new Vector3(-300, 0, 0), new Vector3(0, 0, 0), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.CurveLinear]));
			SoundManager.Instance.Play2DSound(eSFX.UI_Hit, 0.25f, 1f, 0.05f, (int)eAudioMixers.SFX);
			yield return new WaitForSeconds(0.25f);
			StartCoroutine(TinyUtils.Fade(containerCurrency, 0, 1, 0.5f, AnimCurves.Instance.animCurves[(int)eAnimCurves.CurveLinear]));
			SoundManager.Instance.Play2DSound(eSFX.UI_Hit, 0.25f, 1f, 0.05f, (int)eAudioMixers.SFX);
            StartCoroutine(TinyUtils.Fade(containerSideButtons, 0, 1, 0.5f, AnimCurves.Instance.animCurves[(int)eAnimCurves.CurveLinear]));
			SoundManager.Instance.Play2DSound(eSFX.UI_Hit, 0.25f, 1f, 0.05f, (int)eAudioMixers.SFX);
			// Starter and Franchise slide in from the right with no wait after them, so they are
			// still moving during the final 0.5 s wait.
			StartCoroutine(TinyUtils.Move(containerStarter.transform, new Vector3(300, -205, 0), new Vector3(-62, -205, 0), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.CurveLinear]));
			SoundManager.Instance.Play2DSound(eSFX.UI_Hit, 0.25f, 1f, 0.05f, (int)eAudioMixers.SFX);
			StartCoroutine(TinyUtils.Move(containerFranchise.transform, new Vector3(300, -385, 0), new Vector3(-62, -385, 0), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.CurveLinear]));
		}
		else {
			// On later loads there is no intro: the containers are placed at rest at once and only
			// containerMain fades.
			SetFinalStatus();
			
			containerMain.alpha = 0;
			
			// The alpha follows the frame time; at 60 fps the 0.25 s fade takes about 15 frames.
			float time = 0.25f;
			float cur = 0;
			
			while (cur < time) {
				cur += Time.deltaTime;
				containerMain.alpha = (cur / time);
				yield return null;
			}
			yield return null;
		}

		// Both paths end here: the tap prompt appears after 0.5 s, the sale badge follows
		// ServerManager.IsSalesActive, and GameManager is asked to check for alerts.
		yield return new WaitForSeconds(0.5f);
		spriteTap.gameObject.SetActive(true);
		spriteSale.gameObject.SetActive(ServerManager.IsSalesActive());
		GameManager.Instance.CheckAlert();
		yield return null;
	}

	public void SetNotif(eButtonsMain button, bool isOn)
	{
		// Does nothing for an empty slot or for a button without a child named spriteNotif, so
		// callers need not check either.
		if (buttonsMain[(int)button] != null) {
			GameObject notif = buttonsMain[(int)button].transform.Find("spriteNotif") != null ? buttonsMain[(int)button].transform.Find("spriteNotif").gameObject : null;
			if (notif) {
				notif.SetActive(isOn);
			}
		}
	}
}
