// Stand-in for the NGUI plug-in's UILabel (plug-in not available here): keeps the label's text.
using UnityEngine;

/// <summary>
/// A text label; the host reads `text` to show what the screen says.
/// </summary>
public class UILabel : UIWidget
{
	public string text = "";
}
