// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent / UnityEvent<T0..T3>, lists of listeners
// called in the order they were added (a listener removed or added while invoking takes effect next time).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    public abstract class UnityEventBase
    {
        public abstract void RemoveAllListeners();
    }

    public abstract class UnityEventBase<TAction> : UnityEventBase where TAction : System.Delegate
    {
        protected readonly List<TAction> m_listeners = new List<TAction>();
        public void AddListener(TAction call) { if (call != null) m_listeners.Add(call); }
        public void RemoveListener(TAction call) { m_listeners.Remove(call); }
        public override void RemoveAllListeners() { m_listeners.Clear(); }
        public int GetListenerCount() => m_listeners.Count;
        protected TAction[] Snapshot() => m_listeners.ToArray();
    }

    [System.Serializable]
    public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void Invoke() { foreach (var a in Snapshot()) a(); }
    }
    [System.Serializable]
    public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void Invoke(T0 arg0) { foreach (var a in Snapshot()) a(arg0); }
    }
    [System.Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase<UnityAction<T0, T1>>
    {
        public void Invoke(T0 arg0, T1 arg1) { foreach (var a in Snapshot()) a(arg0, arg1); }
    }
    [System.Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase<UnityAction<T0, T1, T2>>
    {
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { foreach (var a in Snapshot()) a(arg0, arg1, arg2); }
    }
    [System.Serializable]
    public class UnityEvent<T0, T1, T2, T3> : UnityEventBase<UnityAction<T0, T1, T2, T3>>
    {
        public void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3) { foreach (var a in Snapshot()) a(arg0, arg1, arg2, arg3); }
    }
}
