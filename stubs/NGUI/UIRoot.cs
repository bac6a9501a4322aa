// Stand-in for NGUI's UIRoot: the UI's virtual height in UI units.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int activeHeight = 1280;
}
