/*
 * Shows or hides the intro's animated grandpa sprite 0.15 s after the page is entered or left.
 * Each call starts its own delayed coroutine.
 */
using System.Collections;
using UnityEngine;

public class CmpGuidePageTips0 : CmpGuidePage
{
    private AnimatedSprite spriteGrandpa;

    void Awake()
    {
        spriteGrandpa = transform.Find("containerIntro").GetComponentInChildren<AnimatedSprite>();
    }

    public override void Init()
    {
        StartCoroutine(DelayActive(true, 0.15f));
    }

    public override void Exit()
    {
        StartCoroutine(DelayActive(false, 0.15f));
    }

    IEnumerator DelayActive(bool active, float delay)
    {
        yield return new WaitForSeconds(delay);
        spriteGrandpa.gameObject.SetActive(active);
    }
}
