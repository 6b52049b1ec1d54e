// Stand-in for the NGUI plug-in's UIGrid (plug-in not available here): lays its active children out in one column.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays the active children out top to bottom, one every cellHeight along -y.
/// </summary>
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	/// <summary>True: children go in name order; false: in hierarchy order.</summary>
	public bool sorted = true;

	/// <summary>Set to lay the children out on the next Update.</summary>
	public bool repositionNow;

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		foreach (Transform child in transform)
		{
			if (child.gameObject.activeSelf)
			{
				children.Add(child);
			}
		}

		if (sorted)
		{
			children.Sort((a, b) => string.CompareOrdinal(a.gameObject.name, b.gameObject.name));
		}

		for (int i = 0; i < children.Count; i++)
		{
			Transform child = children[i];
			child.localPosition = new Vector3(0f, -i * cellHeight, child.localPosition.z);
		}
	}
}
