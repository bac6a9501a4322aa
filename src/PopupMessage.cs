/*
 * Shows a titled message. Init takes the title in parms[0] and the description in parms[1], then
 * slides a side element in from the left and the message panel in from the right. The close button
 * plays the reverse movement before calling Exit.
 */
using UnityEngine;
using System.Collections;

public class PopupMessage : GamePopup
{

	private UILabel labelTitle;
    private UILabel labelDesc;
    private UIWidget container;
    private UIWidget containerTitan;

	public override void Awake()
	{
		base.Awake();

        container = transform.Find("container").GetComponent<UIWidget>();
        containerTitan = transform.Find("anchorBotL").transform.Find("container").GetComponent<UIWidget>();
		labelTitle = container.transform.Find("labelSubtitle").GetComponent<UILabel>();
       labelDesc = container.transform.Find("labelDesc").GetComponent<UILabel>();
		container.GetComponentInChildren<ButtonNGUI>().ClickCallback = Hide;
	}

	public override void Init(params object[] parms)
	{
		base.Init(parms);

	   // parms[0] must be a string: the as cast yields null for any other type, and ToUpper on
	   // null throws. A non-string parms[1] sets the description to null.
	   labelTitle.text = (parms[0] as string).ToUpper();
        labelDesc.text = parms[1] as string;

		StartCoroutine(Sequence());
	}

	void Hide()
	{
		StartCoroutine(SequenceEnd());
	}

	void Reset()
	{
	    container.transform.localPosition = new Vector3(0f, 1200f, 0f);
        // Moves the bottom-left element 250 units to the left, matching the start point of its
        // entry tween.
        containerTitan.transform.localPosition = new Vector3(-250f, 0f, 0f);
	}

	IEnumerator Sequence()
	{
		Reset ();
        StartCoroutine(TinyUtils.Move(containerTitan.transform, new Vector3(-250f, 0f, 0f), Vector3.zero, 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
        yield return new WaitForSeconds(0.125f);
        StartCoroutine(TinyUtils.Move(container.transform, new Vector3(1200f, 0f, 0f), Vector3.zero, 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
        yield return new WaitForSeconds(0.250f);
	}
	
	IEnumerator SequenceEnd()
	{
		// The side element leaves first and the panel follows 0.125s later. Exit runs at 0.375s,
		// when the panel's 0.25s move has ended.
		StartCoroutine(TinyUtils.Move(containerTitan.transform, Vector3.zero, new Vector3(-250f, 0f, 0f), 0.25f, AnimCurves.Instance.animCurves[10]));
        yield return new WaitForSeconds(0.125f);
        StartCoroutine(TinyUtils.Move(container.transform, Vector3.zero, new Vector3(1200f, 0f, 0f), 0.25f, AnimCurves.Instance.animCurves[10]));
		yield return new WaitForSeconds(0.25f);
        Exit();
	}
}
