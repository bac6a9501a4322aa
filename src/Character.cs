/*
 * Drives a character's Animator through a small state machine and swaps the sprites the Animator
 * sets for matching frames from sheets loaded for a chosen character and hammer level. Init loads
 * the sheets, looks up the definition and resets the state. The State setter picks the clip to
 * play. LateUpdate sends finished one-shot clips back to an idle state and then replaces the
 * current frames by name. The State setter does nothing until Init has supplied a definition, and
 * it is also ignored while a special animation is still playing.
 */
using System;
using UnityEngine;

public class Character : MonoBehaviour
{
	[NonSerialized]
	public SpriteRenderer spriteChar;
	public SpriteRenderer spriteHammer;
	public SpriteRenderer spriteBuff;
	public Animator animController;
	public AnimatedSprite fxDust;
	public AnimatedSprite fxSwing;
	public AnimatedSprite fxBuff;
	Sprite[] spritesChar;
	Sprite[] spritesHammer;
    private eAnimStates state;
	bool specialActive;
    SmithyDef smithyDef;

    void Awake()
	{
        spriteChar = transform.Find("sprite").GetComponent<SpriteRenderer>();
        animController = spriteChar.GetComponent<Animator>();
        if (spriteChar.transform.Find("hammer") != null)
        {
            spriteHammer = spriteChar.transform.Find("hammer").GetComponent<SpriteRenderer>();
        }
        if (transform.Find("fxDust") != null)
        {
            fxDust = transform.Find("fxDust").GetComponent<AnimatedSprite>();
        }
        if (transform.Find("fxSwing") != null)
        {
            fxSwing = transform.Find("fxSwing").GetComponent<AnimatedSprite>();
        }
        if (transform.Find("fxBuff") != null)
        {
            fxBuff = transform.Find("fxBuff").GetComponent<AnimatedSprite>();
			spriteBuff = transform.Find("fxBuff").GetComponent<SpriteRenderer>();
        }
	}

    public bool Buffed
    {
        set
        {
            if (fxBuff != null)
            {
                if (value)
                {
                    if(!fxBuff.isActiveAndEnabled)
                    {
                        fxBuff.gameObject.SetActive(true);
                        fxBuff.Play();
                    }
                }
                else
                {
                    fxBuff.gameObject.SetActive(false);
                }
            }
        }
    }

	public eAnimStates State
	{
		get{return state;}
		set{
			// This guard keeps a special animation from being cut short. LateUpdate clears
			// specialActive once the special's first loop ends.
			if(smithyDef == null || specialActive)
				return;
			state = value;
			float idleAnim = 0;

			switch (state)
			{
				case eAnimStates.Idle:
				idleAnim = 0;
				animController.Play(AnimatorCashe.charIdle);
				break;
				case eAnimStates.IdleActive:
				idleAnim = 1;
				animController.Play(AnimatorCashe.charIdle);
				break;
				case eAnimStates.Angry:
				animController.Play(AnimatorCashe.charAngry);
				break;
				case eAnimStates.Sorry:
                animController.Play(AnimatorCashe.charSorry);
				break;
				case eAnimStates.Swing:
                animController.Play(AnimatorCashe.charSwing);
				break;
				case eAnimStates.Special:
				if(!smithyDef.hasSpecial || GameManager.Instance.CurGameMode != GameMode.Normal)
				{
					// Falls back to a swing when the definition has no special or the game mode
					// isn't Normal. The recursive call sets the state itself.
					State = eAnimStates.Swing;
					return;
				}
				animController.Play("charSpecial_" + smithyDef.id);
				break;
			}
			// Idle blend value: 1 for IdleActive and 0 for every other state.
			animController.SetFloat(AnimatorCashe.floatIdle, idleAnim);
		}
	}

	/// <summary>
	/// The default new Color() is all zeros, transparent black, so calling with no argument hides
	/// the buff tint.
	/// </summary>
	public void SetBuffColor(Color col = new Color())
	{
		if(spriteBuff == null)
			return;
		spriteBuff.color = col;
	}

    public void Init(int slot, int smithID)
    {
        // The sheet is loaded by character id. LateUpdate matches the Animator's frames against it
        // by name suffix.
        spritesChar = Resources.LoadAll<Sprite>("character/" + smithID);

		smithyDef = SmithyData.GetDefByID(smithID);
        State = eAnimStates.Idle;
        SetHammerSprites();
        Buffed = false;
        GetComponentInChildren<AnimCallbacks>().slot = slot;
    }

    public void SetHammerSprites()
    {
        // The level is floored at 1, so a level-0 hammer still loads the folder for level 1.
        var hammerLevel = Mathf.Max(1, UpgradeData.GetDefByID((int)eUpgrades.Hammer).GetLevel());
        spritesHammer = Resources.LoadAll<Sprite>("hammers/" + hammerLevel);
    }

    void LateUpdate()
	{
		var stateInfo = animController.GetCurrentAnimatorStateInfo(0);
        // The integer part of normalizedTime counts completed loops, so 1 or more means the clip
        // has played through once.
        var animTime = (int)stateInfo.normalizedTime;
		specialActive = State == eAnimStates.Special && animTime < 1;
		switch (State)
		{
			case eAnimStates.Swing:
			if(animTime >= 1)
			{
				State = eAnimStates.IdleActive;
			}
			break;
			case eAnimStates.Angry:
			case eAnimStates.Sorry:
			if(animTime >= 1)
			{
				State = eAnimStates.IdleActive;
			}
			break;
			case eAnimStates.Special:
			if (!specialActive)
            {
				State = eAnimStates.IdleActive;
			}
			break;
			default:
			// Both idle states track the game state every frame: IdleActive while the game is
			// Active, Idle otherwise.
			State = GameManager.Instance.CurGameState == GameState.Active ? eAnimStates.IdleActive : eAnimStates.Idle;
			break;
		}
		if(spriteHammer != null && spriteHammer.sprite != null)
		{
			// Swaps in the same-named sprite from the current hammer level's sheet. With no match,
			// the frame is left as it is.
			var s = Array.Find(spritesHammer, item => item.name == spriteHammer.sprite.name);
			if(s)spriteHammer.sprite = s;
		}
		if(spritesChar != null && spriteChar.sprite != null)
		{
			var spriteName = spriteChar.sprite.name;
			var index = spriteName.LastIndexOf("_") + 1;
			// Compares the text after the last underscore; for example, a frame named a_12 is
			// replaced by a sheet sprite whose name ends in _12. A name with no underscore gives
			// index -1 + 1 = 0, so the whole name is compared.
			var s = Array.Find(spritesChar, item => item.name.Substring(item.name.LastIndexOf("_") + 1) == spriteName.Substring(index));
			if(s)spriteChar.sprite = s;
		}
	}
}
