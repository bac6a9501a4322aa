/*
 * Pops up a secret-found banner. Init writes the title, and Reset starts a timed sequence. The
 * sequence slides the banner down, plays the sound and confetti, fades in the egg and then the
 * title, then fades the whole banner out. The object deactivates itself about 1.9 s after the
 * start (0.25 + 0.125 + 1.25 + 0.25).
 */
using System.Collections;
using UnityEngine;

public class CmpSecretFound : GameCmp
{
    private UILabel labelTitle;
    private UISprite spriteEgg;
    public override void Awake()
    {
        base.Awake();
        labelTitle = GetComponentInChildren<UILabel>();
        spriteEgg = transform.Find("spriteEasterEgg").GetComponent<UISprite>();
    }
    public override void Init(object[] parms)
    {
        base.Init(parms);

        // parms[0] is the secret number as a string, shown in the Orange colour as "#n".
        if (parms != null)
        {
            labelTitle.text = "SECRET [" + C.UIColors[(int)eUIColors.Orange] + "]#" + (parms[0] as string) + "[-]\nFOUND!";
        }
        Reset();
    }

    void Reset()
    {
        StartCoroutine(Sequence());
        // The container is made opaque again because the sequence ends by fading it to 0; the
        // title and egg start hidden for their own fades.
        Alpha = 1f;
        labelTitle.alpha = 0f;
        spriteEgg.alpha = 0f;
        transform.localPosition = new Vector3(0, 200, 0);
    }

    IEnumerator Sequence()
    {
        StartCoroutine(TinyUtils.Move(transform, new Vector3(0, 200, 0), new Vector3(0, 0, 0), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
        // Each wait matches the length of the tween before it, so the next step starts as that
        // tween ends.
        yield return new WaitForSeconds(0.25f);
        SoundManager.Instance.Play2DSound(eSFX.SecretFound);
        UIManager.Instance.SetCmp(eGameCmps.Confetti);
        StartCoroutine(TinyUtils.Fade(spriteEgg, 0f, 1f, 0.1f));
        StartCoroutine(TinyUtils.Scale(spriteEgg.transform, new Vector3(1.5f, 1.5f, 1.5f), new Vector3(1f, 1f, 1f), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
        // The title starts fading in 0.125 s after the egg, halfway through the egg's scale tween.
        yield return new WaitForSeconds(0.125f);
        StartCoroutine(TinyUtils.Fade(labelTitle, 0f, 1f, 0.25f));
        yield return new WaitForSeconds(1.25f);
        StartCoroutine(TinyUtils.Fade(containerMain, 1f, 0f, 0.25f));
        yield return new WaitForSeconds(0.25f);
        // The banner ends by deactivating itself, without going through Exit.
        gameObject.SetActive(false);
    }
}
