/*
 * Shows an anniversary popup for one definition looked up by the integer in the first parameter.
 * Init fetches the definition, sets its status to 1 and calls Reset, which fills in the title and
 * description, hides or parks the widgets, and starts Sequence. Sequence slides the title in
 * (fanfare only) and then the squire, grows the speech bubble, starts the typewriter text and
 * fades in the next button. Update sets timeMultiple on every frame, so holding input speeds up
 * only the bubble growth. The next button opens the reward popup with the definition's reward and
 * ID.
 */
using UnityEngine;
using System.Collections;

public class PopupAnniversary : GamePopup
{
	UIWidget containerTitle;
	UIWidget containerNext;
	UILabel labelAmount;
	UILabel labelTitle;
	UILabel labelDesc;
	UISprite spriteBubble;
	ButtonNGUI buttonOkay;
	AnimatedSprite spriteSquire;
	/// <summary>
	/// Awake fills the array from children named spriteFirework0 to spriteFirework13, and
	/// PlayFireworks starts them in index order.
	/// </summary>
	AnimatedSprite[] spriteFireworks = new AnimatedSprite[14];
	/// <summary>
	/// Scales Time.deltaTime in the bubble-growth loop: 5 while input is held, otherwise 1.
	/// </summary>
	float timeMultiple = 1f;

	AnniversaryDef Def;
	TypewriterEffect effect;

	System.Action RewardCallback;

	public override void Awake ()
	{
		base.Awake ();
		containerTitle = transform.Find("containerTitle").GetComponent<UIWidget>();
		containerNext = transform.Find("anchorBottomRight").transform.Find("containerNext").GetComponent<UIWidget>();
		spriteBubble = transform.Find("spriteBubble").GetComponent<UISprite>();
		labelDesc = spriteBubble.transform.Find("labelDesc").GetComponent<UILabel>();
		labelTitle = containerTitle.GetComponentInChildren<UILabel>();

		spriteSquire = transform.Find("spriteSquire").GetComponent<AnimatedSprite>();

		for(int i = 0; i < spriteFireworks.Length; i++)
		{
			spriteFireworks[i] = transform.Find("spriteFirework"+i).GetComponent<AnimatedSprite>();
		}

		containerNext.GetComponentInChildren<ButtonNGUI>().ClickCallback = ButtonNext;

		effect = labelDesc.GetComponent<TypewriterEffect>();
	}

	public override void Init (object[] parms)
	{
		base.Init (parms);

		// The optional second parameter is the callback that ButtonNext hands on to the reward
		// popup.
		if(parms.Length > 1)
		{
			RewardCallback = (System.Action)Parms[1];
		}

		Def = AnniversaryData.GetDefByID((int)parms[0]);

		// An unknown ID closes the popup at once, before the status or any animation is touched.
		if(Def == null)
		{
			Exit();
			return;
		}

		AnniversaryData.SetStatus(Def.id, 1);

		Reset();
	}

	void Update()
	{
		timeMultiple = GameManager.Instance.GetPlayerInputHolding() ? 5 : 1;
	}

	void ButtonNext()
	{
		UIManager.Instance.SetPopup(ePopups.Reward, new object[]{Def.rewardID, Def.id}, false, RewardCallback);
	}

	void Reset()
	{
		labelDesc.text = Def.desc;
		labelTitle.text = Def.name;

		// These start positions equal the from-values of the Move calls in Sequence, so each slide
		// begins where Reset left the widget.
		containerTitle.transform.localPosition = new Vector3(0f, 600f, 0f);
		spriteSquire.transform.localPosition = new Vector3(-820f, -42f, 0f);
		containerNext.alpha = 0f;

		spriteBubble.alpha = 0f;
		labelDesc.alpha = 0f;

		for(int i = 0; i < spriteFireworks.Length; i++)
		{
			spriteFireworks[i].gameObject.SetActive(false);
		}

		StartCoroutine(Sequence());
	}

	IEnumerator Sequence()
	{
		if(Def.doFanFare)
		{
			yield return new WaitForSeconds(0.25f);

			StartCoroutine(TinyUtils.Move(containerTitle.transform, new Vector3(0f, 600f, 0f), new Vector3(0f, 62f, 0f), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut], false, 0f));
		}

		yield return new WaitForSeconds(0.15f);

		SoundManager.Instance.Play2DSound(eSFX.Swoosh, 0.75f);

		StartCoroutine(TinyUtils.Move(spriteSquire.transform, new Vector3(-820f, -42f, 0f), new Vector3(-279f, -42f, 0f), 0.25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut], false, 0.05f));

		yield return new WaitForSeconds(0.25f);
		if(Def.doFanFare)
		{
			StartCoroutine(PlayFireworks());
		}

		StartCoroutine(TinyUtils.Fade(spriteBubble, 0f, 1f, 0.25f));

		// The bubble width follows the ExpoOut curve from 0 to 126 over 0.25 s of scaled time.
		// With input held and 1/60 s frames, cur grows by about 0.083 per frame, so the loop ends
		// in three frames.
		float cur = 0f;
		float time = 0.25f;
		
		while(cur < time)
		{
			cur += Time.deltaTime * timeMultiple;
			
			float width = 126f * AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut].Evaluate(cur/time);
			spriteBubble.SetDimensions(Mathf.RoundToInt(width), 44);
			
			yield return null;
		}

		labelDesc.alpha = 1f;

		// The typewriter restarts only once the label is visible, so the description types out
		// from its first character in the grown bubble.
		effect.ResetToBeginning();

		if(Def.doFanFare)
		{
			UIManager.Instance.SetCmp(eGameCmps.Confetti);
		}

		yield return new WaitForSeconds(0.5f);

		StartCoroutine(TinyUtils.Fade(containerNext, 0f, 1f, 0.25f));		

		yield return null;
	}

	IEnumerator PlayFireworks()
	{
		// Turns on and plays each firework in turn, with a random 0.1–0.2 s wait after each. The
		// fourteen waits add up to 1.4–2.8 s in all.
		int count = 0;
		while(count < spriteFireworks.Length)
		{
			spriteFireworks[count].gameObject.SetActive(true);
			spriteFireworks[count].Play();

			count++;

			SoundManager.Instance.Play2DSound(eSFX.Fireworks, 1f, 1f);			
			
			yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));			
		}
	}
}
