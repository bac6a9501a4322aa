#region Using
using UnityEngine;
using System.Collections;

#endregion

public class Jukebox : ClickObject {
    AnimatedSprite anim;
    AnimatedSprite animNotes;

    void Awake() {
        anim = GetComponentInChildren<AnimatedSprite>();
        animNotes = transform.Find("spriteOn").transform.Find("notes").GetComponent<AnimatedSprite>();
    }

    public override void OnClick(Vector3 pos) {
        if (State == eActiveState.Active) {
            // Stopping a new iterator instance does not cancel a running Switch. Re-entry is
            // blocked only because Switch calls SetTempo, which can set the state to Inactive.
            StopCoroutine(Switch());
            StartCoroutine(Switch());
            SaveManager.ActivePlayer.CheckSecret(eSecrets.JukeboxHero);
            SetTempo();
        }
    }

    void SetTempo() {
        // While music is disabled the jukebox stays Inactive and ignores clicks.
        State = SaveManager.GetSetting(eSettings.DisableMusic) == 1 ? eActiveState.Inactive : eActiveState.Active;
        anim.switchRate = SoundManager.Instance.CurMusicDef.animTempo;
        animNotes.switchRate = SoundManager.Instance.CurMusicDef.animTempo;
    }

    IEnumerator Switch() {
        anim.Stop(true);
        animNotes.Stop(true);
        animNotes.gameObject.SetActive(false);

        // Music is muted for the 0.3 s scratch, then the next track starts and volume returns to
        // 1.
        SoundManager.Instance.MusicVolume = 0f;
        SoundManager.Instance.Play2DSound(eSFX.RecordScratch);
        yield return new WaitForSeconds(0.3f);
        SoundManager.Instance.SetMusicTrack(SoundManager.Instance.GetNextTrack(), 0f);

        SoundManager.Instance.MusicVolume = 1f;
        UIManager.Instance.SetCmp(eGameCmps.NowPlaying);

        SetTempo();

        anim.Play(0f);
        // Notes reappear 0.15 s after the main animation so they start out of step with it.
        yield return new WaitForSeconds(0.15f);

        animNotes.gameObject.SetActive(true);
        animNotes.Play(0f);

        yield return null;
    }
}
