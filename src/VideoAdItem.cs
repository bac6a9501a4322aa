using UnityEngine;

public class VideoAdItem : ClickObject
{
	public override void OnClick (Vector3 pos)
	{
		// Only a ground pickup during arcade setup opens the offer; other clicks do nothing.
		if (GameManager.Instance.CurGameState == GameManager.eGameState.Init && 
		    State == eItemState.Ground && GameManager.Instance.CurGameMode == GameManager.eGameModes.Arcade) {
			UIManager.Instance.SetSubscreen(eSubscreen.VideoAdOffer, null, null);
			GameManager.Instance.Controller.tapBuffer = 3;
			Destroy(gameObject);
		}
	}
}
