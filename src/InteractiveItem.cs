using UnityEngine;

/// <summary>
/// A coin on the track: the runner passing through its box picks it up for the run. It is
/// hidden until the track is reset for the next run.
/// </summary>
public class InteractiveItem : MonoBehaviour
{
    public int value = 1;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag != "Player")
            return;
        // Nothing is picked up once a death is under way.
        if (GameManager.Instance.enableDeathTrigger || !GameManager.Instance.PlayerController.enablePlayerInput)
            return;

        // Each level of the Coin Value power-up adds one to every coin; Mega Coin doubles it.
        int amount = value + DataManager.Instance.GetPowerUpData(PowerUpTypes.CoinsValue).purchaseCount;
        if (PowerUpsManager.Instance.IsMegaCoinActivated)
            amount *= 2;
        GameManager.Instance.coinsCollected += amount;
        SegmentsGenerator.Instance.Hide(gameObject);
    }
}
