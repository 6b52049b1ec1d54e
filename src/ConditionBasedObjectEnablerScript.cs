using UnityEngine;

/// <summary>
/// One objective row. SetValue shows the row again (a hidden row comes back), fills its labels and
/// shows the earned marker only when earned.
/// </summary>
public class ConditionBasedObjectEnablerScript : MonoBehaviour
{
	public int index;
	public bool earned;
	public UILabel titleLabel;
	public UILabel descriptionLabel;
	public GameObject earnedMarker;

	public void SetValue(bool isEarned, string title, string description)
	{
		earned = isEarned;
		gameObject.SetActiveRecursively(true);
		if(titleLabel != null)
		{
			titleLabel.text = title;
		}
		if(descriptionLabel != null)
		{
			descriptionLabel.text = description;
		}
		if(earnedMarker != null)
		{
			earnedMarker.SetActiveRecursively(isEarned);
		}
	}
}
