/*
 * Asks the player to rate the game, with a title showing the total gear built and five stars that
 * pop up one after another. Init resets every position and runs Sequence, which fades the main
 * container in, slides the info panel up, raises the stars in turn, and then brings in the bottom
 * buttons. Yes marks the player as having rated, reports a metric, opens C.URL_ApplicationByPortal
 * and shows a thank-you popup. No sets rateUsCounter to twice C.Settings.RateUsCounter. Both
 * buttons exit afterwards.
 */
using System.Collections;
using UnityEngine;

public class SubScreenRate : GameSubScreen {

    //Vars
    UIWidget containerBottom;
    UIWidget containerInfo;
    UILabel labelTitle;
    ButtonNGUI buttonYes;
    ButtonNGUI buttonNo;

    /// <summary>
    /// Filled in Awake from children named spriteStar0 to spriteStar4. Reset and Sequence address
    /// the five indices directly.
    /// </summary>
    UISprite[] spriteStars = new UISprite[5];
    //Methods
    public override void Awake() {
        base.Awake();

        containerBottom = transform.Find("anchorBottom").transform.Find("containerBottom").GetComponent<UIWidget>();
        containerInfo = transform.Find("containerInfo").GetComponent<UIWidget>();

        containerBottom.transform.Find("buttonYes").GetComponent<ButtonNGUI>().ClickCallback = ButtonYes;
        containerBottom.transform.Find("buttonNo").GetComponent<ButtonNGUI>().ClickCallback = ButtonNo;

        labelTitle = containerInfo.transform.Find("labelTitle").GetComponent<UILabel>();

        for (int i = 0; i < spriteStars.Length; i++) {
            spriteStars[i] = containerInfo.transform.Find("spriteStar" + i).GetComponent<UISprite>();
        }

        Reset();
    }

    private void ButtonYes() {
        // Sets rateUsCounter to -1 together with ratedUs = true, recording the player's choice.
        SaveManager.ActivePlayer.rateUsCounter = -1;
        SaveManager.ActivePlayer.ratedUs = true;

        ServerManager.ReportMetric(eMetrics.RateUsYes);
        Application.OpenURL(C.URL_ApplicationByPortal);
        UIManager.Instance.SetPopup(ePopups.Squire, new object[] { "Thank you for rating us, we really appreciate it!" });
        Exit();
    }

    private void ButtonNo() {
        // If C.Settings.RateUsCounter is 10, rateUsCounter becomes 20.
        SaveManager.ActivePlayer.rateUsCounter = C.Settings.RateUsCounter * 2;

        ServerManager.ReportMetric(eMetrics.RateUsNo);
        Exit();
    }
    public override void Init(Context ctx = null) {
        base.Init(ctx);
        // The title is the TotalGearBuilt stat followed by " ITEMS SMITHED!", for example "250
        // ITEMS SMITHED!".
        labelTitle.text = SaveManager.GetStat(eStats.TotalGearBuilt) + " ITEMS SMITHED!";

        Reset();
        StartCoroutine(Sequence());
    }
    /// <summary>
    /// Restores the start layout that Sequence animates from: info panel, bottom container, and
    /// stars spaced 108 apart from x -216 to 216.
    /// </summary>
    private void Reset() {
        containerInfo.transform.localPosition = new Vector3(0, 34, 0);
        containerBottom.transform.localPosition = new Vector3(-350, 0);

        spriteStars[0].transform.localPosition = new Vector3(-216, 61, 0);
        spriteStars[1].transform.localPosition = new Vector3(-108, 61, 0);
        spriteStars[2].transform.localPosition = new Vector3(0, 61, 0);
        spriteStars[3].transform.localPosition = new Vector3(108, 61, 0);
        spriteStars[4].transform.localPosition = new Vector3(216, 61, 0);
    }

    IEnumerator Sequence() {
        // containerMain belongs to the base class, and here it fades from 0 to 1 over 0.2 s.
        containerMain.alpha = 0;
        StartCoroutine(TinyUtils.Fade(containerMain, 0, 1, 0.2f));

        containerBottom.alpha = 0;
        StartCoroutine(TinyUtils.Move(containerInfo.transform, new Vector3(0, -800, 0), new Vector3(0, 0, 0), 0.4f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
        StartCoroutine(TinyUtils.Fade(containerInfo, 0, 1, 0.2f));

        yield return new WaitForSeconds(0.3f);
        // Each star rises from y 60 to 176 in 0.1 s, and each starts 0.05 s after the one before.
        // The first star starts 0.3 s into Sequence and the fifth at 0.5 s.
        StartCoroutine(TinyUtils.Move(spriteStars[0].transform, new Vector3(-216, 60, 0), new Vector3(-216, 176, 0), 0.1f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));

        yield return new WaitForSeconds(0.05f);
        StartCoroutine(TinyUtils.Move(spriteStars[1].transform, new Vector3(-108, 60, 0), new Vector3(-108, 176, 0), 0.1f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));

        yield return new WaitForSeconds(0.05f);
        StartCoroutine(TinyUtils.Move(spriteStars[2].transform, new Vector3(0, 60, 0), new Vector3(0, 176, 0), 0.1f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));

        yield return new WaitForSeconds(0.05f);
        StartCoroutine(TinyUtils.Move(spriteStars[3].transform, new Vector3(108, 60, 0), new Vector3(108, 176, 0), 0.1f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));

        yield return new WaitForSeconds(0.05f);
        StartCoroutine(TinyUtils.Move(spriteStars[4].transform, new Vector3(216, 60, 0), new Vector3(216, 176, 0), 0.1f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));

        yield return new WaitForSeconds(0.2f);
        // The bottom buttons slide in 0.2 s after the last star starts, about 0.7 s into Sequence.
        StartCoroutine(TinyUtils.Move(containerBottom.transform, new Vector3(0, -350, 0), new Vector3(0, 0, 0), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
        StartCoroutine(TinyUtils.Fade(containerBottom, 0, 1, 0.125f, null, false, 0.05f));

        yield return null;
    }
}
