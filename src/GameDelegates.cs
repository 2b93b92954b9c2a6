/*
 * A hub object whose Awake stores it in the static Instance, so scripts reach its public delegate
 * fields without holding references to each other. The fields start null, so raising one before
 * anything has subscribed throws a NullReferenceException; subscribers' Start must run first.
 */
using System;
using UnityEngine;

/// <summary>
/// Carries the HUD and game-flow calls between scripts: GPUIController and GameManagerController
/// subscribe in Start, the others raise them.
/// </summary>
public class GameDelegates : MonoBehaviour
{
    public static GameDelegates Instance;

    public Action showEscapeText, hideEscapeText, showCrashTheCarText, hideCrashTheCarText;
    public Action showInDangerText, hideInDangerText, showOutOfSightText, hideOutOfSightText;
    public Action InitFuelBar, ShowDangerBar, InitTimer, ShowDamageBar, InitDamageBar, ShowCoinBar;
    public Action ShowLevelSuccessDialog, ShowLevelSuccessCoins, ShowLevelFailDialog, ShowRateUsDialog;
    public Action ShowBustedScreen, ShowTimeOverScreen, ShowCriminalEscapedScreen, ShowFuelEndedScreen;
    public Action ShowCriminalLostScreen, StopTimerAnim, LoadingComplete;
    public Action<bool> ShowLoadingScreen, InitDangerBar;
    public Action<float> ShowFuelBar, ShowTimer;
    public Action<int> ManageCoinBar;
    public Action<string> ShowObjectiveDialog, LogTheEvent;

    private void Awake()
    {
        // A later hub's Awake replaces the earlier one, so only the most recently awoken hub is
        // reachable.
        Instance = this;
    }
}
