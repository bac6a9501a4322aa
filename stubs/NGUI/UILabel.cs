// Stand-in for NGUI's UILabel: the text is stored as set, with its [RRGGBBAA]...[-] markup.
public class UILabel : UIWidget
{
	public string text = "";
}
