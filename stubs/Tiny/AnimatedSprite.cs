// Stand-in for the studio's frame animator: steps a set of sprites on this object's SpriteRenderer.
using UnityEngine;

public class AnimatedSprite : MonoBehaviour
{
	// Seconds per frame.
	public float switchRate = 0.1f;
	public Sprite[] frames;

	bool playing;
	float wait;
	float timer;
	int loops;
	bool reverse;
	int frame;

	// False while playing; true after a finite run ends or after Stop.
	public bool IsReady
	{
		get { return !playing; }
	}

	public float Alpha
	{
		get { return spriteRenderer.color.a; }
		set { Color c = spriteRenderer.color; c.a = value; spriteRenderer.color = c; }
	}

	SpriteRenderer spriteRenderer
	{
		get
		{
			SpriteRenderer sr = GetComponent<SpriteRenderer>();
			if (sr == null) sr = gameObject.AddComponent<SpriteRenderer>();
			return sr;
		}
	}

	// Frames in the current set (a set that was never loaded counts as one frame).
	int FrameCount
	{
		get { return (frames != null && frames.Length > 0) ? frames.Length : 1; }
	}

	public void Play()
	{
		Play(0f, 0, false);
	}

	public void Play(float delay)
	{
		Play(delay, 0, false);
	}

	public void Play(float delay, int loops)
	{
		Play(delay, loops, false);
	}

	// loops: -1 repeats forever, 0 plays once, n plays n more times after the first.
	public void Play(float delay, int loops, bool reverse)
	{
		this.loops = loops;
		this.reverse = reverse;
		wait = delay;
		timer = 0f;
		playing = true;
		SetFrame(reverse ? FrameCount - 1 : 0);
	}

	public void Stop(bool reset)
	{
		playing = false;
		if (reset) SetFrame(0);
	}

	public void SetSprite(string resourcePath)
	{
		frames = Resources.LoadAll<Sprite>(resourcePath);
	}

	public void SetFrame(int index)
	{
		frame = index;
		if (frames != null && index >= 0 && index < frames.Length)
		{
			spriteRenderer.sprite = frames[index];
		}
	}

	public void SetColor(string hex)
	{
		SetColor(TinyUtils.HexToColor(hex));
	}

	public void SetColor(Color color)
	{
		spriteRenderer.color = color;
	}

	void Update()
	{
		if (!playing) return;
		if (wait > 0f)
		{
			wait -= Time.deltaTime;
			return;
		}
		timer += Time.deltaTime;
		if (timer < switchRate) return;
		timer -= switchRate;

		int next = frame + (reverse ? -1 : 1);
		if (next < 0 || next >= FrameCount)
		{
			if (loops == 0)
			{
				playing = false;
				return;
			}
			if (loops > 0) loops--;
			next = reverse ? FrameCount - 1 : 0;
		}
		SetFrame(next);
	}
}
