/*
 * Offers the player one music track they don't own yet, priced in either gold or gems. Init picks
 * the track, previews it, prices it and plays a staged reveal. A purchase takes the resource,
 * marks the track as found and closes the screen. Closing without buying restores the music that
 * was playing before. The game state is set inactive on Init and back to active on Exit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SubScreenMusicFound : GameSubScreen {

    UIWidget containerBottom;
    UIWidget containerInfo;
    UILabel labelTitle;
    UILabel labelName;
    UILabel labelNumber;
    UILabel labelCostGold;
    UILabel labelCostGem;
    UISprite spriteBG;
    ButtonNGUI buttonGold;
    ButtonNGUI buttonGems;
    ButtonNGUI buttonClose;
    Transform spriteJuke;
    

    /// <summary>
    /// The offered track's index into musicFound, or -1 when GetUnownedMusicTrack returns -1.
    /// </summary>
    int trackId;
    int costGold;
    int costGem;
    
    /// <summary>
    /// The player's music selection when the offer opened, restored by ButtonClose.
    /// </summary>
    eMusic startTrack;

    public override void Awake() {
        base.Awake();

        containerBottom = transform.Find("containerBottom").GetComponent<UIWidget>();
        containerInfo = transform.Find("containerInfo").GetComponent<UIWidget>();

        buttonGems = containerBottom.transform.Find("buttonGems").GetComponent<ButtonNGUI>();
        buttonGold = containerBottom.transform.Find("buttonGold").GetComponent<ButtonNGUI>();

        spriteBG = containerInfo.transform.Find("spriteBG").GetComponent<UISprite>();
        labelTitle = containerInfo.transform.Find("labelTitle").GetComponent<UILabel>();
        labelName = containerInfo.transform.Find("labelName").GetComponent<UILabel>();
        labelNumber = labelName.transform.Find("labelNumber").GetComponent<UILabel>();
        labelCostGold = buttonGold.transform.GetComponentInChildren<UILabel>();
        labelCostGem = buttonGems.transform.GetComponentInChildren<UILabel>();
        spriteJuke = containerInfo.transform.Find("sprite");

        buttonClose = transform.Find("containerTopRight").transform.Find("buttonClose").GetComponent<ButtonNGUI>();

        buttonClose.ClickCallback = ButtonClose;
        buttonGold.ClickCallback = BuyGold;
        buttonGems.ClickCallback = BuyGem;

        ServerManager.ReportMetric(eMetrics.MusicTrackOfferStart, 1);

        // At this point the costs are still 0; Init calls Reset again once prices are known.
        Reset();
    }

    /// <summary>
    /// Hidden at once, so a second tap cannot start a second closing sequence.
    /// </summary>
    void ButtonClose() {

        // Hidden at once so a second tap cannot start a second closing sequence.
        buttonClose.gameObject.SetActive(false);

        SoundManager.Instance.Play2DSound(eSFX.RecordScratch);

        SoundManager.Instance.SetMusicTrack(startTrack, 0.3f);
        Hide();
    }

    void BuyGold() {
        // Reset already disables unaffordable buttons; the check repeats this rule at purchase
        // time. AddTrack calls Exit, so the metric and BuyEffect run after the screen has closed.
        if (GameManager.Instance.HasResources(eResources.Gold, costGold)) {
            GameManager.Instance.ModifyResources(eResources.Gold, -costGold, true);
            AddTrack();

            ServerManager.ReportMetric(eMetrics.MusicTrackOfferBoughtGold, 1);

            BuyEffect();
        }
    }

    void BuyGem() {
        if (GameManager.Instance.HasResources(eResources.Gems, costGem)) {
            GameManager.Instance.ModifyResources(eResources.Gems, -costGem, true);
            AddTrack();

            ServerManager.ReportMetric(eMetrics.MusicTrackOfferBoughtGems, 1);

            BuyEffect();
        }
    }

    void BuyEffect() {
        UIManager.Instance.SetCmp(eGameCmps.TextNotif, "MUSIC TRACK ADDED!");
        UIManager.Instance.SetCmp(eGameCmps.Confetti, null);

        AchievementData.UpdateProgress(eAchievementGoal.AcquireRecord, 1);
    }

    void Hide() {
        StartCoroutine(EndSequence());
    }

    public override void Init(Context ctx = null) {
        base.Init(ctx);

        // Stays inactive until Exit sets it back to active, whichever way the screen closes.
        GameManager.Instance.CurGameState = GameState.Inactive;

        // The gold price rises once the player has found more than two tracks. With 5 found, it is
        // MusicTrackCosts[1] plus 3 times MusicTrackCosts[2]; with 0 to 2 found, it is
        // MusicTrackCosts[1] alone. The gem price is fixed.
        costGold = C.Settings.MusicTrackCosts[1] + Mathf.Max(TinyUtils.GetSum(SaveManager.ActivePlayer.musicFound) - 2, 0) * C.Settings.MusicTrackCosts[2];
        costGem = C.Settings.MusicTrackCosts[0];

        startTrack = (eMusic)SaveManager.ActivePlayer.musicTrackIndex;

        trackId = GameManager.Instance.GetUnownedMusicTrack();

        // Must come after the costs are set, because it colours the prices and enables the buy
        // buttons from them.
        Reset();

        // A track id of -1 or above 9 closes the screen at once without any preview.
        if (trackId != -1 && trackId <= 9) {

            SoundManager.Instance.Play2DSound(eSFX.RecordScratch);

            SoundManager.Instance.SetMusicTrack((eMusic)trackId, 0.3f);

            labelCostGem.text = costGem.ToString();
            labelCostGold.text = costGold.ToString();

            labelName.text = C.MusicTrackNames[trackId].ToUpper();
            labelNumber.text = "#" + trackId.ToString() + "/" + 8.ToString();

            StartCoroutine(Sequence());
        } else {
            Exit();
        }
    }

    /// <summary>
    /// Puts every piece back in its hidden starting place for Sequence: the jukebox off to the
    /// left, the background 2 wide, the title high and the bottom bar 650 units down.
    /// </summary>
    void Reset() {
        containerInfo.gameObject.SetActive(false);
        containerInfo.transform.localPosition = new Vector3(0, 34, 0);

        spriteBG.gameObject.SetActive(false);
        spriteBG.SetDimensions(2, 58);
        spriteJuke.gameObject.SetActive(false);
        spriteJuke.localPosition = new Vector3(-1000, 0, 0);
        labelTitle.gameObject.SetActive(false);
        labelTitle.transform.localPosition = new Vector3(116, 160, 0);
        labelName.gameObject.SetActive(false);

        containerBottom.gameObject.SetActive(false);
        containerBottom.topAnchor.absolute = -650;


        buttonClose.gameObject.SetActive(false);
        bool gemOk = GameManager.Instance.HasResources(eResources.Gems, costGem);
        bool goldOk = GameManager.Instance.HasResources(eResources.Gold, costGold);

        labelCostGem.color = gemOk  ? Color.white : Color.red;
        labelCostGold.color = goldOk  ? Color.white : Color.red;

        buttonGems.Active = gemOk;
        buttonGold.Active = goldOk;
    }

    /// <summary>
    /// Reveals the pieces in stages, each animated over 0.25s along the ExpoOut curve.
    /// </summary>
    IEnumerator Sequence() {

        yield return new WaitForSeconds(0.1f);

        containerInfo.gameObject.SetActive(true);
        spriteJuke.gameObject.SetActive(true);

        float time = 0.25f;
        float i = 0;
        while (i < time) {

            i += Time.deltaTime;

            // The jukebox slides from x -1000 to -435 (that is, -1000 plus 565). The position is
            // set exactly after the loop because the last frame can overshoot time.
            float x = -1000 + 565 * AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut].Evaluate(i/time);

            spriteJuke.localPosition = new Vector3(x, 10, 0);

            yield return null;
        }

        spriteJuke.localPosition = new Vector3(-435, 10, 0);


        spriteBG.gameObject.SetActive(true);
        labelTitle.gameObject.SetActive(true);
        time = 0.25f;
        i = 0;
        while (i < time) {

            i += Time.deltaTime;

            // Grows the background width and drops the title from y 600 to 160 together; both are
            // then snapped to their final values.
            float x = -2 + 235 * AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut].Evaluate(i/time);

            spriteBG.SetDimensions(Mathf.RoundToInt(x), 58);


            float y = 600 - 440 * AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut].Evaluate(i / time);
            labelTitle.transform.localPosition = new Vector3(116, y, 0);

            yield return null;
        }

        spriteBG.SetDimensions(237, 58);
        labelTitle.transform.localPosition = new Vector3(116, 160, 0);

        labelName.gameObject.SetActive(true);
        labelName.alpha = 0;
        time = 0.25f;
        i = 0;
        while (i < time) {

            i += Time.deltaTime;

            labelName.alpha = i / time;

            yield return null;
        }

        labelName.alpha = 1;

        yield return new WaitForSeconds(0.15f);

        containerBottom.gameObject.SetActive(true);
        time = 0.25f;
        i = 0;
        while (i < time) {

            i += Time.deltaTime;

            // Raises the bottom bar's top anchor from -650 to 0.
            float f = -650 + 650 * AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut].Evaluate(i / time);
            containerBottom.topAnchor.absolute = Mathf.RoundToInt(f);

            yield return null;
        }

        containerBottom.alpha = 1;


        // The close button appears only after the whole reveal has finished.
        buttonClose.gameObject.SetActive(true);

    }

    /// <summary>
    /// Slides the info panel left to x -1000 and lowers the bottom bar back to -650, then exits.
    /// </summary>
    IEnumerator EndSequence() {

        yield return new WaitForSeconds(0.1f);

        float time = 0.25f;
        float i = 0;
        while (i < time) {

            i += Time.deltaTime;

            float x = -1000 + 1000 * (1 - AnimCurves.Instance.animCurves[2].Evaluate(i/time));

            containerInfo.transform.localPosition = new Vector3(x, 34, 0);


            float f = -650 + 650 * (1 - AnimCurves.Instance.animCurves[2].Evaluate(i / time));
            containerBottom.topAnchor.absolute = Mathf.RoundToInt(f);

            yield return null;
        }

        Exit();
    }


    /// <summary>
    /// Exits at once, with no closing animation.
    /// </summary>
    void AddTrack() {
        if (trackId != -1) {
            SaveManager.ActivePlayer.musicFound[trackId] = 1;
        }
        print("Track ADDED!");

        Exit();
    }


    public override void Exit() {
        base.Exit();

        GameManager.Instance.CurGameState = GameState.Active;
    }
}
