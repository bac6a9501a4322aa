/*
 * On tap, plays the rubber duck sound and checks the DuckDynasty secret.
 */
#region Using
using UnityEngine;

#endregion

public class DuckSecret : ClickObject {

    public override void OnClick(Vector3 pos) {
        SoundManager.Instance.Play2DSound(eSFX.RubberDucky);
        SaveManager.ActivePlayer.CheckSecret(eSecrets.DuckDynasty);
    }
}
