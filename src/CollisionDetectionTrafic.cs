/*
 * Pauses this object's splineMove path follower for three seconds when a collider tagged
 * "MyCar_Trig" or "OtherCar_Col" enters its trigger, then resumes it.
 */
using System.Collections;
using UnityEngine;
using SWS;
public class CollisionDetectionTrafic : MonoBehaviour
{
    bool car_stop;

    void CarStop()
    {
        car_stop = true;
        gameObject.GetComponent<splineMove>().Pause();
        StartCoroutine("CarResume");
    }

    IEnumerator CarResume()
    {        
        yield return new WaitForSeconds(3f);
        gameObject.GetComponent<splineMove>().Resume();        
        car_stop = false;
    }

    IEnumerator AddRigidBody()
    {
        gameObject.AddComponent<Rigidbody>().useGravity = true;
        yield return new WaitForSeconds(5f);        
        Destroy(gameObject.GetComponent<Rigidbody>());        
    }

    void OnTriggerEnter(Collider other)
    {
        // car_stop stays true until CarResume finishes, so triggers during the pause don't start a
        // second overlapping three-second timer.
        if(!car_stop)
        {
            if (other.gameObject.tag == "MyCar_Trig" || other.gameObject.tag == "OtherCar_Col")
            {
                CarStop();
            }
        }
    }    
}
