/*
 * Clickable object that swaps between two child sprites, starting on; each click runs the active
 * player's ChooChoo secret check, then toggles.
 */
using UnityEngine;

public class TvToggle : ClickObject
{
	private bool on = false;
	GameObject spriteON;
	GameObject spriteOFF;
	// Use this for initialization
	void Awake () {
		spriteON = transform.Find ("spriteON").gameObject;
		spriteOFF = transform.Find ("spriteOFF").gameObject;
		// Flips the initial false to true so spriteON shows, which also plays the click sound.
		Toggle ();
	}
	
	public void Toggle()
	{
		on = !on;
		spriteOFF.gameObject.SetActive (!on);
		spriteON.gameObject.SetActive(on);
		SoundManager.Instance.Play2DSound(eSFX.UI_MenuClick, 1, 1, 0, 0, 0);
	}
	public override void OnClick(Vector3 pos)
	{
		SaveManager.ActivePlayer.CheckSecret(eSecrets.ChooChoo);
		Toggle ();
	}
}
