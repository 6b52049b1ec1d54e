using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the level's sound effects (there is no audio here: it keeps which ones are playing).
/// </summary>
public class SoundsManager : MonoBehaviour
{
    public enum LevelSoundsEnum
    {
        FireSpeedLoop
    }

    private static SoundsManager instance = null;
    public static SoundsManager Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType(typeof(SoundsManager)) as SoundsManager;
            return instance;
        }
    }

    private List<LevelSoundsEnum> playing = new List<LevelSoundsEnum>();

    public void PlaySoundEffect(LevelSoundsEnum sound, bool loop)
    {
        if (loop && !playing.Contains(sound))
            playing.Add(sound);
    }

    public void StopSound(LevelSoundsEnum sound)
    {
        playing.Remove(sound);
    }
}
