/*
 * Runs the end-of-day results screen: it lays out the day's score, gold, iron and chest progress,
 * then animates the merchant paying out for each gear built, with any first-market bonus and
 * franchise bonus added after. Awake caches every widget and hooks up the buttons. Init starts
 * InitCR, which waits for the UI transition, fills the labels, calls Reset and starts the Sequence
 * coroutine. Update watches input on every frame: holding speeds up some waits, and a click after
 * the intro pan switches Sequence into skip mode through the shared skipping and skipMult fields.
 * UpdateUI recomputes the gold labels from the separate gold totals, and ButtonClose leaves the
 * screen only once Sequence has set transitionComplete.
 */
using UnityEngine;
using System.Collections;

public class SubScreenNormalOver : GameSubScreen
{
	ButtonNGUI buttonClose;

	Transform AnchorTopL;
	Transform AnchorBottom;
	Transform anchorRight;
	Transform anchorBottomLeft;

	UIWidget containerDay;
	UIWidget containerResults;
	UIWidget containerMerchant;
	UIWidget containerText;
	UIWidget containerChest;
	UIWidget containerBottomRight;
	UIWidget containerScore;
	UIWidget containerLeaderboard;
	UIWidget containerTwitter;
	UIWidget containerFacebook;
	UIWidget containerGoldIron;
	UIWidget containerShare;

	UILabel labelTitle;
	UILabel labelScore;
    UILabel labelGearBuilt;
	UILabel labelHighScore;
	UILabel labelNewRecord;
	UILabel labelGold;
	UILabel labelMerchantText;
	UILabel labelNextChestIn;
	UILabel labelResultGold;
	UILabel labelResultIron;

	UILabel labelFranchiseBonus;
	UILabel labelFranchise;

	UISprite spriteFillChest;
	UISprite spriteBotDim;

	UIObject uoMerchantGold;
	UIObject uoResultGold;

	Animator MerchantAnim;
	Animator SquireAnim;
	AnimatedSprite DustAnim;

	/// <summary>
	/// Gold from each source is kept apart and only summed in UpdateUI, so each stage of Sequence
	/// can add to its own total without changing the others.
	/// </summary>
	int bonusGold = 0;
	int gearGold = 0;
    /// <summary>
    /// Starts at the day's build count and is decremented once per gear in the payout loop, so the
    /// "x" label counts down to zero.
    /// </summary>
    int gearMade;
	int franchiseGold = 0;
	int resultGold;
	int resultIron;

	TypewriterEffect typeEffect;

	/// <summary>
	/// Set only at the very end of Sequence and cleared again in ButtonClose, so the close button
	/// does nothing while the results are still animating.
	/// </summary>
	bool transitionComplete = false;
	bool canSkipNow = false;

	/// <summary>
	/// Once skipping is true, Sequence skips every wait guarded by !skipping, and most animation
	/// durations become zero because they are multiplied by skipMult.
	/// </summary>
	bool skipping = false;
	/// <summary>
	/// 100 while the player holds input and 1 otherwise; it scales the camera pan, the chest pause
	/// and the per-gear wait, but not the fixed WaitForSeconds calls.
	/// </summary>
	float timeMultiple = 1;
	float skipMult = 1;

	/// <summary>
	/// Looks up every child by name. Transform.Find returns null for a missing or renamed child, so
	/// a rename in the prefab surfaces here as a NullReferenceException.
	/// </summary>
	public override void Awake()
    {
		base.Awake();
		AnchorTopL = transform.Find("AnchorTopL");
		AnchorBottom = transform.Find("AnchorBottom");
		anchorRight = transform.Find("anchorRight");
		anchorBottomLeft = transform.Find("anchorBottomLeft");

		containerResults = AnchorTopL.Find("containerResults").GetComponent<UIWidget>();
		containerDay = containerResults.transform.Find("containerDay").GetComponent<UIWidget>();
		containerScore = containerResults.transform.Find("containerScore").GetComponent<UIWidget>();
		containerMerchant = anchorRight.transform.Find("containerMerchant").GetComponent<UIWidget>();
		containerText = transform.Find("containerText").GetComponent<UIWidget>();
		containerChest = containerScore.transform.Find("containerChest").GetComponent<UIWidget>();
		containerBottomRight = transform.Find("containerBottomRight").GetComponent<UIWidget>();
        containerLeaderboard = AnchorBottom.transform.Find("containerLeaderboard").GetComponent<UIWidget>();
        containerTwitter = anchorBottomLeft.transform.Find("containerTwitter").GetComponent<UIWidget>();
        containerFacebook   = anchorBottomLeft.transform.Find("containerFacebook").GetComponent<UIWidget>();
        containerGoldIron = containerScore.transform.Find("containerGoldIron").GetComponent<UIWidget>();
        // The share container is found under the name "containerAll".
        containerShare = AnchorBottom.transform.Find("containerAll").GetComponent<UIWidget>();


        labelTitle = containerDay.transform.Find("labelTitle").GetComponent<UILabel>();
		labelScore = containerScore.transform.Find("labelScore").GetComponent<UILabel>();
		labelGearBuilt = containerMerchant.transform.Find("labelGearBuilt").GetComponent<UILabel>();
		labelHighScore = containerScore.transform.Find("labelHighScore").GetComponent<UILabel>();
		labelNewRecord = containerMerchant.transform.Find("labelRecord").GetComponent<UILabel>();
		labelGold = containerMerchant.transform.Find("labelGold").GetComponent<UILabel>();
		labelMerchantText = containerMerchant.transform.Find("labelText").GetComponent<UILabel>();
		labelNextChestIn = containerChest.transform.Find("labelNextChestIn").GetComponent<UILabel>();
		labelResultGold = containerGoldIron.transform.Find("labelGold").GetComponent<UILabel>();
		labelResultIron = containerGoldIron.transform.Find("labelIron").GetComponent<UILabel>();
        labelFranchiseBonus = containerGoldIron.transform.Find("labelFranchiseBonus").GetComponent<UILabel>();
        labelFranchise = containerGoldIron.transform.Find("labelFranchise").GetComponent<UILabel>();

        uoMerchantGold = labelGold.GetComponent<UIObject>();
		uoResultGold = labelResultGold.GetComponent<UIObject>();
		spriteFillChest = containerChest.transform.Find("spriteFillChest").GetComponent<UISprite>();
        spriteBotDim = AnchorBottom.transform.Find("spriteDim").GetComponent<UISprite>();
		buttonClose = containerBottomRight.GetComponentInChildren<ButtonNGUI>();
		buttonClose.ClickCallback = ButtonClose;

		// The merchant, squire and cart dust belong to the Market background, not to this screen,
		// so they are reached through GameManager's background array.
		MerchantAnim = GameManager.Instance.Backgrounds[(int) eBackgrounds.Market].transform.Find("layer0").transform.Find("Merchant").GetComponentInChildren<Animator>();
		SquireAnim = GameManager.Instance.Backgrounds[(int) eBackgrounds.Market].transform.Find("layer0").transform.Find("Squire").GetComponentInChildren<Animator>();
		DustAnim = GameManager.Instance.Backgrounds[(int) eBackgrounds.Market].transform.Find("layer0").transform.Find("cart_smoke").GetComponent<AnimatedSprite>();
		typeEffect = labelMerchantText.GetComponent<TypewriterEffect>();
		
		containerLeaderboard.GetComponentInChildren<ButtonNGUI>().ClickCallback = ButtonLeaderboard;
		containerFacebook.GetComponentInChildren<ButtonNGUI>().ClickCallback = ButtonFacebook;
        containerTwitter.GetComponentInChildren<ButtonNGUI>().ClickCallback = ButtonTwitter;
        containerShare.GetComponentInChildren<ButtonNGUI>().ClickCallback = ButtonShareAny;
    }
	
	public override void Init(Context ctx = null)
    {
		base.Init(ctx);
		StartCoroutine(InitCR(ctx));
	}

    /// <summary>
    /// Disables the close button first, then waits for any UI transition to finish before it reads
    /// the day's stats and fills the labels.
    /// </summary>
    IEnumerator InitCR(Context ctx = null)
    {
		buttonClose.enabled = false;

        while ( UIManager.Instance.Transitioning )
            yield return null;

        gearMade = GameManager.Instance.buildCount;
		// Gold shown at the start is the day's gold stat minus GameManager's reward amount, so the
		// payout animation can add it back. It is 0 when the player's gold is already at the
		// maximum.
		resultGold = ((SaveManager.ActivePlayer.HasMaxGold) ? 0 : ((int)GameManager.Instance.dailyStats[(int)eResources.Gold] - GameManager.Instance.GetRewardAmount()));
        resultIron = ((int)GameManager.Instance.dailyStats[(int)eResources.Iron]);
		// Builds a title with an NGUI colour tag around a placeholder, then replaces the
		// placeholder with the current day number.
		labelTitle.text = "DAY ["+C.UIColors[(int) eUIColors.textColor2]+"][value][-] RESULTS";
		labelTitle.text = labelTitle.text.Replace("[value]", SaveManager.ActivePlayer.day.ToString());
		labelScore.text = GameManager.Instance.score.ToString();
        // The high-score label shows only when this run's score is strictly greater than the
        // stored Highscore stat.
        labelHighScore.gameObject.SetActive((GameManager.Instance.score > SaveManager.GetStat(eStats.Highscore)));
		
		labelGearBuilt.text = "x"+gearMade.ToString();

		labelResultGold.text = resultGold.ToString();
		labelResultIron.text = resultIron.ToString();

        labelFranchiseBonus.gameObject.SetActive(false);
        labelFranchise.alpha = 0;
        // Shown as the multiplier the player sees, one more than the franchise level: level 2
        // gives "3x".
        labelFranchiseBonus.text = ((SaveManager.ActivePlayer.franchiseLevel + 1).ToString() + "x");
       

        labelNextChestIn.text = SaveManager.ActivePlayer.chestTicker.ToString();
		// The cast to float avoids integer division. With 10 taps needed and a ticker of 3, the
		// fill is (10 - 3) / 10 = 0.7.
		spriteFillChest.fillAmount = ((float) SaveManager.ActivePlayer.chestTapsNeeded - SaveManager.ActivePlayer.chestTicker) / SaveManager.ActivePlayer.chestTapsNeeded;
		labelGold.text = "0";
        GameManager.Instance.SetBackground(eBackgrounds.Market,true);
		UIManager.Instance.SetActiveScreen(eScreens.None);
		GameManager.Instance.CamShake.SetPosition(new Vector3(32, 1, -10 ));
		
		ServerManager.ReportMetric(eMetrics.DayOver, SaveManager.ActivePlayer.day);
		
		// Reset must run before Sequence, because Sequence animates from the start positions and
		// zeroed totals that Reset sets.
		Reset();
		StartCoroutine(Sequence());
	}

	void ButtonLeaderboard() {
		UnityServices.ShowLeaderboard();
	}

    /// <summary>
    /// Hides or shows all the social buttons and the close container together, so they do not
    /// appear in a shared screenshot.
    /// </summary>
    void SetScreenshotButtonsActive( bool Active )
    {
        containerFacebook.gameObject.SetActive( Active );
        containerTwitter.gameObject.SetActive( Active );
        containerShare.gameObject.SetActive( Active );
        containerLeaderboard.gameObject.SetActive( Active );
        containerBottomRight.gameObject.SetActive( Active );
    }

    void ButtonTwitter() {
		SoundManager.Instance.Play2DSound(eSFX.CameraShutter);
		StartCoroutine(ScreenshotCR(eSocialNetwork.Twitter));
	}

	void ButtonShareAny() {
		SoundManager.Instance.Play2DSound(eSFX.CameraShutter);
		StartCoroutine(ScreenshotCR(eSocialNetwork.All));
	}

	void ButtonFacebook() {
		SoundManager.Instance.Play2DSound(eSFX.CameraShutter);
		StartCoroutine(ScreenshotCR(eSocialNetwork.Facebook));
	}

	/// <summary>
	/// Hides the buttons, then waits one frame before capturing so the hidden state has been drawn.
	/// The callback shows them again when the share finishes.
	/// </summary>
	IEnumerator ScreenshotCR( eSocialNetwork Network )
    {
        SetScreenshotButtonsActive( false );
        yield return null;

        SocialShare.TakeAndShareScreenshot( Network, (Texture2D ShotTexture) => {
            SetScreenshotButtonsActive( true );
        } );
	}

	/// <summary>
	/// A click only starts skipping after canSkipNow is set, that is, after the opening camera pan.
	/// Skipping is one-way until the next Reset.
	/// </summary>
	void Update()
    {

		timeMultiple = (GameManager.Instance.GetPlayerInputHolding()) ? 100 : 1;
		if (!skipping && canSkipNow && Clicked())
        {
			skipping = true;
			skipMult = 0;
		}


    }

	bool Clicked()
    {
		return GameManager.Instance.GetPlayerInputted();
	}
	
	/// <summary>
	/// Returns every flag, total and container to its starting state so the screen can be shown
	/// again on each day.
	/// </summary>
	void Reset()
    {
		canSkipNow = false;
		skipping = false;
		skipMult = 1;

		bonusGold = 0;
		gearGold = 0;
		franchiseGold = 0;

		MerchantAnim.GetComponentInParent<Merchant>().Reset();
		DustAnim.gameObject.SetActive(false);

		containerBottomRight.alpha = 0;
		spriteBotDim.alpha = 0;
		containerScore.transform.localPosition = new Vector3(-550,0,0);
		containerText.transform.position = new Vector3( 1800,0,0);
		containerChest.transform.localPosition = new Vector3(-600,-236,0);
		containerDay.transform.localPosition = new Vector3(-700,-88,0);
		containerMerchant.alpha = 0;
		containerMerchant.transform.localPosition = new Vector3(600,106,0);
		labelMerchantText.alpha = 0;
		// Later assignments override earlier ones, so the message priority is: vault full, then
		// day one, then nothing built, then a random game-over line.
		labelMerchantText.text = C.GameOverText[ UnityEngine.Random.Range(0,C.GameOverText.Length)];
		labelMerchantText.text = (GameManager.Instance.buildCount == 0) ? C.GameOverNothing : labelMerchantText.text;
		labelMerchantText.text = (SaveManager.ActivePlayer.day == 1) ? "Whoa ho-ho, a new customer! Here's a little bonus." : labelMerchantText.text;
		labelMerchantText.text = (SaveManager.ActivePlayer.HasMaxGold) ? "Looks like your vault is full, no more gold for you!" : labelMerchantText.text;

		labelResultGold.alpha = 0;
		labelResultIron.alpha = 0;
		labelGold.alpha = 0;
		labelGearBuilt.alpha = 0;
		labelNewRecord.gameObject.SetActive(false);

		containerLeaderboard.transform.localPosition = new Vector3(-64,-175,0);
		containerFacebook.transform.localPosition = new Vector3(316,-175,0);
		containerTwitter.transform.localPosition = new Vector3(444,-175,0);
		containerShare.transform.localPosition = new Vector3(64,-175,0);
	}

	/// <summary>
	/// Plays the results as one timed script. Most animations start as separate coroutines and run
	/// alongside it, while the waits between them set the pacing and are dropped when skipping.
	/// </summary>
	IEnumerator Sequence()
    {
        // Compared before any stats are saved here, so it means this day's build count beat the
        // stored best gear-built-in-a-day stat.
        bool newRecord = GameManager.Instance.buildCount > SaveManager.GetStat(eStats.GearBuiltInDay);

        int count = GameManager.Instance.buildListOrdered.Count;
		SquireAnim.Play("squireIdle");
		
        MerchantAnim.GetComponentInParent<Merchant>().State = eActiveState.Inactive;
		MerchantAnim.Play("merchantIdle");

		while(UIManager.Instance.Transitioning)
			yield return null;

		// Pans the camera from x = 32 by up to 8 units along a curve. At 60 fps with no input, i
		// passes 1 after about 90 frames (1.5 s). Holding input multiplies each step by 100, so
		// the pan ends in a frame or two.
		float i = 0;
		float time = 1.5f;
		while (i < 1) {
			i+=Time.deltaTime/time * timeMultiple;
			GameManager.Instance.CamShake.SetPosition(new Vector3(32+(AnimCurves.Instance.animCurves[1].Evaluate(i)*8), 1, -10 ));
			yield return null;
		}
		canSkipNow = true;

		StartCoroutine(TinyUtils.Move(containerText.transform, new Vector3(1800,0,0), new Vector3(0,0,0),0.25f * skipMult));
		if (!skipping) {
			yield return new WaitForSeconds(0.5f);
		}
		StartCoroutine(TinyUtils.Move(containerText.transform, new Vector3(0,0,0), new Vector3(-1800,0,0),0.25f * skipMult));
		if (!skipping) {
			yield return new WaitForSeconds(0.25f);
		}
		
		StartCoroutine(TinyUtils.Move(containerDay.transform, new Vector3(-244,257,0), new Vector3(265,257,0),0.25f * skipMult,AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
		if (!skipping) {
			yield return new WaitForSeconds(0.25f);
		}
		StartCoroutine(TinyUtils.Move(containerScore.transform, new Vector3(-550,0,0), new Vector3(0,0,0),0.25f * skipMult,AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
		if (!skipping) {
			yield return new WaitForSeconds(0.3f);
		}
		
		StartCoroutine(TinyUtils.Fade(labelResultGold,0,1,0.05f));
		SoundManager.Instance.Play2DSound(eSFX.CoinJingle,0.75f);
		StartCoroutine(TinyUtils.Scale(labelResultGold.transform, new Vector3(1.2f,1.2f,1.2f), new Vector3(1,1,1),0.15f * skipMult,null,false));
		if (!skipping) {
			yield return new WaitForSeconds(0.15f);
		}
		StartCoroutine(TinyUtils.Scale(labelResultIron.transform, new Vector3(1.2f,1.2f,1.2f), new Vector3(1,1,1),0.15f * skipMult));
		StartCoroutine(TinyUtils.Fade(labelResultIron,0,1,0.05f * skipMult));
		SoundManager.Instance.Play2DSound(eSFX.IronAwarded,0.75f);


		if (!skipping) {
			yield return new WaitForSeconds(0.5f);
		}
		StartCoroutine(TinyUtils.Move(containerChest.transform, new Vector3(-200,-236,0), new Vector3(248,-236,0),0.25f * skipMult,AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
		SoundManager.Instance.Play2DSound(eSFX.UI_Hit,0.75f,1,0.1f);
		// Pauses for about one second before the merchant appears, counting in steps scaled by
		// timeMultiple; a skip during the pause ends it early.
		if (!skipping) {
			i = 0;
			time = 1;
			while (i < time && !skipping) {
				i+=Time.deltaTime * timeMultiple;
				yield return null;
			}
		}
		StartCoroutine(TinyUtils.Fade(containerMerchant,0,1,0.25f * skipMult));
		StartCoroutine(TinyUtils.Move(containerMerchant.transform, new Vector3(600,106,0), new Vector3(-124,106,0),0.25f * skipMult,AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
		if (!skipping) {
			yield return new WaitForSeconds(0.4f);
		}
		StartCoroutine(TinyUtils.Fade(labelGearBuilt,0,1,0.05f * skipMult));
		SoundManager.Instance.Play2DSound(eSFX.UI_Hit,0.75f);
		StartCoroutine(TinyUtils.Scale(labelGearBuilt.transform, new Vector3(1.2f,1.2f,1.2f), new Vector3(1,1,1),0.15f * skipMult,null,false));
		if (newRecord) {
			yield return new WaitForSeconds(0.15f);
		}
        labelNewRecord.gameObject.SetActive(newRecord);

		if (!skipping) {
			yield return new WaitForSeconds(0.25f);
		}
		
		StartCoroutine(TinyUtils.Fade(labelGold,0,1,0.05f * skipMult));
		SoundManager.Instance.Play2DSound(eSFX.UI_Hit,0.75f);
		StartCoroutine(TinyUtils.Scale(labelGold.transform, new Vector3(1.2f,1.2f,1.2f), new Vector3(1,1,1),0.15f * skipMult,null,false));
		if (!skipping) {
			yield return new WaitForSeconds(0.25f);
		}

		// Marks the merchant active only once the payout is about to start.
		MerchantAnim.GetComponentInParent<Merchant>().State = eActiveState.Active;

		//doCounting
		var delayTime = 1.5f;
		// Spreads the payout across 1.5 s: with 6 gears, each waits 0.25 s, divided by
		// timeMultiple. When count is 0 the loop body never runs.
		time = delayTime/count;
		int c = 0;
		while(c < count)
        {
			BuildPatternDef def = BuildPatterns.GetDefByID(GameManager.Instance.buildListOrdered[c]);
			// Adds each gear's reward from its pattern definition, or nothing when gold is maxed.
			// While skipping, the sums still advance, but with no effects, label updates or waits.
			gearGold += ((SaveManager.ActivePlayer.HasMaxGold) ? 0 : def.GetRewardAmount());
			gearMade--;
			if (!skipping)
            {
				GameObject fxObj = (GameObject) Instantiate(Resources.Load("fx/gearToss"),new Vector3(40, 0, 0),Quaternion.identity);
                ArcObject fx = fxObj.AddComponent<ArcObject>();
				fx.Init(26,5, 10, 4, 5, 3, new Vector2(UnityEngine.Random.Range(2f,4f),UnityEngine.Random.Range(1f,3f)));
				fx.GetComponentInChildren<SpriteRenderer>().sprite = Resources.Load<Sprite>("gearIcons/patternIcon_"+GameManager.Instance.buildListOrdered[c]);	
				
				UpdateUI();
				
                // Plays coins on c = 0, 1, 2, 4, 6 and so on, which thins out the sound on long
                // lists.
                if (c == 1 || c % 2 == 0)
                    SoundManager.Instance.Play2DSound(eSFX.Coins,UnityEngine.Random.Range(0.7f,1),UnityEngine.Random.Range(0.7f,1));

                yield return new WaitForSeconds(time/timeMultiple);
			}
			c++;
		}

		ServerManager.ReportMetric(eMetrics.DayOverGearTotal, GameManager.Instance.buildCount);
		// Reports only the gear payout. The first-market and franchise gold are added later and
		// are not part of this metric.
		ServerManager.ReportMetric(eMetrics.DayOverGoldTotal, gearGold);
		
		// With no gear built, the cart dust plays and the squire turns sad instead of a payout.
		if (count == 0 ) {
			DustAnim.gameObject.SetActive(true);
			DustAnim.Play(0);
			
			if (!skipping) {
				yield return new WaitForSeconds(0.5f);
			}
			SquireAnim.Play("squireSad");
		}

		if (!skipping) {
			yield return new WaitForSeconds(0.5f);
		}
		
		MerchantAnim.Play("merchantSpeak");
		typeEffect.ResetToBeginning();
		labelMerchantText.alpha = 1;

		// When CheckEvent returns true, 10 gold goes to the player's resources and into bonusGold.
		// That means it also counts toward the franchise bonus computed below.
		if (SaveManager.ActivePlayer.CheckEvent(eEvents.FirstMarketBonus))
        {
			if (!skipping) {
				yield return new WaitForSeconds(0.25f);
			}
			GameManager.Instance.ModifyResources(eResources.Gold,10,true);
			bonusGold+=10;
			UpdateUI();
		}

        // The franchise payout is the gear and bonus gold times the franchise level, ticked up
        // over about 2 s in 0.1 s steps.
        if ( SaveManager.ActivePlayer.franchiseLevel > 0 )
        {
            if (!skipping) {
                yield return new WaitForSeconds( 0.25f );
            }

            SoundManager.Instance.Play2DSound( eSFX.Achievement );
            labelFranchiseBonus.gameObject.SetActive(true);
            StartCoroutine( TinyUtils.Fade( labelFranchise, 0f, 1f, 0.15f * skipMult ) );
            StartCoroutine( TinyUtils.Scale( labelFranchiseBonus.transform, new Vector3( 1.15f, 1.15f, 1.15f ), new Vector3( 1, 1, 1 ), 0.15f * skipMult, AnimCurves.Instance.animCurves[(int)eAnimCurves.CurveSqrt], false ) );

            if (!skipping) {
                yield return new WaitForSeconds(0.2f);
            }

            var bonusTime = 2f;
            var tickTime = 0.1f;

            var goldToGive = Mathf.RoundToInt((gearGold+bonusGold) * SaveManager.ActivePlayer.franchiseLevel);
            var final = goldToGive;
            var ticks = bonusTime / tickTime;            
            // Uses float division. With a final total of 100 there are 20 ticks and inc is 5. The
            // minimum of 1 keeps small totals moving, for example 7 gold takes 7 ticks.
            var inc = Mathf.Max(Mathf.RoundToInt(goldToGive / ticks),1);

            // The last step can overshoot: with a final total of 125, inc is 6 and the loop stops
            // at 126 after 21 ticks. A skip ends the loop at once.
            while ( goldToGive > 0 && franchiseGold < final && !skipping)
            {
                goldToGive -= inc;
                franchiseGold += inc;
                UpdateUI();

                SoundManager.Instance.Play2DSound( eSFX.Coins, UnityEngine.Random.Range( 0.7f, 1 ), UnityEngine.Random.Range( 0.7f, 1 ) );

                if ( !skipping )
                    yield return new WaitForSeconds( tickTime );
            }

            // Snaps to the exact total after the loop, whether it overshot or was cut short by a
            // skip. Only then is the gold saved to the stat and added to resources.
            franchiseGold = final;
            SaveManager.SetStat(eStats.FranchiseEarnings,franchiseGold,true);
            UpdateUI();
            GameManager.Instance.ModifyResources(eResources.Gold, franchiseGold, true);

            
        }


        // The share button's Move is given an extra trailing argument of 0.125 that the
        // leaderboard's Move does not receive.
        StartCoroutine(TinyUtils.Move(containerLeaderboard.transform, new Vector3(-64,-175,0), new Vector3(-64,0,0),0.25f * skipMult,AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
        StartCoroutine(TinyUtils.Move(containerShare.transform, new Vector3(64,-175,0), new Vector3(64,0,0),0.25f * skipMult,AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut],false,0.125f));
		
		if (!skipping) {
			yield return new WaitForSeconds(1f);
		}
		// Returns the merchant to whichever idle clip the Merchant component picks, then enables
		// and fades in the close button.
		MerchantAnim.Play(MerchantAnim.GetComponentInParent<Merchant>().GetIdleAnim());
		buttonClose.enabled = true;
		StartCoroutine(TinyUtils.Fade(containerBottomRight,0,1,0.25f * skipMult));

		// Only from this point does ButtonClose respond.
		transitionComplete = true;

		yield return null;
    }

    /// <summary>
    /// Adds gold from a merchant tap to bonusGold and refreshes the labels. If this happens before
    /// the franchise step, that gold is multiplied into the franchise bonus as well.
    /// </summary>
    public void ClickedMerchant( int amount )
    {
        bonusGold += amount;
        UpdateUI();
    }

	/// <summary>
	/// The merchant label shows only gear and bonus gold, while the results label adds the starting
	/// gold and franchise gold. Each plays its scale effect only when its text actually changed.
	/// </summary>
	public override void UpdateUI()
    {
        string prevGold = labelGold.text;
		labelGold.text = "+"+(gearGold+bonusGold).ToString();
		if(prevGold != labelGold.text) uoMerchantGold.SetScaleEffect(0.1f,0.25f * skipMult);
		labelGearBuilt.text = "x"+gearMade.ToString();

		prevGold = labelResultGold.text;
		labelResultGold.text = (resultGold+gearGold+bonusGold+franchiseGold).ToString();
		if (prevGold != labelResultGold.text) uoResultGold.SetScaleEffect(0.1f, 0.25f * skipMult);
	}
	
	/// <summary>
	/// Does nothing until Sequence has finished. In Forge mode it opens the Forge subscreen.
	/// Otherwise it activates the Start screen and calls Exit. In both cases it then clears the
	/// flag, sets the Start screen and switches to the Smithery background.
	/// </summary>
	void ButtonClose()
    {
        if (!transitionComplete)
            return;

        if ( GameManager.Instance.CurGameMode == GameMode.Forge )
        {
            UIManager.Instance.SetSubscreen(eSubscreen.Forge);
        }
        else
        {
            UIManager.Instance.SetActiveScreen( eScreens.Start );
            Exit();
        }

		transitionComplete = false;
		UIManager.Instance.SetActiveScreen(eScreens.Start);
        GameManager.Instance.SetBackground(eBackgrounds.Smithery,true);
    }
}
