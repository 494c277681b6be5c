// Stand-in for UnityEngine.WWW: no network. A URL is answered by the first handler registered for a prefix
// of it (WWW.RegisterHandler, stand-in only; the Facebook stand-in registers its Graph URLs). A handler
// returns a string (text), byte[] (bytes) or Texture2D; null or an exception sets error. No handler -> error.
// The answer is ready at once; yield return www resumes the coroutine the next frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class WWW : IEnumerator, IDisposable
    {
        private static readonly List<KeyValuePair<string, Func<string, object>>> s_handlers = new List<KeyValuePair<string, Func<string, object>>>();

        /// <summary>Stand-in only: answer URLs starting with prefix (a later registration of the same prefix replaces it).</summary>
        public static void RegisterHandler(string prefix, Func<string, object> handler)
        {
            s_handlers.RemoveAll(h => h.Key == prefix);
            s_handlers.Add(new KeyValuePair<string, Func<string, object>>(prefix, handler));
        }

        public static void UnregisterHandler(string prefix)
        {
            s_handlers.RemoveAll(h => h.Key == prefix);
        }

        private Texture2D m_texture;

        public string url { get; private set; }
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }

        /// <summary>The answered texture, or a blank 8x8 one when the answer was not a texture.</summary>
        public Texture2D texture { get { return m_texture ?? new Texture2D(8, 8); } }

        public WWW(string url)
        {
            this.url = url;
            Func<string, object> handler = null;
            foreach (var h in s_handlers)
            {
                if (url != null && url.StartsWith(h.Key, StringComparison.Ordinal))
                {
                    handler = h.Value;
                }
            }
            if (handler == null)
            {
                error = "Cannot resolve destination host";
                return;
            }
            object answer;
            try
            {
                answer = handler(url);
            }
            catch (Exception e)
            {
                error = e.Message;
                return;
            }
            if (answer is string s)
            {
                bytes = Encoding.UTF8.GetBytes(s);
            }
            else if (answer is byte[] b)
            {
                bytes = b;
            }
            else if (answer is Texture2D t)
            {
                m_texture = t;
                bytes = new byte[0];
            }
            else
            {
                error = "404 Not Found";
            }
        }

        public void Dispose() { }

        // Enumerator: done at once, so a coroutine yielding it resumes the next frame.
        object IEnumerator.Current { get { return null; } }
        bool IEnumerator.MoveNext() { return !isDone; }
        void IEnumerator.Reset() { }
    }
}
