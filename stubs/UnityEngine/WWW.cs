// Stand-in for UnityEngine.WWW: no network. A URL is answered by the handler registered for the longest prefix
// of it (WWW.RegisterHandler, stand-in only; the Facebook stand-in registers its Graph URLs). A handler returns
// a string (text) or a Texture2D (texture); without an answer text is empty and texture a blank 8x8 one.
// The answer is ready at once, so yield return www goes straight on.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        static readonly Dictionary<string, Func<string, object>> s_handlers = new Dictionary<string, Func<string, object>>();

        public static void RegisterHandler(string prefix, Func<string, object> handler) => s_handlers[prefix] = handler;

        readonly object m_answer;

        public override bool keepWaiting => false;
        public string text => m_answer as string ?? "";
        public Texture2D texture => m_answer as Texture2D ?? new Texture2D(8, 8);

        public WWW(string url)
        {
            string best = null;
            foreach (string prefix in s_handlers.Keys)
                if (url.StartsWith(prefix, StringComparison.Ordinal) && (best == null || prefix.Length > best.Length)) best = prefix;
            if (best != null) m_answer = s_handlers[best](url);
        }
    }
}
