/*
 * Plays music and sound effects through a singleton MonoBehaviour. Effects use a pool of 15
 * AudioSources that PreLoadSoundSources builds, and it must run before Update or PlayClipPool
 * touch the lists. PlayClipPool moves a source from the available stack to the playing list, and
 * Update moves it back once its computed play time runs out. Play2DSound runs a coroutine that
 * resolves an eSFX through SoundData, picks a random variant and repeats it. Music uses this
 * object's AudioSource, which ignores AudioListener.volume, so the effects volume set through the
 * listener leaves music untouched. Both volume setters store their on/off state through
 * SaveManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundPoolObj
{
    public AudioSource source;
    public float timeLeft;
}

public class SoundManager : MonoBehaviour
{
    [System.NonSerialized]
    public static SoundManager Instance;

    public static AudioSource musicSource;

    public string musicPath = "Sounds/music/";

    AudioClip[] musicTracks;

    /// <summary>
    /// Looks up the active player's saved track index in MusicData.
    /// </summary>
    public MusicDef CurMusicDef { get { return MusicData.Data[SaveManager.ActivePlayer.musicTrackIndex]; } }

    float musicVolume;
    public float MusicVolume
    {
        get { return musicVolume; }
        set
        {
            musicVolume = value;
            musicSource.volume = musicVolume;

            // Abs(value - 1) turns volume into a disabled flag: 1 stores 0, 0 stores 1, and 0.5
            // truncates to 0.
            SaveManager.SetSetting01(eSettings.DisableMusic, (int)Mathf.Abs(value - 1));
        }
    }

    float sfxVolume;
    public float SFXVolume
    {
        get { return sfxVolume; }
        set
        {
            sfxVolume = value;
            // Listener volume scales every source except the music source, which ignores it.
            AudioListener.volume = sfxVolume;

            SaveManager.SetSetting01(eSettings.DisableSound, (int)Mathf.Abs(value - 1));
        }
    }

    /// <summary>
    /// Fade multiplier from 0 to 1, applied on top of musicVolume and shared by FadeMusic runs.
    /// </summary>
    float fadeVol;

    void Awake()
    {
        // Singleton: a second SoundManager destroys its own GameObject and stops here, so the
        // music source stays the first one's.
        if (Instance == null)
            Instance = this;
        else if (Instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        musicSource = GetComponent<AudioSource>();
        musicSource.ignoreListenerVolume = true;

        // One track per eMusic value, loaded by its name lowercased, so each value must have a
        // matching resource.
        musicTracks = new AudioClip[(int)eMusic.COUNT];
        for (int i = 0; i < musicTracks.Length; i++)
            musicTracks[i] = Resources.Load<AudioClip>("audio/music/music_" + ((eMusic)i).ToString().ToLower());

        fadeVol = 1;
    }

    void Start()
    {
        // Runs after Awake has set musicSource, which the MusicVolume setter needs; each setter
        // writes the same setting back.
        SFXVolume = SaveManager.GetSetting(eSettings.DisableSound) == 1 ? 0 : 1;
        MusicVolume = SaveManager.GetSetting(eSettings.DisableMusic) == 1 ? 0 : 1;
    }

    #region PlayPoolingSounds

    public static List<SoundPoolObj> playing;
    public static Stack<SoundPoolObj> available;

    void Update()
    {
        if (playing.Count == 0)
            return;

        // After RemoveAt, --i keeps the loop on the element that shifted into the freed slot.
        for (int i = 0; i < playing.Count; ++i)
        {
            SoundPoolObj sound = playing[i];
            sound.timeLeft -= Time.deltaTime;

            if (sound.timeLeft <= 0)
            {
                sound.source.Stop();
                playing.RemoveAt(i);
                available.Push(sound);
                --i;
            }
        }
    }

    public static void PreLoadSoundSources()
    {
        playing = new List<SoundPoolObj>();
        available = new Stack<SoundPoolObj>();

        // The pool size caps simultaneous effects at 15; further requests are dropped in
        // PlayClipPool.
        for (int i = 0; i < 15; i++)
        {
            AudioSource source = GameManager.SoundsParent.transform.AddComponent<AudioSource>();
            SoundPoolObj soundObj = new SoundPoolObj { source = source };
            available.Push(soundObj);
        }
    }

    public static void PlayClipPool(AudioClip clip, float volume = 1f, float pitch = 1f)
    {
        if (available.Count == 0)
        {
            Debug.Log("[SoundManager] -- Trying to play sounds when no sources are ready.");
            return;
        }

        SoundPoolObj soundObj = available.Pop();
        soundObj.source.clip = clip;
        soundObj.source.volume = volume;
        soundObj.source.pitch = pitch;
        // clip.length is in unscaled audio seconds, so it is divided by the pitch. Example: pitch
        // 0.5 plays a 1 s clip for 2 s.
        soundObj.timeLeft = clip.length / pitch;

        soundObj.source.Play();
        playing.Add(soundObj);
    }
    #endregion PlayPoolingSounds

    public static AudioSource PlayClipAtPoint(AudioClip clip, Vector3 point, float volume = 1f, float pitch = 1f)
    {
        // Bypasses the pool: a temporary object at the point plays the clip and is destroyed after
        // clip.length seconds.
        GameObject gameObject = new GameObject(clip.name);

        gameObject.transform.position = point;
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = volume;
        source.pitch = pitch;
        source.Play();

        Destroy(gameObject, clip.length);
        return source;
    }

    #region PlaySounds

    public void Play2DSound(eSFX sound, float volume = 1f, float pitch = 1f, float startDelay = 0f, int repeatCount = 0, float repeatDelay = 0f)
    {
        // NONE is rejected before any coroutine starts.
        if (sound == eSFX.NONE)
            return;

        StartCoroutine(Play2DSoundCR(sound, volume, pitch, startDelay, repeatCount, repeatDelay));
    }

    IEnumerator Play2DSoundCR(eSFX sound, float volume = 1f, float pitch = 1f, float startDelay = 0f, int repeatCount = 0, float repeatDelay = 0f)
    {
        if (startDelay > 0)
            yield return new WaitForSeconds(startDelay);

        int count = 0;
        // The loop plays repeatCount + 1 times; for example, repeatCount 2 gives three plays.
        while (count <= repeatCount)
        {
            ++count;

            // The setting is checked on every pass, so disabling sound stops the remaining
            // repeats.
            if (SaveManager.GetSetting(eSettings.DisableSound) == 1 || sound == eSFX.NONE || SoundData.Data[(int)sound] == null)
                yield break;

            SoundDef s = SoundData.Data[(int)sound];

            string path = "audio/sfx/" + s.clipName;
            // Random.Range with ints excludes the upper bound: variants 3 picks suffix _1, _2 or
            // _3.
            if (s.variants > 1)
                path += "_" + Random.Range(1, s.variants + 1).ToString();

            AudioClip toPlay = SoundData.soundClips[path];

            float delay = repeatDelay;

            if (toPlay != null)
            {
                PlayClipPool(toPlay, volume, pitch);
                // The wait covers the clip's length plus repeatDelay, so the next repeat starts
                // after this one ends.
                delay += toPlay.length;
            }

            yield return new WaitForSeconds(delay);
        }
    }

    #endregion PlaySounds

    #region Music

    public eMusic GetNextTrack()
    {
        int currentTrack = SaveManager.ActivePlayer.musicTrackIndex;

        for (int i = 0; i < SaveManager.ActivePlayer.musicFound.Count; ++i)
        {
            // The index wraps around the track count. With 4 tracks and current 3, the search
            // tries 0, 1, 2 and so on, and returns the first found track after the current one.
            int nextIndex = (currentTrack + 1 + i) % musicTracks.Length;
            if (SaveManager.ActivePlayer.musicFound[nextIndex] == 1)
                return (eMusic)nextIndex;
        }

        return eMusic.Main;
    }
    
    public void SetMusicTrack(eMusic musicTrack, float fadeTime = 0)
    {
        int index = (int)musicTrack;

        if (fadeTime > 0f)
        {
            StartCoroutine(FadeMusic(fadeTime, index));
            return;
        }
        else if (musicSource.clip == null)
        {
            musicSource.clip = musicTracks[index];
            musicSource.Play();
            return;
        }

        // The name comparison keeps a track that is already playing from restarting.
        if (index >= 0 && index < musicTracks.Length && musicSource.clip.name != musicTracks[index].name)
        {
            musicSource.clip = musicTracks[index];
            musicSource.Play();
            musicSource.loop = true;
        }

        // The chosen track is saved to the active player even when it was already playing.
        SaveManager.ActivePlayer.musicTrackIndex = (int)musicTrack;
    }

    IEnumerator FadeMusic(float time, int nextTrack)
    {
        while (fadeVol > 0f)
        {
            // A linear fade: with time 2, fadeVol falls from 1 to 0 over about 2 seconds, the
            // track swaps, then it rises again, about 4 seconds in total.
            fadeVol -= Time.deltaTime / time;
            musicSource.volume = musicVolume * fadeVol;
            yield return null;
        }

        // A fade time of 0 swaps the track directly instead of starting a nested fade.
        SetMusicTrack((eMusic)nextTrack, 0f);

        while (fadeVol < 1f)
        {
            fadeVol += Time.deltaTime / time;
            musicSource.volume = musicVolume * fadeVol;
            yield return null;
        }
    }

    IEnumerator PlayQueuedMusic(eMusic[] tracks)
    {
        for (int i = 0; i < tracks.Length; ++i)
        {
            SetMusicTrack(tracks[i], 0f);
            // Each track is held for its clip length before the next one is set.
            yield return new WaitForSeconds(musicTracks[(int)tracks[i]].length);
        }
    }
    #endregion Music
}
