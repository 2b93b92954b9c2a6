// Plain stand-ins for outside pieces that can't be had here (the spline mover, the car camera and
// the ad service), written from the game's calls only: they keep state and print, and show no ads.
using System;
using UnityEngine;

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        public bool isPaused;

        public void Pause()
        {
            isPaused = true;
        }

        public void Resume()
        {
            isPaused = false;
        }
    }
}

public class RCC_Camera : MonoBehaviour
{
    public int cameraMode;
    public int cameraModeCount = 3;

    public void ChangeCamera()
    {
        cameraMode = (cameraMode + 1) % cameraModeCount;
        Debug.Log("Camera mode " + cameraMode);
    }
}

public class ConsoliAds
{
    public static ConsoliAds Instance = new ConsoliAds();

    /// <summary>The store address that the stand-in is given.</summary>
    public string rateUsURL;

    public string RateUsURL()
    {
        return rateUsURL;
    }
}

public static class ConsoliGSSUtills
{
    public static void showAd(int adId)
    {
        Console.WriteLine("Ad placement " + adId + " asked for; no ad is shown");
    }
}
