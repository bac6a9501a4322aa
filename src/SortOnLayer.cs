/*
 * Sets the sprite's sorting order from world y so that lower objects draw in front. It sorts once
 * in Awake, then every frame when isDynamic is set, and also runs in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SortOnLayer : MonoBehaviour
{
	public bool useParentTransform;

	public bool isDynamic;

	public float offset;

	private SpriteRenderer _renderer;

	private Transform _transform;

	private void Awake()
	{
		_renderer = GetComponent<SpriteRenderer>();
		_transform = GetComponent<Transform>();
		if (useParentTransform)
		{
			_transform = transform.parent.GetComponent<Transform>();
		}
		else
		{
			_transform = transform;
		}
		Sort();
	}

	private void Update()
	{
		if (isDynamic && _renderer)
		{
			Sort();
		}
	}

	private void Sort()
	{
		// With offset 0, y 2 gives order -50 and y -1 gives 25, which draws on top.
		_renderer.sortingOrder = -Mathf.RoundToInt((_transform.position.y + offset) * 25f);
	}
}
