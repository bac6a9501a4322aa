/// <summary>
/// Holds one MusicDef per music track, indexed by its eMusic value, and counts the tracks the
/// active player owns. The array is sized from the enum at load, but its entries stay null until
/// Init runs. MusicFound reads the save again on each access.
/// </summary>
public static class MusicData
{
    /// <summary>
    /// One entry per eMusic track, indexed by its value; also the length of the player's musicFound.
    /// </summary>
    public static MusicDef[] Data = new MusicDef[(int)eMusic.COUNT];

    public static int TotalTracks { get { return Data.Length; } }

    /// <summary>
    /// Tracks the player owns (musicFound == 1).
    /// </summary>
    public static int MusicFound
    {
        get
        {
            int count = 0;
            // Walks the save's list rather than Data, and only a value of exactly 1 is counted.
            for (int i = 0; i < SaveManager.ActivePlayer.musicFound.Count; i++)
            {
                if (SaveManager.ActivePlayer.musicFound[i] == 1)
                    count++;
            }
            return count;
        }
    }

    public static void Init()
    {
        // The last argument is animTempo, in seconds per jukebox frame, so Menu at 0.2 animates
        // slower than Boss at 0.08.
        Data[(int)eMusic.Main] = new MusicDef(eMusic.Main, "Main Theme", 0.15f);
        Data[(int)eMusic.Adv3] = new MusicDef(eMusic.Adv3, "Adventure III", 0.12f);
        Data[(int)eMusic.Adv2] = new MusicDef(eMusic.Adv2, "Adventure II", 0.12f);
        Data[(int)eMusic.Boss] = new MusicDef(eMusic.Boss, "Boss", 0.08f);
        Data[(int)eMusic.Darkcastle] = new MusicDef(eMusic.Darkcastle, "Dark Castle", 0.18f);
        Data[(int)eMusic.Lichbattle] = new MusicDef(eMusic.Lichbattle, "Lich Battle", 0.08f);
        Data[(int)eMusic.Menu] = new MusicDef(eMusic.Menu, "Menu", 0.2f);
        Data[(int)eMusic.Happy] = new MusicDef(eMusic.Happy, "Happy", 0.1f);
        Data[(int)eMusic.Taptap] = new MusicDef(eMusic.Taptap, "Tap Tap", 0.1f);
    }
}
