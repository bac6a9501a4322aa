/*
 * Shows a rarity-coloured "blueprint found" banner that slides in, reveals its icon and title,
 * holds, fades out and deactivates itself. Init reads the rarity from a BuildPatternDef in the
 * first parameter, then Reset restores the start state and runs Sequence.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CmpHeaderBlueprintFound : GameCmp
{
	private UILabel labelTitle;
	private UISprite sprite;
	private UISprite spriteFrame;
	
	public CmpHeaderBlueprintFound()
	{

	}

	public override void Awake()
	{
		base.Awake();

		labelTitle = transform.GetComponentInChildren<UILabel>();
		sprite = transform.Find("sprite").GetComponent <UISprite>();
		spriteFrame = transform.Find("spriteBG").GetComponent<UISprite>();
	}

	public override void Init(object[] parms)
	{
		base.Init(parms);

		// With no parameters, the title and frame keep the text and colour of the last rarity
		// shown.
		if(parms != null)
		{
			BuildPatternDef patternDef = parms[0] as BuildPatternDef;
			
			labelTitle.text = "[" + C.RarityColors[(int)patternDef.rarity] + "]" + patternDef.rarity.ToString().ToUpper() + "[-] BLUEPRINT\nFOUND!";
			spriteFrame.color = TinyUtils.HexToColor(C.RarityColors[(int)patternDef.rarity]);
		}

		Reset();
	}

	private void Reset()
	{
		// Sequence runs up to its first wait right here, and the start state set below still lands
		// within the same frame.
		StartCoroutine(Sequence());

		Alpha = 1;
		labelTitle.alpha = 0;
		sprite.alpha = 0;
		transform.localPosition = new Vector3(0, 200, 0);
	
	}

	private IEnumerator Sequence()
	{
		StartCoroutine(TinyUtils.Move(transform, new Vector3(0, 200, 0), new Vector3(0, 0, 0), .25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
		yield return new WaitForSeconds(.25f);

		StartCoroutine(TinyUtils.Fade(sprite, 0, 1, .1f));
		StartCoroutine(TinyUtils.Scale(sprite.transform, new Vector3(1.5f, 1.5f, 1.5f), new Vector3(1f, 1f, 1f), .25f, AnimCurves.Instance.animCurves[(int)eAnimCurves.ExpoOut]));
		yield return new WaitForSeconds(.125f);

		StartCoroutine(TinyUtils.Fade(labelTitle, 0, 1, .25f));
		yield return new WaitForSeconds(1.25f);

		StartCoroutine(TinyUtils.Fade(containerMain, 1, 0, .25f));
		yield return new WaitForSeconds(.25f);

		// Whole run: 0.25 + 0.125 + 1.25 + 0.25 = 1.875 seconds from Init to deactivation.
		this.gameObject.SetActive(false);
	}
}
