/*
 * Shows the result screen after a forge attempt. Init reads the pattern ID and success flag from
 * the context, fills the labels, icon and discounted retry cost, and then Reset hides every
 * animated widget before the Sequence coroutine brings them in. On success a level-up animation
 * and a success banner play. On failure a failed banner and a retry panel slide in, offering a new
 * forge of the same pattern for discounted iron or for watching a video ad. The discountCost
 * computed in Init is shared with RetryIron, so the price shown and the price charged match.
 */
using System.Collections;
using UnityEngine;

public class SubScreenForgeOver : GameSubScreen
{
    UIWidget AnchorBot;
    UIWidget containerSuccess;
    UIWidget containerFailed;
    UIWidget containerRetry;
    UILabel labelName;
    UILabel labelDesc;
    UILabel labelCost;
    UILabel labelDiscount;
    UISprite spriteIcon;
    UISprite spriteSuccess;
    UISprite spriteFailed;
    UISprite spriteDiscount;

    float timer;

    /// <summary>
    /// Set in Init from the context ID and kept for the animation and for every button handler
    /// afterwards.
    /// </summary>
    BuildPatternDef SelectedPattern;

    ButtonNGUI buttonOkay;
    AnimatedSprite spriteLevelUp;

    /// <summary>
    /// Retry price in iron after the capped discount, computed in Init and charged by RetryIron.
    /// </summary>
    int discountCost;

    float buttonDelay = 1f;

    /// <summary>
    /// Caches each widget by its path in the hierarchy and wires the three buttons. A missing child
    /// makes Find return null and the chained GetComponent call throw, so the prefab layout must
    /// match these names.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        AnchorBot = transform.Find("AnchorBot").GetComponent<UIWidget>();
        containerSuccess = transform.Find("containerSuccess").GetComponent<UIWidget>();
        containerFailed = transform.Find("containerFailed").GetComponent<UIWidget>();
        containerRetry = AnchorBot.transform.Find("containerRetry").GetComponent<UIWidget>();
        labelName = transform.Find("labelName").GetComponent<UILabel>();
        labelDesc = transform.Find("labelDesc").GetComponent<UILabel>();
        // The cost label and the discount badge both sit inside the iron button of the retry
        // panel.
        labelCost = containerRetry.transform.Find("buttonIron").transform.Find("labelCost").GetComponent<UILabel>();
        spriteIcon = transform.Find("spriteIcon").GetComponent<UISprite>();
        spriteSuccess = containerSuccess.transform.Find("spriteSuccess").GetComponent<UISprite>();
        spriteFailed = transform.Find("spriteFailed").GetComponent<UISprite>();
        spriteDiscount = containerRetry.transform.Find("buttonIron").transform.Find("spriteDiscount").GetComponent<UISprite>();
        labelDiscount = spriteDiscount.transform.Find("labelDiscount").GetComponent<UILabel>();
        buttonOkay = AnchorBot.transform.Find("containerButtonBack").Find("buttonBack").GetComponent<ButtonNGUI>();
        buttonOkay.ClickCallback = ButtonClose;
        containerRetry.transform.Find("buttonIron").GetComponent<ButtonNGUI>().ClickCallback = RetryIron;
        containerRetry.transform.Find("buttonWatchAd").GetComponent<ButtonNGUI>().ClickCallback = RetryAd;
        spriteLevelUp = transform.Find("spriteLevelUp").GetComponentInChildren<AnimatedSprite>();
    }

    public override void Init(Context ctx = null)
    {
        base.Init(ctx);

        // Without a context the screen falls back to pattern 0 and a failed result. With a
        // context, the two values must be an int and a bool for the casts to succeed.
        int ID = (ctx != null ? (int)ctx["ForgeID"] : 0);
        bool wasSuccess = (ctx != null ? (bool)ctx["ForgeStatus"] : false);

        SelectedPattern = BuildPatterns.Data[ID];

        discountCost = SelectedPattern.GetForgeCost();
        // Example: a forge cost of 100 with a discount setting of 0.2 removes RoundToInt(20) = 20,
        // leaving 80. A setting of 0.7 is capped at 0.5, leaving 50.
        discountCost = discountCost - Mathf.RoundToInt(discountCost * Mathf.Min(0.5f, C.Settings.ForgeRetryDiscount));

        labelName.text = SelectedPattern.name.ToUpper();
        labelName.color = TinyUtils.HexToColor(C.RarityColors[(int)SelectedPattern.rarity]);
        // The extra sentence is added only when the pattern now stands at level 1. At level 0 the
        // failure text explains that a successful forge is needed first.
        string extraMessage = SelectedPattern.GetLevel() == 1 ? " It will now appear while Smithing!" : string.Empty;
        string failMessage = SelectedPattern.GetLevel() == 0 ? "You must successfully forge an item before it appears during smithing." : "is still level " + SelectedPattern.GetLevel() + ".\n\nSmith harder next time.";
        string levelMessage = SelectedPattern.IsMaxed ? "Max Level" : "Level " + SelectedPattern.GetLevel();
        // The level text is wrapped in NGUI colour tags: [00FF00] switches to green and [-]
        // restores the previous colour.
        labelDesc.text = wasSuccess ? "is now [00FF00]" + levelMessage + "[-]!" + extraMessage + "\n\nKeep Smithing!" : failMessage;
        labelCost.text = discountCost.ToString();
        // The badge shows the discount actually applied, capped at 50% like the cost above.
        labelDiscount.text = (Mathf.Min(0.5f, C.Settings.ForgeRetryDiscount) * 100f).ToString("0") + "%\nDiscount";
        // The colour is checked against the discounted cost, as the label and RetryIron use it.
        labelCost.color = GameManager.Instance.HasResources(eResources.Iron, discountCost) ? Color.white : Color.red;

        spriteIcon.spriteName = "patternIcon_" + SelectedPattern.ID.ToString();

        // Only one of the two result containers is visible, chosen by the success flag.
        containerSuccess.gameObject.SetActive(wasSuccess);
        containerFailed.gameObject.SetActive(!wasSuccess);

        // Reset must run before Sequence so every animated widget starts from the hidden,
        // off-screen values the tweens move from, even if the screen was shown before.
        Reset();
        // StartCoroutine runs Sequence up to its first yield at once, so the sound and metric
        // below start together with the fade-in.
        StartCoroutine(Sequence(wasSuccess));

        if (wasSuccess)
        {
            SoundManager.Instance.Play2DSound(eSFX.Success);
            // Only successes are reported as a metric here.
            ServerManager.ReportMetric(eMetrics.ForgeSuccess, ID);
        }
        else
            SoundManager.Instance.Play2DSound(eSFX.Failure);
    }

    /// <summary>
    /// Puts the widgets at the start values of the Sequence animations: both banners transparent at
    /// y 600, the description, icon and failed container transparent, the retry panel below the
    /// screen and the discount badge at its left position.
    /// </summary>
    void Reset()
    {
        buttonOkay.GetComponent<UIWidget>().alpha = 0f;
        spriteSuccess.alpha = 0f;
        spriteSuccess.transform.position = new Vector3(0, 600, 0);
        spriteFailed.alpha = 0f;
        spriteFailed.transform.position = new Vector3(0, 600, 0);
        spriteLevelUp.gameObject.SetActive(false);
        labelDesc.alpha = 0f;
        spriteIcon.alpha = 0f;
        containerFailed.alpha = 0f;
        containerRetry.transform.localPosition = new Vector3(0, -600, 0);
        spriteDiscount.transform.localPosition = new Vector3(-28f, 0.8f, 0);
    }

    /// <summary>
    /// Plays the reveal in timed steps. It fades in the screen over 0.25 s, drops the chosen banner
    /// from y 600 to 220 while the icon and description fade in, waits 0.2 s and fades in the close
    /// button. On failure only, it waits another 0.2 s, then slides up the retry panel and moves
    /// the discount badge right. Each tween runs as its own coroutine, so the waits only stagger
    /// when they start.
    /// </summary>
    IEnumerator Sequence(bool wasSuccess)
    {
        // Visibility is set again here so the retry panel appears only on failure.
        containerFailed.gameObject.SetActive(!wasSuccess);
        containerSuccess.gameObject.SetActive(wasSuccess);
        containerRetry.gameObject.SetActive(!wasSuccess);
        StartCoroutine(TinyUtils.Fade(containerMain, 0f, 1f, 0.25f));
        yield return new WaitForSeconds(0.25f);

        if (wasSuccess)
        {
            spriteLevelUp.gameObject.SetActive(true);
            spriteLevelUp.Play();

            StartCoroutine(TinyUtils.Fade(spriteSuccess, 0f, 1f, 0.25f));
            StartCoroutine(
                TinyUtils.Move(
                    spriteSuccess.transform,
                    new Vector3(0, 600, 0),
                    new Vector3(0, 220, 0),
                    0.25f,
                    AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
        }
        else
        {
            StartCoroutine(TinyUtils.Fade(spriteFailed, 0f, 1f, 0.25f));
            StartCoroutine(
                TinyUtils.Move(
                    spriteFailed.transform,
                    new Vector3(0, 600, 0),
                    new Vector3(0, 220, 0),
                    0.25f,
                    AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
        }

        StartCoroutine(TinyUtils.Fade(spriteIcon, 0f, 1f, 0.25f));
        StartCoroutine(TinyUtils.Fade(labelDesc, 0f, 1f, 0.25f));

        // A maxed pattern also turns on the confetti component, on success or failure alike.
        if (SelectedPattern.IsMaxed)
            UIManager.Instance.SetCmp(eGameCmps.Confetti);

        yield return new WaitForSeconds(0.2f);

        StartCoroutine(TinyUtils.Fade(buttonOkay.GetComponent<UIWidget>(), 0f, 1f, 0.25f));

        if (!wasSuccess)
        {
            StartCoroutine(TinyUtils.Fade(containerFailed, 0f, 1f, 0.25f));

            yield return new WaitForSeconds(0.2f);
            StartCoroutine(
                TinyUtils.Move(
                    containerRetry.transform,
                    new Vector3(0, -300, 0),
                    new Vector3(0, 0, 0),
                    0.25f,
                    AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));

            StartCoroutine(
                TinyUtils.Move(
                    spriteDiscount.transform,
                    new Vector3(-28f, 0.8f, 0f),
                    new Vector3(22f, 0.8f, 0f),
                    0.15f,
                    AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut],
                    false,
                    0.25f));
        }
        yield return null;
    }


    #region BUTTON METHODS

    /// <summary>
    /// An ad retry needs a ready video on the video ad network and a cached connection check.
    /// Otherwise a popup with no callback says no ads are available, and nothing else changes.
    /// </summary>
    void RetryAd()
    {
        if (AdsManager.IsVideoReady(AdsManager.GetAdNetwork(eAdType.Video)) && ServerManager.CheckConnectionCached())
        {
            AdsManager.ShowVideoAd(true, WatchedAd);
        }
        else
        {
            UIManager.Instance.SetPopup(ePopups.Squire, new object[3] { "Whoops! No ads are available. Please try again later.", null, "_red" });
        }
    }

    /// <summary>
    /// Runs after the ad. The retry starts only when the popup calls WatchedAdSuccess through the
    /// callback passed with the message.
    /// </summary>
    void WatchedAd()
    {
        ServerManager.ReportMetric(eMetrics.ForgeRetryWatchedAd, 1f);
        UIManager.Instance.SetPopup(ePopups.Squire, new object[2] { "Thanks for watching, prepare to Forge!", new System.Action(WatchedAdSuccess) });
    }

    /// <summary>
    /// Starts a new forge of the same pattern without spending iron, then closes this screen.
    /// </summary>
    void WatchedAdSuccess()
    {
        GameManager.Instance.StartGame(GameMode.Forge, SelectedPattern.ID);
        Exit();
    }

    /// <summary>
    /// Needs a pattern and at least discountCost iron; if either check fails the tap does nothing.
    /// The cost is removed before the new forge starts.
    /// </summary>
    void RetryIron()
    {
        if (SelectedPattern != null && GameManager.Instance.HasResources(eResources.Iron, discountCost))
        {
            GameManager.Instance.ModifyResources(SelectedPattern.GetForgeResource(), -discountCost);
            GameManager.Instance.StartGame(GameMode.Forge, SelectedPattern.ID);

            ServerManager.ReportMetric(eMetrics.ForgeRetryPaidIron, 1f);
            Exit();
        }
    }

    /// <summary>
    /// In Forge mode the forge subscreen is reopened for the same pattern with a fresh context,
    /// which the using block disposes after the call. In any other mode this screen just exits. The
    /// start screen is made active in both cases.
    /// </summary>
    void ButtonClose()
    {
        if (GameManager.Instance.CurGameMode == GameMode.Forge)
        {
            using (Context ctx = Context.Get())
            {
                ctx["ForgeID"] = SelectedPattern.ID;
                UIManager.Instance.SetSubscreen(eSubscreen.Forge, ctx);
            }
        }
        else
            Exit();

        UIManager.Instance.SetActiveScreen(eScreens.Start);
    }
    #endregion
}
