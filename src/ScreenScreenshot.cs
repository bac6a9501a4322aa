/*
 * Captures a screenshot while the hi-score label is shown, adds to the PhotosTaken stat, and after
 * 0.1s switches to the camera screen that displays the image.
 */
using UnityEngine;
using System.Collections;

public class ScreenScreenshot : GameScreen 
{
    UILabel labelScore;
    UISprite spriteBG;

	public override void Awake()
	{
        base.Awake();
		
        labelScore = transform.Find("anchorTop").GetComponentInChildren<UILabel>();
	}

	public override void Init()
	{
        base.Init();

        labelScore.text = "hi-score: " + SaveManager.GetStat(eStats.Highscore);
		StartCoroutine(Sequence());
    }

	IEnumerator Sequence()
	{
		ScreenshotTaker.TakeScreenshot(null);
		yield return new WaitForSeconds(0.1f);

		SaveManager.SetStat(eStats.PhotosTaken, 1f, true);

		UIManager.Instance.SetActiveScreen(eScreens.Camera);

		yield return null;
	}
}
