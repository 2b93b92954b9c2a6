/*
 * Shows a warning for the current customer type whenever a collider tagged "OtherCar_Col" enters
 * this trigger, and switches the danger bar and overlay on. Leaving hides the warning and resets
 * the bar. The customer type is read once in Start and compared against "spy", "cop" and
 * "criminal". If the contact lasts five seconds, or an exit happens after more than three entries,
 * the level ends through TimerOver("criminal").
 */
using UnityEngine;

public class CarDangerManager : MonoBehaviour
{
    string customerType;
    /// <summary>
    /// Counts entries of the other car and is never reset, so the exit that follows the fourth
    /// entry (count 4 &gt; 3) ends the level.
    /// </summary>
    int count = 0;

    // Use this for initialization
    void Start()
    {
        customerType = VehicleDelegates.Instance.customerType();
        Debug.Log("The Customer is : "+customerType);
    }

    public void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.transform.tag.Equals("OtherCar_Col"))
        {
            count++;
            // Each entry schedules a five-second check, which ends the level unless an exit
            // cancels it first.
            Invoke("CheckDelay", 5.0f);
            if (customerType == "spy")
            {
                GameDelegates.Instance.showInDangerText();
            }
            else if (customerType == "cop")
            {
                GameDelegates.Instance.showCrashTheCarText();
            }
            else if (customerType == "criminal")
            {
                GameDelegates.Instance.showEscapeText();
            }
            GameDelegates.Instance.InitDangerBar(true);
        }
    }

    public void OnTriggerExit(Collider collider)
    {
        if (collider.gameObject.transform.tag.Equals("OtherCar_Col"))
        {
            if (customerType == "spy")
            {
                GameDelegates.Instance.hideInDangerText();
            }
            else if (customerType == "cop")
            {
                GameDelegates.Instance.hideCrashTheCarText();
            }
            else if (customerType == "criminal")
            {
                GameDelegates.Instance.hideEscapeText();
            }

            // CancelInvoke by name removes every pending CheckDelay, including those queued by
            // earlier entries.
            CancelInvoke("CheckDelay");
            GameDelegates.Instance.InitDangerBar(false);
            if (count > 3)
            {
                LevelDelegates.Instance.TimerOver("criminal");
            }
        }
    }

    void CheckDelay()
    {
        Debug.Log("In check delay");
        GameDelegates.Instance.hideInDangerText();
        LevelDelegates.Instance.TimerOver("criminal");
    }
}
