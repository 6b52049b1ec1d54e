/// <summary>
/// Popup panel size.
/// </summary>
public enum PopUpSize
{
	Normal,
	Shrink
}
