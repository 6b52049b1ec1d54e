using UnityEngine;

/// <summary>
/// Ends the tutorial when its last lesson plays: the tutorial is off from then on, and the
/// tutorial run ends in the main menu.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    private static TutorialManager instance = null;
    public static TutorialManager Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType(typeof(TutorialManager)) as TutorialManager;
            return instance;
        }
    }

    public void TutorialCompleted()
    {
        DataManager.Instance.isTutorialOn = false;
        MenuManager.Instance.TutorialReactivated = false;
        GameManager.Instance.PlayerController.enablePlayerInput = false;
        // The tutorial run ends: back to the main menu ("showingMainMenu").
        GameManager.Instance.EndGame();
    }
}
