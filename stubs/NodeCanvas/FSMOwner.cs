// Stand-in for NodeCanvas.StateMachines.FSMOwner (the component running an FSM graph), reduced to a plain
// component built in code: states hold action tasks; a transition goes from a state (or from any state: from
// null) to a state when its condition task passes (condition null: when the state's actions have all ended).
using System.Collections.Generic;
using System;
using NodeCanvas.Framework;
using UnityEngine;

namespace NodeCanvas.StateMachines
{
    public class FSMState
    {
        public string name;
        public List<ActionTask> actions = new List<ActionTask>();
        /// <summary>Restart the actions when they have all ended and no transition was taken.</summary>
        public bool repeat;
    }

    public class FSMTransition
    {
        public string from, to;
        public ConditionTask condition;
    }

    /// <summary>
    /// Each Update: the any-state transitions, then the current state's (conditions checked on this object's
    /// agent); a passing one switches state (old actions get OnStop, new ones OnExecute); then the current
    /// actions get OnUpdate; actions all ended: an on-finish transition, else repeat. states/transitions are a
    /// definition shared with Instantiate copies; each owner runs its own copies of the tasks. Disabling the
    /// owner stops the FSM; it starts again from startState on the next Update.
    /// </summary>
    public class FSMOwner : MonoBehaviour
    {
        public List<FSMState> states = new List<FSMState>();
        public List<FSMTransition> transitions = new List<FSMTransition>();
        public string startState;

        class RunState
        {
            public string name;
            public bool repeat;
            public List<ActionTask> actions = new List<ActionTask>();
            public List<FSMTransition> outgoing = new List<FSMTransition>();
        }

        class Runtime
        {
            public Dictionary<string, RunState> states = new Dictionary<string, RunState>();
            public List<FSMTransition> anyState = new List<FSMTransition>();
            public RunState current;
        }

        [NonSerialized] Runtime m_runtime; // each owner's own, not copied by Instantiate

        public FSMState AddState(string stateName, params ActionTask[] actions)
        {
            var state = new FSMState { name = stateName };
            state.actions.AddRange(actions);
            states.Add(state);
            if (string.IsNullOrEmpty(startState)) startState = stateName;
            return state;
        }

        /// <summary>from null: from any state. condition null: when the from state's actions have all ended.</summary>
        public FSMTransition AddTransition(string from, ConditionTask condition, string to)
        {
            var t = new FSMTransition { from = from, condition = condition, to = to };
            transitions.Add(t);
            return t;
        }

        public string currentStateName => m_runtime?.current?.name;

        /// <summary>Makes this owner's task copies and enters the start state.</summary>
        void StartBehaviour()
        {
            StopBehaviour();
            var rt = new Runtime();
            foreach (FSMState s in states)
            {
                var rs = new RunState { name = s.name, repeat = s.repeat };
                foreach (ActionTask a in s.actions) rs.actions.Add((ActionTask)a.CloneFor(this));
                rt.states[s.name] = rs;
            }
            foreach (FSMTransition t in transitions)
            {
                var copy = new FSMTransition { from = t.from, to = t.to, condition = (ConditionTask)t.condition?.CloneFor(this) };
                if (copy.from == null) rt.anyState.Add(copy);
                else if (rt.states.TryGetValue(copy.from, out var src)) src.outgoing.Add(copy);
            }
            m_runtime = rt;
            if (startState != null && rt.states.TryGetValue(startState, out var first)) Enter(rt, first);
        }

        void StopBehaviour()
        {
            Runtime rt = m_runtime;
            if (rt == null) return;
            Exit(rt);
            foreach (FSMTransition t in rt.anyState) t.condition?.Disable();
            m_runtime = null;
        }

        void Enter(Runtime rt, RunState state)
        {
            rt.current = state;
            foreach (FSMTransition t in rt.anyState) { t.condition?.Disable(); t.condition?.Enable(); }
            foreach (FSMTransition t in state.outgoing) t.condition?.Enable();
            foreach (ActionTask a in state.actions) a.ExecuteAction();
        }

        void Exit(Runtime rt)
        {
            RunState state = rt.current;
            if (state == null) return;
            foreach (ActionTask a in state.actions) a.EndAction();
            foreach (FSMTransition t in state.outgoing) t.condition?.Disable();
            rt.current = null;
        }

        static bool Finished(RunState state) => !state.actions.Exists(a => a.isRunning);

        /// <summary>Takes the first passing transition of the list; false when none passed.</summary>
        bool Switch(Runtime rt, List<FSMTransition> list, bool finished)
        {
            foreach (FSMTransition t in list)
            {
                if (t.from == null && t.to == rt.current.name) continue;
                if (t.condition == null ? finished : t.condition.CheckCondition())
                {
                    if (!rt.states.TryGetValue(t.to, out var target)) continue;
                    Exit(rt);
                    Enter(rt, target);
                    return true;
                }
            }
            return false;
        }

        protected virtual void Update()
        {
            if (m_runtime == null) StartBehaviour();
            Runtime rt = m_runtime;
            if (rt?.current == null) return;
            bool finished = Finished(rt.current);
            if (!Switch(rt, rt.anyState, finished)) Switch(rt, rt.current.outgoing, finished);
            foreach (ActionTask a in rt.current.actions) a.UpdateAction();
            if (rt.current != null && Finished(rt.current) && !Switch(rt, rt.current.outgoing, true) && rt.current.repeat)
                foreach (ActionTask a in rt.current.actions) a.ExecuteAction();
        }

        protected virtual void OnDisable() => StopBehaviour();
    }
}
