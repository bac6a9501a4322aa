/*
 * Shows a video-ad reward offer. Init picks a random teaser line and a random offer, pauses the
 * game, and plays an intro that slides in a TV sprite, widens the background, lowers the title,
 * fades in the text and raises the bottom bar. Watching an ad through AdsManager grants the offer
 * through Use and shows a thank-you popup whose action runs the closing slide-out, which ends in
 * Exit to resume the game. Reset returns every animated element to its hidden start pose, so each
 * opening replays from the same state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SubScreenVideoAdOffer : GameSubScreen
{
    UIWidget containerInfo, containerBottom;
    UILabel labelOffer, labelDesc,labelTitle, labelCurrencyAmount;
    UISprite spriteBG, spriteCurrencyIcon;
    ButtonNGUI buttonWatchAd, buttonClose;
    Transform  spriteTV;

    /// <summary>
    /// A new offer is chosen in each Init; WatchedAd and Sequence read it.
    /// </summary>
    VideoAdOfferDef videoAdOffer;

    /// <summary>
    /// Holds the teaser lines for the bottom bar; one is picked at random each time the screen
    /// opens.
    /// </summary>
    string[] offerText = new string[]{
      "GET BONUS?",

      "C'MON DO EET. DOO EET NOW!",
      "WATCH AD?",
      "I WOULD IF I WERE YOU...",
      "MORE ADS = MORE UPDATES!",
      "GET OFFER?",
    };

    #region Init

    public override void Awake()
    {
        base.Awake();

        containerInfo    = transform.Find("containerInfo").GetComponent<UIWidget>();
        containerBottom  = transform.Find("containerBottom").GetComponent<UIWidget>();
        labelDesc        = containerInfo.transform.Find("labelDesc").GetComponent<UILabel>();
        labelTitle       = containerInfo.transform.Find("labelTitle").GetComponent<UILabel>();
        labelCurrencyAmount = containerInfo.transform.Find("labelAmount").GetComponent<UILabel>();
        spriteBG            = containerInfo.transform.Find("spriteBG").GetComponent<UISprite>();
        spriteCurrencyIcon  = labelCurrencyAmount.transform.Find("spriteIcon").GetComponent<UISprite>();
        spriteTV            = containerInfo.transform.Find("spriteTv");

        labelOffer       = containerBottom.transform.Find("label").GetComponent<UILabel>();
        buttonWatchAd    = containerBottom.transform.Find("buttonWatchAd").GetComponent<ButtonNGUI>();
        buttonClose      = containerBottom.transform.Find("buttonNo").GetComponent<ButtonNGUI>();


        buttonWatchAd.ClickCallback  = WatchAd;
        buttonClose.ClickCallback    = Hide;

        // Hides everything at startup so nothing is visible before the first Init.
        Reset ();
    }

    private void WatchAd()
    {        
        // if we are online, try to show an ad
        if (AdsManager.IsVideoReady(AdsManager.GetAdNetwork(eAdType.Video)) && ServerManager.CheckConnectionCached()) 
        {
            // WatchedAd is passed as the completion callback, so the reward path starts only from
            // the ads manager.
            AdsManager.ShowVideoAd(true, WatchedAd, false, eAdNetworks.None);
        } else {
            UIManager.Instance.SetPopup(ePopups.Squire, new object[]{"Whoops! No ads are available. Please try again later.", null, "_red"});
        }
    }

    private void WatchedAd()
    {
        // The offer is granted first, and the popup is then given an action that runs Hide.
        videoAdOffer.Use();
        UIManager.Instance.SetPopup(ePopups.Squire, new object[]{ "Thanks for watching! Enjoy your reward of " + videoAdOffer.value + " " + videoAdOffer.resourceType + "!.", new Action(() => {Hide();}) });

    }

    private void Hide()
    {
        StartCoroutine(EndSequence());
    }

    #endregion

    public override void Init (Context ctx = null)
    {
        base.Init(ctx);

        // Pauses gameplay while the offer is open; Exit sets the state back to Active.
        GameManager.Instance.CurGameState = GameState.Inactive;
        // Random.Range with int arguments excludes the upper bound, so the index covers 0 to
        // Length-1 of the six lines.
        labelOffer.text = offerText[UnityEngine.Random.Range (0, offerText.Length)];

        videoAdOffer = VideoAdOfferData.GetRandomOffer();
        labelDesc.text = videoAdOffer.desc.Replace("[value]", videoAdOffer.value.ToString());

        // This visibility is set here, then hidden again by Reset below; Sequence shows the label
        // at the fade step.
        labelCurrencyAmount.gameObject.SetActive(videoAdOffer.IsResource);
        labelCurrencyAmount.text = "+" + videoAdOffer.value.ToString();
        spriteCurrencyIcon.spriteName = "icon_"+ videoAdOffer.resourceType.ToString().ToLower();

        ServerManager.ReportMetric (eMetrics.VideoAdOfferStart, 1f);

        // Reset runs after the texts are set so the elements start hidden and off-screen before
        // Sequence animates them.
        Reset();
        StartCoroutine (Sequence ());

    }

    private IEnumerator Sequence()
    {
        yield return new WaitForSeconds (.1f);
        containerInfo.gameObject.SetActive (true);
        spriteTV.gameObject.SetActive(true);
        float time = .25f;
        float timer = 0;
        while (timer < time)
        {
            timer += Time.deltaTime;
            // The x position goes from -1000 at curve value 0 to -395 at curve value 1, sliding
            // the TV in from the left.
            float xValue = -1000 + 605 * AnimCurves.Instance.animCurves [(int)eAnimCurves.ExpoOut].Evaluate (timer/time);
            spriteTV.localPosition = new Vector3(xValue, 50,0);

            yield return null;
        }
        // Each loop stops once timer passes time, so the end pose is assigned explicitly here.
        spriteTV.localPosition = new Vector3(-395, 50,0);

        spriteBG.gameObject.SetActive (true);
        labelTitle.gameObject.SetActive (true);
        time = .25f;
        timer = 0;
        while (timer < time)
        {
            timer += Time.deltaTime;
            // The background width follows -2 plus 235 times the curve, while the title moves from
            // y 600 toward 160 (600 minus 440).
            float bgX = -2 + 235 * AnimCurves.Instance.animCurves [(int)eAnimCurves.ExpoOut].Evaluate (timer/time); 
            spriteBG.SetDimensions (Mathf.RoundToInt(bgX), 58);
            float lY = 600 - 440 * AnimCurves.Instance.animCurves [(int)eAnimCurves.ExpoOut].Evaluate (timer/time); 
            labelTitle.transform.localPosition = new Vector3(144, lY, 0);
            yield return null;
        }
        spriteBG.SetDimensions (237, 58);
        labelTitle.transform.localPosition = new Vector3(144, 160, 0);

        labelDesc.gameObject.SetActive (true);
        labelDesc.alpha = 0;

        // Shown only for resource offers, as in Init, since Reset hid it again.
        labelCurrencyAmount.gameObject.SetActive(videoAdOffer.IsResource);
        time = .25f;
        timer = 0;
        while (timer < time)
        {
            timer += Time.deltaTime;
            labelDesc.alpha = timer/time;
            labelCurrencyAmount.alpha = timer/time;
            yield return null;
        }
        labelDesc.alpha = 1;

        yield return new WaitForSeconds (.15f);
        containerBottom.gameObject.SetActive (true);
        time = .25f;
        timer = 0;
        while (timer < time)
        {
            timer += Time.deltaTime;
            // The top anchor rises from -650 at curve value 0 to 0 at curve value 1, bringing the
            // bottom bar up.
            float anchor = -650 + 650 * AnimCurves.Instance.animCurves [(int)eAnimCurves.ExpoOut].Evaluate (timer/time);
            containerBottom.topAnchor.absolute = Mathf.RoundToInt(anchor);
            yield return null;
        }

        containerBottom.alpha = 1;

    }
    private IEnumerator EndSequence()
    {
        yield return new WaitForSeconds (.1f);
        float time = .25f;
        float timer = 0;
        while (timer < time)
        {
            timer += Time.deltaTime;
            // A curve value of 0 leaves both elements at their open positions (x 0 and anchor 0).
            // A value of 1 moves them to -1000 and -650, sliding the panel left and the bar down.
            float xValue = -1000 + 1000 * (1f - AnimCurves.Instance.animCurves [2].Evaluate (timer/time));
            containerInfo.transform.localPosition = new Vector3(xValue, 34, 0);

            float anchor = -650 + 650 * (1f - AnimCurves.Instance.animCurves [2].Evaluate (timer/time));
            containerBottom.topAnchor.absolute = Mathf.RoundToInt(anchor);


            yield return null;
        }

        // Exit runs only after the slide-out, and it also restores the game state.
        Exit();



    }

    private void Reset()
    {
        containerInfo.gameObject.SetActive (false);
        // The x position is set back to 0 because EndSequence leaves the panel at its slid-out
        // position.
        containerInfo.transform.localPosition = new Vector3(0,34,0);
        spriteBG.gameObject.SetActive (false);
        spriteBG.SetDimensions (2, 58);
        spriteTV.gameObject.SetActive(false);
        spriteTV.localPosition = new Vector3(-1000, 0,0);
        labelTitle.gameObject.SetActive (false);
        labelTitle.transform.localPosition = new Vector3(144, 600, 0);
        labelDesc.gameObject.SetActive (false);
        labelCurrencyAmount.gameObject.SetActive(false);
        containerBottom.gameObject.SetActive (false);
        containerBottom.topAnchor.absolute = -650;
    }

    public override void Exit()
    {
        base.Exit();
        // Resumes the gameplay that Init paused, whichever button closes the screen.
        GameManager.Instance.CurGameState = GameState.Active;

    }
}
