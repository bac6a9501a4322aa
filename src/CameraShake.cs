/*
 * Jitters a camera transform around a rest position while a countdown runs. OnEnable records the
 * rest local position, and Update adds a random offset to it each frame until shakeDuration runs
 * out, then snaps the camera back. Init starts a shake, and SetPosition moves the rest point.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour 
{
	public Transform camTransform;
    public float shakeAmountX = 0.7f;
    public float shakeAmountY = 0.7f;
    public float decreaseFactor = 1.0f;

	/// <summary>
	/// Seconds of shake left, drained at decreaseFactor times real time; for example, 0.5 with
	/// factor 2 lasts 0.25 s.
	/// </summary>
	public float shakeDuration = 0f;

	Vector3 originalPos;

    void Awake()
    {
        if (camTransform == null) {
            camTransform = GetComponent(typeof(Transform)) as Transform;
        }
  	}

	void OnEnable()
	{
		originalPos = camTransform.localPosition;
	}

	void Update()
	{
		if (shakeDuration > 0)
		{
        	// insideUnitCircle components lie in [-1, 1], so each axis moves at most its
        	// shakeAmount from the rest point.
        	camTransform.localPosition = originalPos + new Vector3(Random.insideUnitCircle.x * shakeAmountX, Random.insideUnitCircle.y * shakeAmountY);
        	shakeDuration -= Time.deltaTime * decreaseFactor;
      	}
      	else
		{
			shakeDuration = 0f;
			camTransform.localPosition = originalPos;
		}
  	}

	public void Init(float _duration, float _amountX, float _amountY, float _decreaseFactor)
    {
		shakeDuration = _duration;
		shakeAmountX = _amountX;
		shakeAmountY = _amountY;
		decreaseFactor = _decreaseFactor;
    }

	public void SetPosition(Vector3 newPos)
	{
		camTransform.position = newPos;
		// The rest point is stored as a local position so that Update's offsets stay relative to
		// the parent.
		originalPos = camTransform.localPosition;
	}
}
