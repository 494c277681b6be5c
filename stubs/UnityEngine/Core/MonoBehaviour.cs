// Stand-in for UnityEngine's MonoBehaviour (coroutines, Invoke/InvokeRepeating/CancelInvoke/IsInvoking, print),
// ScriptableObject (CreateInstance runs Awake and OnEnable) and the yield instructions (Coroutine, WaitForSeconds,
// WaitForSecondsRealtime, WaitForEndOfFrame, CustomYieldInstruction).
// The life-cycle messages themselves are found by reflection and called by EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var routine = Messages.Invoke(this, methodName, value, out bool found) as IEnumerator;
            if (!found) Debug.LogError($"Coroutine '{methodName}' couldn't be started!");
            return routine == null ? null : StartCoroutine(routine, methodName);
        }
        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!Alive(this) || !gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            var co = new Coroutine { m_owner = this, m_root = routine, m_method = methodName };
            co.m_stack.Push(routine);
            EngineLoop.s_coroutines.Add(co);
            EngineLoop.Step(co);
            return co;
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.m_done = true; }
        public void StopCoroutine(IEnumerator routine) => StopWhere(c => c.m_root == routine);
        public void StopCoroutine(string methodName) => StopWhere(c => c.m_method == methodName);
        public void StopAllCoroutines() => StopWhere(c => true);
        void StopWhere(Predicate<Coroutine> match)
        {
            foreach (Coroutine c in EngineLoop.s_coroutines)
                if (ReferenceEquals(c.m_owner, this) && match(c)) c.m_done = true;
        }

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            EngineLoop.s_invokes.Add(new EngineLoop.Invocation { owner = this, method = methodName, at = Time.timeAsDouble + time, rate = repeatRate });
        public void CancelInvoke() => EngineLoop.s_invokes.RemoveAll(i => ReferenceEquals(i.owner, this));
        public void CancelInvoke(string methodName) => EngineLoop.s_invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName);
        public bool IsInvoking() => EngineLoop.s_invokes.Exists(i => ReferenceEquals(i.owner, this));
        public bool IsInvoking(string methodName) => EngineLoop.s_invokes.Exists(i => ReferenceEquals(i.owner, this) && i.method == methodName);

        public static void print(object message) => Debug.Log(message);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Messages.Call(so, "Awake");
            Messages.Call(so, "OnEnable");
            return so;
        }
    }

    public class YieldInstruction { }

    /// <summary>A running coroutine: a stack of enumerators (nested IEnumerators run inside it) and what it waits on.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_root;
        internal string m_method;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_wait;
        internal double m_until;
        internal int m_stepFrame;
        internal bool m_done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>Runs as a nested enumerator: the coroutine waits one frame at a time while keepWaiting.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double m_until = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (m_until < 0) m_until = Time.s_unscaledTime + waitTime;
                if (Time.s_unscaledTime < m_until - 1e-6) return true;
                m_until = -1;
                return false;
            }
        }
    }
}
