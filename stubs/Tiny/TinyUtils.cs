// Stand-in for the studio helper library's TinyUtils: tweens, colours, chance rolls and camera bounds.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public static class TinyUtils
{
	#region Tweens

	// Waits the delay, then steps once a frame by Time.deltaTime with the curve (linear without one),
	// and ends exactly on the target. With time 0 it ends at once.
	static IEnumerator Tween(float time, float delay, AnimationCurve curve, Action<float> step, Action end)
	{
		if (delay > 0f)
		{
			yield return new WaitForSeconds(delay);
		}
		float elapsed = 0f;
		while (elapsed < time)
		{
			float p = elapsed / time;
			step(curve != null ? curve.Evaluate(p) : p);
			yield return null;
			elapsed += Time.deltaTime;
		}
		end();
	}

	// flag: its meaning is unknown (only the confetti fall passes true); it is ignored.
	public static IEnumerator Move(Transform t, Vector3 from, Vector3 to, float time, AnimationCurve animCurve = null, bool flag = false, float delay = 0f, Action onComplete = null)
	{
		return Tween(time, delay, animCurve,
			k => t.localPosition = Vector3.LerpUnclamped(from, to, k),
			() => { t.localPosition = to; if (onComplete != null) onComplete(); });
	}

	public static IEnumerator MoveInWorld(Transform t, Vector3 from, Vector3 to, float time, AnimationCurve curve)
	{
		return Tween(time, 0f, curve,
			k => t.position = Vector3.LerpUnclamped(from, to, k),
			() => t.position = to);
	}

	// flag and flag2: their meaning is unknown; they are ignored.
	public static IEnumerator Scale(Transform t, Vector3 from, Vector3 to, float time, AnimationCurve curve = null, bool flag = false, float delay = 0f, bool flag2 = false)
	{
		return Tween(time, delay, curve,
			k => t.localScale = Vector3.LerpUnclamped(from, to, k),
			() => t.localScale = to);
	}

	public static IEnumerator Fade(UIWidget w, float from, float to, float time, AnimationCurve curve = null, bool flag = false, float delay = 0f)
	{
		return Tween(time, delay, curve,
			k => w.alpha = from + (to - from) * k,
			() => w.alpha = to);
	}

	public static IEnumerator FadeSprite(SpriteRenderer sr, float from, float to, float time)
	{
		return Tween(time, 0f, null,
			k => SetAlpha(sr, from + (to - from) * k),
			() => SetAlpha(sr, to));
	}

	static void SetAlpha(SpriteRenderer sr, float a)
	{
		Color c = sr.color;
		c.a = a;
		sr.color = c;
	}

	public static IEnumerator IncrementNumber(float from, float to, Action<float> onValue, float time)
	{
		return Tween(time, 0f, null,
			k => onValue(from + (to - from) * k),
			() => onValue(to));
	}

	#endregion

	#region Values

	// "RRGGBB" or "RRGGBBAA".
	public static Color HexToColor(string hex)
	{
		float r = Convert.ToInt32(hex.Substring(0, 2), 16) / 255f;
		float g = Convert.ToInt32(hex.Substring(2, 2), 16) / 255f;
		float b = Convert.ToInt32(hex.Substring(4, 2), 16) / 255f;
		float a = hex.Length >= 8 ? Convert.ToInt32(hex.Substring(6, 2), 16) / 255f : 1f;
		return new Color(r, g, b, a);
	}

	// A percentage roll: true with chance + extra percent.
	public static bool RollChance(float chance, float extra = 0f)
	{
		return Random.Range(0f, 100f) < chance + extra;
	}

	// Returns one of the values, picked with the matching weights.
	public static int GetWeightedChoice(int[] values, int[] weights)
	{
		return values[WeightChance(weights)];
	}

	// Returns an index into weights, picked in proportion to the weights.
	public static int WeightChance(int[] weights)
	{
		int total = 0;
		for (int i = 0; i < weights.Length; i++)
		{
			total += weights[i];
		}
		int roll = Random.Range(0, total);
		for (int i = 0; i < weights.Length; i++)
		{
			roll -= weights[i];
			if (roll < 0) return i;
		}
		return weights.Length - 1;
	}

	public static void Shuffle<T>(List<T> list)
	{
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			T tmp = list[i];
			list[i] = list[j];
			list[j] = tmp;
		}
	}

	// Index of the value, or -1.
	public static int FindValue<T>(IEnumerable<T> list, T value)
	{
		int i = 0;
		foreach (T item in list)
		{
			if (EqualityComparer<T>.Default.Equals(item, value)) return i;
			i++;
		}
		return -1;
	}

	public static bool ContainsValue<T>(IEnumerable<T> list, T value)
	{
		return FindValue(list, value) != -1;
	}

	public static int GetSum(IEnumerable<int> list)
	{
		int sum = 0;
		foreach (int v in list)
		{
			sum += v;
		}
		return sum;
	}

	// e.g. "1h 05m", or "4m 10s" under an hour.
	public static string GetTimeRemainingString(int seconds)
	{
		int h = seconds / 3600;
		int m = (seconds % 3600) / 60;
		int s = seconds % 60;
		return h > 0 ? h + "h " + m.ToString("00") + "m" : m + "m " + s.ToString("00") + "s";
	}

	#endregion

	#region Camera and screen

	public static float CamToWorldMinX(Camera cam = null)
	{
		return ViewportToWorld(cam, 0f, 0f).x;
	}

	public static float CamToWorldMaxX(Camera cam = null)
	{
		return ViewportToWorld(cam, 1f, 1f).x;
	}

	public static float CamToWorldMinY(Camera cam = null)
	{
		return ViewportToWorld(cam, 0f, 0f).y;
	}

	public static float CamToWorldMaxY(Camera cam = null)
	{
		return ViewportToWorld(cam, 1f, 1f).y;
	}

	public static float CamWorldWidth(Camera cam = null)
	{
		return CamToWorldMaxX(cam) - CamToWorldMinX(cam);
	}

	public static float CamWorldHeight(Camera cam = null)
	{
		return CamToWorldMaxY(cam) - CamToWorldMinY(cam);
	}

	static Vector3 ViewportToWorld(Camera cam, float x, float y)
	{
		if (cam == null) cam = Camera.main;
		return cam.ViewportToWorldPoint(new Vector3(x, y, 0f));
	}

	// A mouse or touch screen position in the main camera's world space.
	public static Vector3 ConvertMouseTouchToWorld(Vector3 screenPos)
	{
		return Camera.main.ScreenToWorldPoint(screenPos);
	}

	// Nothing is drawn, so the grab is a blank texture of the screen's size.
	public static Texture2D ReadScreenPixels()
	{
		return new Texture2D(Screen.width, Screen.height);
	}

	#endregion

	#region Objects

	public static void SetName(GameObject go, string name)
	{
		go.name = name;
	}

	public static void SetParent(GameObject go, Transform parent, bool worldPositionStays)
	{
		go.transform.SetParent(parent, worldPositionStays);
	}

	public static UISprite GetChildSprite(this Transform t, string childName)
	{
		return t.Find(childName).GetComponent<UISprite>();
	}

	public static void SetActive<T>(this T comp, bool active) where T : Component
	{
		comp.gameObject.SetActive(active);
	}

	public static T AddComponent<T>(this Component c) where T : Component
	{
		return c.gameObject.AddComponent<T>();
	}

	#endregion
}
