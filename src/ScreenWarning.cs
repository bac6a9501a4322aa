/*
 * Shows a warning that can be clicked away after 1s. Past day 1 it also moves on by itself after
 * 10s. It goes to Intro on day 1 or earlier, and to Start otherwise.
 */
using UnityEngine;

public class ScreenWarning : GameScreen
{
	float timer;
	float switchRate = 10f;
    float canClickTime = 1.0f;

    public override void Init()
    {
        base.Init();
        timer = 0f;
    }

	void Update ()
    {
        timer += Time.deltaTime;

        // && binds tighter than ||, so the 10s timeout applies only past day 1. A click works on
        // any day once 1s has passed.
        if (timer > switchRate &&SaveManager.ActivePlayer.day > 1  || timer > canClickTime && Input.GetMouseButtonDown(0))
        {
            if (SaveManager.ActivePlayer.day <= 1)
            {
                UIManager.Instance.SetActiveScreen(eScreens.Intro);
            }
            else
            {
                UIManager.Instance.SetActiveScreen(eScreens.Start);
            }
        }
    }
}
