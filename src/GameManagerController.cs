/*
 * On start it reads the saved level and vehicle, registers for the level, vehicle, loading and
 * logging events, shows the loading screen and asks LevelDelegates to build the level. When
 * loading completes it starts the normal music, hides the loading screen and opens the objective
 * dialog with the level's text. That last step needs LevelSet to have stored the level object
 * first.
 */
using UnityEngine;

public class GameManagerController : MonoBehaviour
{
    private int currentVehicle;
    private int currentLevel;

    private GameObject currentLevelGO;
    private GameObject currentVehicleGO;

    private void Start()
    {
        currentLevel = PlayerPrefs.GetInt("CurrentLevel", 1);
        currentVehicle = PlayerPrefs.GetInt("CurrentTaxi", 1);
        EventLog("Level Started No.");
        LevelDelegates.Instance.LevelHasSet += LevelSet;
        VehicleDelegates.Instance.VehicleHasSet += VehicleSet;

        GameDelegates.Instance.LoadingComplete += LoadingComplete;
        GameDelegates.Instance.LogTheEvent += EventLog;
        // The loading screen is shown before the level is requested, and its two-second coroutine
        // later raises LoadingComplete.
        GameDelegates.Instance.ShowLoadingScreen(true);
        init();
    }

    public void init()
    {
        LevelDelegates.Instance.SetTheLevel();
    }

    public void LevelSet(GameObject levelGO)
    {
        currentLevelGO = levelGO;
    }

    public void VehicleSet(GameObject vehicleGO)
    {
        currentVehicleGO = vehicleGO;
    }

    public void EventLog(string txt)
    {
    }

    public void LoadingComplete()
    {
        SoundDelegate.Instance.GamePlayNormalSound(true);
        GameDelegates.Instance.ShowLoadingScreen(false);
        // currentLevelGO is null unless LevelHasSet has fired by this point.
        GameDelegates.Instance.ShowObjectiveDialog(currentLevelGO.GetComponent<LevelModel>().levelText);
    }
}
