/*
 * Base for on-screen game components. Awake caches the root UIWidget that Alpha writes to. Init
 * stores the parameters, makes the widget opaque and activates the object. Exit hides the object
 * and may run the game's alert check.
 */
using UnityEngine;

public class GameCmp : MonoBehaviour
{
	private object[] Parms;
	public UIWidget containerMain;

    public float Alpha
    {
        // The setter does nothing when this object has no UIWidget.
        set { if (containerMain) containerMain.alpha = value; }
    }

    public virtual void Awake()
    {
        containerMain = GetComponent<UIWidget>();
    }
    public virtual void UpdateUI() { }
    public virtual void Init(object[] parms)
    {
        Parms = parms;
        Alpha = 1f;
        gameObject.SetActive(true);
    }
    public virtual void Exit()
    {
        gameObject.SetActive(false);
        // CheckAlert runs only when no subscreen and no popup are open and the start screen is the
        // active screen.
        if (UIManager.Instance.activeSubscreen == eSubscreen.None && UIManager.Instance.activePopup == ePopups.None && UIManager.Instance.activeScreen == eScreens.Start)
            GameManager.Instance.CheckAlert();
    }
}
