using System.Collections;
using UnityEngine;

/// <summary>
/// The smithing day's HUD. UpdateUI shows what GameManager keeps for the day. Sequence is the
/// run-up before the first tap: the owned boosts are offered there, and GameManager itself waits
/// for the first tap once Sequence ends.
/// </summary>
public class ScreenHUD : GameScreen
{
	public AnimatedSprite fxStreak;
	public bool StunActive { get; private set; }

	UIWidget containerTime;
	UIWidget containerTemp;
	UIWidget containerItem;
	UIWidget containerStreak;
	UIWidget containerStun;
	UIWidget containerInput;
	UIWidget containerBoosts;
	UIWidget containerTap;
	UILabel labelTime;
	UILabel labelTemp;
	UILabel labelScore;
	UILabel labelItem;
	UILabel labelProgress;
	UILabel labelStreak;
	UILabel labelBoostTimer;
	UISprite spriteFillTime;
	UISprite spriteFillTemp;
	UISprite spriteFillItem;
	UISprite spriteItem;
	UISprite spriteStreakLost;
	UISprite[] spritesInput = new UISprite[3];
	ButtonNGUI[] buttonsBoost;
	UISprite[] spritesBoostCheck;
	UILabel[] labelsBoostName;
	UILabel[] labelsBoostCount;
	bool[] boostSelected;
	/// <summary>
	/// Set by the Go button. The run-up also ends on its own after boostWaitTime seconds.
	/// </summary>
	bool boostsDone;
	const float boostWaitTime = 5f;

	public override void Awake()
	{
		base.Awake();
		containerTime   = transform.Find("containerTime").GetComponent<UIWidget>();
		containerTemp   = transform.Find("containerTemp").GetComponent<UIWidget>();
		containerItem   = transform.Find("containerItem").GetComponent<UIWidget>();
		containerStreak = transform.Find("containerStreak").GetComponent<UIWidget>();
		containerStun   = transform.Find("containerStun").GetComponent<UIWidget>();
		containerInput  = transform.Find("containerInput").GetComponent<UIWidget>();
		containerBoosts = transform.Find("containerBoosts").GetComponent<UIWidget>();
		containerTap    = transform.Find("containerTap").GetComponent<UIWidget>();
		containerTap.transform.Find("labelTap").GetComponent<UILabel>().text = "TAP TO START!";
		labelScore      = transform.Find("labelScore").GetComponent<UILabel>();
		labelTime       = containerTime.transform.Find("labelTime").GetComponent<UILabel>();
		spriteFillTime  = containerTime.transform.Find("spriteFill").GetComponent<UISprite>();
		labelTemp       = containerTemp.transform.Find("labelTemp").GetComponent<UILabel>();
		spriteFillTemp  = containerTemp.transform.Find("spriteFill").GetComponent<UISprite>();
		labelItem       = containerItem.transform.Find("labelItem").GetComponent<UILabel>();
		spriteItem      = containerItem.transform.Find("spriteItem").GetComponent<UISprite>();
		spriteFillItem  = containerItem.transform.Find("spriteFill").GetComponent<UISprite>();
		labelProgress   = containerItem.transform.Find("labelProgress").GetComponent<UILabel>();
		labelStreak     = containerStreak.transform.Find("labelStreak").GetComponent<UILabel>();
		spriteStreakLost = containerStreak.transform.Find("spriteStreakLost").GetComponent<UISprite>();
		fxStreak        = containerStreak.transform.Find("fxStreak").GetComponent<AnimatedSprite>();
		labelBoostTimer = containerBoosts.transform.Find("labelTimer").GetComponent<UILabel>();

		// Slot 0 is the input just made, slot 1 the one expected now, slot 2 the next.
		for (int i = 0; i < spritesInput.Length; i++)
			spritesInput[i] = containerInput.transform.Find("spriteInput" + i).GetComponent<UISprite>();

		// One button per boost in the table: containerBoosts/buttonBoost0, buttonBoost1...
		int boostCount = BoostData.Data.Length;
		buttonsBoost = new ButtonNGUI[boostCount];
		spritesBoostCheck = new UISprite[boostCount];
		labelsBoostName = new UILabel[boostCount];
		labelsBoostCount = new UILabel[boostCount];
		boostSelected = new bool[boostCount];
		for (int i = 0; i < boostCount; i++)
		{
			int id = i;
			buttonsBoost[i] = containerBoosts.transform.Find("buttonBoost" + i).GetComponent<ButtonNGUI>();
			spritesBoostCheck[i] = buttonsBoost[i].transform.Find("spriteCheck").GetComponent<UISprite>();
			labelsBoostName[i] = buttonsBoost[i].transform.Find("labelName").GetComponent<UILabel>();
			labelsBoostCount[i] = buttonsBoost[i].transform.Find("labelCount").GetComponent<UILabel>();
			buttonsBoost[i].ClickCallback = () => ToggleBoost(id);
		}

		containerBoosts.transform.Find("buttonGo").GetComponent<ButtonNGUI>().ClickCallback = ButtonGo;
		transform.Find("buttonPause").GetComponent<ButtonNGUI>().ClickCallback = ButtonPause;
	}

	public override void Init()
	{
		base.Init();
		containerBoosts.gameObject.SetActive(false);
		containerTap.gameObject.SetActive(false);
		spriteStreakLost.alpha = 0;
		SetStun(false);
		ToggleInputContainer(GameManager.Instance.CurGameMode == GameMode.Forge);
		UpdateUI();
	}

	public override void UpdateUI()
	{
		base.UpdateUI();
		GameManager gm = GameManager.Instance;
		BuildPatternDef pattern = gm.Controller.curBuildPattern;

		labelTime.text = gm.timeLeft.ToString("0.0");
		spriteFillTime.fillAmount = gm.roundTime > 0 ? Mathf.Clamp(gm.timeLeft / gm.roundTime, 0f, 1f) : 0;
		// Temperature is capped at MaxTemperature + StartTemperature in GameManager.Update.
		float maxTemp = gm.GetAttribValue(eAttributes.MaxTemperature) + gm.GetAttribValue(eAttributes.StartTemperature);
		labelTemp.text = Mathf.RoundToInt(gm.Temperature).ToString();
		spriteFillTemp.fillAmount = maxTemp > 0 ? Mathf.Clamp(gm.Temperature / maxTemp, 0f, 1f) : 0;
		labelScore.text = gm.score.ToString();

		containerItem.gameObject.SetActive(pattern != null);
		if (pattern != null)
		{
			labelItem.text = "[" + C.RarityColors[(int)pattern.rarity] + "]" + pattern.name.ToUpper() + "[-]";
			spriteItem.spriteName = "patternIcon_" + pattern.ID;
			// A chest shows how worn down it is; everything else shows the build progress.
			float progress = gm.Controller.GetBuildPercent();
			if (pattern.subType == eSubTypes.Chest && gm.Chest != null && gm.Chest.maxHP > 0)
				progress = 1f - gm.Chest.hp / gm.Chest.maxHP;
			progress = Mathf.Clamp(progress, 0f, 1f);
			spriteFillItem.fillAmount = progress;
			labelProgress.text = Mathf.RoundToInt(progress * 100) + "%";
		}

		int streak = SaveManager.ActivePlayer.CurStreak;
		labelStreak.text = streak > 0 ? "STREAK x" + streak : string.Empty;

		if (containerInput.gameObject.activeSelf)
			UpdateInputSprites();

		containerTap.gameObject.SetActive(gm.waitingToStart);
	}

	/// <summary>
	/// Fades the HUD in, then offers the owned boosts in a Normal day. It ends at once when no boost
	/// is owned, otherwise on the Go button or after boostWaitTime seconds. The picked boosts go to
	/// GameManager.curBoosts, which StartGameCR spends right after.
	/// </summary>
	public IEnumerator Sequence()
	{
		containerMain.alpha = 0;
		StartCoroutine(TinyUtils.Fade(containerMain, 0, 1, 0.25f));
		yield return new WaitForSeconds(0.25f);

		if (GameManager.Instance.CurGameMode != GameMode.Normal || !ShowBoosts())
			yield break;

		boostsDone = false;
		float timer = boostWaitTime;
		while (!boostsDone && timer > 0)
		{
			labelBoostTimer.text = ((int)Mathf.Ceil(timer)).ToString();
			timer -= Time.deltaTime;
			yield return null;
		}

		for (int i = 0; i < boostSelected.Length; i++)
		{
			if (boostSelected[i])
				GameManager.Instance.ModifyCurBoosts(BoostData.Data[i]);
		}

		StartCoroutine(TinyUtils.Fade(containerBoosts, 1, 0, 0.15f));
		yield return new WaitForSeconds(0.15f);
		containerBoosts.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows a button for each boost the player owns. Returns false when none is owned.
	/// </summary>
	bool ShowBoosts()
	{
		bool any = false;
		for (int i = 0; i < buttonsBoost.Length; i++)
		{
			BoostDef def = BoostData.Data[i];
			bool owned = def != null && SaveManager.ActivePlayer.boosts[def.id] > 0;
			boostSelected[i] = false;
			buttonsBoost[i].gameObject.SetActive(owned);
			spritesBoostCheck[i].gameObject.SetActive(false);
			if (owned)
			{
				labelsBoostName[i].text = def.name.ToUpper();
				SetBoostCount(i);
				any = true;
			}
		}

		if (any)
		{
			containerBoosts.gameObject.SetActive(true);
			containerBoosts.alpha = 1;
			StartCoroutine(TinyUtils.Scale(containerBoosts.transform, new Vector3(0.8f, 0.8f, 0.8f), Vector3.one, 0.15f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
		}
		return any;
	}

	void ToggleBoost(int id)
	{
		boostSelected[id] = !boostSelected[id];
		spritesBoostCheck[id].gameObject.SetActive(boostSelected[id]);
		SetBoostCount(id);
		SoundManager.Instance.Play2DSound(boostSelected[id] ? eSFX.UI_Hit : eSFX.UI_MenuNeg);
	}

	void SetBoostCount(int id)
	{
		labelsBoostCount[id].text = "x" + SaveManager.ActivePlayer.boosts[id] + (boostSelected[id] ? " - ON" : string.Empty);
	}

	void ButtonGo()
	{
		boostsDone = true;
	}

	/// <summary>
	/// Pauses through the Options screen, which sets the game Inactive and resumes it on exit.
	/// Only while the day runs: during the run-up its exit would start the day without a tap.
	/// </summary>
	void ButtonPause()
	{
		if (GameManager.Instance.CurGameState == GameState.Active)
			UIManager.Instance.SetSubscreen(eSubscreen.Options);
	}

	/// <summary>
	/// Called by GameManager on the first tap, right before the state turns Active.
	/// </summary>
	public void StartedGame()
	{
		containerBoosts.gameObject.SetActive(false);
		containerTap.gameObject.SetActive(false);
		StartCoroutine(TinyUtils.Scale(containerTime.transform, new Vector3(1.25f, 1.25f, 1.25f), Vector3.one, 0.2f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
	}

	public void SetStun(bool isOn)
	{
		StunActive = isOn;
		containerStun.gameObject.SetActive(isOn);
		if (isOn)
			StartCoroutine(TinyUtils.Scale(containerStun.transform, new Vector3(1.5f, 1.5f, 1.5f), Vector3.one, 0.15f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
	}

	/// <summary>
	/// Called on every forge tap, before Controller moves to the next input.
	/// </summary>
	public void DoForgeInput(bool correct)
	{
		if (correct)
			StartCoroutine(TinyUtils.Scale(spritesInput[0].transform, new Vector3(1.3f, 1.3f, 1.3f), Vector3.one, 0.1f));
		else
			StartCoroutine(TinyUtils.Move(containerInput.transform, new Vector3(-15, 0, 0), Vector3.zero, 0.15f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
	}

	public void ToggleInputContainer(bool isOn)
	{
		containerInput.gameObject.SetActive(isOn);
		if (isOn)
			UpdateInputSprites();
	}

	/// <summary>
	/// Shows the forge inputs around the expected one, as Controller.GetInputType gives them.
	/// </summary>
	void UpdateInputSprites()
	{
		for (int i = 0; i < spritesInput.Length; i++)
		{
			InputType type = GameManager.Instance.Controller.GetInputType(i);
			spritesInput[i].gameObject.SetActive(type < InputType.None);
			if (type < InputType.None)
				spritesInput[i].spriteName = UIManager.Instance.spriteInputNames[(int)type];
		}
	}

	public void DoItemCompleted()
	{
		StartCoroutine(TinyUtils.Scale(containerItem.transform, new Vector3(1.2f, 1.2f, 1.2f), Vector3.one, 0.15f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
	}

	/// <summary>
	/// Called after every tap. Refreshes the streak label; every fifth level grows it a little.
	/// </summary>
	public void SetStreakFX()
	{
		int streak = SaveManager.ActivePlayer.CurStreak;
		labelStreak.text = streak > 0 ? "STREAK x" + streak : string.Empty;
		float scale = 1f + 0.1f * Mathf.Min(streak / 5, 4);
		containerStreak.transform.localScale = new Vector3(scale, scale, 1f);
	}

	/// <summary>
	/// Called before Controller clears the streak: flashes the lost marker and shakes the label.
	/// </summary>
	public void SetStreakLost()
	{
		StartCoroutine(TinyUtils.Fade(spriteStreakLost, 1, 0, 0.5f));
		StartCoroutine(TinyUtils.Move(labelStreak.transform, new Vector3(20, 0, 0), Vector3.zero, 0.2f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
	}
}
