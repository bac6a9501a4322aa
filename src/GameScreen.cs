/*
 * Base for screens: Awake caches the root UIWidget, Init shows the object and clears isExiting,
 * and Exit hides it once until Init runs again.
 */
using UnityEngine;

public class GameScreen : MonoBehaviour
{
    public UIWidget containerMain;
    public bool isExiting;

	public virtual void Awake()
	{
		containerMain = GetComponent<UIWidget>();
	}
	
	public virtual void UpdateUI()
	{
		
	}

	public virtual void Init()
	{
		isExiting = false;
		gameObject.SetActive(true);
	}

	public virtual void Exit()
	{
        if (!isExiting)
        {
            isExiting = true;
            gameObject.SetActive(false);
        }
	}
}
