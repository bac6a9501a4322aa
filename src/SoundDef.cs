/*
 * Describes one sound effect: its clip name and how many numbered variant files exist.
 */
using UnityEngine;

public class SoundDef
{
    public eSFX sfx;
    public string clipName;
    public int variants;

    public SoundDef(eSFX _sfx, string _clipName, int _variants = 1)
    {
        sfx = _sfx;
        clipName = _clipName;

        variants = _variants;
    }
}
