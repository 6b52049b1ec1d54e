using UnityEngine;

/// <summary>
/// Loads the game scene behind the menus, with its progress. The scene here is one: the load is
/// simulated, it starts when the loading screen first shows and takes loadSeconds. Set
/// isGameSceneLoaded in the scene to start with the game scene ready.
/// </summary>
public class LoadGameSceneWithProgressScript : MonoBehaviour
{
    private static LoadGameSceneWithProgressScript instance = null;
    public static LoadGameSceneWithProgressScript Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType(typeof(LoadGameSceneWithProgressScript)) as LoadGameSceneWithProgressScript;
            return instance;
        }
    }

    public bool isGameSceneLoaded;
    public float loadSeconds = 1f;
    public float progress;

    private bool loading;

    internal void StartLoading()
    {
        if (!isGameSceneLoaded)
            loading = true;
    }

    void Update()
    {
        if (!loading)
            return;
        progress += Time.deltaTime / loadSeconds;
        if (progress >= 1)
        {
            progress = 1;
            loading = false;
            isGameSceneLoaded = true;
        }
    }
}
