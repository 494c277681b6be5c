// Stand-in for UnityEngine's Animator, AnimatorStateInfo, AnimatorControllerParameter(+Type),
// RuntimeAnimatorController, AnimationClip, and the legacy Animation/AnimationState. No state machine runs:
// the Animator keeps parameter values, records every Set*/Play call in `calls` for tests, and reports the
// state last played. Parameters are declared on the controller (or with Animator.AddParameter).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class AnimatorControllerParameter
    {
        public string name;
        public AnimatorControllerParameterType type;
        public float defaultFloat;
        public int defaultInt;
        public bool defaultBool;
        public int nameHash { get { return Animator.StringToHash(name); } }
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public float frameRate = 60f;
        public bool isLooping;
    }

    /// <summary>Stand-in controller: the declared parameters, the clips (a state's length is its clip's), the default state.</summary>
    public class RuntimeAnimatorController : Object
    {
        public List<AnimatorControllerParameter> parameters = new List<AnimatorControllerParameter>();
        public List<AnimationClip> clips = new List<AnimationClip>();
        public string defaultState = "";

        public AnimationClip[] animationClips { get { return clips.ToArray(); } }

        public RuntimeAnimatorController AddParameter(string name, AnimatorControllerParameterType type)
        {
            parameters.Add(new AnimatorControllerParameter { name = name, type = type });
            return this;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string m_name;
        public float length { get; internal set; }
        public float normalizedTime { get; internal set; }
        public float speed { get; internal set; }
        public bool loop { get; internal set; }
        public int shortNameHash { get { return Animator.StringToHash(m_name ?? ""); } }
        public int fullPathHash { get { return Animator.StringToHash("Base Layer." + m_name); } }
        public bool IsName(string name) { return name == m_name || name == "Base Layer." + m_name; }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        public bool applyRootMotion;
        private List<AnimatorControllerParameter> m_ownParameters;
        private Dictionary<string, object> m_values;
        [System.NonSerialized] private List<string> m_calls;
        private string m_state;
        private float m_stateStartTime;
        private float m_stateStartNormalized;

        /// <summary>Stand-in: every call made, as "SetTrigger Attack", "SetBool Run True", "Play Idle" etc.</summary>
        public List<string> calls { get { return m_calls ?? (m_calls = new List<string>()); } }

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name ?? "") h = (h ^ c) * 16777619;
                return h;
            }
        }

        /// <summary>Stand-in: declares a parameter on this animator only.</summary>
        public void AddParameter(string name, AnimatorControllerParameterType type)
        {
            (m_ownParameters ?? (m_ownParameters = new List<AnimatorControllerParameter>()))
                .Add(new AnimatorControllerParameter { name = name, type = type });
        }

        public AnimatorControllerParameter[] parameters
        {
            get
            {
                var all = new List<AnimatorControllerParameter>();
                if (runtimeAnimatorController != null) all.AddRange(runtimeAnimatorController.parameters);
                if (m_ownParameters != null) all.AddRange(m_ownParameters);
                return all.ToArray();
            }
        }

        public int parameterCount { get { return parameters.Length; } }

        private Dictionary<string, object> Values { get { return m_values ?? (m_values = new Dictionary<string, object>()); } }

        private T Get<T>(string name, T fallback)
        {
            if (Values.TryGetValue(name, out object v) && v is T t) return t;
            foreach (var p in parameters)
            {
                if (p.name != name) continue;
                object d = p.type == AnimatorControllerParameterType.Float ? p.defaultFloat
                    : p.type == AnimatorControllerParameterType.Int ? p.defaultInt : (object)p.defaultBool;
                if (d is T dt) return dt;
            }
            return fallback;
        }

        private void Record(string call) { calls.Add(call); }

        public void SetTrigger(string name) { Values[name] = true; Record("SetTrigger " + name); }
        public void ResetTrigger(string name) { Values[name] = false; Record("ResetTrigger " + name); }
        public void SetBool(string name, bool value) { Values[name] = value; Record("SetBool " + name + " " + value); }
        public bool GetBool(string name) { return Get(name, false); }
        public void SetFloat(string name, float value) { Values[name] = value; Record("SetFloat " + name + " " + value); }
        public float GetFloat(string name) { return Get(name, 0f); }
        public void SetInteger(string name, int value) { Values[name] = value; Record("SetInteger " + name + " " + value); }
        public int GetInteger(string name) { return Get(name, 0); }

        /// <summary>Stand-in: whether a trigger is set and not yet reset.</summary>
        public bool IsTriggerSet(string name) { return Get(name, false); }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_state = stateName;
            m_stateStartTime = Time.time;
            m_stateStartNormalized = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
            Record("Play " + stateName);
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration) { Play(stateName, -1, 0f); }

        public void Rebind() { m_values = null; m_state = null; }

        private float StateLength(string state)
        {
            if (runtimeAnimatorController != null)
                foreach (var clip in runtimeAnimatorController.clips)
                    if (clip != null && clip.name == state) return clip.length;
            return 1f;
        }

        /// <summary>The state last played (else the controller's default state); time runs with Time.time and speed.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            string state = m_state ?? (runtimeAnimatorController != null ? runtimeAnimatorController.defaultState : "");
            float length = StateLength(state);
            float t = m_state == null ? 0f : m_stateStartNormalized + (Time.time - m_stateStartTime) * speed / length;
            return new AnimatorStateInfo { m_name = state, length = length, normalizedTime = t, speed = speed };
        }
    }

    /// <summary>Legacy animation state: a clip's name, speed, time and length.</summary>
    [System.Serializable]
    public class AnimationState
    {
        public string name;
        public float speed = 1f;
        public float time;
        public float length = 1f;
        public bool enabled;
        public AnimationClip clip;
    }

    /// <summary>Legacy Animation component: named states made on first use; Play records what played.</summary>
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        private List<AnimationState> m_states;
        private List<string> m_played;

        public List<string> played { get { return m_played ?? (m_played = new List<string>()); } }
        public bool isPlaying { get; private set; }

        public AnimationState this[string name]
        {
            get
            {
                if (m_states == null) m_states = new List<AnimationState>();
                foreach (var s in m_states) if (s.name == name) return s;
                var st = new AnimationState { name = name };
                m_states.Add(st);
                return st;
            }
        }

        public bool Play() { return Play(clip != null ? clip.name : "default"); }

        public bool Play(string animation)
        {
            var st = this[animation];
            st.enabled = true;
            st.time = 0f;
            isPlaying = true;
            played.Add(animation);
            return true;
        }

        public void Stop() { isPlaying = false; }
    }
}
