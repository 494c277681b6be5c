// Stand-in for UnityEngine.WWW: no network. A URL is answered by the handler registered for the longest prefix
// of it (WWW.RegisterHandler, stand-in only; the Facebook stand-in registers its Graph URLs). A handler returns
// a string (text), byte[] (bytes) or Texture2D (texture); null or an exception sets error, as does no handler.
// The answer is ready at once (isDone), so yield return www goes straight on.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly Dictionary<string, Func<string, object>> s_handlers = new Dictionary<string, Func<string, object>>();

        public static void RegisterHandler(string prefix, Func<string, object> handler) => s_handlers[prefix] = handler;
        public static void UnregisterHandler(string prefix) => s_handlers.Remove(prefix);

        Texture2D m_texture;

        public string url { get; private set; }
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        public bool isDone => true;
        public float progress => 1f;
        public override bool keepWaiting => false;
        public string text => bytes == null ? "" : Encoding.UTF8.GetString(bytes);
        /// <summary>The answered texture, else a blank 8x8 one.</summary>
        public Texture2D texture => m_texture ?? new Texture2D(8, 8);

        public WWW(string url)
        {
            this.url = url;
            string best = null;
            foreach (string prefix in s_handlers.Keys)
                if (url != null && url.StartsWith(prefix, StringComparison.Ordinal) && (best == null || prefix.Length > best.Length)) best = prefix;
            if (best == null) { error = "Cannot resolve destination host"; return; }
            object answer;
            try { answer = s_handlers[best](url); }
            catch (Exception e) { error = e.Message; return; }
            if (answer is string s) bytes = Encoding.UTF8.GetBytes(s);
            else if (answer is byte[] b) bytes = b;
            else if (answer is Texture2D t) { m_texture = t; bytes = new byte[0]; }
            else error = "404 Not Found";
        }

        public void Dispose() { }
    }
}
