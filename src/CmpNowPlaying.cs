/*
 * Shows a brief banner naming the current music track. Init writes the uppercased track name into
 * the child label as a yellow NGUI color span, then restarts a coroutine that slides the widget in
 * from the right and fades it.
 */
using UnityEngine;
using System.Collections;

public class CmpNowPlaying : GameCmp
{
    UIWidget container;
    UILabel label;

    public override void Awake()
    {
        base.Awake();
        container = GetComponent<UIWidget>();
        label = container.GetComponentInChildren<UILabel>();
    }

    public override void Init(object[] parms)
    {
        base.Init(parms);
        label.text = "NOW PLAYING\n[FFFF00]" + SoundManager.Instance.CurMusicDef.name.ToUpper() + "[-]";
        // Stopping first keeps a repeated Init from running two Move and Fade coroutines on the
        // same widget at once.
        StopAllCoroutines();
        StartCoroutine(Sequence());
    }

    IEnumerator Sequence()
    {
        container.alpha = 1f;
        container.transform.localPosition = new Vector3(640f, -144f, 0f);
        StartCoroutine(TinyUtils.Move(container.transform, new Vector3(640f, -144f, 0f), new Vector3(0f, -144f, 0f), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
        StartCoroutine(TinyUtils.Fade(container, 1f, 0f, 0.25f, null, false, 1.25f));
        yield return new WaitForSeconds(1f);
    }
}
