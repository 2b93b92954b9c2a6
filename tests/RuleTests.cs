/*
 * Drives a built GamePlay scene through trigger messages, timer-over reasons and simulated time,
 * then checks which UI objects are active and which PlayerPrefs values are stored. Each test calls
 * Play first so that ui points at the new scene's controller. Trigger tests send OnTriggerEnter
 * and OnTriggerExit straight to a zone's GameObject instead of moving colliders, and Engine.Run
 * advances time so that zone and level timers can run out.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules and branches that the gameplay rests on.
/// </summary>
public class RuleTests : SceneTest
{
    [Fact]
    public void DangerZoneEndsTheLevelOnlyAfterFiveUnbrokenSeconds()
    {
        Play();
        CarDangerManager zone = Find<CarDangerManager>();
        Collider otherCar = Tagged("OtherCar_Col");
        Send(zone, "OnTriggerEnter", otherCar);
        Engine.Run(4f);
        Send(zone, "OnTriggerExit", otherCar);
        // After a 4 s stay and a 2 s absence, six seconds have passed, but no single stay reached
        // five, so the busted screen must still be hidden.
        Engine.Run(2f);
        Assert.False(ui.bustedScreen.activeSelf);
        Send(zone, "OnTriggerEnter", otherCar);
        // A fresh stay of 5.1 s, just past the five-second limit, is what ends the level.
        Engine.Run(5.1f);
        Assert.True(ui.bustedScreen.activeSelf);
    }

    [Fact]
    public void DangerZoneEndsTheLevelOnTheExitAfterTheFourthEntry()
    {
        Play();
        CarDangerManager zone = Find<CarDangerManager>();
        Collider otherCar = Tagged("OtherCar_Col");
        // Three enter and exit pairs with no simulated time between them, so only the number of
        // entries, not their length, can end the level.
        for (int entry = 1; entry <= 3; entry++)
        {
            Send(zone, "OnTriggerEnter", otherCar);
            Send(zone, "OnTriggerExit", otherCar);
        }
        Assert.False(ui.bustedScreen.activeSelf);
        Send(zone, "OnTriggerEnter", otherCar);
        Send(zone, "OnTriggerExit", otherCar);
        // The busted screen is checked after the exit that follows the fourth entry.
        Assert.True(ui.bustedScreen.activeSelf);
    }

    [Fact]
    public void DangerZoneIgnoresCollidersWithOtherTags()
    {
        Play();
        // A collider tagged MyCar replaces OtherCar_Col; even after waiting past the danger limit,
        // no warning text, bar or busted screen may appear.
        Send(Find<CarDangerManager>(), "OnTriggerEnter", Tagged("MyCar"));
        Engine.Run(5.1f);
        Assert.False(ui.inDangerText.activeSelf || ui.dangerBar_Active.activeSelf || ui.bustedScreen.activeSelf);
    }

    [Fact]
    public void SightZoneNeverLosesForACriminalCustomer()
    {
        Play("criminal");
        // With a criminal customer, leaving the sight zone and waiting past the three-second
        // window must show neither the warning nor the loss screen.
        Send(Find<CarOutOfSightManager>(), "OnTriggerExit", Tagged("OtherCar_Col"));
        Engine.Run(3.1f);
        Assert.False(ui.outOfSightText.activeSelf || ui.criminalLostScreen.activeSelf);
    }

    [Fact]
    public void SightZoneReentryWithinThreeSecondsCancelsTheLoss()
    {
        Play();
        CarOutOfSightManager zone = Find<CarOutOfSightManager>();
        Collider otherCar = Tagged("OtherCar_Col");
        Send(zone, "OnTriggerExit", otherCar);
        // Re-entering at 2 s, inside the three-second window, must hide the warning. The further 2
        // s brings the total to 4 s, so a loss timer that was only paused would have expired.
        Engine.Run(2f);
        Send(zone, "OnTriggerEnter", otherCar);
        Assert.False(ui.outOfSightText.activeSelf);
        Engine.Run(2f);
        Assert.False(ui.criminalLostScreen.activeSelf);
    }

    /// <summary>
    /// Each row pairs a customer type and reason with a GPUIController field name that Shown reads
    /// by reflection; time_over maps to a different screen for spy than for cop.
    /// </summary>
    [Theory]
    [InlineData("spy", "criminal", "bustedScreen")]
    [InlineData("spy", "lost", "criminalLostScreen")]
    [InlineData("spy", "fuel", "fuelEndedScreen")]
    [InlineData("spy", "time_over", "timeOverScreen")]
    [InlineData("cop", "time_over", "criminalEscapedScreen")]
    public void EachTimerOverReasonShowsItsScreen(string customerType, string reason, string screen)
    {
        Play(customerType);
        LevelDelegates.Instance.TimerOver(reason);
        Assert.True(Shown(screen));
    }

    /// <summary>
    /// Children 5 and 6 of the fail dialog are the rewards expected for fuel and time failures; a
    /// criminal failure expects neither.
    /// </summary>
    [Theory]
    [InlineData("fuel", true, false)]
    [InlineData("time_over", false, true)]
    [InlineData("criminal", false, false)]
    public void FailDialogOffersTheRewardOfTheFailType(string reason, bool fuelReward, bool timeReward)
    {
        Play();
        LevelDelegates.Instance.TimerOver(reason);
        Engine.Run(2.1f);
        Assert.Equal(fuelReward, ui.levelFailDialog.transform.GetChild(5).gameObject.activeSelf);
        Assert.Equal(timeReward, ui.levelFailDialog.transform.GetChild(6).gameObject.activeSelf);
    }

    [Fact]
    public void TimerWithNoTimeEndsTheLevelAtOnce()
    {
        Play();
        // Zero seconds given before InitTimer must end the level immediately, with no Engine.Run
        // at all.
        GameDelegates.Instance.ShowTimer(0f);
        GameDelegates.Instance.InitTimer();
        Assert.True(ui.timeOverScreen.activeSelf);
    }

    [Fact]
    public void LevelNumbersStopAtTwenty()
    {
        Play();
        // Completing level 20 must not unlock a level 21, and NextLevel must leave CurrentLevel at
        // 20.
        PlayerPrefs.SetInt("CurrentLevel", 20);
        ui.ShowCompleteDialog();
        Assert.Equal(20, PlayerPrefs.GetInt("LevelUnlocked", 1));
        ui.NextLevel();
        Assert.Equal(20, PlayerPrefs.GetInt("CurrentLevel", 1));
    }

    [Fact]
    public void RatePromptOnlyOnEveryThirdStartUntilRateNever()
    {
        // Play rebuilds the scene but keeps PlayerPrefs, so starts add up across these calls and
        // only the third one shows the prompt.
        Play();
        Play();
        Assert.False(ui.rateUsDialog.activeSelf);
        Play();
        Assert.True(ui.rateUsDialog.activeSelf);
        // After choosing never, starts four to six, including the sixth that the every-third rule
        // would hit, must show no prompt.
        ui.RateNeverClicked();
        Play();
        Play();
        Play();
        Assert.False(ui.rateUsDialog.activeSelf);
    }
}
