using UnityEngine;

/// <summary>
/// Shows the look of a running power-up on the runner (an effect object per power-up); the look
/// blinks (toggles) when the power-up is about to end.
/// </summary>
public class PowerUpEffectManager : MonoBehaviour
{
    private static PowerUpEffectManager _instance = null;
    public static PowerUpEffectManager instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType(typeof(PowerUpEffectManager)) as PowerUpEffectManager;
            return _instance;
        }
    }

    public GameObject turboRunEffect;
    public GameObject invisibilityEffect;

    public void ActivatePowerUp(PowerUpTypes type)
    {
        GameObject effect = EffectOf(type);
        if (effect != null)
            effect.SetActive(true);
    }

    public void TogglePowerUp(PowerUpTypes type)
    {
        GameObject effect = EffectOf(type);
        if (effect != null)
            effect.SetActive(!effect.activeSelf);
    }

    public void DeactivatePowerUp(PowerUpTypes type)
    {
        GameObject effect = EffectOf(type);
        if (effect != null)
            effect.SetActive(false);
    }

    private GameObject EffectOf(PowerUpTypes type)
    {
        if (type == PowerUpTypes.TurboRun)
            return turboRunEffect;
        if (type == PowerUpTypes.Invisibility)
            return invisibilityEffect;
        return null;
    }
}
