// Stand-in for UnityEngine's MonoBehaviour (StartCoroutine, StopCoroutine, StopAllCoroutines),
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
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!Alive(this) || !gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            var co = new Coroutine { m_owner = this };
            co.m_stack.Push(routine);
            EngineLoop.s_coroutines.Add(co);
            EngineLoop.Step(co);
            return co;
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.m_done = true; }
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in EngineLoop.s_coroutines)
                if (ReferenceEquals(c.m_owner, this)) c.m_done = true;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => Awaken((T)Activator.CreateInstance(typeof(T), true));

        /// <summary>Runs Awake and OnEnable on a new asset (made or copied).</summary>
        internal static T Awaken<T>(T so) where T : ScriptableObject
        {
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
        readonly float m_seconds;
        double m_until = -1;
        public WaitForSecondsRealtime(float time) { m_seconds = time; }
        public override bool keepWaiting
        {
            get
            {
                if (m_until < 0) m_until = Time.s_unscaledTime + m_seconds;
                if (Time.s_unscaledTime < m_until - 1e-6) return true;
                m_until = -1;
                return false;
            }
        }
    }
}
