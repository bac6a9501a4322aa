/*
 * A one-message popup. Init puts parms[0] in the label and, when parms[1] is given, sets the
 * Action to run on close. Its only button closes it.
 */
using UnityEngine;

public class PopupWatchedAd : GamePopup 
{
	UILabel labelDesc;

	// Use this for initialization
	public override void Awake () 
	{
        base.Awake();
		this.labelDesc = transform.Find("label").GetComponent<UILabel>();

		this.GetComponentInChildren<ButtonNGUI>().ClickCallback = Exit;
	}

    public override void Init(object[] parms)
    {
        base.Init(parms);

		if(parms != null)
		{
            this.labelDesc.text = parms[0] as string;

            // Without parms[1], CloseCallback keeps whatever value it had before.
            if (parms.Length > 1)
                this.CloseCallback = parms[1] as System.Action;
		}
    }
}
