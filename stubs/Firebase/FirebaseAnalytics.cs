// Stand-in for Firebase.Analytics (FirebaseAnalytics.LogEvent, Parameter): each event is recorded in
// FirebaseAnalytics.LoggedEvents (stand-in only; cleared by EngineLoop.Reset) and printed as one line.
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Analytics
{
    /// <summary>A named event value (the game passes strings, longs and doubles).</summary>
    public class Parameter
    {
        readonly string m_text;
        public Parameter(string parameterName, object parameterValue) { m_text = parameterName + "=" + parameterValue; }
        public override string ToString() => m_text;
    }

    public static class FirebaseAnalytics
    {
        /// <summary>"Name p1=v1, p2=v2" per event.</summary>
        public static readonly List<string> LoggedEvents = new List<string>();

        static FirebaseAnalytics() { EngineLoop.OnReset += LoggedEvents.Clear; }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            string line = name + " " + string.Join(", ", (object[])parameters);
            LoggedEvents.Add(line);
            Debug.Log("[Firebase] " + line);
        }
    }
}
