// Stand-in for NGUI's UISprite: the sprite name and fill amount are plain storage.
public class UISprite : UIWidget
{
	public string spriteName;
	public float fillAmount = 1f;
}
