/*
 * Three seconds after start, reports once through DestionationVisible whether this object's
 * renderer is being drawn by any camera at that moment.
 */
using System.Collections;
using UnityEngine;

public class DotManager : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
        StartCoroutine(Destionation());
    }

    private IEnumerator Destionation()
    {
        yield return new WaitForSeconds(3.0f);
        // Renderer.isVisible is true while any camera renders the object, and in the editor that
        // includes the Scene view camera.
        if (this.gameObject.GetComponent<Renderer>().isVisible)
        {
            VehicleDelegates.Instance.DestionationVisible(true);
        }
        else
        {
           VehicleDelegates.Instance.DestionationVisible(false);
        }
    }

    //Visibility Calls By Unity
    private void OnBecameVisible()
    {
    }

    private void OnBecameInvisible()
    {
    }
}
