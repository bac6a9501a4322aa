#region Using
using UnityEngine;

#endregion

public class MusicTrackItem : ClickObject {
    public override void OnClick(Vector3 pos) {
        // Works only in Normal mode during an active day, and only once, since the object destroys itself.
        if (GameManager.Instance.CurGameState == GameState.Active && State == eActiveState.Active && GameManager.Instance.CurGameMode == GameMode.Normal) {
            UIManager.Instance.SetSubscreen(eSubscreen.MusicFound);
            // Sets a tap buffer of 3 so taps just after the pickup do not carry into the new
            // subscreen.
            GameManager.Instance.Controller.tapBuffer = 3;
            Destroy(gameObject);
        }
    }
}
