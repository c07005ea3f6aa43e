// Stand-in for the Firebase Analytics SDK (an analytics service, not rebuilt): LogEvent records the event.
using System.Collections.Generic;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public string Name { get; } public object Value { get; }
        public Parameter(string name, string value) { Name = name; Value = value; }
        public Parameter(string name, long value) { Name = name; Value = value; }
        public Parameter(string name, double value) { Name = name; Value = value; }
    }

    public static class FirebaseAnalytics
    {
        /// <summary>Stand-in only: every event logged, as "name" or "name param=value".</summary>
        public static readonly List<string> Events = new List<string>();
        public static void LogEvent(string name) => Events.Add(name);
        public static void LogEvent(string name, string parameterName, string parameterValue) => Events.Add(name + " " + parameterName + "=" + parameterValue);
        public static void LogEvent(string name, string parameterName, int parameterValue) => Events.Add(name + " " + parameterName + "=" + parameterValue);
        public static void LogEvent(string name, string parameterName, long parameterValue) => Events.Add(name + " " + parameterName + "=" + parameterValue);
        public static void LogEvent(string name, string parameterName, double parameterValue) => Events.Add(name + " " + parameterName + "=" + parameterValue);
        public static void LogEvent(string name, params Parameter[] parameters)
        {
            var parts = new List<string> { name };
            foreach (var p in parameters) parts.Add(p.Name + "=" + p.Value);
            Events.Add(string.Join(" ", parts));
        }
        public static void SetAnalyticsCollectionEnabled(bool enabled) { }
    }
}
