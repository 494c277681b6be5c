// Stand-in for Firebase.Analytics (FirebaseAnalytics.LogEvent, Parameter): each event is recorded in
// FirebaseAnalytics.LoggedEvents (stand-in only; cleared by EngineLoop.Reset) and printed as one line.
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
        public override string ToString() => Name + "=" + Value;
    }

    public static class FirebaseAnalytics
    {
        /// <summary>"Name p1=v1, p2=v2" per event.</summary>
        public static readonly List<string> LoggedEvents = new List<string>();

        static FirebaseAnalytics() { EngineLoop.OnReset += LoggedEvents.Clear; }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            string line = name + " " + string.Join(", ", (parameters ?? new Parameter[0]).Select(p => p.ToString()));
            LoggedEvents.Add(line);
            Debug.Log("[Firebase] " + line);
        }
    }
}
