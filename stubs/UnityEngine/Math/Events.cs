// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent / UnityEvent<T0> / UnityEvent<T0, T1>,
// lists of listeners called in the order they were added (a listener added while invoking takes effect next time).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase<TAction> where TAction : System.Delegate
    {
        protected readonly List<TAction> m_listeners = new List<TAction>();
        public void AddListener(TAction call) { if (call != null) m_listeners.Add(call); }
        public void RemoveListener(TAction call) => m_listeners.Remove(call);
    }

    [System.Serializable]
    public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void Invoke() { foreach (var a in m_listeners.ToArray()) a(); }
    }
    [System.Serializable]
    public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void Invoke(T0 arg0) { foreach (var a in m_listeners.ToArray()) a(arg0); }
    }
    [System.Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase<UnityAction<T0, T1>>
    {
        public void Invoke(T0 arg0, T1 arg1) { foreach (var a in m_listeners.ToArray()) a(arg0, arg1); }
    }
}
