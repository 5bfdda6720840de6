// Stand-ins for outside code that can't be had here: the Appodeal ad network's API and the NiceVibrations device
// API (services and a device, not rebuilt: each says on standard output what it would do), and FP_CameraLook, an
// outside first-person camera-look script, of which src/ sets only Smooth.
using System;
using UnityEngine;

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int INTERSTITIAL = 3;

        public static bool show(int adTypes)
        {
            Console.WriteLine("Appodeal: shows " + (adTypes == INTERSTITIAL ? "an interstitial" : "ad type " + adTypes));
            return true;
        }
    }
}

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes
    {
        Selection,
        Success,
        Warning,
        Failure,
        LightImpact,
        MediumImpact,
        HeavyImpact
    }

    public static class MMVibrationManager
    {
        public static void Vibrate(long milliseconds) => Console.WriteLine("Vibration: " + milliseconds + " ms");
        public static void Haptic(HapticTypes type) => Console.WriteLine("Vibration: haptic " + type);
    }
}

public class FP_CameraLook : MonoBehaviour
{
    public float Smooth = 25;
}
