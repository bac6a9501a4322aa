using System.Collections.Generic;
using UnityEngine;

public static class SoundData
{
    /// <summary>
    /// Indexed by eSFX; a null slot (NONE) plays nothing.
    /// </summary>
    public static SoundDef[] Data = new SoundDef[(int)eSFX.COUNT];

    /// <summary>
    /// Every clip, loaded once, keyed by its Resources path: "audio/sfx/&lt;clipName&gt;" or, for a
    /// sound with variants, "audio/sfx/&lt;clipName&gt;_&lt;n&gt;" for n = 1..variants. A clip that is
    /// missing is stored as null, which SoundManager skips.
    /// </summary>
    public static Dictionary<string, AudioClip> soundClips = new Dictionary<string, AudioClip>();

    public static void Init()
    {
        // Every sound has one clip named after its eSFX value.
        for (int i = (int)eSFX.NONE + 1; i < (int)eSFX.COUNT; i++)
        {
            eSFX sfx = (eSFX)i;
            Data[i] = new SoundDef(sfx, sfx.ToString());
        }

        soundClips.Clear();
        for (int i = 0; i < Data.Length; i++)
        {
            SoundDef def = Data[i];
            if (def == null)
                continue;

            if (def.variants > 1)
            {
                for (int v = 1; v <= def.variants; v++)
                    Load("audio/sfx/" + def.clipName + "_" + v);
            }
            else
                Load("audio/sfx/" + def.clipName);
        }
    }

    static void Load(string path)
    {
        soundClips[path] = Resources.Load<AudioClip>(path);
    }
}
