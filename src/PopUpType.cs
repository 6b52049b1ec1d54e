/// <summary>
/// Popup buttons: a single Ok, or Yes and No.
/// </summary>
public enum PopUpType
{
	Ok,
	YesNo
}
