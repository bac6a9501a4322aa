// Stand-in for NGUI's NGUITools: adding a prefab clone under a parent and destroying children.
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
		}
		return go;
	}

	// Object.Destroy is deferred to the end of the frame, so the children stay until then.
	public static void DestroyChildren(Transform t)
	{
		for (int i = t.childCount - 1; i >= 0; i--)
		{
			UnityEngine.Object.Destroy(t.GetChild(i).gameObject);
		}
	}
}
