/*
 * Spins this object, and the linked object if one is set, about the Z axis at a speed randomised
 * once in Start.
 */
using UnityEngine;

public class RotateObject2D : MonoBehaviour {

	public float rotateSpeed;
	public float variance;
	public GameObject linkedObject;

	private float newSpeed;

	// Use this for initialization
	void Start () 
	{
		// Variance is a percentage; for example, speed 100 with variance 10 gives 90 to 110
		// degrees per second.
		newSpeed = rotateSpeed + rotateSpeed*(Random.Range(-variance, variance)/100);
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.Rotate(new Vector3(0, 0, newSpeed) * Time.deltaTime);
		if(linkedObject!=null)
		{
			linkedObject.transform.Rotate(new Vector3(0, 0, newSpeed) * Time.deltaTime);			
		}
	}
}
