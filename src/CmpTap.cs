/*
 * Shows a tap prompt that fades in, waits for player input, then fades out and closes itself.
 * Update watches for input and counts idle time. The first input sets isExiting so SequenceEnd
 * starts once, and Exit clears the flag.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CmpTap : GameCmp
{
	private UISprite sprite;
	private SpriteRenderer spriteFinger;

	private bool isExiting;

	private float timer;
	private float secretTime = 10f;

	public CmpTap()
	{
	
	}

	public override void Awake()
	{
		base.Awake();

		sprite = transform.Find("sprite").GetComponent <UISprite>();
		spriteFinger = GetComponentInChildren<SpriteRenderer>();
	}

	public override void Init(object[] parms)
	{
		base.Init(parms);

		// A new showing counts its own idle time and reacts to input again, even when the last
		// one was hidden before its fade-out ended.
		timer = 0;
		isExiting = false;
		StartCoroutine(Sequence());
	}

	private void Update()
	{
		if(!isExiting && GameManager.Instance.GetPlayerInputted())
		{
			isExiting = true;
			StartCoroutine(SequenceEnd());
		}

		timer += Time.deltaTime;

		// Once ten seconds pass without input, the secret check runs on every frame until the
		// player taps.
		if(!isExiting && timer > secretTime)
		{
			SaveManager.ActivePlayer.CheckSecret(eSecrets.IdleHands);
		}
	}

	public override void Exit()
	{
		base.Exit();

		isExiting = false;
	}

	private IEnumerator Sequence()
	{
		sprite.alpha = 0;

		StartCoroutine(TinyUtils.Fade(sprite, 0, .45f, .5f));
		StartCoroutine(TinyUtils.FadeSprite(spriteFinger, 0, 1f, .5f));

		yield return new WaitForSeconds(0.5f);
	}

	private IEnumerator SequenceEnd()
	{
		StartCoroutine(TinyUtils.Fade(sprite, .45f, 0, .5f));
		StartCoroutine(TinyUtils.FadeSprite(spriteFinger, 1f, 0f, .5f));

		yield return new WaitForSeconds(0.5f);

		// Input ended the idle state, so the game's idle flag and idle timer are cleared before
		// the prompt exits.
		GameManager.Instance.isIdle = false;
		GameManager.Instance.idleTimer = 0;
		Exit();
	}
}
