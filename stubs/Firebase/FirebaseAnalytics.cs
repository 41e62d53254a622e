// Stand-in for the Firebase analytics service: each logged event is printed as a line.
namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name) => UnityEngine.Engine.Out.WriteLine("[analytics] " + name);

        public static void LogEvent(string name, string parameterName, string parameterValue) =>
            UnityEngine.Engine.Out.WriteLine("[analytics] " + name + " " + parameterName + "=" + parameterValue);

        public static void LogEvent(string name, string parameterName, long parameterValue) =>
            UnityEngine.Engine.Out.WriteLine("[analytics] " + name + " " + parameterName + "=" + parameterValue);
    }
}
