/// <summary>
/// Type of LoadingOrder.TypeToLoad; nothing reads it.
/// </summary>
public enum LoadingType
{
	Default
}
