/*
 * On every enable, schedules removal after DestroyTime seconds, either by handing the component to
 * GameManager's pool or by destroying the object.
 */
using UnityEngine;

public class DestroyInTime : MonoBehaviour
{
	public Component poolingComponent;
	public float DestroyTime;
	public bool GenericPool;

	void OnEnable()
	{
        if(GenericPool)
        {
			GameManager.TimedGenericPoolDestroy(poolingComponent, DestroyTime);
        }
        else
        {
            Destroy(gameObject, DestroyTime);
        }
	}
}
