/*
 * Kills the player when a Player-tagged collider enters this trigger, unless auto mode, an active
 * boost, a missing or Falling player state, or an earlier death has blocked it. DisableTrigger and
 * EnableTrigger switch the trigger off and on.
 */
using UnityEngine;

public class DeathTrigger : MonoBehaviour
{
    private bool isTriggered;
    public bool deadDrop;
    private bool disableTrigger;
    public Player.DeathType deathType = Player.DeathType.FallDeath;

    private void Start()
    {
    }
	
    private void Update()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && !disableTrigger)
        {
            if ((!GameManager.Instance.RunInAutoMode) && (!PowerUpsManager.Instance.IsBoostActivated) && ((GameManager.Instance.Player.currentState != null) && (GameManager.Instance.Player.currentState.Name != "Falling")) && !GameManager.Instance.enableDeathTrigger)
            {
                // Triggers marked deadDrop do nothing while invisibility is active.
                if (deadDrop && PowerUpsManager.Instance.IsInvisibilityActivated)
                {
                    return;
                }
                Segment script = transform.parent.GetComponent<Segment>();
                if (script != null)
                {
                    if (script.Pivot != null)
                    {
                        script.isInPivotTrigger = false;
                        GameManager.Instance.PlayerController.allowTurnInput = false;
                    }

                }
                // Set before Die is called, so any death trigger touched afterwards sees the flag
                // and does nothing.
                GameManager.Instance.enableDeathTrigger = true;
                GameManager.Instance.PlayerController.Die(this.gameObject, true);
            }           
        }
    }
    void DisableTrigger()
    {
        disableTrigger = true;
    }
    void EnableTrigger()
    {
        disableTrigger = false;
    }
}
