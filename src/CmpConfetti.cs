/*
 * Plays a one-shot confetti burst. Awake caches 22 child pieces found by indexed name, Init
 * recolours them and parks them above view, and Sequence shows the container, plays a cheer,
 * launches each piece on a staggered fall, then hides the container.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CmpConfetti : GameCmp
{
	private UIWidget containerConfetti;
	private SpriteRenderer[] spriteConfetti = new SpriteRenderer[22];

	public CmpConfetti()
	{
	
	}

	public override void Awake()
	{
		base.Awake();

		containerConfetti = transform.Find("containerConfetti").GetComponent<UIWidget>();

		for(int i = 0; i < spriteConfetti.Length; i++)
		{
			spriteConfetti[i] = containerConfetti.transform.Find("spriteConfetti" + i).GetComponent<SpriteRenderer>();
		}
	}

	public override void Init(object[] parms)
	{
		base.Init(parms);

		// Cancels a burst in progress, including the fall moves started here, so its pending hide
		// cannot cut the new burst short.
		StopAllCoroutines();

	
		for(int i = 0; i < spriteConfetti.Length; i++)
		{
			spriteConfetti[i].color = new Color(Random.Range(0.6f, 1f), Random.Range(0.6f, 1f), Random.Range(0.6f, 1f));
			spriteConfetti[i].transform.localPosition = new Vector3(0, 600, 0);
		}

		StartCoroutine(Sequence());
	}

	private IEnumerator Sequence()
	{
		containerConfetti.gameObject.SetActive(true);

		SoundManager.Instance.Play2DSound(eSFX.AwardSmithCheer, 1f, 1f, .15f);

		for(int i = 0; i < spriteConfetti.Length; i++)
		{
			spriteConfetti[i].gameObject.SetActive(true);

			// Integer overload: x falls in -600 to 599, and the piece drifts up to 25 units
			// sideways as it falls.
			float x = Random.Range(-600, 600);
			float destX = x + Random.Range(-25, 25);

			float y = Random.Range(50, 70);
			float destY = Random.Range(-500, -900);

			float speed = Random.Range(2f, 4f);

			StartCoroutine(TinyUtils.Move(spriteConfetti[i].transform, new Vector3(x, y, 0), new Vector3(destX, destY, 0), speed, null, true));
			yield return new WaitForSeconds(Random.Range(0.01f, 0.025f));
		}

		yield return new WaitForSeconds(5f);
	
		containerConfetti.gameObject.SetActive(false);
	}
}
