/*
 * A title-and-text popup whose only button closes it. Init takes the title from parms[0], the text
 * from parms[1], and an optional Action in parms[2] to run on close.
 */
using UnityEngine;

public class PopupDialog : GamePopup
{
	UILabel labelTitle;
	UILabel labelDesc;

	// Use this for initialization
	public override void Awake () 
	{
		base.Awake ();
		this.labelTitle = transform.Find("labelTitle").GetComponent<UILabel>();
		this.labelDesc = transform.Find("labelDesc").GetComponent<UILabel>();

		this.GetComponentInChildren<ButtonNGUI>().ClickCallback = Exit;
	}

	public override void Init (object[] parms)
	{
		base.Init (parms);

		if(parms != null)
		{
			this.labelTitle.text = parms[0] as string;
			// When parms is not null it needs at least two entries.
			this.labelDesc.text = parms[1] as string;

			if(parms.Length > 2)
				this.CloseCallback = parms[2] as System.Action;
		}
	}
}
