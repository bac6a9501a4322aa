/*
 * Runs two timed pulses each frame, one on a transform's scale and one on a widget's alpha.
 * SetScaleEffect and SetFadeEffect reset a timer and set the direction to 1, and Update advances
 * both pulses until the direction returns to 0. The transform defaults to this object's own, and
 * the fade does nothing when no widget is found or passed.
 */
using UnityEngine;

/// <summary>
/// Two independent pulses, scale and widget alpha: each ramps out over its time, back over the same
/// time, then snaps to the value captured in Awake (or from an override widget when it is set).
/// </summary>
public class UIObject : MonoBehaviour
{
	private UIWidget nguiWidget;

	/// <summary>
	/// 1 while ramping out, -1 while ramping back, 0 when idle; scaleDir uses the same values.
	/// </summary>
	private int fadeDir;

	private float fadeAmount;

	private float fadeTime;

	private float fadeTimer;

	private float startingAlpha;

	private Transform transformOverride;

	private Vector3 startingScale;

	private int scaleDir;

	private float scaleAmount;

	private float scaleTime;

	private float scaleTimer;

	public virtual void Awake()
	{
		nguiWidget = GetComponent<UIWidget>();
		transformOverride = GetComponent<Transform>();
		startingScale = transform.localScale;
		if (nguiWidget != null)
		{
			startingAlpha = nguiWidget.alpha;
		}
	}

	public virtual void Update()
	{
		ScaleEffect();
		FadeEffect();
	}

	public void SetFadeEffect(float _time, float _amount, UIWidget _widgetOverride = null)
	{
		if (nguiWidget == null && _widgetOverride == null)
		{
			return;
		}
		// A different override widget replaces the tracked one, and its current alpha becomes the
		// new startingAlpha.
		if (_widgetOverride && _widgetOverride != nguiWidget)
		{
			nguiWidget = _widgetOverride;
			startingAlpha = nguiWidget.alpha;
		}
		fadeTime = _time;
		fadeAmount = _amount;
		fadeDir = 1;
		fadeTimer = 0f;
	}

	private void FadeEffect()
	{
		if (nguiWidget == null || fadeDir == 0)
		{
			return;
		}
		switch (fadeDir)
		{
		case 1:
			// The end-of-phase check runs before the timer advances, so a phase switch and the
			// next phase's first step happen in the same frame.
			if (fadeTimer >= fadeTime)
			{
				nguiWidget.alpha = fadeAmount;
				fadeDir = -1;
				fadeTimer = 0f;
			}
			break;
		case -1:
			if (fadeTimer >= fadeTime)
			{
				nguiWidget.alpha = startingAlpha;
				fadeDir = 0;
				fadeTimer = 0f;
			}
			break;
		}
		fadeTimer += Time.deltaTime;
		// Alpha is computed from fadeAmount, not from startingAlpha: rising it is fadeAmount*t, so
		// with amount 1 and time 0.2 it is 0.5 at 0.1 s; falling it goes from fadeAmount down
		// toward 0.
		float baseAlpha = ((fadeDir == -1) ? fadeAmount : 0f);
		// t never falls below 0.01, so the first frame of a phase already moves a little.
		float t = Mathf.Clamp(fadeTimer / fadeTime, 0.01f, 1f);
		nguiWidget.alpha = baseAlpha + fadeAmount * t * fadeDir;
	}

	public void SetScaleEffect(float _time, float _amount, Transform _transformOverride = null)
	{
		scaleTime = _time;
		scaleAmount = _amount;
		if (_transformOverride)
		{
			transformOverride = _transformOverride;
		}
		scaleDir = 1;
		scaleTimer = 0f;
	}

	private void ScaleEffect()
	{
		if (scaleDir == 0)
		{
			return;
		}
		switch (scaleDir)
		{
		case 1:
			if (scaleTimer >= scaleTime)
			{
				transformOverride.localScale = new Vector3(startingScale.x * scaleAmount, startingScale.y * scaleAmount, startingScale.z * scaleAmount);
				scaleDir = -1;
				scaleTimer = 0f;
			}
			break;
		case -1:
			if (scaleTimer >= scaleTime)
			{
				transformOverride.localScale = new Vector3(startingScale.x, startingScale.y, startingScale.z);
				scaleDir = 0;
				scaleTimer = 0f;
			}
			break;
		}
		scaleTimer += Time.deltaTime;
		// With startingScale 1 and amount 0.5, scale rises 1 to 1.5, then falls back to 1.
		float baseOffset = ((scaleDir == -1) ? scaleAmount : 0f);
		float t = Mathf.Clamp(scaleTimer / scaleTime, 0.01f, 1f);
		float x = startingScale.x + baseOffset + scaleAmount * t * scaleDir;
		float y = startingScale.y + baseOffset + scaleAmount * t * scaleDir;
		float z = startingScale.z + baseOffset + scaleAmount * t * scaleDir;
		transformOverride.localScale = new Vector3(x, y, z);
	}
}
