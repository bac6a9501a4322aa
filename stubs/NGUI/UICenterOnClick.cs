// Stand-in for NGUI's UICenterOnClick: centring a scroll view on the item is not simulated.
using UnityEngine;

public class UICenterOnClick : MonoBehaviour
{
	public void OnClick() { }
}
