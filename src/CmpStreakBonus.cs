/*
 * Plays a streak-bonus banner. A dim strip opens vertically, the title and description slide in
 * from the right and a fire effect slides in from the left. After a hold, the banner fades and
 * collapses. Init uppercases the first two parameters into the labels and restarts the sequence.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CmpStreakBonus : GameCmp
{
	private UIWidget container;
	private UILabel labelTitle;
	private UILabel labelDesc;
	private UISprite spriteDim;
	private AnimatedSprite fxFire;

	public CmpStreakBonus()
	{
	
	}

	public override void Awake()
	{
		base.Awake();

		container = transform.Find("container").GetComponent<UIWidget>();
		labelTitle = container.transform.Find("labelName").GetComponent<UILabel>();
		labelDesc = container.transform.Find("labelDesc").GetComponent<UILabel>();
		spriteDim = container.transform.Find("spriteDim").GetComponent<UISprite>();
		fxFire = container.transform.Find("spriteFX").GetComponent<AnimatedSprite>();
	}

	public override void Init(object[] parms)
	{
		base.Init(parms);

		labelTitle.text = (parms[0] as string).ToUpper();
		labelDesc.text = (parms[1] as string).ToUpper();

		// Stopping first lets a new bonus interrupt a banner mid-animation. Sequence then
		// re-places every element, so leftover tween positions are overwritten.
		StopAllCoroutines();
		StartCoroutine(Sequence());
	}

	private IEnumerator Sequence()
	{
		// Elements park off-screen at x = 900 or -900, and the strip starts at zero height, so
		// every slide-in begins outside the view.
		container.transform.localScale = new Vector3(1, 1, 1);
		labelTitle.transform.localPosition = new Vector3(900, 15, 0);
		labelDesc.transform.localPosition = new Vector3(900, -35, 0);
		fxFire.transform.localPosition = new Vector3(-900, 1, 0);
		spriteDim.transform.localScale = new Vector3(1, 0, 1);
		yield return new WaitForSeconds(.1f);

		StartCoroutine(TinyUtils.Scale(spriteDim.transform, new Vector3(1f, 0f, 1f), new Vector3(1f, 1f, 1f), .25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
		yield return new WaitForSeconds(.15f);

		StartCoroutine(TinyUtils.Move(labelTitle.transform, new Vector3(900, 15, 0), new Vector3(-253, 15, 1), .25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
		yield return new WaitForSeconds(.1f);

		fxFire.gameObject.SetActive(true);
		fxFire.Play();

		StartCoroutine(TinyUtils.Move(fxFire.transform, new Vector3(-900, 1, 0), new Vector3(-349, 1, 1), .25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
		StartCoroutine(TinyUtils.Move(labelDesc.transform, new Vector3(900, -35, 0), new Vector3(-253, -35, 1), .25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));

		// The fade-out begins 0.1 + 0.15 + 0.1 + 1.75 = 2.1 seconds after Init and ends at 2.35;
		// the banner is not deactivated here.
		yield return new WaitForSeconds(1.75f);

		StartCoroutine(TinyUtils.Fade(containerMain, 1f, 0f, .25f));
		StartCoroutine(TinyUtils.Scale(container.transform, new Vector3(1f, 1f, 1f), new Vector3(1f, 0f, 1f), .25f, AnimCurves.Instance.animCurves[2]));
		yield return new WaitForSeconds(.25f);

	}
}
