using UnityEngine;

/// <summary>
/// Something on the track the runner must jump over, slide under or dodge; its trigger box kills
/// the runner on contact. mainActionForDeathAnimation says which death plays. A breakable one (a
/// vase) breaks instead when a boost runs into it.
/// </summary>
public class Obstacle : MonoBehaviour
{
    public enum ObstacleAvoidanceActions
    {
        None,
        Jump,
        Slide,
        JumpOrSlide,
        Dodge
    }

    public ObstacleAvoidanceActions mainActionForDeathAnimation = ObstacleAvoidanceActions.Jump;
    public bool breakable;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag != "Player")
            return;
        if (GameManager.Instance.RunInAutoMode || GameManager.Instance.enableDeathTrigger)
            return;

        if (PowerUpsManager.Instance.IsBoostActivated)
        {
            if (breakable)
            {
                GameManager.Instance.DataForAchievementsProgress.NumberOfVaseBreak++;
                SegmentsGenerator.Instance.Hide(gameObject);
            }
            return;
        }
        if (PowerUpsManager.Instance.IsInvisibilityActivated)
            return;

        // Set before Die, so that a second obstacle or trigger in the same death does not count.
        GameManager.Instance.enableDeathTrigger = true;
        GameManager.Instance.PlayerController.Die(gameObject);
    }
}
