// Stand-in for NGUI's UICamera event system: the pointer-over-UI flag and click delivery.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	// True while the pointer is over a UI widget; false unless the host sets it.
	public static bool isOverUI;

	// Delivers NGUI's click to the object, as NGUI does: its OnClick() methods, public or private.
	public static void Click(GameObject go)
	{
		go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
	}
}
