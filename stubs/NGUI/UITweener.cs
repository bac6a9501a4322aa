// Stand-in for NGUI's UITweener: the base of the tweens; only restart and play are kept.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float tweenFactor;

	public void ResetToBeginning()
	{
		tweenFactor = 0f;
	}

	public void PlayForward()
	{
		enabled = true;
	}
}
