// Stands in for NGUI's UILabel: a text widget.
public class UILabel : UIWidget
{
	public string text = string.Empty;
}
