using UnityEngine;

/// <summary>
/// Cached values and small conversions.
/// </summary>
public static class Quick
{
	public static readonly Vector3 ZERO = Vector3.zero;
	public static readonly Quaternion IDENTITY = Quaternion.identity;

	public static Vector3 V3(Vector2 v)
	{
		return new Vector3(v.x, v.y, 0f);
	}
}
