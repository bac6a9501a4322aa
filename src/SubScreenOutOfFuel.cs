/*
 * Runs the out-of-fuel interruption. Init picks the next build pattern, sometimes replacing it
 * with a rolled chest pattern, rolls a gold or iron bonus scaled by the player's day, fills the
 * labels and starts the Sequence intro. Update then drains a fill bar over timeToChoose seconds,
 * and if the bar empties before an ad is chosen, the run ends through GameOver. The player can pay
 * gems or watch an ad, and both paths exit, call Refuel with the chosen pattern and grant the
 * bonus. The player can also skip to end the run at once.
 */
using UnityEngine;
using System.Collections;

public class SubScreenOutOfFuel : GameSubScreen
{
    float timer;

    UIWidget containerNext;
    UIWidget containerBonus;
    UIWidget containerItem;
    UIWidget containerButtons;
    UIWidget containerBottomRight;
    UILabel labelNext;
    UILabel labelCost;
    UILabel labelBonus;
    UILabel labelAmount;
    UISprite spriteIcon;
    UISprite spriteFill;
    UISprite spriteBonusIcon;
    UISprite spriteFuel;

    ButtonNGUI buttonWatchAd;
    ButtonNGUI buttonGems;
    ButtonNGUI buttonSkip;

    /// <summary>
    /// The bonus rolled in Init, granted only when a refuel happens.
    /// </summary>
    int bonusAmount;
    eResources bonusResource;

    /// <summary>
    /// Set when an ad is started, so the countdown can no longer end the run while the ad plays.
    /// </summary>
    bool choseAd;
    /// <summary>
    /// Set at the end of Sequence, which starts the countdown in Update.
    /// </summary>
    bool canTap;
    /// <summary>
    /// Counts taps since Init; a second tap starts the countdown even before canTap is set.
    /// </summary>
    int tapCount;

    float timeToChoose = 4f;

    /// <summary>
    /// The pattern handed to Refuel; when it is null the preview container is hidden and its labels
    /// are blanked.
    /// </summary>
    BuildPatternDef next;

    Vector3 buttonSkipMainPos = new Vector3(-60f, 66f);
    Vector3 buttonSkipHiddenPos = new Vector3(65f, 66f);

    /// <summary>
    /// Set by any tap in Update. skipping drops the Sequence waits still ahead, and a skipMod of 0
    /// sets the durations of the later tweens to 0.
    /// </summary>
    bool skipping;
    float skipMod = 1f;

    public override void Awake()
    {
        base.Awake();

        containerNext = transform.Find("containerNext").GetComponent<UIWidget>();
        containerBonus = containerNext.transform.Find("containerBonus").GetComponent<UIWidget>();
        containerItem = containerNext.transform.Find("containerItem").GetComponent<UIWidget>();
        containerButtons = transform.Find("containerButtons").GetComponent<UIWidget>();

        buttonWatchAd = containerButtons.transform.Find("buttonWatchAd").GetComponent<ButtonNGUI>();
        buttonGems = containerButtons.transform.Find("buttonGems").GetComponent<ButtonNGUI>();

        labelNext = containerItem.transform.Find("labelNext").GetComponent<UILabel>();
        labelBonus = containerBonus.transform.Find("labelBonus").GetComponent<UILabel>();
        labelCost = buttonGems.transform.Find("labelCost").GetComponent<UILabel>();
        labelAmount = transform.Find("labelAmount").GetComponent<UILabel>();

        spriteBonusIcon = containerBonus.transform.Find("spriteBonusIcon").GetComponent<UISprite>();
        spriteIcon = containerItem.transform.Find("spriteIcon").GetComponent<UISprite>();
        spriteFill = transform.Find("spriteFill").GetComponent<UISprite>();
        spriteFuel = transform.Find("spriteFuel").GetComponent<UISprite>();

        containerBottomRight = transform.Find("containerBottomRight").GetComponent<UIWidget>();
        buttonSkip = containerBottomRight.transform.Find("buttonSkip").GetComponent<ButtonNGUI>();
        buttonSkip.ClickCallback = SkipNow;

        buttonWatchAd.ClickCallback = ButtonWatchAd;
        buttonGems.ClickCallback = ButtonGems;

    }

    public override void Init(Context ctx = null)
    {
        // The object is activated first because Unity cannot start a coroutine on an inactive
        // GameObject, and Sequence is started below.
        gameObject.SetActive(true);
        timer = 0f;

        next = GameManager.Instance.Controller.nextBuildPattern;

        if (TinyUtils.RollChance(C.Settings.ChestOnRefuelChance))
        {
            // The weights 25, 15, 5 and 2 out of 47 favour ID 11 most and ID 14 least.
            int upgradeID = TinyUtils.GetWeightedChoice(new int[4] { 11, 12, 13, 14 }, new int[4] { 25, 15, 5, 2 });
            // A second roll, using the UpgradeChestChance attribute plus 20, raises the picked ID
            // by one, so IDs 11 to 15 can result.
            if (TinyUtils.RollChance(GameManager.Instance.GetAttribValue(eAttributes.UpgradeChestChance) + 20f))
            {
                upgradeID++;
            }
            next = BuildPatterns.GetDefByID(upgradeID);
        }

        containerNext.gameObject.SetActive(next != null);

        labelNext.text = (next != null) ? next.name : string.Empty;
        labelNext.color = (next != null) ? TinyUtils.HexToColor(C.RarityColors[(int)next.rarity]) : Color.white;
        labelCost.text = C.Settings.RefuelCost.ToString();
        // Red marks a gem balance below the refuel cost; ButtonGems does nothing in that case.
        labelCost.color = GameManager.Instance.HasResources(eResources.Gems, C.Settings.RefuelCost) ? Color.white : Color.red;

        spriteIcon.spriteName = (next != null) ? "patternIcon_" + next.ID.ToString() : string.Empty;

        int resourceChoice = TinyUtils.GetWeightedChoice(new int[2] { 0, 1 }, new int[2] { 75, 25 }); // GOLD, IRON
        int day = SaveManager.ActivePlayer.day;

        int dayScale = 1;

        int[] ranges = new int[2];
        bonusResource = eResources.Gold;
        switch (resourceChoice)
        {
            case 0: // GOLD
                ranges = new int[2] { 5, 15 };
                // Gold scales by day / 3 clamped to 1..25, so days 0 to 5 all give 1 and day 9
                // gives 3. Iron uses day / 6 clamped to 1..10.
                dayScale = Mathf.Clamp(day / 3, 1, 25);
                break;
            case 1: // IRON
                ranges = new int[2] { 1, 5 };
                dayScale = Mathf.Clamp(day / 6, 1, 10);
                bonusResource = eResources.Iron;
                break;
            case 2: // GEMS
                ranges = new int[2] { 1, 5 };
                dayScale = 1;
                bonusResource = eResources.Gems;
                break;
        }

        // Unity's integer Random.Range excludes the upper bound, so gold on day 9 yields 15 to 44.
        bonusAmount = Random.Range(ranges[0] * dayScale, ranges[1] * dayScale);

        labelBonus.text = "+" + bonusAmount.ToString() + " " + bonusResource.ToString();
        // The refuel seconds come from the RefuelAmount attribute and are shown in the button
        // colour through an NGUI colour tag.
        labelAmount.text = "Adds [" + C.UIColors[(int)eUIColors.Button] + "]" + GameManager.Instance.GetAttribValue(eAttributes.RefuelAmount) + "[-]s of Fuel";
        spriteBonusIcon.spriteName = "icon_" + bonusResource.ToString().ToLower();

        choseAd = false;

        ServerManager.ReportMetric(eMetrics.RefuelStart, 1f);

        Reset();
        StartCoroutine(Sequence());

        // The ad button is enabled only if a video is ready when the screen opens; ButtonWatchAd
        // checks readiness again on tap.
        buttonWatchAd.Active = AdsManager.IsVideoReady();
    }

    /// <summary>
    /// Clears the skip state and tap count and places each element at the start of its Sequence
    /// tween: the screen transparent, the panels and fuel sprite off-screen, the bar full and the
    /// skip button hidden.
    /// </summary>
    void Reset()
    {
        skipping = false;
        skipMod = 1f;

        containerMain.alpha = 0f;
        containerButtons.transform.localPosition = new Vector3(0, -500, 0);
        containerBonus.transform.localPosition = new Vector3(-1000, 36, 0);
        containerItem.transform.localPosition = new Vector3(1000, 36, 0);
        spriteFill.fillAmount = 1f;

        spriteFuel.transform.localPosition = new Vector3(-800, 152, 0);
        labelAmount.transform.localPosition = new Vector3(800, 124, 0);

        buttonSkip.transform.localPosition = buttonSkipHiddenPos;
        canTap = false;
        tapCount = 0;
    }

    /// <summary>
    /// Slides the elements in one after another. Each wait is checked against skipping at that
    /// moment, so a tap mid-intro drops only the waits still ahead, and every tween started after
    /// the tap uses skipMod 0.
    /// </summary>
    IEnumerator Sequence()
    {
        if (!skipping)
            yield return new WaitForSeconds(0.5f);

        StartCoroutine(TinyUtils.Fade(containerMain, 0f, 1f, 0.25f));

        if (!skipping)
            yield return new WaitForSeconds(0.25f);

        StartCoroutine(
            TinyUtils.Move(
                spriteFuel.transform,
                new Vector3(-800, 152, 0),
                new Vector3(-170, 152, 0),
                0.25f * skipMod,
                AnimCurves.Instance.animCurves[(int)eAnimCurves.CurveSqrt]));

        StartCoroutine(
            TinyUtils.Move(
                labelAmount.transform,
                new Vector3(800, 124, 0),
                new Vector3(-108, 124, 0),
                0.25f * skipMod,
                AnimCurves.Instance.animCurves[(int)eAnimCurves.CurveSqrt]));


        if (!skipping)
            yield return new WaitForSeconds(0.25f);

        StartCoroutine(
            TinyUtils.Move(
                containerButtons.transform,
                new Vector3(0, -500, 0),
                new Vector3(0, -268, 0),
                0.25f * skipMod,
                AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));

        if (!skipping)
            yield return new WaitForSeconds(0.25f);

        StartCoroutine(
            TinyUtils.Move(
                containerBonus.transform,
                new Vector3(-1000, 36, 0),
                new Vector3(-268, 36, 0),
                0.25f * skipMod,
                AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));

        if (!skipping)
            yield return new WaitForSeconds(0.15f);
        StartCoroutine(
            TinyUtils.Move(
                containerItem.transform,
                new Vector3(1000, 36, 0),
                new Vector3(268, 36, 0),
                0.25f * skipMod,
                AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));

        if (!skipping)
            yield return new WaitForSeconds(0.25f);

        StartCoroutine(
            TinyUtils.Move(
                buttonSkip.transform,
                buttonSkipHiddenPos,
                buttonSkipMainPos,
                0.1f * skipMod,
                AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));

        if (!skipping)
            yield return new WaitForSeconds(0.25f);

        // The countdown in Update starts from here unless two taps have already started it.
        canTap = true;
    }

    void Update()
    {
        // Holding input doubles the drain: with timeToChoose at 4, the bar empties after 2 s of
        // holding, and at a timer of 1 the fill is 0.75.
        int multiplier = GameManager.Instance.GetPlayerInputHolding() ? 2 : 1;
        if (GameManager.Instance.GetPlayerInputted())
        {
            // Any tap also skips the rest of the intro.
            tapCount++;
            skipping = true;
            skipMod = 0f;
        }

        if (canTap || tapCount > 1)
        {
            timer += Time.deltaTime * multiplier;

            spriteFill.fillAmount = 1f - (timer / timeToChoose);

            if (timer > timeToChoose && !choseAd)
            {
                // Pushing the timer far below zero keeps this branch from firing again on later
                // frames, and the exiting check stops a second GameOver.
                timer = -100f;
                if (!exiting)
                {
                    GameManager.Instance.GameOver(GameManager.Instance.Controller.curBuildPattern, false, true);
                    Exit();
                }
            }
        }
    }

    #region BUTTON METHODS
    void ButtonWatchAd()
    {
        // Ignored once the screen is exiting, so an ad cannot start after the run has ended or a
        // refuel was bought.
        if (!exiting)
        {
            if (AdsManager.IsVideoReady(AdsManager.GetAdNetwork(eAdType.Video)) && ServerManager.CheckConnectionCached())
            {
                choseAd = true;//DONT LET FILL FINISH!
                AdsManager.ShowVideoAd(true, RefuelConfirm);
            }
            else
            {
                UIManager.Instance.SetPopup(ePopups.Squire, new object[3] { "Whoops! No ads are available. Please try again later.", null, "_red" });
            }
        }
    }

    /// <summary>
    /// Ad callback; it only shows the confirmation popup, whose callback runs WatchedAdSuccess.
    /// </summary>
    void RefuelConfirm()
    {
        UIManager.Instance.SetPopup(ePopups.Squire, new object[2] { "Boss, we're refueled. Let's get back to Smithin'!", new System.Action(WatchedAdSuccess) });
    }

    void WatchedAdSuccess()
    {
        // The refuel and the bonus are applied only after the popup's callback runs, not when the
        // ad finishes. Exit makes the game active, so it comes first: the refuel then pauses it.
        Exit();
        GameManager.Instance.Refuel(next);
        GameManager.Instance.ModifyResources(bonusResource, bonusAmount);

        ServerManager.ReportMetric(eMetrics.RefuelWatchedAd, 1f);
    }

    /// <summary>
    /// The paid refuel checks the gem balance and the exiting flag, removes RefuelCost gems, and
    /// then keeps the same Exit-before-Refuel order as the ad path.
    /// </summary>
    void ButtonGems()
    {
        if (GameManager.Instance.HasResources(eResources.Gems, C.Settings.RefuelCost) && !exiting)
        {
            GameManager.Instance.ModifyResources(eResources.Gems, -C.Settings.RefuelCost);
            Exit();
            GameManager.Instance.Refuel(next);
            GameManager.Instance.ModifyResources(bonusResource, bonusAmount);

            ServerManager.ReportMetric(eMetrics.RefuelPaidGems, 1f);
        }
    }

    /// <summary>
    /// Ends the run at once with the same GameOver call that the timeout uses.
    /// </summary>
    void SkipNow()
    {
        if (!exiting)
        {
            GameManager.Instance.GameOver(GameManager.Instance.Controller.curBuildPattern, false, true);
            Exit();
        }
    }
    #endregion

    /// <summary>
    /// Every way out of this screen calls this method, so the game state is set back to Active
    /// after the base exit.
    /// </summary>
    public override void Exit()
    {
        base.Exit();
        GameManager.Instance.CurGameState = GameState.Active;
    }
}
