// Stand-in for Firebase.Analytics (FirebaseAnalytics.LogEvent, Parameter): each event is recorded in
// FirebaseAnalytics.LoggedEvents (stand-in only) and printed as one line.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public string Name { get; private set; }
        public object Value { get; private set; }

        public Parameter(string parameterName, string parameterValue) { Name = parameterName; Value = parameterValue; }
        public Parameter(string parameterName, long parameterValue) { Name = parameterName; Value = parameterValue; }
        public Parameter(string parameterName, double parameterValue) { Name = parameterName; Value = parameterValue; }

        public override string ToString() { return Name + "=" + Value; }
    }

    public static class FirebaseAnalytics
    {
        public class LoggedEvent
        {
            public string Name;
            public Parameter[] Parameters;
            public override string ToString() { return Name + " " + string.Join(", ", Parameters.Select(p => p.ToString())); }
        }

        public static readonly List<LoggedEvent> LoggedEvents = new List<LoggedEvent>();
        public static bool CollectionEnabled = true;

        public static void SetAnalyticsCollectionEnabled(bool enabled) { CollectionEnabled = enabled; }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            if (!CollectionEnabled)
                return;
            var e = new LoggedEvent { Name = name, Parameters = parameters ?? new Parameter[0] };
            LoggedEvents.Add(e);
            Debug.Log("[Firebase] " + e);
        }
    }
}
