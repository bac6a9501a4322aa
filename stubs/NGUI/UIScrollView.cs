// Stand-in for NGUI's UIScrollView: scrolling is not simulated.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public void ResetPosition() { }

	public void Scroll(float delta) { }
}
