/*
 * Reports trigger contacts with objects tagged OtherCar_Col as car hits through
 * VehicleDelegates.Instance.
 */
using UnityEngine;

public class CarCollisionManager : MonoBehaviour {

	void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.transform.tag.Equals("OtherCar_Col"))//if the gameobject is OtherCar_Col
        {
            Debug.Log("Hit on otherCar_Col");
            // Runs once per entering contact, not every frame of overlap.
            VehicleDelegates.Instance.CarHit();
        }

    }
}
