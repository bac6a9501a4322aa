// Stand-in for NGUI's UIWrapContent: item wrapping is not simulated.
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
	public void SortBasedOnScrollMovement() { }
}
