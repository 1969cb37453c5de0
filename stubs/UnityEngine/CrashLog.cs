// Stand-in for the engine's crash reporting service (UnityEngine.CrashLog): it records what it was
// started with and sends nothing anywhere.
namespace UnityEngine.CrashLog
{
    public static class CrashReporting
    {
        public static string appId { get; private set; }
        public static string appVersion { get; private set; }

        public static void Init(string appId, string appVersion = "", string userId = "")
        {
            CrashReporting.appId = appId;
            CrashReporting.appVersion = appVersion;
            Debug.Log("Crash reporting stand-in started for " + appId + " " + appVersion + "; nothing is sent.");
        }
    }
}
