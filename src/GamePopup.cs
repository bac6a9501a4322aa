/*
 * Base class for popups. Awake uses the UIWidget on this object as the container to fade. If a
 * spriteClickShield child exists, Awake sets that child's opacity to C.ClickShieldOpacity. Init
 * clears the exit flag, stores parms, makes the popup opaque and activates it. Exit starts a 0.1 s
 * fade-out and runs CloseCallback straight away, before the fade ends. When the fade finishes, the
 * popup is deactivated, UIManager removes it, and alerts may be checked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GamePopup : MonoBehaviour
{
    public UIWidget containerMain;

    public bool isExiting = false;

	public object[] Parms;

    public Action CloseCallback;

    public UISprite spriteClickShield;

    /// <summary>
    /// Write-only. It does nothing when there is no container widget.
    /// </summary>
    public float Alpha
    {
        set
        {
            if (this.containerMain)
            {
                this.containerMain.alpha = value;
            }
        }
    }

    // Use this for initialization
    public virtual void Awake()
    {
        containerMain = GetComponent<UIWidget>();
        if (this.transform.Find("spriteClickShield") != null)
        {
            this.spriteClickShield = this.transform.Find("spriteClickShield").GetComponent<UISprite>();
            this.spriteClickShield.alpha = C.ClickShieldOpacity;
        }
    }

    public virtual void UpdateUI()
    {

    }
	
	public virtual void Init(object[] parms)
	{
        this.isExiting = false;
		this.Parms = parms;
        this.Alpha = 1.0f;
        this.gameObject.SetActive(true);
	}

    public virtual void Exit()
    {
        // Repeat calls during the fade are ignored. FadeOut sets isExiting before its first yield,
        // and StartCoroutine runs that part immediately, so the flag is already set when Exit
        // returns.
        if (!isExiting)
        {
            StartCoroutine(FadeOut());
            if (this.CloseCallback != null)
            {
                // The callback runs while the popup is still visible and active, not after the
                // fade.
                this.CloseCallback();
            }
        }
    }

    IEnumerator FadeIn()
    {
        this.Alpha = 0.0f;
        float time = 0.25f;
        float i = 0.0f;
        while (i < time)
        {
            i += Time.deltaTime;
            this.Alpha = i / time;
            yield return null;
        }

        this.Alpha = 1.0f;
    }

    IEnumerator FadeOut()
    {
        this.isExiting = true;
        float time = 0.1f;
        float i = 0.0f;
        while (i < time)
        {
            i += Time.deltaTime;
            // Alpha falls linearly. For example, at i = 0.05 of 0.1 s it is 0.5.
            float alpha = 1.0f - i / time;
            this.containerMain.alpha = alpha;
            yield return null;
        }

        this.containerMain.alpha = 0.0f;
        this.gameObject.SetActive(false);

        UIManager.Instance.RemovePopup();
        // Alerts are checked only when the Start screen is showing with no subscreen and no popup
        // left, as CheckAlert itself requires.
        if (UIManager.Instance.activeSubscreen == eSubscreen.None && UIManager.Instance.activePopup == ePopups.None && UIManager.Instance.activeScreen == eScreens.Start)
        {
            GameManager.Instance.CheckAlert();
        }
        
        this.isExiting = false;
    }
}
