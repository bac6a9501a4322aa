/*
 * Shows a popup whose container slides up from 800 units below centre over 0.25 s and then fires
 * confetti. Its button calls Exit, which opens the page at C.URL_ApplicationByPortal before the
 * base class closes the popup, so every close that goes through Exit also opens that page.
 */
using UnityEngine;
using System.Collections;

public class PopupNewVersion : GamePopup
{
	UILabel labelDesc;
	UIWidget container;

	public override void Awake ()
	{
		base.Awake ();

		container = transform.Find("container").GetComponent<UIWidget>();
		labelDesc = container.transform.Find("labelDesc").GetComponent<UILabel>();

		container.GetComponentInChildren<ButtonNGUI>().ClickCallback = Exit;
	}

	public override void Init (object[] parms)
	{
		base.Init (parms);
		
		StartCoroutine(Sequence());
	}

	public override void Exit ()
	{
		Application.OpenURL(C.URL_ApplicationByPortal);
		
		base.Exit ();
	}

	void Reset()
	{
		container.transform.localPosition = new Vector3(0f, -800f, 0f);
	}

	IEnumerator Sequence()
	{
		Reset();

		StartCoroutine(TinyUtils.Move(container.transform, new Vector3(0f, -800f, 0), new Vector3(0f, 0f), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));

		yield return new WaitForSeconds(0.25f);

		UIManager.Instance.SetCmp(eGameCmps.Confetti);
	}
}
