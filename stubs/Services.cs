// Stand-ins for the ad service (UnityEngine.Advertisements) and the haptics device (MTools.TapticManager),
// which cannot be had here: each call writes a line; the device reports itself supported.
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static void Show() => Debug.Log("Ad shown");
    }
}

namespace MTools
{
    public enum ImpactFeedback { Light }
    public enum NotificationFeedback { Error }

    public static class TapticManager
    {
        public static bool IsSupported() => true;
        public static void Selection() => Debug.Log("Haptic: Selection");
        public static void Impact(ImpactFeedback feedback) => Debug.Log("Haptic: Impact " + feedback);
        public static void Notification(NotificationFeedback feedback) => Debug.Log("Haptic: Notification " + feedback);
    }
}
