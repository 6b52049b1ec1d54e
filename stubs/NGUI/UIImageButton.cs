// Stand-in for the NGUI plug-in's UIImageButton (plug-in not available here): a button whose sprite can be set back to normal.
using UnityEngine;

/// <summary>
/// A button that swaps the sprite of its target; ResetSprite puts the normal one back.
/// </summary>
public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite = "";

	/// <summary>
	/// Shows the normal (not pressed) sprite again.
	/// </summary>
	public void ResetSprite()
	{
		if (target != null)
		{
			target.spriteName = normalSprite;
		}
	}
}
