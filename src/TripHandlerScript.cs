using UnityEngine;

/// <summary>
/// The chaser that catches a runner who trips twice in a short time. Counts the trips of the
/// run; a second trip within tripWindow seconds of the first is a death by this object.
/// </summary>
public class TripHandlerScript : MonoBehaviour
{
    private static TripHandlerScript instance = null;
    public static TripHandlerScript Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType(typeof(TripHandlerScript)) as TripHandlerScript;
            return instance;
        }
    }

    public int TripCount;
    public float tripWindow = 5f;

    /// <summary>
    /// Counts a trip; returns true when it is the second in a row and the runner dies of it.
    /// </summary>
    internal bool AddTrip()
    {
        TripCount++;
        CancelInvoke("ForgetTrips");
        if (TripCount >= 2)
        {
            GameManager.Instance.PlayerController.Die(gameObject);
            return true;
        }
        Invoke("ForgetTrips", tripWindow);
        return false;
    }

    private void ForgetTrips()
    {
        TripCount = 0;
        if (MenuManager.Instance.hudRef != null)
            MenuManager.Instance.hudRef.DisableDust();
    }

    public void Reset()
    {
        CancelInvoke("ForgetTrips");
        TripCount = 0;
    }
}
