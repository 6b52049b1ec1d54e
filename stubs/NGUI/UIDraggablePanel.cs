// Stand-in for the NGUI plug-in's UIDraggablePanel (plug-in not available here): a scroll panel that keeps its scroll value.
using UnityEngine;

/// <summary>
/// A scrollable panel; here it only keeps what the menus set on it.
/// </summary>
public class UIDraggablePanel : MonoBehaviour
{
	public bool repositionClipping;

	/// <summary>The last value given to SetValue (1 = scrolled to the start).</summary>
	public float value;

	public void SetValue(float newValue)
	{
		value = newValue;
	}
}
