/*
 * Drives the gameplay HUD and dialogs: Start subscribes its show, hide, bar and dialog methods to
 * GameDelegates events, so other scripts reach it only through those delegates. Update counts down
 * the timer and the fuel bar and raises LevelDelegates.TimerOver when either runs out. A failure
 * screen first records the fail type, stays up for two seconds, then opens the fail dialog, whose
 * reward button depends on that type. Dialogs slow time to 0.001, while scene changes and rewards
 * set it back to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GPUIController : MonoBehaviour
{
    public GameObject escapeText;
    public GameObject crashTheCarText;
    public GameObject inDangerText;
    public GameObject outOfSightText;
    public GameObject coinFare;

    public GameObject pauseDialog;
    public GameObject rateUsDialog;
    public GameObject objectiveDialog;
    public GameObject levelFailDialog;
    public GameObject levelCompleteDialog;
    public GameObject loadingScreenDialog;

    public GameObject bustedScreen;
    public GameObject criminalEscapedScreen;
    public GameObject criminalLostScreen;
    public GameObject timeOverScreen;
    public GameObject fuelEndedScreen;

    public GameObject gameControls;
    public GameObject timer;
    public GameObject fuelBar;
    public GameObject damageBar;
    public GameObject dangerBar_Deactive;
    public GameObject dangerBar_Active;
    public GameObject coinBar;
    public GameObject dangerImageScreen;

    /// <summary>
    /// Set by initTimer and initFuelBar, and cleared when a countdown hits zero or by StopAllTimer.
    /// </summary>
    private bool timerStart;
    private bool dangerStart;
    private bool damageStart;
    private bool fuelStart;
    /// <summary>
    /// Set by the first failure screen so any later one returns early, and cleared only by a video
    /// reward.
    /// </summary>
    private bool oneScreenTrue;

    /// <summary>
    /// "fuel", "time" or empty, and it picks which reward button the fail dialog shows.
    /// </summary>
    private string levelFailType = string.Empty;

    /// <summary>
    /// While the timer runs this holds its remaining seconds, and for the fuel bar it holds the
    /// full duration used for the fill ratio. showTimerBar and showFuelBar both overwrite it.
    /// </summary>
    private float numOfSecs;
    /// <summary>
    /// Seconds still left, for the timer display or the fuel fill.
    /// </summary>
    private float numSecDeal;

    private bool isFuelVideo;
    private bool isTimeVideo;

    // Use this for initialization
    private void Start()
    {
        GameDelegates.Instance.showEscapeText += showEscapeText;
        GameDelegates.Instance.hideEscapeText += hideEscapeText;
        GameDelegates.Instance.ShowLoadingScreen += showHideLoadingScreen;

        GameDelegates.Instance.showCrashTheCarText += showCrashTheCarText;
        GameDelegates.Instance.hideCrashTheCarText += hideCrashTheCarText;

        GameDelegates.Instance.showInDangerText += showInDangerText;
        GameDelegates.Instance.hideInDangerText += hideInDangerText;

        GameDelegates.Instance.showOutOfSightText += showOutOfSightText;
        GameDelegates.Instance.hideOutOfSightText += hideOutOfSightText;

        //-------------------:Stats Bar:-------------------//

        GameDelegates.Instance.ShowFuelBar += showFuelBar;
        GameDelegates.Instance.InitFuelBar += initFuelBar;

        GameDelegates.Instance.ShowDangerBar += showDangerBar;
        GameDelegates.Instance.InitDangerBar += initDangerBar;

        GameDelegates.Instance.ShowTimer += showTimerBar;
        GameDelegates.Instance.InitTimer += initTimer;

        GameDelegates.Instance.ShowDamageBar += showDamageBar;
        GameDelegates.Instance.InitDamageBar += initDamageBar;

        GameDelegates.Instance.ShowCoinBar += ShowCoinBar;
        GameDelegates.Instance.ManageCoinBar += ManageCoinBar;

        GameDelegates.Instance.ShowLevelSuccessDialog += ShowCompleteDialog;
        GameDelegates.Instance.ShowLevelSuccessCoins += ShowFareCoins;

        GameDelegates.Instance.ShowLevelFailDialog += ShowLevelFailDialog;
        GameDelegates.Instance.ShowRateUsDialog += ShowRateUsDialog;

        GameDelegates.Instance.ShowObjectiveDialog += ShowObjectiveDialog;

        GameDelegates.Instance.ShowBustedScreen += ShowBustedScreen;
        GameDelegates.Instance.ShowTimeOverScreen += ShowTimeOverScreen;
        GameDelegates.Instance.ShowCriminalEscapedScreen += ShowCriminalEscapedScreen;

        GameDelegates.Instance.ShowFuelEndedScreen += ShowFuelEndedScreen;
        GameDelegates.Instance.ShowCriminalLostScreen += ShowCriminalLostScreen;
        GameDelegates.Instance.StopTimerAnim += StopAllTimer;
        // The coin total is shown from the start, before any delegate fires.
        ShowCoinBar();
       
        // While the player has not chosen rate or never, each start raises RateCount, and the
        // dialog appears on every third start (counts 3, 6, 9).
        if (PlayerPrefs.GetInt("RateNever", 0) == 0)
        {
            PlayerPrefs.SetInt("RateCount", PlayerPrefs.GetInt("RateCount", 0) + 1);
            if ((PlayerPrefs.GetInt("RateCount", 1) % 3 == 0))
            {
                ShowRateUsDialog();
            }
        }
    }

    //________________:Functions By Delegates:_________________//
    public void showEscapeText()
    {
        escapeText.SetActive(true);
    }

    public void hideEscapeText()
    {
        escapeText.SetActive(false);
    }

    public void showCrashTheCarText()
    {
        crashTheCarText.SetActive(true);
    }

    public void hideCrashTheCarText()
    {
        crashTheCarText.SetActive(false);
    }

    public void showOutOfSightText()
    {
        outOfSightText.SetActive(true);
    }

    public void hideOutOfSightText()
    {
        outOfSightText.SetActive(false);
    }

    public void showInDangerText()
    {
        inDangerText.SetActive(true);
    }

    public void hideInDangerText()
    {
        inDangerText.SetActive(false);
    }

    public void ShowFareCoins()
    {
        coinFare.SetActive(true);
    }

    //________________:Functions By Delegates:_________________//

    private void Update()
    {
        if (timerStart)
        {
            // Time.deltaTime is scaled, so at timeScale 0.001 the countdown almost stops. For
            // example, 60 s less a 0.016 s frame leaves 59.984.
            numSecDeal = numOfSecs -= Time.deltaTime;

            if (numSecDeal <= 0.0f)
            {
                // Clamps the display at zero and clears timerStart, so TimerOver("time_over") is
                // raised only once.
                numSecDeal = 0;
                timerStart = false;
                Debug.Log("in GPUI Updatefunction");
                LevelDelegates.Instance.TimerOver("time_over");
            }


            ManageTimerBar(TimerUtility.SecToMin(numSecDeal));
        }

        if (fuelStart)
        {
            ManageFuelBar();
        }

        // On Android the back button also reports as Escape. Each press opens the pause dialog and
        // requests an ad.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ShowPauseDialog();
        }
    }

    public void ShowObjectiveDialog(string levelText)
    {
        // The level description goes into the Text on the dialog's fourth child (index 3).
        objectiveDialog.transform.GetChild(3).gameObject.GetComponent<Text>().text = levelText;
        // Unlike manageTimeScale, this leaves fixedDeltaTime unchanged.
        Time.timeScale = 0.001f;
        objectiveDialog.SetActive(true);
    }

    public void HideObjectiveDialog()
    {
        Time.timeScale = 1.0f;
        objectiveDialog.SetActive(false);
        // The game controls are switched on here once the objective has been read.
        gameControls.SetActive(true);
    }

    public void ShowPauseDialog()
    {
        manageTimeScale(0.001f);
        pauseDialog.SetActive(true);
        Debug.Log("Interstitial Call Sent Now Show Ad = Pause Interstitial");
        showAd(3);
    }

    public void ResumeGame()
    {
        manageTimeScale(1.0f);
        pauseDialog.SetActive(false);
        rateUsDialog.SetActive(false);
    }

    public void NextLevel()
    {
        // Steps the level forward with a cap of 20, so finishing level 20 reloads level 20.
        PlayerPrefs.SetInt("CurrentLevel", PlayerPrefs.GetInt("CurrentLevel", 1) + 1);
        if (PlayerPrefs.GetInt("CurrentLevel", 1) > 20)
        {
            PlayerPrefs.SetInt("CurrentLevel", 20);
        }
        SceneManager.LoadScene("GamePlay");
    }
    public void GotoMainMenu()
    {
        manageTimeScale(1.0f);
        SceneManager.LoadScene("MainMenu");
        // SceneManager.LoadScene finishes on a later frame, so this ad request still runs.
        showAd(1);
    }

    public void RestartLevel()
    {
        manageTimeScale(1.0f);
        SceneManager.LoadScene("GamePlay");
    }

    public void ShowCompleteDialog()
    {
        // All three gameplay music tracks are stopped before the success sound plays.
        SoundDelegate.Instance.GamePlayNormalSound(false);
        SoundDelegate.Instance.GamePlayCriminalChaseSound(false);
        SoundDelegate.Instance.GamePlayPoliceChaseSound(false);
        SoundDelegate.Instance.LevelSuccessSound(true);

        // Unlocks the level after the one just played, capped at 20; for example, finishing level
        // 5 stores 6. Replaying an earlier level keeps a later unlock.
        if (PlayerPrefs.GetInt("CurrentLevel", 1) + 1 > PlayerPrefs.GetInt("LevelUnlocked", 1))
        {
            PlayerPrefs.SetInt("LevelUnlocked", PlayerPrefs.GetInt("CurrentLevel", 1) + 1);
        }
        if (PlayerPrefs.GetInt("LevelUnlocked", 1) > 20)
        {
            PlayerPrefs.SetInt("LevelUnlocked", 20);
        }

        levelCompleteDialog.SetActive(true);
        GameDelegates.Instance.LogTheEvent("Level Success");
        Debug.Log("Interstitial Call Sent Now Show Ad = Gameplay(Fail/Complete) Interstitial");
        showAd(2);
    }

    /// <summary>
    /// Callers pass 1 when going to the main menu, 2 after a level ends and 3 on pause.
    /// </summary>
    public void showAd(int AdId)
    {
        ConsoliGSSUtills.showAd(AdId);
    }

    public void ShowLevelFailDialog()
    {
        SoundDelegate.Instance.GamePlayNormalSound(false);
        SoundDelegate.Instance.GamePlayCriminalChaseSound(false);
        SoundDelegate.Instance.GamePlayPoliceChaseSound(false);
        SoundDelegate.Instance.LevelFailSound(true);

        // The fuel and time reward buttons are expected at child indexes 5 and 6 of the fail
        // dialog.
        GameObject fuelRewardButton = levelFailDialog.transform.GetChild(5).gameObject;
        GameObject timeRewardButton = levelFailDialog.transform.GetChild(6).gameObject;

        // "fuel" (fuel ended) shows the fuel button, and "time" (time over or criminal escaped)
        // shows the time button. Empty (busted or criminal lost) shows neither.
        if (levelFailType == "fuel")
        {
            fuelRewardButton.SetActive(true);
            timeRewardButton.SetActive(false);
        }
        else if (levelFailType == "time")
        {
            fuelRewardButton.SetActive(false);
            timeRewardButton.SetActive(true);
        }
        else
        {
            fuelRewardButton.SetActive(false);
            timeRewardButton.SetActive(false);
        }

        levelFailDialog.SetActive(true);
        manageTimeScale(0.001f);
        GameDelegates.Instance.LogTheEvent("Level Fail");
        Debug.Log("Interstitial Call Sent Now Show Ad = Gameplay(Fail/Complete) Interstitial");
        showAd(2);
    }

    public void ShowRateUsDialog()
    {
        rateUsDialog.SetActive(true);
    }

    public void RemindMeLaterClicked()
    {
        // RateNever is left at 0 here, so the prompt comes back on the next third start.
        rateUsDialog.SetActive(false);
    }

    public void RateNeverClicked()
    {
        // Once RateNever is 1, Start stops counting and never shows the prompt again.
        PlayerPrefs.SetInt("RateNever", 1);
        rateUsDialog.SetActive(false);
    }

    public void RateUsClicked()
    {
        PlayerPrefs.SetInt("RateNever", 1);
        rateUsDialog.SetActive(false);
        Application.OpenURL(ConsoliAds.Instance.RateUsURL());
    }

    public void showHideLoadingScreen(bool flag)
    {
        loadingScreenDialog.SetActive(flag);
        // When the screen is shown, LoadingComplete is raised two seconds later, and
        // GameManagerController then hides it again.
        if (flag)
        {
            StartCoroutine("LoadingComplete");
        }
    }

    IEnumerator LoadingComplete()
    {
        yield return new WaitForSeconds(2.0f);
        GameDelegates.Instance.LoadingComplete();
    }

    public void showDangerBar()
    {
        dangerBar_Deactive.SetActive(true);
        dangerBar_Active.SetActive(false);
    }

    /// <summary>
    /// true swaps the grey bar for the active one and shows the full-screen danger image, and false
    /// reverses all three.
    /// </summary>
    public void initDangerBar(bool flag)
    {
        dangerBar_Deactive.SetActive(!flag);
        dangerBar_Active.SetActive(flag);
        dangerImageScreen.SetActive(flag);
    }

    /// <summary>
    /// This only stores the duration and shows the bar, and initTimer must follow to start
    /// counting.
    /// </summary>
    public void showTimerBar(float numSec)
    {
        numOfSecs = numSec;
        timer.SetActive(true);
    }

    public void initTimer()
    {
        // A duration of zero or less ends the level at once instead of starting the countdown.
        if (numOfSecs > 0)
        {
            timerStart = true;
        }
        else
        {
            timerStart = false;
            Debug.Log("TimeOver");
            LevelDelegates.Instance.TimerOver("time_over");
        }
    }

    private void ManageTimerBar(string timerStr)
    {
        timer.transform.GetChild(0).gameObject.GetComponent<Text>().text = timerStr;
    }

    public void showFuelBar(float numSec)
    {
        numOfSecs = numSec;
        numSecDeal = numSec;
        fuelBar.SetActive(true);
    }

    public void initFuelBar()
    {
        fuelBar.transform.GetChild(0).gameObject.GetComponent<Image>().fillAmount = 1;
        fuelStart = true;
    }

    private void ManageFuelBar()
    {
        numSecDeal -= Time.deltaTime;
        // Fill is remaining over full, so 6 s left of 15 gives 0.4.
        fuelBar.transform.GetChild(0).gameObject.GetComponent<Image>().fillAmount = numSecDeal / numOfSecs;
        // Once empty, the bar is clamped to 0 and fuelStart is cleared, so TimerOver("fuel") fires
        // once.
        if (fuelBar.transform.GetChild(0).gameObject.GetComponent<Image>().fillAmount <= 0.0f)
        {
            fuelBar.transform.GetChild(0).gameObject.GetComponent<Image>().fillAmount = 0.0f;
            fuelStart = false;
            LevelDelegates.Instance.TimerOver("fuel");
        }
    }

    public void ShowCoinBar()
    {
        coinBar.SetActive(true);
        // A player with no saved coins is shown 1.
        coinBar.transform.GetChild(0).gameObject.GetComponent<Text>().text = PlayerPrefs.GetInt("MyCoins", 1).ToString();
    }

    public void ManageCoinBar(int val)
    {
        // Adds val to the saved total, which may be negative: 10 + 5 stores 15.
        PlayerPrefs.SetInt("MyCoins", PlayerPrefs.GetInt("MyCoins", 1) + val);
        coinBar.transform.GetChild(0).gameObject.GetComponent<Text>().text = PlayerPrefs.GetInt("MyCoins", 1).ToString();
    }

    public void showDamageBar()
    {
        damageBar.SetActive(true);
    }

    public void initDamageBar()
    {
        // Image.fillAmount clamps to 0–1, so three hits go 1 → 0.6 → 0.2 → 0.
        damageBar.transform.GetChild(0).gameObject.GetComponent<Image>().fillAmount -= 0.4f;
    }

    public void ShowFuelEndedScreen()
    {
        if (oneScreenTrue)
        {
            return;
        }
        oneScreenTrue = true;
        levelFailType = "fuel";
        fuelEndedScreen.SetActive(true);
        StartCoroutine(HideScreen(fuelEndedScreen));
    }

    public void ShowTimeOverScreen()
    {
        if (oneScreenTrue)
        {
            return;
        }
        oneScreenTrue = true;
        levelFailType = "time";
        timeOverScreen.SetActive(true);
        StartCoroutine(HideScreen(timeOverScreen));
    }

    public void ShowBustedScreen()
    {
        if (oneScreenTrue)
        {
            return;
        }
        oneScreenTrue = true;
        levelFailType = string.Empty;
        bustedScreen.SetActive(true);
        StartCoroutine(HideScreen(bustedScreen));
    }

    public void ShowCriminalEscapedScreen()
    {
        if (oneScreenTrue)
        {
            return;
        }
        oneScreenTrue = true;
        // An escaped criminal counts as a time failure, so the time reward is offered.
        levelFailType = "time";
        criminalEscapedScreen.SetActive(true);
        StartCoroutine(HideScreen(criminalEscapedScreen));
    }

    public void ShowCriminalLostScreen()
    {
        if (oneScreenTrue)
        {
            return;
        }
        oneScreenTrue = true;
        levelFailType = string.Empty;
        criminalLostScreen.SetActive(true);
        StartCoroutine(HideScreen(criminalLostScreen));
    }

    private IEnumerator HideScreen(GameObject screen)
    {
        // WaitForSeconds uses scaled time, and the fail dialog opened next slows time itself.
        yield return new WaitForSeconds(2.0f);
        screen.SetActive(false);
        ShowLevelFailDialog();
    }

    public void ChangeCamera()
    {
        // Forwards to the first RCC_Camera in the scene.
        FindObjectOfType<RCC_Camera>().ChangeCamera();
    }

    public void StopAllTimer()
    {
        // Freezes both countdowns without changing their displayed values.
        timerStart = false;
        fuelStart = false;
    }

    //Video Reward System For Extra Time Or Fuel
    public void WatchVideoForFuel()
    {
        isFuelVideo = true;
    }

    public void WatchVideoForTime()
    {
        isTimeVideo = true;
    }

    public void FuelVideoReward()
    {
        isFuelVideo = true;
        levelFailDialog.SetActive(false);
        showFuelBar(15f);
        initFuelBar();
        // Clears the one-screen guard so a later failure can show its screen again. The fuel bar
        // is refilled to 15 s and started before time resumes.
        oneScreenTrue = false;
        manageTimeScale(1.0f);
        GameDelegates.Instance.LogTheEvent("Video Reward For Extra Fuel");
    }

    public void TimeVideoReward()
    {
        isTimeVideo = true;
        levelFailDialog.SetActive(false);
        showTimerBar(15f);
        initTimer();
        // Adds 15 s to the timer, restarts it and clears the guard, just as the fuel reward does.
        oneScreenTrue = false;
        manageTimeScale(1.0f);
        GameDelegates.Instance.LogTheEvent("Video Reward For Extra Time");
    }

    private void manageTimeScale(float timeScale)
    {
        Time.timeScale = timeScale;
        // fixedDeltaTime scales with time so physics keeps 50 steps per real second: at 0.001 the
        // step becomes 0.00002.
        Time.fixedDeltaTime = 0.02f * Time.timeScale;
    }
}
