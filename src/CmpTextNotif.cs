/*
 * Shows queued text notifications one at a time. Init appends a message, and CheckList starts
 * ProcessList only when no run is active. Each run shows the head message for about a second,
 * removes it, then checks again for the next.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CmpTextNotif : GameCmp
{
	private UILabel labelTitle;
	private List<string> list = new List<string>();
	private bool Checking;

	public CmpTextNotif()
	{
	
	}

	public override void Awake()
	{
		base.Awake();

		labelTitle = transform.GetComponentInChildren<UILabel>();
		labelTitle.alpha = 0;
	}

	public override void Init(object[] parms)
	{
		// Only a repeat of the last queued message is dropped: queuing A, A, B keeps A and B,
		// while an A arriving after the queue empties shows again.
		if(list.Count == 0 || (list.Count > 0 && list[list.Count-1] != parms[0] as string))
		{
			list.Add(parms[0] as string);

			CheckList();
		}
	}

	private void CheckList()
	{
		if(list.Count > 0 && !Checking)
		{
			StopAllCoroutines();
			StartCoroutine(ProcessList());
		}
	}

	private IEnumerator ProcessList()
	{
		Checking = true;

		labelTitle.text = list[0].ToUpper();
		labelTitle.transform.localPosition = new Vector3(0, 0, 0);

		StartCoroutine(TinyUtils.Fade(labelTitle, 0, 1, .25f));
		StartCoroutine(TinyUtils.Scale(labelTitle.transform, new Vector3(1.25f, 1.25f, 1.25f), new Vector3(1f, 1f, 1f), .25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.CurveSqrt]));

		yield return new WaitForSeconds(.3f);

		StartCoroutine(TinyUtils.Fade(labelTitle, 1, 0, .25f, null, false, 0.5f));
		yield return new WaitForSeconds(.75f);

		labelTitle.alpha = 0;
		list.RemoveAt(0);

		Checking = false;
		CheckList();
	}
}
