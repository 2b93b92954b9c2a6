using UnityEngine;

public class CarOutOfSightManager : MonoBehaviour
{
    string temp;

    // Use this for initialization
    void Start()
    {
        temp = VehicleDelegates.Instance.customerType();
        Debug.Log("Customer type is carOutOfManager: " + temp);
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
            if (temp == "spy" || temp == "cop")
            {
                GameDelegates.Instance.showOutOfSightText();
            }

            // Three seconds outside this zone ends the level as "lost", except for the criminal
            // customer type.
            Invoke("CheckDelay", 3.0f);
        }
    }

    void CheckDelay()
    {
        if (temp == "spy" || temp == "cop")
        {
           GameDelegates.Instance.hideOutOfSightText();
        }

        if (temp != "criminal")
        {
            LevelDelegates.Instance.TimerOver("lost");
        }
    }
}
