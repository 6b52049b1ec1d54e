/*
 * Turns off the player's tripping input while the Player-tagged collider is inside this trigger
 * and turns it back on when it leaves. OnTriggerStay turns it off again if something has
 * re-enabled it meanwhile.
 */
using UnityEngine;

public class DisableTrippingTrigger : MonoBehaviour {
	
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Player")
		{
			GameManager.Instance.PlayerController.DisableTrippingInput();
		}
	}

	void OnTriggerStay(Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			if (GameManager.Instance.PlayerController.IsTrippingEnable)
			{
				GameManager.Instance.PlayerController.DisableTrippingInput();
			}
			
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			GameManager.Instance.PlayerController.EnableTrippingInput();
		}
	}

}
