/*
 * Speech popup in which a squire slides in and a bubble grows, then types its text. Init clears
 * any earlier extra lines and close callback and reads parms: the text, then an optional close
 * Action, a bubble frame suffix, a string[] of further lines, and the display time of the last of
 * those. Reset hides everything, then Sequence plays a sound and slides the squire from x -800 to
 * -360. Sequence then fades the bubble in while widening it to 166 and restarts the typewriter on
 * the text. Any further lines are typed in turn, and the close button fades in last.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupSquire : GamePopup 
{
	UILabel labelDesc;
	UISprite spriteBubble;
    UISprite spriteButton;
	Transform squire;
	TypewriterEffect typeEffect;
	ButtonNGUI button;

    /// <summary>
    /// Null means there is just the one message from parms[0].
    /// </summary>
    string[] additionalText;
    float additionalTextDelayTime = 1.5f;

	// Use this for initialization
	public override void Awake () 
	{
		base.Awake();
		this.labelDesc = this.transform.Find("labelDesc").GetComponent<UILabel>();
		this.spriteBubble = this.transform.Find("spriteBubble").GetComponent<UISprite>();
        spriteButton = transform.Find("button").GetComponent<UISprite>();

		this.squire = this.transform.Find("spriteSquire");
		this.typeEffect = this.labelDesc.GetComponent<TypewriterEffect>();
		this.button = this.gameObject.GetComponentInChildren<ButtonNGUI>();
		this.button.ClickCallback = Exit;
	}
	
	public override void Init(object[] parms) 
	{
        base.Init(parms);

        this.additionalText = null;
        // Replaced by parms[4] when given; a value there must be a boxed float or the cast
        // throws.
        float lastItemTime = 1.5f;
        // Cleared so that a callback from an earlier showing is not run when this one closes.
        this.CloseCallback = null;

		if(parms != null)
		{
			this.labelDesc.text = parms[0] as string;

            string frame = "frame_menuSpeech";
            this.spriteBubble.spriteName = frame;

			if(parms.Length > 1)
				this.CloseCallback = parms[1] as System.Action;

            // The suffix picks a variant of the bubble frame, e.g. "_red".
            if(parms.Length > 2)
                this.spriteBubble.spriteName = frame + (parms[2] as string);

            if (parms.Length > 3)
                this.additionalText = parms[3] as string[];
            
            if (parms.Length > 4)
                lastItemTime = (float)parms[4];
		}
        
		Reset();
		StartCoroutine(Sequence(lastItemTime));
	} 

	void Reset()
    {
		this.squire.localPosition = new Vector3(-800.0f, 17.0f, 0.0f);
		this.labelDesc.alpha = 0.0f;
        this.spriteButton.alpha = 0.0f;
        this.spriteBubble.alpha = 0.0f;
        // The bubble starts at zero width. Sequence widens it to 166.
        this.spriteBubble.SetDimensions(0, 38);

    }

    IEnumerator Sequence(float lastItemTime)
    {
		yield return new WaitForSeconds(0.1f);
		SoundManager.Instance.Play2DSound(eSFX.Swoosh, 0.75f);
		StartCoroutine( TinyUtils.Move(this.squire, new Vector3(-800.0f, 14.0f, 0.0f), 
                                    new Vector3(-360.0f, 17.0f, 0.0f), 
                                    0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut],
                                    false, 
                                    0.05f));
		yield return new WaitForSeconds(0.25f);

		StartCoroutine( TinyUtils.Fade ( this.spriteBubble, 0.0f, 1.0f, 0.1f ) );


		float cur = 0.0f;
		float time = 0.15f;
		while(cur < time)
		{
			cur += Time.deltaTime;

			// The bubble's width is the ExpoOut curve at the fraction of the 0.15 s passed, times
			// 166, rounded. Its height stays 38.
			int width = Mathf.RoundToInt ( AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut].Evaluate ( cur / time ) * 166 );
            this.spriteBubble.SetDimensions(width, 38);
			yield return null;
		}

		// Restarts the typewriter on the text set by Init, now that the bubble is open.
		this.typeEffect.ResetToBeginning ();
		this.labelDesc.alpha = 1.0f;
		yield return new WaitForSeconds(0.55f);

        if (this.additionalText != null && this.additionalText.Length > 0)
        {
            // Each extra line is shown 1.5 s after the last one started typing; the last one stays
            // lastItemTime before the close button shows.
            yield return new WaitForSeconds(this.additionalTextDelayTime);

            // For example, with three extra lines and lastItemTime 1.5: each line waits 1.5 s
            // after the one before it started typing, and the button appears 1.5 s after the third
            // line starts.
            for (int i = 0; i < this.additionalText.Length; i++)
            {
                this.labelDesc.text = this.additionalText[i];
                this.typeEffect.ResetToBeginning();
                yield return new WaitForSeconds(i < this.additionalText.Length - 1 ? this.additionalTextDelayTime : lastItemTime);
            }
        }


        // The close button fades in only at the end, although its click is wired to Exit from
        // Awake onward.
        StartCoroutine(TinyUtils.Fade(this.spriteButton, 0.0f, 1.0f, 0.25f));

        yield return null;
    }
}
