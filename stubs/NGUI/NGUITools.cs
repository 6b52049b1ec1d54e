// Stand-in for the NGUI plug-in's NGUITools helpers (plug-in not available here): SetActive only.
using UnityEngine;

/// <summary>
/// NGUI helper functions; only the one the menus call.
/// </summary>
public static class NGUITools
{
	/// <summary>
	/// Turns the object on or off (GameObject.SetActive).
	/// </summary>
	public static void SetActive(GameObject go, bool state)
	{
		go.SetActive(state);
	}
}
