using System;
using UnityEngine;

/// <summary>
/// The loading screen shown while the game scene loads; when it is loaded the screen hides and
/// LoadingCompleted, if set, runs once.
/// </summary>
public class SimpleLoadingScreen : MonoBehaviour
{
    private static SimpleLoadingScreen instance = null;
    public static SimpleLoadingScreen Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType(typeof(SimpleLoadingScreen)) as SimpleLoadingScreen;
            return instance;
        }
    }

    /// <summary>What the screen shows (a child object); shown and hidden with the screen.</summary>
    public GameObject screen;
    public Action LoadingCompleted;

    private bool showing;

    public void Show()
    {
        showing = true;
        if (screen != null)
            screen.SetActive(true);
        LoadGameSceneWithProgressScript.Instance.StartLoading();
    }

    void Update()
    {
        if (!showing || !LoadGameSceneWithProgressScript.Instance.isGameSceneLoaded)
            return;

        showing = false;
        if (screen != null)
            screen.SetActive(false);

        Action completed = LoadingCompleted;
        LoadingCompleted = null;
        if (completed != null)
            completed();
    }
}
