using UnityEngine;

/// <summary>
/// The enemy that chases the runner: put back behind the runner at the start of a run and
/// after each death.
/// </summary>
public class EnemiesHandlerScript : MonoBehaviour
{
    private static EnemiesHandlerScript instance = null;
    public static EnemiesHandlerScript Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType(typeof(EnemiesHandlerScript)) as EnemiesHandlerScript;
            return instance;
        }
    }

    /// <summary>The enemy's object; this object when not set.</summary>
    public Transform enemy;
    public float distanceBehind = 6f;

    public void PositionForStartingRun()
    {
        PlayerController runner = GameManager.Instance.PlayerController;
        if (runner == null)
            return;
        Transform e = enemy != null ? enemy : transform;
        e.position = runner.transform.position - runner.transform.forward * distanceBehind;
        e.forward = runner.transform.forward;
    }

    public void Reset()
    {
        PositionForStartingRun();
    }
}
