/*
 * Shows the last screenshot with sharing options. Init runs Sequence: a flash sprite fades in and
 * back out, then the photo slides in from the left, the share bar rises from below, and the cancel
 * button fades in. Each share button passes ScreenshotTaker.LastScreenShot to SocialShare with its
 * network. Cancel returns to the Start screen.
 */
using UnityEngine;
using System.Collections;

public class ScreenCamera : GameScreen 
{
	Transform anchorBottom;
    Transform anchorTopRight;
    UIWidget containerPhoto;
    UIWidget containerShare;
    UIWidget containerCancel;
    UISprite spriteFlash;
    UITexture textureShot;
    GameObject clickShield;

	public override void Awake()
	{
        base.Awake();

        anchorBottom = transform.Find("anchorBottom");
        anchorTopRight = transform.Find("anchorTopRight");

        containerPhoto = transform.Find("containerPhoto").GetComponent<UIWidget>();
		containerShare = anchorBottom.Find("containerShare").GetComponent<UIWidget>();
		containerCancel = anchorTopRight.Find("containerCancel").GetComponent<UIWidget>();
		spriteFlash = transform.Find("spriteFlash").GetComponent<UISprite>();
        textureShot = containerPhoto.transform.Find("spriteImage").GetComponent<UITexture>();
        clickShield = transform.Find("spriteClickShield").gameObject;

		// Each button's ClickCallback is replaced here, so these handlers are the only click
		// actions on these buttons.
		containerCancel.GetComponentInChildren<ButtonNGUI>().ClickCallback = ButtonCancel;
		containerShare.transform.Find("containerFacebook").GetComponentInChildren<ButtonNGUI>().ClickCallback = ButtonShareFacebook;
		containerShare.transform.Find("containerTwitter").GetComponentInChildren<ButtonNGUI>().ClickCallback = ButtonShareTwitter;
		containerShare.transform.Find("containerAll").GetComponentInChildren<ButtonNGUI>().ClickCallback = ButtonShare;
    }

	public override void Init()
	{
        base.Init();
		StartCoroutine(Sequence());
    }

    void Reset()
    {
        // These offscreen positions match the start points of the Move tweens in Sequence, so the
        // elements do not jump when their tweens begin.
        containerPhoto.transform.localPosition = new Vector3(-1100f, 80f, 0f);
        containerShare.transform.localPosition = new Vector3(0f, -300f, 0f);

        containerCancel.alpha = 0f;

        spriteFlash.alpha = 0f;
        spriteFlash.gameObject.SetActive(true);
    }

    IEnumerator Sequence()
    {
        Reset();

        // The texture is reassigned on every Init, so it shows whatever screenshot was taken last.
        // ScreenScreenshot takes that screenshot just before it switches to this screen.
        textureShot.mainTexture = ScreenshotTaker.LastScreenShot;

        StartCoroutine(TinyUtils.Fade(spriteFlash, 0f, 1f, 0.1f));

        yield return new WaitForSeconds(0.1f);

        StartCoroutine(TinyUtils.Fade(spriteFlash, 1f, 0f, 0.25f));

        yield return new WaitForSeconds(0.25f);

        // Timing: the flash peaks at 0.1s and clears by 0.35s. The photo then slides in, the share
        // bar starts at 0.5s, and cancel starts fading at 0.65s, so everything has settled by
        // 0.9s.
        StartCoroutine(TinyUtils.Move(containerPhoto.transform, new Vector3(-1100f, 80f, 0f), new Vector3(0f, 80f, 0f), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));

        yield return new WaitForSeconds(0.15f);

        StartCoroutine(TinyUtils.Move(containerShare.transform, new Vector3(0f, -300f, 0f), new Vector3(0f, 0f, 0f), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));

        yield return new WaitForSeconds(0.15f);

        StartCoroutine(TinyUtils.Fade(containerCancel, 0f, 1f, 0.25f));

        yield return null;
    }

    void ButtonShare()
    {
        SocialShare.ShareScreenshot(eSocialNetwork.All, ScreenshotTaker.LastScreenShot);
    }

    void ButtonShareFacebook()
    {
        SocialShare.ShareScreenshot(eSocialNetwork.Facebook, ScreenshotTaker.LastScreenShot);
    }

    void ButtonShareTwitter()
    {
        SocialShare.ShareScreenshot(eSocialNetwork.Twitter, ScreenshotTaker.LastScreenShot);
    }

    void ButtonShareToAllNetworks()
    {
        SocialShare.ShareScreenshot(eSocialNetwork.All, ScreenshotTaker.LastScreenShot);
    }

    /// <summary>
    /// Leaves by switching screens through UIManager rather than calling Exit directly.
    /// </summary>
    void ButtonCancel()
    {
        UIManager.Instance.SetActiveScreen(eScreens.Start);
    }
}
