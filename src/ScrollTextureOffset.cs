/*
 * Scrolls the renderer's main texture horizontally by adding speed times frame time to the x
 * offset.
 */
using UnityEngine;

public class ScrollTextureOffset : MonoBehaviour
{
	public float speed;

	private float offset;

	private Renderer mat;

	private void Awake()
	{
		mat = GetComponent<Renderer>();
	}

	private void Update()
	{
		if (mat != null)
		{
			offset += speed * Time.deltaTime;
			mat.material.mainTextureOffset = new Vector2(offset, 0f);
		}
	}
}
