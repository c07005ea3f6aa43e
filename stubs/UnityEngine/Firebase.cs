// Stand-in for the Firebase Analytics SDK (an analytics service, not rebuilt): LogEvent records the event.
using System.Collections.Generic;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        /// <summary>Stand-in only: every event logged, as "name" or "name param=value".</summary>
        public static readonly List<string> Events = new List<string>();
        public static void LogEvent(string name) => Events.Add(name);
        public static void LogEvent(string name, string parameterName, string parameterValue) => Events.Add(name + " " + parameterName + "=" + parameterValue);
    }
}
