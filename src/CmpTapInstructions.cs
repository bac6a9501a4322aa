/*
 * Shows the tap tutorial overlay over the game. Init calls Reset, which parks the top and bottom
 * containers off screen at y 300 and -300, hides the background and both tap hints, then starts
 * Sequence. Sequence drives the game's time multiple toward 0 and slides in the top panel with the
 * background. It then shows the left and right tap hints a tenth of a second apart and slides in
 * the bottom panel. It waits until GameManager counts six taps in the day, then restores time,
 * fades and slides everything back out, and calls Exit after one second. Meanwhile Update dims the
 * background on input frames.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CmpTapInstructions : GameCmp
{
    UIWidget containerBottom;
    UIWidget containerTop;
    UISprite spriteBG;
    AnimatedSprite[] spriteTaps = new AnimatedSprite[2];

    /// <summary>
    /// Background opacity that Update lowers on input. Reset sets it back to 0.75 for each new
    /// showing.
    /// </summary>
    float alpha = 0.75f;

    public override void Awake()
    {
        this.containerTop = this.transform.Find("AnchorTop").transform.Find("containerTop").GetComponent<UIWidget>();
        containerBottom = this.transform.Find("AnchorBottom").transform.Find("containerBottom").GetComponent<UIWidget>();
        spriteBG = this.transform.Find("sprite").GetComponent<UISprite>();

        spriteTaps[0] = this.transform.Find("spriteTapL").GetComponent<AnimatedSprite>();
        spriteTaps[1] = this.transform.Find("spriteTapR").GetComponent<AnimatedSprite>();
    }

    public override void Init(object[] parms)
    {
        base.Init(parms);
        Reset();
    }

    void Reset()
    {
        this.containerBottom.transform.localPosition = new Vector3(0.0f, -300.0f, 0.0f);
        this.containerTop.transform.localPosition = new Vector3(0.0f, 300.0f, 0.0f);
        this.spriteBG.alpha = 0.0f;
        this.alpha = 0.75f;
        this.spriteTaps[0].gameObject.SetActive(false);
        this.spriteTaps[1].gameObject.SetActive(false);
        StartCoroutine(Sequence());
    }

    void Update()
    {
        if (GameManager.Instance.GetPlayerInputted())
        {
            // Each frame with player input takes 0.125 off. Starting at 0.75, six such frames
            // bring it to 0.
            this.alpha -= 0.125f;
            this.spriteBG.alpha = alpha;
        }
    }

    public IEnumerator Sequence()
    {
        // Feeds values from 1 down to 0 into GameManager.timeMultiple through the callback, so the
        // game slows while the overlay is up.
        StartCoroutine( TinyUtils.IncrementNumber(1.0f, 0.0f, 
                        (x) => GameManager.Instance.timeMultiple = x, 1.0f));

        StartCoroutine( TinyUtils.Move(this.containerTop.transform, new Vector3(0.0f, 300.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut], false, 0.0f));
        StartCoroutine( TinyUtils.Fade(this.spriteBG, 0.0f, 0.75f, 0.5f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut], false, 0.0f));

        yield return new WaitForSeconds(0.1f);

        spriteTaps[0].gameObject.SetActive(true);

        yield return new WaitForSeconds(0.1f);

        spriteTaps[1].gameObject.SetActive(true);

        yield return new WaitForSeconds(0.15f);
        StartCoroutine(TinyUtils.Move(this.containerBottom.transform, new Vector3(0.0f, -300.0f, 0.0f), new Vector3(0.0f, 0.0f, 0.0f), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut], false, 1.0f));


        // Polls once per frame. If tapsInDay is already 6 or more, the loop is skipped and the
        // overlay starts leaving at once.
        while (GameManager.Instance.tapsInDay < 6)
        {
            yield return null;
        }

        // The reverse of the opening ramp, taking timeMultiple from 0 back up to 1.
        StartCoroutine( TinyUtils.IncrementNumber(0.0f, 1.0f,   (x) => GameManager.Instance.timeMultiple = x, 1.0f));
        StartCoroutine( TinyUtils.Fade(this.spriteBG, 0.75f, 0.0f, 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut], false, 0.0f));

        StartCoroutine( TinyUtils.Move(this.containerTop.transform, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, 300.0f, 0.0f), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut], false, 0.0f));
        StartCoroutine(TinyUtils.Move(this.containerBottom.transform, new Vector3(0.0f, 0.0f, 0.0f), new Vector3(0.0f, -300.0f, 0.0f), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut], false, 0.0f));
        spriteTaps[0].gameObject.SetActive(false);
        spriteTaps[1].gameObject.SetActive(false);
        // The 1 s wait covers the 0.25 s slide-outs and the 1 s time ramp before Exit is called.
        yield return new WaitForSeconds(1.0f);

        Exit();
    }
}
