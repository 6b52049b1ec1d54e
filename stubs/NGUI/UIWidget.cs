// Stand-in for the NGUI plug-in's UIWidget (plug-in not available here): the base of labels and sprites.
using UnityEngine;

/// <summary>
/// Base of the NGUI widgets; draws nothing here.
/// </summary>
public class UIWidget : MonoBehaviour
{
}
