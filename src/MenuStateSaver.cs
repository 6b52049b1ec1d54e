using UnityEngine;

/// <summary>
/// Inspector type of MenuManager.menuStateSaverRef. Nothing uses it; it holds no state.
/// </summary>
public class MenuStateSaver : MonoBehaviour
{
}
