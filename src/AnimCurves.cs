using UnityEngine;

/// <summary>
/// The easing curves the UI tweens use, one per slot of animCurves (the named slots are in
/// eAnimCurves). The scene holds one; Awake builds the curves.
/// </summary>
public class AnimCurves : MonoBehaviour
{
	public static AnimCurves Instance;

	public AnimationCurve[] animCurves;

	void Awake()
	{
		Instance = this;

		animCurves = new AnimationCurve[11];
		// Linear: slot 3 (CurveLinear: page cross-fades, the Start screen buttons) and the unused
		// slots 4, 5, 7 and 9.
		for (int i = 0; i < animCurves.Length; i++)
			animCurves[i] = new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f));

		// 0: fast start, slow end (most slide-ins and fade-ins).
		animCurves[(int)eAnimCurves.ExpoOut] = new AnimationCurve(new Keyframe(0f, 0f, 0f, 3f), new Keyframe(1f, 1f, 0f, 0f));
		// 1: slow at both ends (the market camera pan).
		animCurves[1] = new AnimationCurve(new Keyframe(0f, 0f, 0f, 0f), new Keyframe(1f, 1f, 0f, 0f));
		// 2: slow start, fast end (slide-outs).
		animCurves[2] = new AnimationCurve(new Keyframe(0f, 0f, 0f, 0f), new Keyframe(1f, 1f, 3f, 0f));
		// 6: square root, a sharp start that settles (pops and drops).
		animCurves[(int)eAnimCurves.CurveSqrt] = new AnimationCurve(new Keyframe(0f, 0f, 0f, 4f), new Keyframe(0.25f, 0.5f, 1f, 1f), new Keyframe(1f, 1f, 0.5f, 0.5f));
		// 8: overshoots, then settles (the fax slide).
		animCurves[8] = new AnimationCurve(new Keyframe(0f, 0f, 0f, 3f), new Keyframe(0.7f, 1.1f, 0f, 0f), new Keyframe(1f, 1f, 0f, 0f));
		// 10: slow start, fast end (message and options slide-outs).
		animCurves[10] = new AnimationCurve(new Keyframe(0f, 0f, 0f, 0f), new Keyframe(1f, 1f, 3f, 0f));
	}
}
