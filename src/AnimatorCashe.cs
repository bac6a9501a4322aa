/// <summary>
/// Animator state and parameter names of the smiths and the gnome.
/// </summary>
public static class AnimatorCashe
{
	// Smith (Character)
	public const string charIdle = "charIdle";
	public const string charAngry = "charAngry";
	public const string charSorry = "charSorry";
	public const string charSwing = "charSwing";
	public const string floatIdle = "floatIdle";

	// Gnome
	public const string idle = "idle";
	public const string run = "run";
	public const string hit = "hit";
}
