/*
 * Keeps a countdown for each picked power-up and turns its flag, the turbo speed, its effect and
 * the HUD sprites on and off as it is picked, warned about and ended. PickedPowerUp sets the timer
 * and the flag. Update counts timers down only while RunnerInPlay holds, applies a pending turbo,
 * warns once below warningTime and calls End at zero. End is the only place a flag is cleared, and
 * CancelPickedPowerUp and ClearAll both go through it. turboApplied records whether the runner's
 * speed really changed, so Warn and End act on the turbo only when it was applied.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The power-ups picked during a run and their timers. A timer runs only while the runner is in
/// play (a playing state, input on, not paused), so a boost picked on the boost screen starts
/// with the run and a pause stops every timer. Turbo Run speeds the runner up (and breaks
/// vases), Invisibility lets it through obstacles, Ressurection revives it once, Mega Coin
/// doubles the coins, Coin Magnet is a flag.
/// </summary>
public class PowerUpsManager : MonoBehaviour
{
    private static PowerUpsManager instance = null;
    public static PowerUpsManager Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType(typeof(PowerUpsManager)) as PowerUpsManager;
            return instance;
        }
    }

    public bool IsBoostActivated;
    public bool IsInvisibilityActivated;
    public bool IsRessurectionActivated;
    public bool IsMegaCoinActivated;
    public bool IsCoinMagnetActivated;

    /// <summary>The runner's speed during Turbo Run.</summary>
    public int turboSpeed = 40;
    /// <summary>The warning comes this long before Turbo Run or Invisibility ends.</summary>
    public float warningTime = 1.5f;
    /// <summary>A Turbo Run this long or longer is a mega boost (the HUD's mega boost sprite).</summary>
    public float megaBoostSeconds = 10f;

    /// <summary>
    /// A key here means the power-up is running. Picking it again replaces the remaining time and
    /// does not add to it.
    /// </summary>
    private Dictionary<PowerUpTypes, float> timeLeft = new Dictionary<PowerUpTypes, float>();
    /// <summary>
    /// Holds the types already warned for their current pickup. It is cleared on pick and on end,
    /// so a new pickup can warn again.
    /// </summary>
    private List<PowerUpTypes> warned = new List<PowerUpTypes>();
    /// <summary>
    /// True only between ApplyTurbo and End. IsBoostActivated can be true while this is false, when
    /// the boost was picked before the runner was in play.
    /// </summary>
    private bool turboApplied;
    private bool megaBoost;

    public void PickedPowerUp(PowerUpTypes type, float seconds)
    {
        timeLeft[type] = seconds;
        warned.Remove(type);

        switch (type)
        {
            case PowerUpTypes.TurboRun:
                IsBoostActivated = true;
                // With megaBoostSeconds 10, a 10-second pick shows the mega boost sprite and a
                // 5-second pick shows the normal one.
                megaBoost = seconds >= megaBoostSeconds;
                // If the runner is not in play yet, Update applies the turbo on the first frame it
                // is.
                if (RunnerInPlay() && !turboApplied)
                    ApplyTurbo();
                break;
            case PowerUpTypes.Invisibility:
                IsInvisibilityActivated = true;
                PowerUpEffectManager.instance.ActivatePowerUp(PowerUpTypes.Invisibility);
                break;
            case PowerUpTypes.Ressurection:
                IsRessurectionActivated = true;
                break;
            case PowerUpTypes.MegaCoin:
                IsMegaCoinActivated = true;
                break;
            case PowerUpTypes.CoinMagnet:
                IsCoinMagnetActivated = true;
                break;
        }
    }

    public void CancelPickedPowerUp(PowerUpTypes type)
    {
        // Cancelling a power-up that is not running does nothing.
        if (timeLeft.ContainsKey(type))
            End(type);
    }

    public void ClearAll()
    {
        // The keys are copied because End removes entries, and changing the dictionary while
        // looping over it directly would throw.
        foreach (PowerUpTypes type in new List<PowerUpTypes>(timeLeft.Keys))
            End(type);
    }

    void Update()
    {
        // No time passes while paused or outside play, so every timer simply waits.
        if (timeLeft.Count == 0 || !RunnerInPlay())
            return;

        if (IsBoostActivated && !turboApplied)
            ApplyTurbo();

        // The keys are copied for the same reason as in ClearAll, since End removes entries during
        // the loop.
        foreach (PowerUpTypes type in new List<PowerUpTypes>(timeLeft.Keys))
        {
            timeLeft[type] -= Time.deltaTime;
            // With warningTime 1.5, a timer falling from 2.0 to 1.4 warns once, then ends at 0 or
            // below. A frame that drops it from above 1.5 straight to 0 or below ends it with no
            // warning.
            if (timeLeft[type] <= 0)
            {
                End(type);
            }
            else if (timeLeft[type] <= warningTime && !warned.Contains(type))
            {
                warned.Add(type);
                Warn(type);
            }
        }
    }

    private bool RunnerInPlay()
    {
        GameManager game = GameManager.Instance;
        if (game == null || game.currentState == null || game.PlayerController == null)
            return false;
        if (game.currentState.Name != "playingGame" && game.currentState.Name != "playingTutorial")
            return false;
        return game.PlayerController.enablePlayerInput && !game.IsPaused();
    }

    private void ApplyTurbo()
    {
        turboApplied = true;
        GameManager.Instance.PlayerController.ActivateTurboSpeed(turboSpeed);
        ShowBoostSprite(true);
    }

    private void Warn(PowerUpTypes type)
    {
        // The turbo warning goes out only when the speed was actually applied. DontRequireReceiver
        // lets the message go unhandled without an error.
        if (type == PowerUpTypes.TurboRun && turboApplied)
            GameManager.Instance.PlayerController.SendMessage("TurboSpeedWarningSpeed", turboSpeed, SendMessageOptions.DontRequireReceiver);
        else if (type == PowerUpTypes.Invisibility)
            GameManager.Instance.PlayerController.InvisibilityWarning();
    }

    private void End(PowerUpTypes type)
    {
        timeLeft.Remove(type);
        warned.Remove(type);

        switch (type)
        {
            case PowerUpTypes.TurboRun:
                IsBoostActivated = false;
                // If the turbo was never applied, there is no speed, sound, effect or sprite to
                // undo.
                if (turboApplied)
                {
                    turboApplied = false;
                    GameManager.Instance.PlayerController.DeactivateTurboSpeed(turboSpeed);
                    SoundsManager.Instance.StopSound(SoundsManager.LevelSoundsEnum.FireSpeedLoop);
                    PowerUpEffectManager.instance.DeactivatePowerUp(PowerUpTypes.TurboRun);
                    ShowBoostSprite(false);
                }
                break;
            case PowerUpTypes.Invisibility:
                IsInvisibilityActivated = false;
                PowerUpEffectManager.instance.DeactivatePowerUp(PowerUpTypes.Invisibility);
                break;
            case PowerUpTypes.Ressurection:
                IsRessurectionActivated = false;
                break;
            case PowerUpTypes.MegaCoin:
                IsMegaCoinActivated = false;
                break;
            case PowerUpTypes.CoinMagnet:
                IsCoinMagnetActivated = false;
                break;
        }
    }

    private void ShowBoostSprite(bool show)
    {
        HUDMenuScript hud = MenuManager.Instance.hudRef;
        if (hud == null)
            return;
        if (hud.boostSprite != null)
            hud.boostSprite.SetActiveRecursively(show && !megaBoost);
        if (hud.megaBoostSprite != null)
            hud.megaBoostSprite.SetActiveRecursively(show && megaBoost);
    }
}
