/*
 * Base for sub-screens that fade their UIWidget in and out over 0.1 seconds and tell UIManager
 * when they close. Init activates the object and starts FadeIn. Exit starts FadeOut and fires
 * OnExitCallback. FadeOut hides the object, calls ClosedSubscreen and may run
 * GameManager.CheckAlert. The exiting flag is set when the fade starts and cleared when it ends,
 * so repeated Exit calls during a fade do nothing.
 */
using System;
using System.Collections;
using UnityEngine;

public class GameSubScreen : MonoBehaviour
{
    public UIWidget containerMain;

    public bool exiting;

    public Action OnExitCallback;

    public UISprite spriteClickShield;

    public bool wasForceOpen;

    public virtual void Awake()
    {
        this.containerMain = base.GetComponent<UIWidget>();
        // The click shield is optional; when a child with this name exists, its opacity comes from
        // C.ClickShieldOpacity.
        if (base.transform.Find("spriteClickShield") != null)
        {
            this.spriteClickShield = base.transform.Find("spriteClickShield").GetComponent<UISprite>();
            this.spriteClickShield.alpha = C.ClickShieldOpacity;
        }
    }

    public virtual void UpdateUI()
    {
    }

    public virtual void Init(Context ctx = null)
    {
        base.gameObject.SetActive(true);
        UIManager.Instance.InSubScreenForcedTransition = false;
        base.StartCoroutine(this.FadeIn());
    }

    public virtual void Exit()
    {
        if (!this.exiting)
        {
            base.StartCoroutine(this.FadeOut());
            // StartCoroutine runs FadeOut up to its first yield, so exiting is already true here,
            // and the callback fires as the fade starts rather than when it ends.
            if (this.OnExitCallback != null)
            {
                this.OnExitCallback();
            }
        }
    }

    private IEnumerator FadeIn()
    {
        float time = 0.1f;
        float i = 0f;
        while (i < time)
        {
            i += Time.deltaTime;
            float alpha = i / time;
            this.containerMain.alpha = alpha;
            yield return null;
        }
        // The last step can push i past time and alpha past 1, so it is pinned to exactly 1.
        this.containerMain.alpha = 1f;
        yield break;
    }

    private IEnumerator FadeOut()
    {
        this.exiting = true;
        float time = 0.1f;
        float i = 0f;
        while (i < time)
        {
            i += Time.deltaTime;
            float alpha = 1f - i / time;
            this.containerMain.alpha = alpha;
            yield return null;
        }
        this.containerMain.alpha = 0f;
        base.gameObject.SetActive(false);
        UIManager.Instance.ClosedSubscreen();
        // The alert check runs only when the close was not forced, no other subscreen or popup is
        // open and the Start screen is showing.
        if (!UIManager.Instance.InSubScreenForcedTransition && !this.wasForceOpen && UIManager.Instance.activeSubscreen == eSubscreen.None && UIManager.Instance.activePopup == ePopups.None && UIManager.Instance.activeScreen == eScreens.Start)
        {
            GameManager.Instance.CheckAlert();
        }
        this.wasForceOpen = false;
        this.exiting = false;
        yield break;
    }
}
