using UnityEngine;
using System;

public class PopupConfirmation : GamePopup 
{
	ButtonNGUI buttonYes;
	ButtonNGUI buttonNo;
    UILabel labelTitle;
    UILabel labelDesc;
	System.Action yesCallback;

	// Use this for initialization
	public override void Awake () 
	{
        base.Awake();
		this.buttonYes = transform.Find("buttonYes").GetComponent<ButtonNGUI>();
		this.buttonNo = transform.Find("buttonNo").GetComponent<ButtonNGUI>();
        this.labelTitle = transform.Find("labelTitle").GetComponent<UILabel>();
        this.labelDesc = transform.Find("labelDesc").GetComponent<UILabel>();

        this.buttonNo.ClickCallback = this.ButtonNo;
		this.buttonYes.ClickCallback = this.ButtonYes;
	}

    public override void Init(object[] parms)
    {
        base.Init(parms);

		// Cleared on every use, so a later Init without a callback does not run an earlier one.
		this.yesCallback = null;
		if(parms != null)
		{
            // parms[0] is set as the description first; with parms[1] it is the title and parms[1]
            // the description.
            this.labelDesc.text = parms[0] as string;
            if (parms.Length >= 2)
            {
                this.labelTitle.text = (string)parms[0];
                this.labelDesc.text = (string)parms[1];
            }
			if(parms.Length >= 3)
				this.yesCallback = (System.Action)parms[2];
		}
    }

	void ButtonNo()
	{
		Exit();
	}
	
	void ButtonYes()
	{
        if (this.yesCallback != null)
            this.yesCallback();

		Exit();
	}
}
