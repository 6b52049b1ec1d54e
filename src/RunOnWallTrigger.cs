using UnityEngine;

/// <summary>
/// The box beside a wall: while the runner is in it, a swipe toward the wall's side starts a run
/// along the wall, from wallStart to wallEnd.
/// </summary>
public class RunOnWallTrigger : MonoBehaviour
{
    public enum WallSide
    {
        LeftSide,
        RightSide
    }

    public WallSide wallSide;
    public Transform wallStart;
    public Transform wallEnd;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
            GameManager.Instance.PlayerController.EnableRunOnWallInput(wallSide, wallStart.position, wallEnd.position);
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
            GameManager.Instance.PlayerController.DisableRunOnWallInput();
    }
}
