// Stand-in for NGUI's UIWidget: colour, alpha (which is color.a) and dimensions.
using UnityEngine;

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;

	// As in NGUI, alpha is the colour's alpha, so a read returns the last value set either way.
	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}
}
