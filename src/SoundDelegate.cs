using System;
using UnityEngine;

/// <summary>
/// Carries the sound calls: true plays a sound, false stops it.
/// </summary>
public class SoundDelegate : MonoBehaviour
{
    public static SoundDelegate Instance;

    public Action<bool> GamePlayNormalSound, GamePlayCriminalChaseSound, GamePlayPoliceChaseSound;
    public Action<bool> LevelSuccessSound, LevelFailSound;

    private void Awake()
    {
        Instance = this;
    }
}
