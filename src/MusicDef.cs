/// <summary>
/// One music track; the index into MusicData.Data is its eMusic value.
/// </summary>
public class MusicDef
{
    public string name;
    /// <summary>
    /// Seconds per frame of the jukebox animation while this track plays.
    /// </summary>
    public float animTempo;

    public MusicDef(eMusic _track, string _name, float _animTempo)
    {
        name = _name;
        animTempo = _animTempo;
    }
}
