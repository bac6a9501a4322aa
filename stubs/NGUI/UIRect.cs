// Stand-in for NGUI's UIRect: the anchored rectangle base, with its four anchor points.
using UnityEngine;

public class UIRect : MonoBehaviour
{
	public class AnchorPoint
	{
		// Pixel offset from the anchor target; plain storage (nothing updates anchors here).
		public int absolute;
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint();
	public AnchorPoint bottomAnchor = new AnchorPoint();
}
