using UnityEngine;

/// <summary>
/// Shows an already formatted value on a label. Without a label set, the UILabel on the same object
/// is used.
/// </summary>
public class ValueEditScript : MonoBehaviour
{
	public UILabel label;
	public string value = string.Empty;

	public void SetValue(string newValue)
	{
		value = newValue;
		if(label == null)
		{
			label = GetComponent<UILabel>();
		}
		if(label != null)
		{
			label.text = newValue;
		}
	}
}
