/*
 * Subscribes to LevelDelegates and VehicleDelegates in Start and answers them. SetTheLevel
 * activates the level and taxi whose 1-based indexes are stored in PlayerPrefs and announces both.
 * CustomerType reads the active level's LevelModel, and CarHit and TimerOver forward to
 * GameDelegates. Only SetTheLevel sets currentLevelGO, so CustomerType and the time_over branch
 * need that call first.
 */
using UnityEngine;

/// <summary>
/// Activates the stored level and taxi, answers the customer's type, and turns hits and level
/// endings into the HUD's calls.
/// </summary>
public class LevelManagerController : MonoBehaviour
{
    public GameObject[] levels;
    public GameObject[] vehicles;

    private GameObject currentLevelGO;

    private void Start()
    {
        LevelDelegates.Instance.SetTheLevel += SetTheLevel;
        LevelDelegates.Instance.TimerOver += TimerOver;
        VehicleDelegates.Instance.customerType += CustomerType;
        VehicleDelegates.Instance.CarHit += CarHit;
        VehicleDelegates.Instance.DestionationVisible += DestionationVisible;
    }

    public void SetTheLevel()
    {
        // With nothing stored, the default 1 picks levels[0], and a stored 2 picks levels[1]; zero
        // or a value above the array length is out of range.
        currentLevelGO = levels[PlayerPrefs.GetInt("CurrentLevel", 1) - 1];
        currentLevelGO.SetActive(true);
        // LevelHasSet is raised after activation, so subscribers receive a level that is already
        // active.
        LevelDelegates.Instance.LevelHasSet(currentLevelGO);

        GameObject vehicleGO = vehicles[PlayerPrefs.GetInt("CurrentTaxi", 1) - 1];
        vehicleGO.SetActive(true);
        VehicleDelegates.Instance.VehicleHasSet(vehicleGO);
    }

    public string CustomerType()
    {
        return currentLevelGO.GetComponent<LevelModel>().customerType;
    }

    public void CarHit()
    {
        GameDelegates.Instance.InitDamageBar();
    }

    public void TimerOver(string reason)
    {
        GameDelegates.Instance.StopTimerAnim();
        // Reasons are compared as exact strings; an unknown reason only stops the timer animation.
        if (reason == "criminal")
        {
            GameDelegates.Instance.ShowBustedScreen();
        }
        else if (reason == "lost")
        {
            GameDelegates.Instance.ShowCriminalLostScreen();
        }
        else if (reason == "fuel")
        {
            GameDelegates.Instance.ShowFuelEndedScreen();
        }
        else if (reason == "time_over")
        {
            // For a cop customer the time running out means the criminal got away.
            if (CustomerType() == "cop")
            {
                GameDelegates.Instance.ShowCriminalEscapedScreen();
            }
            else
            {
                GameDelegates.Instance.ShowTimeOverScreen();
            }
        }
    }

    public void DestionationVisible(bool visible)
    {
        Debug.Log("Destination visible: " + visible);
    }
}
