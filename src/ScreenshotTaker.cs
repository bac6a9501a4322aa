/*
 * Captures a single frame after the UI camera renders. The static entry reuses or adds this
 * component on that camera and arms it with a callback. The next post-render reads the screen
 * pixels into the shared static texture and passes it to the callback.
 */
using System;
using UnityEngine;

public class ScreenshotTaker : MonoBehaviour
{
	public static Texture2D LastScreenShot;

	private bool NoMoreShots;

	private Action<Texture2D> OnShotTaken;

	private void TakeScreenshot_Internal(Action<Texture2D> ShotTakenCallback)
	{
		OnShotTaken = ShotTakenCallback;
		NoMoreShots = false;
	}

	private void OnPostRender()
	{
		if (!NoMoreShots)
		{
			// Set before reading so later renders skip until TakeScreenshot re-arms the flag.
			NoMoreShots = true;
			LastScreenShot = TinyUtils.ReadScreenPixels();
			if (OnShotTaken != null)
			{
				OnShotTaken(LastScreenShot);
			}
		}
	}

	public static void TakeScreenshot(Action<Texture2D> ShotTakenCallback)
	{
		Camera uiCamera = UIManager.UICamera;
		ScreenshotTaker screenshotTaker = uiCamera.gameObject.GetComponent<ScreenshotTaker>();
		if (!screenshotTaker)
		{
			screenshotTaker = uiCamera.gameObject.AddComponent<ScreenshotTaker>();
		}
		screenshotTaker.TakeScreenshot_Internal(ShotTakenCallback);
	}
}
