// Stand-in for NGUI's UILabel and UIFont: a widget showing text in a font whose dynamic font lists its names.
using UnityEngine;

public class UILabel : UIWidget
{
	public string text = "";
	public UIFont font = new UIFont();
}

public class UIFont
{
	public Font dynamicFont = new Font("Arial");
}
