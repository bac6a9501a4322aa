// Stand-in for the studio's NGUI button helper: runs ClickCallback on NGUI's OnClick, and stores its look.
using System;
using UnityEngine;

public class ButtonNGUI : MonoBehaviour
{
	public Action ClickCallback;
	// A button that is not Active ignores clicks.
	public bool Active = true;
	// The last colour ("RRGGBBAA") and sprite name set; nothing is drawn.
	public string ButtonColor;
	public string ButtonSprite;

	public void SetButtonColor(string hex)
	{
		ButtonColor = hex;
	}

	public void SetButtonSprite(string spriteName)
	{
		ButtonSprite = spriteName;
	}

	// NGUI's click message (see UICamera.Click).
	private void OnClick()
	{
		if (Active && enabled && ClickCallback != null)
		{
			ClickCallback();
		}
	}
}
