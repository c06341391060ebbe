// Stands in for NGUI's UISprite: an atlas sprite widget, by name, with its fill amount.
public class UISprite : UIWidget
{
	public string spriteName;
	public float fillAmount = 1f;
}
