// Stand-in for NGUI: a widget that shows a sprite from an atlas, by name.
public class UISprite : UIWidget
{
	public string spriteName;
}
