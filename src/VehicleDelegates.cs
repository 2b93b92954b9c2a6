using System;
using UnityEngine;

/// <summary>
/// Carries the vehicle calls: the chosen taxi, hits, the customer's type and the destination's
/// visibility.
/// </summary>
public class VehicleDelegates : MonoBehaviour
{
    public static VehicleDelegates Instance;

    public Action<GameObject> VehicleHasSet;
    public Action CarHit;
    public Func<string> customerType;
    public Action<bool> DestionationVisible;

    private void Awake()
    {
        Instance = this;
    }
}
