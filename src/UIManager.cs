/*
 * Singleton MonoBehaviour that finds the NGUI root, UI camera and three panels in the scene,
 * attaches screen, sub-screen, popup and overlay scripts to named child objects, and stores each
 * one in an array slot equal to its enum value. SetActiveScreen switches screens by exiting every
 * other screen and initialising the chosen one, while SetSubscreen and ClosedSubscreen track the
 * one open sub-screen. SetPopup and RemovePopup treat PopupQueue and PopupParms as a stack,
 * re-showing the previous popup when the top one closes. Requests pushed through the static
 * PushStaticPopupRequest wait until Tick shows them one per call. Awake must run before any other
 * member, because every lookup reads arrays and panels that only Awake fills.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake to run; any later copy destroys its own GameObject.
	/// </summary>
	[NonSerialized]
	public static UIManager Instance;
	[NonSerialized]
	public Transform UICameraT;
	[NonSerialized]
	public static Camera UICamera;
	[NonSerialized]
	public UIRoot UIRoot;
	[NonSerialized]
	public UIPanel PanelGame;
	[NonSerialized]
	public UIPanel PanelPopups;
	[NonSerialized]
	public UIPanel PanelCmps;
	/// <summary>
	/// Awake fills only indexes 0 to 2, so index 3 stays null.
	/// </summary>
	[NonSerialized]
	public string[] spriteInputNames = new string[4];
	public GameObject CmpClickshield;
	/// <summary>
	/// True only while the Transition coroutine is waiting on the transition overlay.
	/// </summary>
	public bool Transitioning;
	/// <summary>
	/// SetSubscreen sets this to true whenever it exits one open sub-screen to show a different
	/// one; no method here sets it back to false.
	/// </summary>
	public bool InSubScreenForcedTransition;
	/// <summary>
	/// Static so callers can queue a popup without holding the instance. Tick removes entries
	/// first-in, first-out.
	/// </summary>
	private static Queue<UIPopupRequest> StaticPopupQueue = new Queue<UIPopupRequest>();
	[NonSerialized]
	public eScreens activeScreen = eScreens.None;
    [NonSerialized]
	public eSubscreen activeSubscreen = eSubscreen.None;
	[NonSerialized]
	public ePopups activePopup = ePopups.None;
	[NonSerialized]
	public GameScreen[] Screens = new GameScreen[(int)eScreens.COUNT];
	[NonSerialized]
	public GameSubScreen[] SubScreens = new GameSubScreen[(int)eSubscreen.COUNT];
	[NonSerialized]
	public GamePopup[] Popups = new GamePopup[(int)ePopups.COUNT];
	[NonSerialized]
	public GameCmp[] Cmps = new GameCmp[(int)eGameCmps.COUNT];
	/// <summary>
	/// Used as a stack: the last entry is the popup on show. PopupParms keeps that popup's
	/// parameters at the same index, so both lists must always be added to and removed from
	/// together.
	/// </summary>
	public List<ePopups> PopupQueue = new List<ePopups>();
	public List<object[]> PopupParms = new List<object[]>();
	[NonSerialized]
	public static float maxX;
	[NonSerialized]
	public static float minX;
	[NonSerialized]
	public static float maxY;
	[NonSerialized]
	public static float minY;
	[NonSerialized]
	public static float camH;
	[NonSerialized]
	public static float camW;
	public static bool ShowRelicUnlockTapGuide = false;

	/// <summary>
	/// Because of the `as` cast, this returns null if the HUD slot holds a different screen type.
	/// </summary>
	public ScreenHUD ScreenHUD
	{
		get
		{
			return Screens[(int)eScreens.HUD] as ScreenHUD;
		}
	}

	public ScreenStart ScreenStart
	{
		get
		{
			return Screens[(int)eScreens.Start] as ScreenStart;
		}
	}

	/// <summary>
	/// The early return after Destroy keeps a duplicate from searching the scene again and adding a
	/// second set of components.
	/// </summary>
	public void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
		else if (Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		// Every lookup depends on exact object names. If Transform.Find does not find a child it
		// returns null, so the following GetComponent or .gameObject call throws.
		UIRoot = GameObject.Find("UI Root").GetComponent<UIRoot>();
		UICamera = UIRoot.transform.Find("Camera").GetComponent<Camera>();
		UICameraT = UICamera.transform;
		PanelGame = UICameraT.transform.Find("PanelGame").GetComponent<UIPanel>();
		PanelPopups = UICameraT.transform.Find("PanelPopups").GetComponent<UIPanel>();
		PanelCmps = UICameraT.transform.Find("PanelCmps").GetComponent<UIPanel>();
		maxX = TinyUtils.CamToWorldMaxX();
		minX = TinyUtils.CamToWorldMinX();
		maxY = TinyUtils.CamToWorldMaxY();
		minY = TinyUtils.CamToWorldMinY();
		camH = TinyUtils.CamWorldHeight();
		camW = TinyUtils.CamWorldWidth();
		// Screens stay in whatever active state the scene gives them. The loops further down hide
		// every sub-screen, popup and overlay.
		PanelCmps.gameObject.SetActive(true);
		PanelPopups.gameObject.SetActive(true);
		// Each component goes into the slot equal to its enum value, because lookups elsewhere
		// index these arrays with casts such as Screens[(int)screen]. The ScreenHUD and
		// ScreenStart properties read the HUD and Start slots.
		Screens[(int)eScreens.HUD] = PanelGame.transform.Find("ScreenHUD").gameObject.AddComponent<ScreenHUD>();
		Screens[(int)eScreens.Start] = PanelGame.transform.Find("ScreenStart").gameObject.AddComponent<ScreenStart>();
		Screens[(int)eScreens.Warning] = PanelGame.transform.Find("ScreenWarning").gameObject.AddComponent<ScreenWarning>();
		Screens[(int)eScreens.Intro] = PanelGame.transform.Find("ScreenIntro").gameObject.AddComponent<ScreenIntro>();
		Screens[(int)eScreens.Camera] = PanelGame.transform.Find("ScreenCamera").gameObject.AddComponent<ScreenCamera>();
		Screens[(int)eScreens.Screenshot] = PanelGame.transform.Find("ScreenScreenshot").gameObject.AddComponent<ScreenScreenshot>();
		SubScreens[(int)eSubscreen.Upgrade] = PanelGame.transform.Find("SubScreenUpgrades").gameObject.AddComponent<SubScreenUpgrades>();
		SubScreens[(int)eSubscreen.Smiths] = PanelGame.transform.Find("SubScreenSmiths").gameObject.AddComponent<SubScreenSmiths>();
		SubScreens[(int)eSubscreen.Forge] = PanelGame.transform.Find("SubScreenForge").gameObject.AddComponent<SubScreenForge>();
		SubScreens[(int)eSubscreen.GameOver] = PanelGame.transform.Find("SubScreenNormalOver").gameObject.AddComponent<SubScreenNormalOver>();
		SubScreens[(int)eSubscreen.ForgeOver] = PanelGame.transform.Find("SubScreenForgeOver").gameObject.AddComponent<SubScreenForgeOver>();
		SubScreens[(int)eSubscreen.OutOfFuel] = PanelGame.transform.Find("SubScreenOutOfFuel").gameObject.AddComponent<SubScreenOutOfFuel>();
		SubScreens[(int)eSubscreen.AwardSmith] = PanelGame.transform.Find("SubScreenAwardSmith").gameObject.AddComponent<SubScreenAwardSmith>();
		SubScreens[(int)eSubscreen.Shop] = PanelGame.transform.Find("SubScreenShop").gameObject.AddComponent<SubScreenShop>();
		SubScreens[(int)eSubscreen.Options] = PanelGame.transform.Find("SubScreenOptions").gameObject.AddComponent<SubScreenOptions>();
		SubScreens[(int)eSubscreen.Relics] = PanelGame.transform.Find("SubScreenRelics").gameObject.AddComponent<SubScreenRelics>();
		SubScreens[(int)eSubscreen.VideoAdOffer] = PanelGame.transform.Find("SubScreenVideoAdOffer").gameObject.AddComponent<SubScreenVideoAdOffer>();
		SubScreens[(int)eSubscreen.MusicFound] = PanelGame.transform.Find("SubScreenMusicFound").gameObject.AddComponent<SubScreenMusicFound>();
		SubScreens[(int)eSubscreen.GuideBook] = PanelGame.transform.Find("SubScreenGuideBook").gameObject.AddComponent<SubScreenGuideBook>();
		SubScreens[(int)eSubscreen.Prestige] = PanelGame.transform.Find("SubScreenPrestige").gameObject.AddComponent<SubScreenPrestige>();
		SubScreens[(int)eSubscreen.Rate] = PanelGame.transform.Find("SubScreenRate").gameObject.AddComponent<SubScreenRate>();
		SubScreens[(int)eSubscreen.BlueprintsFound] = PanelGame.transform.Find("SubScreenBlueprintsFound").gameObject.AddComponent<SubScreenBlueprintsFound>();
		SubScreens[(int)eSubscreen.Cheats] = PanelGame.transform.Find("SubScreenCheats").gameObject.AddComponent<SubScreenCheats>();
		SubScreens[(int)eSubscreen.DailyTask] = PanelGame.transform.Find("SubScreenDailyTask").gameObject.AddComponent<SubScreenDailyTask>();
		SubScreens[(int)eSubscreen.Starter] = PanelGame.transform.Find("SubScreenStarter").gameObject.AddComponent<SubScreenStarter>();
		SubScreens[(int)eSubscreen.Franchise] = PanelGame.transform.Find("SubScreenFranchise").gameObject.AddComponent<SubScreenFranchise>();
		SubScreens[(int)eSubscreen.PrivateJet] = PanelGame.transform.Find("SubScreenPrivateJet").gameObject.AddComponent<SubScreenPrivateJet>();
		Popups[(int)ePopups.Dialog] = PanelPopups.transform.Find("PopupDialog").gameObject.AddComponent<PopupDialog>();
		Popups[(int)ePopups.Confirmation] = PanelPopups.transform.Find("PopupConfirmation").gameObject.AddComponent<PopupConfirmation>();
		Popups[(int)ePopups.WatchedAd] = PanelPopups.transform.Find("PopupWatchedAd").gameObject.AddComponent<PopupWatchedAd>();
		Popups[(int)ePopups.Squire] = PanelPopups.transform.Find("PopupSquire").gameObject.AddComponent<PopupSquire>();
		Popups[(int)ePopups.Reward] = PanelPopups.transform.Find("PopupReward").gameObject.AddComponent<PopupReward>();
		Popups[(int)ePopups.Anniversary] = PanelPopups.transform.Find("PopupAnniversary").gameObject.AddComponent<PopupAnniversary>();
		Popups[(int)ePopups.OpenChest] = PanelPopups.transform.Find("PopupOpenChest").gameObject.AddComponent<PopupOpenChest>();
		Popups[(int)ePopups.NewVersion] = PanelPopups.transform.Find("PopupNewVersion").gameObject.AddComponent<PopupNewVersion>();
		Popups[(int)ePopups.Message] = PanelPopups.transform.Find("PopupMessage").gameObject.AddComponent<PopupMessage>();
		Popups[(int)ePopups.ChestConfirm] = PanelPopups.transform.Find("PopupChestConfirm").gameObject.AddComponent<PopupChestConfirm>();
		Popups[(int)ePopups.Secrets] = PanelPopups.transform.Find("PopupSecrets").gameObject.AddComponent<PopupSecrets>();
		Popups[(int)ePopups.MusicTracks] = PanelPopups.transform.Find("PopupMusicTracks").gameObject.AddComponent<PopupMusicTracks>();
		Cmps[(int)eGameCmps.SecretFound] = PanelCmps.transform.Find("AnchorTop").Find("CmpSecretFound").gameObject.AddComponent<CmpSecretFound>();
		Cmps[(int)eGameCmps.BlueprintFound] = PanelCmps.transform.Find("AnchorTop").Find("CmpBlueprintFound").gameObject.AddComponent<CmpHeaderBlueprintFound>();
		Cmps[(int)eGameCmps.Confetti] = PanelCmps.transform.Find("AnchorTop").Find("CmpConfetti").gameObject.AddComponent<CmpConfetti>();
		Cmps[(int)eGameCmps.Transition] = PanelCmps.transform.Find("CmpTransition").gameObject.AddComponent<CmpTransition>();
		Cmps[(int)eGameCmps.TapInstructions] = PanelCmps.transform.Find("CmpTapInstructions").gameObject.AddComponent<CmpTapInstructions>();
		Cmps[(int)eGameCmps.TextNotif] = PanelCmps.transform.Find("AnchorTop").Find("CmpTextNotif").gameObject.AddComponent<CmpTextNotif>();
		Cmps[(int)eGameCmps.StreakBonus] = PanelCmps.transform.Find("CmpStreakBonus").gameObject.AddComponent<CmpStreakBonus>();
		Cmps[(int)eGameCmps.TapGuide] = PanelCmps.transform.Find("CmpTapGuide").gameObject.AddComponent<CmpTapGuide>();
		Cmps[(int)eGameCmps.Debug] = PanelCmps.transform.Find("CmpDebug").gameObject.AddComponent<CmpDebug>();
		Cmps[(int)eGameCmps.Tap] = PanelCmps.transform.Find("CmpTap").gameObject.AddComponent<CmpTap>();
		Cmps[(int)eGameCmps.NowPlaying] = PanelCmps.transform.Find("AnchorTopR").transform.Find("CmpNowPlaying").gameObject.AddComponent<CmpNowPlaying>();
		// These names belong to left, right and both input actions, in that order.
		spriteInputNames[0] = "buildaction_left";
		spriteInputNames[1] = "buildaction_right";
		spriteInputNames[2] = "buildaction_both";
		CmpClickshield = UICameraT.transform.Find("CmpClickshield").gameObject;
		// Null slots are skipped, so an enum value with no object in the scene leaves a gap rather
		// than throwing here.
		for (int i = 0; i < SubScreens.Length; i++)
		{
			if (SubScreens[i] != null)
			{
				SubScreens[i].gameObject.SetActive(false);
			}
		}
		for (int j = 0; j < Popups.Length; j++)
		{
			if (Popups[j] != null)
			{
				Popups[j].gameObject.SetActive(false);
			}
		}
		for (int k = 0; k < Cmps.Length; k++)
		{
			if (Cmps[k] != null)
			{
				Cmps[k].gameObject.SetActive(false);
			}
		}
		// Starts hidden. Passing an empty string makes SetClickshield put its default text on the
		// label.
		SetClickshield(false, string.Empty);
	}

	/// <summary>
	/// Finds the point's viewport position in the main camera, for example (0.5, 0.5) at the view
	/// centre, and returns the world point at that same viewport position in the UI camera. The z
	/// value, the distance from the main camera, is reused as depth for the UI camera.
	/// </summary>
	public Vector3 WorldToNGUI(Vector3 pos)
	{
		pos = Camera.main.WorldToViewportPoint(pos);
		pos = UICamera.ViewportToWorldPoint(pos);
		return pos;
	}

	/// <summary>
	/// Treats pos as screen pixels and converts it into UI camera world space. The main camera
	/// plays no part.
	/// </summary>
	public Vector3 NGUIToWorld(Vector3 pos)
	{
		pos = UICamera.ScreenToWorldPoint(pos);
		return pos;
	}

	/// <summary>
	/// Not a Unity message, so it runs only when something calls it. Each call shows at most one
	/// queued request, and that request joins the popup stack because shouldQueue is true.
	/// </summary>
	public void Tick()
	{
		if (StaticPopupQueue.Count <= 0)
		{
			return;
		}
		UIPopupRequest request = StaticPopupQueue.Dequeue();
		SetPopup(request.Type, request.Params, true, null);
	}

	public static void PushStaticPopupRequest(ePopups PopupType, object[] PopupParams)
	{
		StaticPopupQueue.Enqueue(new UIPopupRequest
		{
			Type = PopupType,
			Params = PopupParams
		});
	}

	/// <summary>
	/// SetSubscreen with None still calls ScreenStart.UpdateUI, so this needs the Start slot that
	/// Awake fills.
	/// </summary>
	public void Init(eScreens startScreen)
	{
		SetActiveScreen(startScreen);
		SetSubscreen(eSubscreen.None, null, null);
	}

	/// <summary>
	/// Hides the tap overlay and the current popup, then initialises the new popup with parms. It
	/// pushes the popup unless it already sits on top of the stack, and then shows it. The callback
	/// is attached only when one is given, so a popup keeps any CloseCallback it already had.
	/// </summary>
	public GamePopup SetPopup(ePopups popup, object[] parms = null, bool shouldQueue = true, Action callback = null)
	{
		// The tap prompt (CmpTap) is hidden whenever a popup, screen or sub-screen is set.
		if (Cmps[(int)eGameCmps.Tap].isActiveAndEnabled)
		{
			Cmps[(int)eGameCmps.Tap].gameObject.SetActive(false);
		}
		if (activePopup != ePopups.None)
		{
			Popups[(int)activePopup].Alpha = 0f;
            Popups[(int)activePopup].gameObject.SetActive(false);
		}
		Popups[(int)popup].Init(parms);
        if (callback != null)
        {
            Popups[(int)popup].CloseCallback = callback;
        }
		if (popup != ePopups.None)
		{
			// Only the top entry is checked for duplicates. With [Dialog, Confirmation], calling
			// SetPopup(Confirmation) adds nothing, but SetPopup(Dialog) gives [Dialog,
			// Confirmation, Dialog].
			if (PopupQueue.Count == 0 || (PopupQueue.Count > 0 && PopupQueue[PopupQueue.Count - 1] != popup))
			{
				if (shouldQueue)
				{
					PopupQueue.Add(popup);
					// Saves the popup's own Parms as they are after Init, not the parms argument.
					// The copy is shallow: a later in-place change to the popup's array leaves the
					// saved entry unchanged, but the objects inside are shared. A null array is
					// saved as an empty one.
					object[] keptParms = Popups[(int)popup].Parms;
					int count = (keptParms != null) ? keptParms.Length : 0;
					object[] parmsCopy = new object[count];
					if (keptParms != null)
					{
						Array.Copy(keptParms, parmsCopy, count);
					}
					PopupParms.Add(parmsCopy);
				}
			}
		}
		activePopup = popup;
		Popups[(int)popup].Alpha = 1f;
        Popups[(int)popup].gameObject.SetActive(true);
		return Popups[(int)popup];
	}

	/// <summary>
	/// The object is activated before Init is called, so Init runs on an already active object.
	/// </summary>
	public void SetCmp(eGameCmps cmp, params object[] parms)
	{
		Cmps[(int)cmp].gameObject.SetActive(true);
		Cmps[(int)cmp].Init(parms);
	}

	/// <summary>
	/// With [Dialog, Confirmation] on show, this fades and exits Confirmation, pops it from both
	/// lists, and calls SetPopup(Dialog, saved copy). Because Dialog is now on top, it is
	/// re-initialised without being pushed again. SetPopup also deactivates the exiting popup's
	/// object at once. When the stack empties, activePopup becomes None.
	/// </summary>
	public void RemovePopup()
	{
		if (activePopup != ePopups.None)
		{
			Popups[(int)activePopup].Alpha = 0f;
			// Skips Exit if the popup is already leaving, so Exit is not started twice.
			if (!Popups[(int)activePopup].isExiting)
			{
				Popups[(int)activePopup].Exit();
			}
		}
		if (PopupQueue.Count > 0)
		{
			PopupQueue.RemoveAt(PopupQueue.Count - 1);
			PopupParms.RemoveAt(PopupParms.Count - 1);
			if (PopupQueue.Count > 0)
			{
				SetPopup(PopupQueue[PopupQueue.Count - 1], PopupParms[PopupParms.Count - 1], true, null);
			}
			else
			{
				activePopup = ePopups.None;
			}
		}
		else
		{
			activePopup = ePopups.None;
		}
	}

	/// <summary>
	/// Calls Exit on every screen other than the target, not only the one currently showing, then
	/// calls Init on the target. Passing None exits all screens and initialises none.
	/// </summary>
	public void SetActiveScreen(eScreens screen)
	{
		if (Cmps[(int)eGameCmps.Tap].isActiveAndEnabled)
		{
			Cmps[(int)eGameCmps.Tap].gameObject.SetActive(false);
		}
		for (int i = 0; i < Screens.Length; i++)
		{
			if (i != (int)screen)
			{
				Screens[i].Exit();
			}
		}
		activeScreen = screen;
		if (activeScreen != eScreens.None)
		{
			Screens[(int)screen].Init();
		}
	}

	/// <summary>
	/// Needs Instance and a SubScreenShop in the Shop slot, because the `as` cast yields null for
	/// any other type.
	/// </summary>
	public static void RefreshShopItems()
	{
		(Instance.SubScreens[(int)eSubscreen.Shop] as SubScreenShop).RefreshItems();
	}

	/// <summary>
	/// With Shop open, SetSubscreen(Options) marks Shop as force-closed, exits it, initialises
	/// Options and sets Options.wasForceOpen to true. Opening Options when no sub-screen is open
	/// leaves its flag false. Asking again for the sub-screen already open does not exit it and
	/// simply calls Init again. Returns null for None.
	/// </summary>
	public GameSubScreen SetSubscreen(eSubscreen subscreen, Context ctx = null, Action callBackOnExit = null)
	{
		if (Cmps[(int)eGameCmps.Tap].isActiveAndEnabled)
		{
			Cmps[(int)eGameCmps.Tap].gameObject.SetActive(false);
		}
		bool forcedTransition = false;
		if (activeSubscreen != eSubscreen.None && SubScreens[(int)activeSubscreen] != null && activeSubscreen != subscreen)
		{
			forcedTransition = true;
			InSubScreenForcedTransition = true;
			SubScreens[(int)activeSubscreen].wasForceOpen = true;
			SubScreens[(int)activeSubscreen].Exit();
		}
		if (subscreen != eSubscreen.None && SubScreens[(int)subscreen] != null)
		{
			SubScreens[(int)subscreen].Init(ctx);
		}
		activeSubscreen = subscreen;
		if (activeSubscreen != eSubscreen.None)
		{
			SubScreens[(int)activeSubscreen].wasForceOpen = forcedTransition;
		}
		GameSubScreen gameSubScreen = (activeSubscreen == eSubscreen.None) ? null : SubScreens[(int)activeSubscreen];
		// The Start screen is refreshed on every call, whichever screen is active.
		Instance.ScreenStart.UpdateUI();
		if (callBackOnExit != null)
		{
			gameSubScreen.OnExitCallback = callBackOnExit;
		}
		return gameSubScreen;
	}

	/// <summary>
	/// Refreshes only the active screen and sub-screen, skipping None and empty slots.
	/// </summary>
	public void UpdateUI()
	{
		if (activeScreen != eScreens.None && Screens[(int)activeScreen] != null)
		{
			Screens[(int)activeScreen].UpdateUI();
		}
		if (activeSubscreen != eSubscreen.None && SubScreens[(int)activeSubscreen] != null)
		{
			SubScreens[(int)activeSubscreen].UpdateUI();
		}
	}

	public void ClosedSubscreen()
	{
        // The flag is read before activeSubscreen is cleared, because after clearing there is no
        // slot left to read it from.
        bool wasForceOpen = activeSubscreen == eSubscreen.None ? false : SubScreens[(int)activeSubscreen].wasForceOpen;
		activeSubscreen = eSubscreen.None;
		// The alert check runs only on the Start screen, and only when the closing sub-screen was
		// not opened by replacing another one. Saving happens on every close.
		if (activeScreen == eScreens.Start && !wasForceOpen)
		{
			GameManager.Instance.CheckAlert();
		}
		SaveManager.SaveDataToDisk();
	}

	public string GetAttribText(eAttributes attrib)
	{
		return C.AttribText[(int)attrib];
	}

	public void CreateScrollLabel(string text, Vector3 worldPos, Color col = default(Color), Vector2 _trajectory = default(Vector2), bool scaleEffect = true)
	{
		// The pooled label is fetched at the origin, and Init receives the real world position.
		ScrollLabelNGUI scrollLabel = PoolManager.GetScrollLabel(GameManager.scrollLabelPrefab, Quick.ZERO, Quick.IDENTITY);
		scrollLabel.Init(text, worldPos, col, _trajectory, scaleEffect);
	}

	/// <summary>
	/// The prefab is loaded and a new instance is made on every call, with no pooling. A default
	/// colour, which is all zeros, becomes white. The object is created at worldPos and then moved
	/// to the matching UI position.
	/// </summary>
	public void CreateLabel(string text, Vector3 worldPos, float time = -1f, Color col = default(Color), Vector3 endPos = default(Vector3), AnimationCurve animCurve = null)
	{
		GameObject prefab = (GameObject)Resources.Load("ui/CmpLabel");
		GameObject labelObject = Instantiate(prefab, worldPos, Quaternion.identity);
		UIWidget widget = labelObject.GetComponent<UIWidget>();
		UILabel label = widget.GetComponentInChildren<UILabel>();
		label.text = text;
		label.color = ((col == default(Color)) ? Color.white : col);
		widget.transform.position = WorldToNGUI(worldPos);
		// A time of -1 leaves the label in place for good. Otherwise Fade receives time minus 0.25
		// as its last argument, for example 1.75 when time is 2, and the object is destroyed after
		// time seconds.
		if (time != -1f)
		{
			StartCoroutine(TinyUtils.Fade(widget, 1f, 0f, 0.25f, null, false, time - 0.25f));
			Destroy(widget.gameObject, time);
		}
	}

	public void SetClickshield(bool isOn, string text = "")
	{
		// A null or empty text shows "Waiting..." on the label.
		text = ((!string.IsNullOrEmpty(text)) ? text : "Waiting...");
		CmpClickshield.GetComponentInChildren<UILabel>().text = text;
		CmpClickshield.SetActive(isOn);
	}

	/// <summary>
	/// Only works when started with StartCoroutine or yielded by another coroutine. Transitioning
	/// stays true until the overlay's own Transition coroutine finishes.
	/// </summary>
	public IEnumerator Transition()
	{
		Transitioning = true;
		Cmps[(int)eGameCmps.Transition].gameObject.SetActive(true);
		yield return StartCoroutine((Cmps[(int)eGameCmps.Transition] as CmpTransition).Transition());
		Transitioning = false;
	}
}
