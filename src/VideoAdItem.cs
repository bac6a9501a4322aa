using UnityEngine;

public class VideoAdItem : ClickObject
{
	public override void OnClick (Vector3 pos)
	{
		// Only an active pickup during a running Normal day opens the offer; other clicks do nothing.
		if (GameManager.Instance.CurGameState == GameState.Active && 
		    State == eActiveState.Active && GameManager.Instance.CurGameMode == GameMode.Normal) {
			UIManager.Instance.SetSubscreen(eSubscreen.VideoAdOffer, null, null);
			GameManager.Instance.Controller.tapBuffer = 3;
			Destroy(gameObject);
		}
	}
}
