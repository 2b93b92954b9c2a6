/*
 * xUnit tests that build the GamePlay scene through the SceneTest base and drive it with
 * Engine.Run, delegate calls, UI button methods and trigger messages. They then assert on which
 * GPUIController objects are active, their texts, bar fills, sounds, PlayerPrefs, Time.timeScale
 * and console output. Run lengths are picked just past the expected timings, for example 3.1
 * seconds to cross a three-second wait, which leaves five 0.02-second frames to spare.
 */
using SWS;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// One test for each thing that the game does, from the splash to the loading screen.
/// </summary>
public class GameplayTests : SceneTest
{
    [Fact]
    public void SplashPlaysTheVideoThenAsksForSceneOne()
    {
        new GameObject("Splash").AddComponent<GameSplash>().videoName = "intro.mp4";
        // 0.1 seconds is five frames, within which the splash is expected to have played the video
        // and asked for build index 1.
        Engine.Run(0.1f);
        Assert.Contains("intro.mp4", output.ToString());
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void LevelStartSetsTheStoredLevelAndTaxiThenShowsTheObjective()
    {
        // The stored choices are 1-based, so index 1 of each array is expected active and index 0
        // inactive.
        PlayerPrefs.SetInt("CurrentLevel", 2);
        PlayerPrefs.SetInt("CurrentTaxi", 2);
        GamePlayScene.Build("spy");
        Engine.Run(0.1f);
        ui = Find<GPUIController>();
        LevelManagerController levelManager = Find<LevelManagerController>();
        Assert.True(ui.loadingScreenDialog.activeSelf && levelManager.levels[1].activeSelf && levelManager.vehicles[1].activeSelf);
        Assert.False(levelManager.levels[0].activeSelf || levelManager.vehicles[0].activeSelf);

        Engine.Run(2f);
        Assert.False(ui.loadingScreenDialog.activeSelf);
        Assert.True(ui.objectiveDialog.activeSelf && Find<SoundManagerController>().gamePlayNormalSound.isPlaying);
        Assert.StartsWith("Level 2", TextOf(ui.objectiveDialog, 3));
        // While the objective dialog is up, time is expected to slow to 0.001 rather than stop at
        // 0.
        Assert.Equal(0.001f, Time.timeScale);
    }

    [Fact]
    public void HideObjectiveDialogResumesAndShowsTheControls()
    {
        Play();
        // Play is expected to leave the round past the objective dialog at normal speed.
        Assert.Equal(1f, Time.timeScale);
        Assert.False(ui.objectiveDialog.activeSelf);
        Assert.True(ui.gameControls.activeSelf);
    }

    [Theory]
    [InlineData("spy", "inDangerText")]
    [InlineData("cop", "crashTheCarText")]
    [InlineData("criminal", "escapeText")]
    public void DangerZoneWarnsWhileTheOtherCarIsInside(string customerType, string warning)
    {
        Play(customerType);
        CarDangerManager zone = Find<CarDangerManager>();
        Collider otherCar = Tagged("OtherCar_Col");
        // Each customer type is expected to show its own warning object, named as in the
        // InlineData, together with the danger bar and danger image.
        Send(zone, "OnTriggerEnter", otherCar);
        Assert.True(Shown(warning) && ui.dangerBar_Active.activeSelf && ui.dangerImageScreen.activeSelf);
        Send(zone, "OnTriggerExit", otherCar);
        Assert.False(Shown(warning) || ui.dangerBar_Active.activeSelf || ui.dangerImageScreen.activeSelf);
    }

    [Fact]
    public void LosingSightOfTheOtherCarForThreeSecondsLosesTheLevel()
    {
        Play("cop");
        // The other car leaving starts the out-of-sight case, and the traffic car entering is
        // expected to leave the warning up.
        Send(Find<CarOutOfSightManager>(), "OnTriggerExit", Tagged("OtherCar_Col"));
        Send(Find<CarOutOfSightManager>(), "OnTriggerEnter", Tagged("TrafficCar"));
        Assert.True(ui.outOfSightText.activeSelf);
        // 3.1 seconds passes the three-second limit, and the expected end is the criminal-lost
        // screen, which TimerOver shows for the reason "lost".
        Engine.Run(3.1f);
        Assert.False(ui.outOfSightText.activeSelf);
        Assert.True(ui.criminalLostScreen.activeSelf);
    }

    [Fact]
    public void EachHitTakesFromTheDamageBarAndTheThirdEmptiesIt()
    {
        Play();
        CarCollisionManager car = Find<CarCollisionManager>();
        Collider otherCar = Tagged("OtherCar_Col");
        Send(car, "OnTriggerEnter", otherCar);
        // From the stub's starting fill of 1, a value of 0.6 after one hit means 0.4 per hit if
        // the steps are equal. Three hits would give -0.2, which the stub's fillAmount clamps to
        // 0.
        Assert.Equal(0.6f, Fill(ui.damageBar), 3);
        Send(car, "OnTriggerEnter", otherCar);
        Send(car, "OnTriggerEnter", otherCar);
        Assert.Equal(0f, Fill(ui.damageBar));
    }

    [Fact]
    public void TrafficCarStopsForThreeSecondsWhenTouched()
    {
        Play();
        // The traffic car's spline mover is expected to pause on touch and resume after the
        // three-second stop.
        Send(Find<CollisionDetectionTrafic>(), "OnTriggerEnter", Tagged("MyCar_Trig"));
        Assert.True(Find<splineMove>().isPaused);
        Engine.Run(3.1f);
        Assert.False(Find<splineMove>().isPaused);
    }

    [Fact]
    public void CharacterShowsOnEntryAndHidesWhenAnythingButThePlayersCarLeaves()
    {
        Play();
        CharacterManagerController character = Find<CharacterManagerController>();
        GameObject model = character.transform.GetChild(0).gameObject;
        // Exits tagged MyCar or MyCar_Trig are expected to leave the model shown, while any other
        // tag hides it.
        Send(character, "OnTriggerEnter", Tagged("MyCar"));
        Assert.True(model.activeSelf);
        Send(character, "OnTriggerExit", Tagged("MyCar"));
        Send(character, "OnTriggerExit", Tagged("MyCar_Trig"));
        Assert.True(model.activeSelf);
        Send(character, "OnTriggerExit", Tagged("OtherCar_Col"));
        Assert.False(model.activeSelf);
    }

    [Fact]
    public void DestinationReportsItsVisibilityThreeSecondsAfterStart()
    {
        Play();
        // Nothing is reported yet, so setting isVisible now decides what the later report prints.
        Find<Renderer>().isVisible = true;
        Assert.DoesNotContain("Destination visible", output.ToString());
        Engine.Run(1.2f);
        Assert.Contains("Destination visible: True", output.ToString());
    }

    [Fact]
    public void TimerCountsDownAsMinutesAndSecondsThenEndsTheLevel()
    {
        Play();
        // ShowTimer sets the seconds and InitTimer starts the countdown. One frame later, 75.4
        // becomes 75 whole seconds, which is 1 minute 15, shown as "01:15".
        GameDelegates.Instance.ShowTimer(75.4f);
        GameDelegates.Instance.InitTimer();
        Engine.Run(0.02f);
        Assert.Equal("01:15", TextOf(ui.timer, 0));
        // 75.5 seconds runs the countdown past zero, so the text is expected to stop at "00:00"
        // and the level to end.
        Engine.Run(75.5f);
        Assert.Equal("00:00", TextOf(ui.timer, 0));
        Assert.True(ui.timeOverScreen.activeSelf);
    }

    [Fact]
    public void FuelBarShowsRemainingOverTotalThenEndsTheLevel()
    {
        Play();
        // With 15 seconds of fuel, 6 seconds later the fill is expected to be 9/15 = 0.6. Another
        // 9.1 seconds passes the remaining 9 and shows the fuel screen.
        GameDelegates.Instance.ShowFuelBar(15f);
        GameDelegates.Instance.InitFuelBar();
        Engine.Run(6f);
        Assert.Equal(0.6f, Fill(ui.fuelBar), 2);
        Engine.Run(9.1f);
        Assert.True(ui.fuelEndedScreen.activeSelf);
    }

    [Fact]
    public void BarsShowAndSwitchAndStopTimerAnimStopsTheCountdowns()
    {
        Play();
        GameDelegates.Instance.ShowDamageBar();
        GameDelegates.Instance.ShowDangerBar();
        Assert.True(ui.damageBar.activeSelf && ui.dangerBar_Deactive.activeSelf);
        Assert.False(ui.dangerBar_Active.activeSelf);
        GameDelegates.Instance.InitDangerBar(true);
        Assert.True(ui.dangerBar_Active.activeSelf);
        Assert.False(ui.dangerBar_Deactive.activeSelf);

        GameDelegates.Instance.ShowFuelBar(1f);
        GameDelegates.Instance.InitFuelBar();
        GameDelegates.Instance.ShowTimer(1f);
        GameDelegates.Instance.InitTimer();
        // StopTimerAnim comes right after both one-second countdowns start; 1.1 seconds would have
        // ended either one, so no end screen is expected.
        GameDelegates.Instance.StopTimerAnim();
        Engine.Run(1.1f);
        Assert.False(ui.fuelEndedScreen.activeSelf || ui.timeOverScreen.activeSelf);
    }

    [Fact]
    public void CoinBarShowsOneWithNoCoinsStoredAndManageCoinBarAddsAndSpends()
    {
        Play();
        // With no coins stored the bar reads 1. Adding 5 gives 6 and spending 2 gives 4, so each
        // delta is applied to the shown total.
        Assert.Equal("1", TextOf(ui.coinBar, 0));
        GameDelegates.Instance.ManageCoinBar(5);
        Assert.Equal("6", TextOf(ui.coinBar, 0));
        GameDelegates.Instance.ManageCoinBar(-2);
        Assert.Equal("4", TextOf(ui.coinBar, 0));
    }

    [Fact]
    public void OnlyTheFirstFailScreenShowsThenTheFailDialog()
    {
        Play();
        LevelDelegates.Instance.TimerOver("fuel");
        // A second reason arriving while a fail screen is up is expected to be ignored.
        LevelDelegates.Instance.TimerOver("criminal");
        Assert.True(ui.fuelEndedScreen.activeSelf);
        Assert.False(ui.bustedScreen.activeSelf);
        // 2.1 seconds passes the expected two-second delay, after which the fail dialog replaces
        // the screen and the fail sound replaces the normal one.
        Engine.Run(2.1f);
        Assert.False(ui.fuelEndedScreen.activeSelf || Find<SoundManagerController>().gamePlayNormalSound.isPlaying);
        Assert.True(ui.levelFailDialog.activeSelf && Find<SoundManagerController>().levelFailSound.isPlaying);
        Assert.Equal(0.001f, Time.timeScale);
        Assert.Contains("Ad placement 2", output.ToString());
    }

    [Fact]
    public void VideoRewardsGiveFifteenSecondsAndLetALaterFailureShow()
    {
        Play();
        LevelDelegates.Instance.TimerOver("fuel");
        Engine.Run(2.1f);
        ui.FuelVideoReward();
        Assert.False(ui.levelFailDialog.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        // The reward is expected to grant 15 seconds: 14.8 falls short and 15.2 passes it, so the
        // fuel screen returns. The time reward below is checked the same way.
        Engine.Run(14.8f);
        Assert.False(ui.fuelEndedScreen.activeSelf);
        Engine.Run(0.4f);
        Assert.True(ui.fuelEndedScreen.activeSelf);

        Engine.Run(2.1f);
        ui.TimeVideoReward();
        Engine.Run(14.8f);
        Assert.False(ui.timeOverScreen.activeSelf);
        Engine.Run(0.4f);
        Assert.True(ui.timeOverScreen.activeSelf);
    }

    [Fact]
    public void LevelSuccessUnlocksTheNextLevelAndShowsTheCompleteDialog()
    {
        Play();
        PlayerPrefs.SetInt("CurrentLevel", 5);
        GameDelegates.Instance.ShowLevelSuccessDialog();
        GameDelegates.Instance.ShowLevelSuccessCoins();
        // The level unlocked is expected to be CurrentLevel + 1, so 5 gives 6.
        Assert.Equal(6, PlayerPrefs.GetInt("LevelUnlocked", 1));
        // Lowering CurrentLevel to 2 checks that ShowCompleteDialog does not lower the stored
        // unlock.
        PlayerPrefs.SetInt("CurrentLevel", 2);
        ui.ShowCompleteDialog();
        Assert.Equal(6, PlayerPrefs.GetInt("LevelUnlocked", 1));
        Assert.True(ui.levelCompleteDialog.activeSelf && ui.coinFare.activeSelf && Find<SoundManagerController>().levelSuccessSound.isPlaying);
        Assert.False(Find<SoundManagerController>().gamePlayNormalSound.isPlaying);
        Assert.Contains("Ad placement 2", output.ToString());
    }

    [Fact]
    public void EscapePausesAndResumeGameResumes()
    {
        Play();
        // The key is held for five frames, but GetKeyDown is true only in the first, so pause and
        // ad placement 3 are expected exactly once.
        Input.SetKey(KeyCode.Escape, true);
        Engine.Run(0.1f);
        Input.SetKey(KeyCode.Escape, false);
        Assert.True(ui.pauseDialog.activeSelf);
        Assert.Equal(0.001f, Time.timeScale);
        Assert.Single(output.ToString().Split('\n'), line => line.StartsWith("Ad placement 3"));
        ui.ShowRateUsDialog();
        // ResumeGame is expected to close the rate dialog as well as the pause dialog.
        ui.ResumeGame();
        Assert.False(ui.pauseDialog.activeSelf || ui.rateUsDialog.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void SceneButtonsAskForTheirScenes()
    {
        Play();
        PlayerPrefs.SetInt("CurrentLevel", 3);
        // NextLevel is expected to store CurrentLevel + 1, here 3 to 4, and ask for GamePlay
        // again.
        ui.NextLevel();
        Assert.Equal(4, PlayerPrefs.GetInt("CurrentLevel", 1));
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);

        // Time is slowed by hand so that each scene button can be seen to restore a time scale of
        // 1.
        Time.timeScale = 0.001f;
        ui.GotoMainMenu();
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("Ad placement 1", output.ToString());

        Time.timeScale = 0.001f;
        ui.RestartLevel();
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void RatePromptOnTheThirdStartAndItsButtons()
    {
        // With RateCount 2 stored, the start inside Play is the third, which is expected to show
        // the rate dialog.
        PlayerPrefs.SetInt("RateCount", 2);
        Play();
        Assert.True(ui.rateUsDialog.activeSelf);
        ui.RemindMeLaterClicked();
        Assert.False(ui.rateUsDialog.activeSelf);

        ConsoliAds.Instance.rateUsURL = "https://store.example/taxi";
        ui.RateUsClicked();
        Assert.Equal(1, PlayerPrefs.GetInt("RateNever", 0));
        Assert.Contains("https://store.example/taxi", output.ToString());
    }

    [Fact]
    public void ChangeCameraMovesTheCarCameraToItsNextMode()
    {
        Play();
        ui.ChangeCamera();
        Assert.Equal(1, Find<RCC_Camera>().cameraMode);
    }

    [Fact]
    public void LoadingScreenRaisesLoadingCompleteAfterTwoSeconds()
    {
        Play();
        // The loading screen is expected to close after two seconds and raise LoadingComplete,
        // which brings up the objective dialog.
        GameDelegates.Instance.ShowLoadingScreen(true);
        Assert.True(ui.loadingScreenDialog.activeSelf);
        Engine.Run(2.1f);
        Assert.False(ui.loadingScreenDialog.activeSelf);
        Assert.True(ui.objectiveDialog.activeSelf);
    }
}
