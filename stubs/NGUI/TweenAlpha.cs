// Stand-in for NGUI's TweenAlpha: value is the alpha of the widget on the same object.
public class TweenAlpha : UITweener
{
	public float value
	{
		get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.alpha : 1f; }
		set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.alpha = value; }
	}
}
