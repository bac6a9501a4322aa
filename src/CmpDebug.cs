/*
 * Shows a debug message: Awake caches the container and label, and Init writes the first parameter
 * below a leading newline.
 */
using UnityEngine;
using UnityEngine.UI;

public class CmpDebug : GameCmp
{
	private UIWidget container;
	private UILabel label;

	public CmpDebug()
	{
	
	}

	public override void Awake()
	{
		base.Awake();

		container = transform.Find("container").GetComponent<UIWidget>();
		label = container.transform.Find("label").GetComponent<UILabel>();
	}

	public override void Init(object[] parms)
	{
		base.Init(parms);

		label.text = "\n" + parms[0];
	}
}
