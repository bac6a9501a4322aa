/*
 * Plays the prestige reward screen. Init reads the reward amount from the context and hides the
 * active screen, then Restart places every piece off-screen and starts Sequence. Sequence brings
 * the title, character and counter panel in one after another. It then runs fireworks and a
 * counter that climbs from 0 to the amount, and finally raises the okay button, which exits back
 * to the start screen. Update speeds the count up five-fold while the player holds input.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SubScreenPrestige : GameSubScreen {

    UIWidget AnchorBottom;
    UIWidget containerButton;
    UIWidget containerTitle;
    UIWidget containerPlat;
    Transform containerPlatFX;

    UILabel labelAmount;

    ButtonNGUI buttonOkay;

    AnimatedSprite spriteRocker;
    AnimatedSprite[] spriteFireworks = new AnimatedSprite[10];
    /// <summary>
    /// A single sprite that PlatSequence replays on each tick.
    /// </summary>
    TweenPosition[] spritePlat = new TweenPosition[1];
    UIObject uiObjectPlat;

    int amount;
    int displayAmount = 0;

    /// <summary>
    /// Read by PlatSequence every frame; Update sets it from the player's held input.
    /// </summary>
    float timeMultiple = 1;

    public override void Awake() {
        base.Awake();

        AnchorBottom = transform.Find("AnchorBottom").GetComponent<UIWidget>();

        containerButton = AnchorBottom.transform.Find("containerButton").GetComponent<UIWidget>();

        containerTitle = transform.Find("containerTitle").GetComponent<UIWidget>();

        containerPlat = transform.Find("containerPlat").GetComponent<UIWidget>();
        containerPlatFX = transform.Find("containerPlatFX");

        

        labelAmount = containerPlat.transform.Find("labelAmount").GetComponent<UILabel>();

        spriteRocker = transform.Find("spriteRocker").GetComponent<AnimatedSprite>();

        for (int i = 0; i < spriteFireworks.Length; i++) {
            spriteFireworks[i] = transform.Find("spriteFirework" + i.ToString()).GetComponent<AnimatedSprite>();
        }

        for (int i = 0; i < spritePlat.Length; i++) {
            spritePlat[i] = containerPlatFX.Find("spritePlat" + i.ToString()).GetComponent<TweenPosition>();
        }

        buttonOkay = containerButton.transform.GetComponentInChildren<ButtonNGUI>();
        buttonOkay.ClickCallback = Exit;

        uiObjectPlat = containerPlat.GetComponent<UIObject>();
    }

    public override void Init(Context ctx = null) {
        base.Init(ctx);

        // The context must hold an int under Amount; with no context, the amount is 0.
        amount = (ctx != null) ? (int)ctx["Amount"] : 0;

        UIManager.Instance.SetActiveScreen(eScreens.None);

        Restart();
    }

    void Update() {
        timeMultiple = GameManager.Instance.GetPlayerInputHolding() ? 5 : 1;
    }

    public override void Exit() {
        base.Exit();

        UIManager.Instance.SetActiveScreen(eScreens.Start);
    }

    void Restart() {

        displayAmount = 0;
        UpdateAmount(0);

        spritePlat[0].gameObject.SetActive(false);

        containerTitle.transform.localPosition = new Vector3(0, 600, 0);

        spriteRocker.transform.localPosition = new Vector3(-820, -10, 0);

        containerButton.transform.localPosition = new Vector3(0, -215, 0);

        containerPlat.transform.localPosition = new Vector3(1000, 0, 0);

        for (int i = 0; i < spriteFireworks.Length; i++) {
            spriteFireworks[i].gameObject.SetActive(false);
        }

        StartCoroutine(Sequence());
    }

    /// <summary>
    /// Called every frame of the count, and each call restarts the panel's scale effect.
    /// </summary>
    void UpdateAmount(int value) {
        displayAmount = value;

        labelAmount.text = "+" + displayAmount.ToString();

        uiObjectPlat.SetScaleEffect(0.1f, 0.2f);
    }

    IEnumerator Sequence() {

        yield return new WaitForSeconds(0.25f);

        StartCoroutine(TinyUtils.Move(containerTitle.transform, new Vector3(0, 600, 0), new Vector3(0, 0, 0), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));

        SoundManager.Instance.Play2DSound(eSFX.SmitheryTraded);
        yield return new WaitForSeconds(0.25f);

        StartCoroutine(TinyUtils.Move(spriteRocker.transform, new Vector3(-820, -10, 0), new Vector3(-146, -10, 0), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
        yield return new WaitForSeconds(0.25f);

        // The panel comes in at y -56 (17 minus 73).
        StartCoroutine(TinyUtils.Move(containerPlat.transform, new Vector3(1000, 17-73, 0), new Vector3(91, 17-73, 0), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));

        StartCoroutine(PlayFireworks());

        StartCoroutine(PlatSequence());

        yield return new WaitForSeconds(0.5f);
        
        yield return null;
    }

    /// <summary>
    /// Fires the ten fireworks one by one, 0.1 to 0.2s apart, each with a random sound volume and
    /// pitch.
    /// </summary>
    IEnumerator PlayFireworks() {

        int count = 0;
        while (count < spriteFireworks.Length) {

            spriteFireworks[count].gameObject.SetActive(true);
            spriteFireworks[count].Play();

            count++;

            SoundManager.Instance.Play2DSound(eSFX.Fireworks, Random.Range(0.5f, 0.9f), Random.Range(0.7f, 1.0f));
            yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));
        }
    }

    IEnumerator PlatSequence() {

        float cur = 0;
        float FXthreshold = 0.2f;

        // The count time comes from integer division, then clamped. For example, amount 10 gives
        // 0, raised to 0.5s; amount 30 gives 1s; amount 100 gives 5, capped at 2s. Holding input
        // divides the time by 5.
        float maxTime = Mathf.Clamp(Mathf.RoundToInt(amount) / 20, 0.5f, 2.0f);

        while (cur < 1.0f) {
            cur += (Time.deltaTime / maxTime) * timeMultiple;

            // Plays a tick and replays the plat effect every 0.2s of scaled time.
            FXthreshold -= Time.deltaTime * timeMultiple;

            UpdateAmount(Mathf.RoundToInt(amount * cur));

            if (FXthreshold <= 0) {

                SoundManager.Instance.Play2DSound(eSFX.Tick);

                FXthreshold = 0.2f;

                spritePlat[0].gameObject.SetActive(true);
                spritePlat[0].ResetToBeginning();
                spritePlat[0].PlayForward();
            }

            yield return null;
        }


        SoundManager.Instance.Play2DSound(eSFX.TickEnd);

        spritePlat[0].ResetToBeginning();

        spritePlat[0].gameObject.SetActive(false);

        // The final frame can push cur past 1, so the label is set to the exact amount.
        labelAmount.text = "+" + amount.ToString();

        // The okay button rises only after the count ends.
        StartCoroutine(TinyUtils.Move(containerButton.transform, new Vector3(0, -290, 0), new Vector3(0, 0, 0), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
    }
}
