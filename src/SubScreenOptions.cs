/*
 * Options sub-screen that slides up from below and offers sound and music toggles, external links,
 * cloud sync and a leaderboard, while holding the game state at Inactive. Init reads the game
 * state before forcing it to Inactive, and Exit either restores Active or ends the day, depending
 * on timeLeft. On the Start screen two arrow buttons slide in beside the panel. Pressing them in
 * the order held in C.secretMenuPattern advances secretIndex, and completing the pattern opens the
 * Cheats sub-screen. Close runs SequenceEnd, which slides everything back out and only then calls
 * Exit.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using UnityEngine;
using System;

public class SubScreenOptions : GameSubScreen 
{
	/*******************************************************************
	* REFERENCES
	******************************************************************/
	private UIWidget container;
	private UILabel labelVersion;
	private ButtonNGUI buttonSound;
	private ButtonNGUI buttonMusic;
	private ButtonNGUI buttonQuit;
	
	/*******************************************************************
	* PATTERN SEARCH VARIABLES
	******************************************************************/
	private bool secretFound;
	/// <summary>
	/// Number of arrow presses matched so far against C.secretMenuPattern; any wrong press and each
	/// Init reset it to 0.
	/// </summary>
	private int secretIndex;
	
	private ButtonNGUI buttonLeft;
	private ButtonNGUI buttonRight;
	private ButtonNGUI buttonErase;
	private static System.Action bru;
	
	/*******************************************************************
	* CONSTRUCTORS
	******************************************************************/
    
    public override void Awake()
    {
        base.Awake();
		
		/* INITIALIZE REFERENCES */
		container = transform.Find("container").GetComponent<UIWidget>();
		buttonSound = container.transform.Find("buttonSFX").GetComponent<ButtonNGUI>();
		buttonMusic = container.transform.Find("buttonMusic").GetComponent<ButtonNGUI>();
		buttonQuit = container.transform.Find("buttonQuitDay").GetComponent<ButtonNGUI>();
		labelVersion = container.transform.Find("labelVersion").GetComponent<UILabel>();
		buttonSound.ClickCallback = ToggleSound;
		buttonMusic.ClickCallback = ToggleMusic;
		buttonQuit.ClickCallback = ButtonQuit;
				
		/* INIT BUTTONS */
		container.transform.Find("buttonClose").GetComponent<ButtonNGUI>().ClickCallback = Hide;
		container.transform.Find("buttonSync").GetComponent<ButtonNGUI>().ClickCallback = ButtonSync;
		container.transform.Find("buttonCommunity").GetComponent<ButtonNGUI>().ClickCallback = ButtonCommunity;
		container.transform.Find("buttonMoreGames").GetComponent<ButtonNGUI>().ClickCallback = ButtonMoreGames;
		container.transform.Find("buttonRate").GetComponent<ButtonNGUI>().ClickCallback = ButtonRate;
		container.transform.Find("buttonLeaderboard").GetComponent<ButtonNGUI>().ClickCallback = ButtonLeaderboard;
        
		// super easter egg
		buttonLeft = container.transform.Find("buttonLeft").GetComponent<ButtonNGUI>();
		buttonRight = container.transform.Find("buttonRight").GetComponent<ButtonNGUI>();
		// Takes the first ButtonNGUI found under AnchorBottomLeft, which is shown only in debug
		// builds.
		buttonErase = transform.Find("AnchorBottomLeft").GetComponentInChildren<ButtonNGUI>();
		buttonErase.gameObject.SetActive(C.isDebug);
		buttonErase.ClickCallback = ButtonErase;
		buttonLeft.ClickCallback = PatternL;
		buttonRight.ClickCallback = PatternR;
    }
	
	public override void Init(Context ctx = null)
    {
		// With no time left while on the HUD, Init returns before base.Init, so none of the setup
		// below runs and the panel is not animated in.
		if(GameManager.Instance.timeLeft <= 0 && UIManager.Instance.activeScreen == eScreens.HUD)
        {
            return;
        }

        base.Init(ctx);
		
		/* SET SOUND AND MUSIC BUTTON COLORS */
		SetButton(buttonSound, SaveManager.GetSetting(eSettings.DisableSound));
		SetButton(buttonMusic, SaveManager.GetSetting(eSettings.DisableMusic));
		// Quit is offered only when a day was in progress. The state is read here before the next
		// line forces it to Inactive, so swapping these two lines would always hide the button.
		buttonQuit.gameObject.SetActive(GameManager.Instance.CurGameState == GameState.Active);
		GameManager.Instance.CurGameState = GameState.Inactive;
		// The version text is a fixed string set here on every Init.
		labelVersion.text = "Tap Smiths v1.2.4";
		
		/* RESET SECRET MENU STUFF */
		secretIndex = 0;
		secretFound = false;
		// Arrow buttons are shown only on the Start screen; elsewhere they stay inactive and
		// Sequence skips moving them.
		buttonLeft.gameObject.SetActive(UIManager.Instance.activeScreen == eScreens.Start);
		buttonRight.gameObject.SetActive(UIManager.Instance.activeScreen == eScreens.Start);
		
		StartCoroutine(Sequence());
    }
	
	/*******************************************************************
	* 1. Sequence - slide in from below
	******************************************************************/
	IEnumerator Sequence()
	{
		/* MOVE TO ACTIVE SPOT FROM BELOW */
		container.transform.localPosition = new Vector3(0, -800, 0);
		// The arrows are parked off-screen at x ±900 while the panel slides up 800 units over 0.25
		// seconds.
		buttonLeft.transform.localPosition = new Vector3(-900, 20, 0);
		buttonRight.transform.localPosition = new Vector3(900, 20, 0);
		StartCoroutine(TinyUtils.Move(
			container.transform, 
			new Vector3(0, -800, 0), 
			new Vector3(0, 0, 0), 
			0.25f, 
			AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut], 
			false));
			
		// The arrows move only after the panel arrives, so the intro takes 0.5 seconds on the
		// Start screen and 0.25 seconds elsewhere.
		yield return new WaitForSeconds(0.25f);
		
		/* MOVE TO SECRET MENU LOCATION */
		if (UIManager.Instance.activeScreen == eScreens.Start)
		{
			StartCoroutine(TinyUtils.Move(
				buttonLeft.transform, 
				new Vector3(-900, 65, 0), 
				new Vector3(-515, 65, 0), 
				0.25f, 
				AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut], 
				false));
				
			StartCoroutine(TinyUtils.Move(
				buttonRight.transform, 
				new Vector3(900, 20, 0), 
				new Vector3(515, 20, 0), 
				0.25f, 
				AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut], 
				false));
				
			yield return new WaitForSeconds(0.25f);
		}
	}
	
	/*******************************************************************
	* 2. SequenceEnd - slide out downwards and close
	******************************************************************/
	IEnumerator SequenceEnd()
	{	
		/* MOVE OUT OF VIEW */
		StartCoroutine(TinyUtils.Move(
			container.transform, 
			new Vector3(0, 0, 0), 
			new Vector3(0, -800, 0), 
			0.25f, 
			AnimCurves.Instance.animCurves[10], 
			false));
			
		// The panel leaves first, then the arrows, and Exit waits for both, so Exit runs 0.5
		// seconds after Close on the Start screen.
		yield return new WaitForSeconds(0.25f);
		
		/* MOVE OUT OF SECRET MENU LOCATION */
		if (UIManager.Instance.activeScreen == eScreens.Start)
		{
			StartCoroutine(TinyUtils.Move(
				buttonLeft.transform, 
				new Vector3(-515, 65, 0), 
				new Vector3(-900, 65, 0), 
				0.25f, 
				AnimCurves.Instance.animCurves[10], 
				false));
			
			StartCoroutine(TinyUtils.Move(
				buttonRight.transform, 
				new Vector3(515, 20, 0), 
				new Vector3(900, 20, 0), 
				0.25f, 
				AnimCurves.Instance.animCurves[10], 
				false));
				
			yield return new WaitForSeconds(0.25f);
		}
		
		Exit();
	}
	
	/*******************************************************************
	* ON CLOSE - transition into sequence close
	******************************************************************/
	private void Hide()
	{
		StartCoroutine(SequenceEnd());
	}
	
	
	/*******************************************************************
	********** SECRET MENU ********************************************
	******************************************************************/
	
	/*******************************************************************
	* Pattern L - check if pattern is valid given next expectation
	******************************************************************/
	private void PatternL()
	{
		// The check secretIndex + 1 <= Length keeps the index inside the pattern. A wrong press
		// resets to 0 without counting as a new first step: for a pattern 0,0,1, pressing L,L,L
		// resets on the third press, and that press does not restart the sequence. Once
		// secretFound is set, every press takes the reset branch.
		if (!secretFound && secretIndex + 1 <= C.secretMenuPattern.Length && C.secretMenuPattern[secretIndex] == 0)
		{
			SoundManager.Instance.Play2DSound(eSFX.GemAwarded, 0.75f);
			secretIndex++;
		}
		else
		{
			SoundManager.Instance.Play2DSound(eSFX.UI_MenuNeg);
			secretIndex = 0;
		}
		
		CheckSecret();
	}
	
	/*******************************************************************
	* Pattern Right - check if pattern is valid given next expectation
	******************************************************************/
	private void PatternR()
	{
		// Mirror of PatternL, expecting a 1 at the current pattern position where PatternL expects
		// a 0.
		if (!secretFound && secretIndex + 1 <= C.secretMenuPattern.Length && C.secretMenuPattern[secretIndex] == 1)
		{		
			SoundManager.Instance.Play2DSound(eSFX.GemAwarded, 0.75f);
			secretIndex++;
		}
		else
		{			
			SoundManager.Instance.Play2DSound(eSFX.UI_MenuNeg);
			secretIndex = 0;
		}

		CheckSecret();
	}
	
	/*******************************************************************
	* Check Secret - check if pattern completed, if so open secret menu
	******************************************************************/
	private void CheckSecret()
	{
		// Fires when the last matched press brings secretIndex up to the pattern length;
		// secretFound then blocks further matches until the next Init.
		if (secretIndex >= C.secretMenuPattern.Length)
		{
			secretFound = true;
			
			SoundManager.Instance.Play2DSound(eSFX.Finish);
			UIManager.Instance.SetSubscreen(eSubscreen.Cheats);
		}
	}

	public override void Exit()
	{
		base.Exit();

		// With time remaining, the paused day resumes. With no time left on the HUD, the day ends
		// through GameOver with the controller's current build pattern. Off the HUD with no time
		// left, only base.Exit runs.
		if (GameManager.Instance.timeLeft > 0)
        {
            GameManager.Instance.CurGameState = GameState.Active;
        }
        else if (UIManager.Instance.activeScreen == eScreens.HUD)
        {
            GameManager.Instance.GameOver(GameManager.Instance.Controller.curBuildPattern);
        }
	}

	private void ButtonQuit()
    {
        // timeLeft is left small but positive, so the Exit call below takes the resume branch and
        // sets the state back to Active rather than calling GameOver directly.
        GameManager.Instance.timeLeft = 0.05f;
        GameManager.Instance.endOfDayTimer = 0;
        GameManager.Instance.refuelCount = 99;
        Exit();
    }

    private void ButtonErase()
	{
		if (!C.isDebug) return;

		// On confirm, the lambda wipes the active player's data and quits the application.
		UIManager.Instance.SetPopup(ePopups.Confirmation, new object[] { "Confirm", "Are you sure you want to erase your data?", (Action)(() => { SaveManager.ClearActivePlayerData(); Application.Quit(); })});
	}
	
	/*******************************************************************
	* OPTION BUTTON CALLBACKS
	******************************************************************/
	private void ButtonSync()
	{
		SaveManager.SyncPlayerFromCloud(false);
	}

	private void ButtonCommunity()
	{
		Application.OpenURL(C.URL_CommunityLink);
	}
	
	private void ButtonLeaderboard()
	{
		UnityServices.ShowLeaderboard((int)eLeaderboard.TopSmiths);
	}
	
	private void ButtonMoreGames()
	{
		Application.OpenURL(C.URL_ZalriRelGames);
	}
	
	private void ButtonRate()
	{
		Application.OpenURL(C.URL_ApplicationByPortal);
	}
	
	private void Erase()
	{
		// Erases the prefs and the save file, then reloads the active scene by its name.
		SaveManager.ErasePrefsAndSaveFile();
		UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}
	
	private void SetButton(ButtonNGUI button, int value)
	{
		// A setting of 0 (feature enabled) uses the Button colour; any other value uses textColor2.
		string color = value == 0 ? C.UIColors[(int)eUIColors.Button] : C.UIColors[(int)eUIColors.textColor2];
		
		button.SetButtonColor(color);
	}
	
	private void ToggleSound()
	{
		// A DisableSound value of 1 means sound is currently off, so the toggle turns it on; any
		// other value turns it off.
		if (SaveManager.GetSetting(eSettings.DisableSound) == 1) 
		{
			SoundManager.Instance.SFXVolume = 1.0f;
			buttonSound.transform.Find("spriteIcon").GetComponent<UISprite>().spriteName = "icon_button_soundOn";
		}
		else
		{
			SoundManager.Instance.SFXVolume = 0.0f;
			buttonSound.transform.Find("spriteIcon").GetComponent<UISprite>().spriteName = "icon_button_soundOff";
		}
		
		// The setting is read again after the volume change, so the colour follows whatever value
		// it holds at this point.
		SetButton(buttonSound, SaveManager.GetSetting(eSettings.DisableSound));
	}
	
	private void ToggleMusic()
	{
		if (SaveManager.GetSetting(eSettings.DisableMusic) == 1) 
		{
			SoundManager.Instance.MusicVolume = 1.0f;
			buttonMusic.transform.Find("spriteIcon").GetComponent<UISprite>().spriteName = "icon_button_musicOn";
		}
		else
		{
			SoundManager.Instance.MusicVolume = 0.0f;
			buttonMusic.transform.Find("spriteIcon").GetComponent<UISprite>().spriteName = "icon_button_musicOff";
		}
		
		SetButton(buttonMusic, SaveManager.GetSetting(eSettings.DisableMusic));
		
		// The jukebox object is shown only while music is enabled, that is, while DisableMusic
		// reads 0.
		GameManager.Instance.SetEnvObject(eEnvObjects.Jukebox, SaveManager.GetSetting(eSettings.DisableMusic) == 0);
	}
}
