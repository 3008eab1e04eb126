// Stand-in for the GameAnalytics SDK: Initialize only logs that analytics started.
namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void Initialize() => UnityEngine.Debug.Log("GameAnalytics: initialized");
    }
}
