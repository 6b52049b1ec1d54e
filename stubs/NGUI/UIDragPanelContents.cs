// Stand-in for the NGUI plug-in's UIDragPanelContents (plug-in not available here): names the panel a row drags.
using UnityEngine;

/// <summary>
/// Put on a scroll row; points at the panel that a drag on the row moves.
/// </summary>
public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;
}
