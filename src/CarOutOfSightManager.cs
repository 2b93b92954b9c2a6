/*
 * When a collider tagged "OtherCar_Col" leaves this trigger, a three-second check starts, and spy
 * and cop customers also see the out-of-sight text. If the car re-enters in time, the text is
 * hidden and the check is cancelled. If the check fires, any customer type except criminal ends
 * the level with TimerOver("lost").
 */
using UnityEngine;

public class CarOutOfSightManager : MonoBehaviour
{
    string customerType;

    // Use this for initialization
    void Start()
    {
        customerType = VehicleDelegates.Instance.customerType();
        Debug.Log("Customer type is carOutOfManager: " + customerType);
    }

    public void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.transform.tag.Equals("OtherCar_Col"))
        {
            GameDelegates.Instance.hideOutOfSightText();
            CancelInvoke("CheckDelay");
        }
    }

    public void OnTriggerExit(Collider collider)
    {
        if (collider.gameObject.transform.tag.Equals("OtherCar_Col"))
        {
            if (customerType == "spy" || customerType == "cop")
            {
                GameDelegates.Instance.showOutOfSightText();
            }

            // The check is scheduled for every customer type, but for criminal it changes nothing
            // when it fires.
            Invoke("CheckDelay", 3.0f);
        }
    }

    void CheckDelay()
    {
        if (customerType == "spy" || customerType == "cop")
        {
           GameDelegates.Instance.hideOutOfSightText();
        }

        if (customerType != "criminal")
        {
            LevelDelegates.Instance.TimerOver("lost");
        }
    }
}
