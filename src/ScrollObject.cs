/*
 * Moves the object along its local x at scrollSpeed units per second, wrapping it to the opposite
 * bound after it passes minX or maxX in its direction of travel.
 */
using UnityEngine;

public class ScrollObject : MonoBehaviour
{
	private Transform _trans;

	public float minX = -10f;

	public float maxX = 10f;

	public float scrollSpeed = 1f;

	private float startX;

	private void Awake()
	{
		_trans = GetComponent<Transform>();
		startX = transform.position.x;
	}

	private void Update()
	{
		_trans.Translate(new Vector3(scrollSpeed * Time.deltaTime, 0f, 0f));
		// The sign check leaves an object that is moving back toward the range alone: at speed 1
		// and x -12, it simply drifts in.
		if ((_trans.localPosition.x < minX) && (Mathf.Sign(scrollSpeed) == -1f))
		{
			_trans.localPosition = new Vector3(maxX, _trans.localPosition.y, _trans.localPosition.z);
		}
		if ((_trans.localPosition.x > maxX) && (Mathf.Sign(scrollSpeed) == 1f))
		{
			_trans.localPosition = new Vector3(minX, _trans.localPosition.y, _trans.localPosition.z);
		}
	}
}
