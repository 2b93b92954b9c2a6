using System;
using UnityEngine;

/// <summary>
/// Carries the level calls: building the stored level and ending it for a reason.
/// </summary>
public class LevelDelegates : MonoBehaviour
{
    public static LevelDelegates Instance;

    public Action SetTheLevel;
    public Action<GameObject> LevelHasSet;
    public Action<string> TimerOver;

    private void Awake()
    {
        Instance = this;
    }
}
