// Stand-in for UnityEngine's Animator, AnimatorStateInfo, AnimatorControllerParameter(+Type),
// RuntimeAnimatorController and the legacy Animation/AnimationState. No state machine runs: the Animator
// records every SetTrigger/ResetTrigger/SetFloat/Play call in `calls` for tests, keeps which triggers are set,
// and reports the state last played (length 1 s). Parameters sit on the controller (Animator.AddParameter).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class AnimatorControllerParameter
    {
        public string name;
        public AnimatorControllerParameterType type;
    }

    /// <summary>Stand-in controller: the declared parameters (shared by the animators that use it).</summary>
    public class RuntimeAnimatorController : Object
    {
        public List<AnimatorControllerParameter> parameters = new List<AnimatorControllerParameter>();
    }

    public struct AnimatorStateInfo
    {
        internal string m_name;
        public float length => 1f;
        public bool IsName(string name) { return name == m_name || name == "Base Layer." + m_name; }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        private readonly HashSet<string> m_triggers = new HashSet<string>();
        [System.NonSerialized] private List<string> m_calls;
        private string m_state;

        /// <summary>Stand-in: every call made, as "SetTrigger Attack", "SetFloat Speed 2", "Play Idle" etc.</summary>
        public List<string> calls { get { return m_calls ?? (m_calls = new List<string>()); } }

        /// <summary>Stand-in: declares a parameter on this animator's controller (made if there is none).</summary>
        public void AddParameter(string name, AnimatorControllerParameterType type)
        {
            (runtimeAnimatorController ??= new RuntimeAnimatorController()).parameters.Add(new AnimatorControllerParameter { name = name, type = type });
        }

        public AnimatorControllerParameter[] parameters =>
            runtimeAnimatorController != null ? runtimeAnimatorController.parameters.ToArray() : new AnimatorControllerParameter[0];

        public void SetTrigger(string name) { m_triggers.Add(name); calls.Add("SetTrigger " + name); }
        public void ResetTrigger(string name) { m_triggers.Remove(name); calls.Add("ResetTrigger " + name); }
        public void SetFloat(string name, float value) { calls.Add("SetFloat " + name + " " + value); }

        /// <summary>Stand-in: whether a trigger is set and not yet reset.</summary>
        public bool IsTriggerSet(string name) { return m_triggers.Contains(name); }

        public void Play(string stateName) { m_state = stateName; calls.Add("Play " + stateName); }

        /// <summary>The state last played.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { m_name = m_state ?? "" }; }
    }

    /// <summary>Legacy animation state: a name and a speed.</summary>
    [System.Serializable]
    public class AnimationState
    {
        public string name;
        public float speed = 1f;
    }

    /// <summary>Legacy Animation component: named states made on first use; Play plays nothing.</summary>
    public class Animation : Behaviour
    {
        private readonly List<AnimationState> m_states = new List<AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                AnimationState st = m_states.Find(s => s.name == name);
                if (st == null) m_states.Add(st = new AnimationState { name = name });
                return st;
            }
        }

        public bool Play() { return true; }
    }
}
