/// <summary>
/// The debug switch the fps and tap counters read; it is the same flag as C.isDebug.
/// </summary>
public static class Dbg
{
	public static bool IsDebug { get { return C.isDebug; } }
}
