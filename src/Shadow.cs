using UnityEngine;

/// <summary>
/// The runner's shadow: follows it on the ground. Hidden while the runner is dead.
/// </summary>
public class Shadow : MonoBehaviour
{
    private static Shadow instance = null;
    public static Shadow Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType(typeof(Shadow)) as Shadow;
            return instance;
        }
    }

    public float groundHeight = 0.01f;

    void Awake()
    {
        // Kept here as well: a hidden shadow cannot be found again.
        instance = this;
    }

    void LateUpdate()
    {
        PlayerController runner = GameManager.Instance.PlayerController;
        if (runner == null)
            return;
        Vector3 position = runner.transform.position;
        transform.position = new Vector3(position.x, groundHeight, position.z);
        transform.forward = runner.transform.forward;
    }
}
