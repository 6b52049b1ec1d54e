/// <summary>
/// Utilities bought in the store and spent one at a time (store rows Resurrection, Boost and
/// MegaBoost).
/// </summary>
public enum UtilitiesTypes
{
	SmokeAndMirrors,
	NinjaDash,
	NinjaSprint
}
