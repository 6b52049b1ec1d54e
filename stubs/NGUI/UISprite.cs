// Stand-in for the NGUI plug-in's UISprite (plug-in not available here): keeps the sprite's name.
using UnityEngine;

/// <summary>
/// An atlas sprite; only its name is kept.
/// </summary>
public class UISprite : UIWidget
{
	public string spriteName = "";
}
