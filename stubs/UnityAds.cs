// Stand-in for the Unity Ads service (UnityEngine.Advertisements): no ad is fetched; once initialised every
// placement is ready, and showing one prints its name.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        private static bool initialized;

        public static void Initialize(string gameId)
        {
            initialized = !string.IsNullOrEmpty(gameId);
        }

        public static bool IsReady(string placementId)
        {
            return initialized;
        }

        public static void Show(string placementId)
        {
            Console.WriteLine("Ad shown: " + placementId);
        }
    }
}
