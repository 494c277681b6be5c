// Stand-in for NodeCanvas.Framework and ParadoxNotion.Design: Task, ActionTask(<T>), ConditionTask(<T>),
// BBParameter<T>, Blackboard with named Variable<T>, and the Name/Category attributes.
// The tasks are run by the stand-in FSM owner (NodeCanvas.StateMachines.FSMOwner, FSMOwner.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace ParadoxNotion.Design
{
    [AttributeUsage(AttributeTargets.Class)]
    public class NameAttribute : Attribute
    {
        public NameAttribute(string name, int priority = 0) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CategoryAttribute : Attribute
    {
        public CategoryAttribute(string category) { }
    }
}

namespace NodeCanvas.Framework
{
    public abstract class Variable
    {
        public string name;
        public Variable Clone() => (Variable)MemberwiseClone();
    }

    public class Variable<T> : Variable
    {
        public T value;
    }

    /// <summary>Named variables. Each Blackboard owns its own: an Instantiate copy takes copies of the original's current values on first use.</summary>
    public class Blackboard : MonoBehaviour
    {
        Dictionary<string, Variable> m_variables = new Dictionary<string, Variable>();
        [NonSerialized] bool m_own; // false in an Instantiate copy, whose m_variables is still the original's

        public Dictionary<string, Variable> variables
        {
            get
            {
                if (!m_own)
                {
                    var mine = new Dictionary<string, Variable>();
                    foreach (var pair in m_variables) mine[pair.Key] = pair.Value.Clone();
                    m_variables = mine;
                    m_own = true;
                }
                return m_variables;
            }
        }

        public Variable<T> AddVariable<T>(string varName, T value)
        {
            var v = new Variable<T> { name = varName, value = value };
            variables[varName] = v;
            return v;
        }

        public Variable<T> GetVariable<T>(string varName) => variables.TryGetValue(varName, out var v) ? v as Variable<T> : null;
    }

    public abstract class BBParameter
    {
        /// <summary>Variable name: when set, the value lives in that variable of the task owner's blackboard.</summary>
        public string name;
        public Blackboard bb { get; set; }
        public bool useBlackboard => !string.IsNullOrEmpty(name);
        public BBParameter Clone() => (BBParameter)MemberwiseClone();
    }

    public class BBParameter<T> : BBParameter
    {
        T _value;
        public BBParameter() { }
        public BBParameter(T value) { _value = value; }

        Variable<T> Bound => useBlackboard && bb != null ? bb.GetVariable<T>(name) : null;

        public T value
        {
            get { var v = Bound; return v != null ? v.value : _value; }
            set { var v = Bound; if (v != null) v.value = value; else _value = value; }
        }

        public static implicit operator BBParameter<T>(T value) => new BBParameter<T>(value);
    }

    /// <summary>Base of the tasks: the agent (the owner object's component of the task's agent type) and the owner's blackboard.</summary>
    public abstract class Task
    {
        Component m_agent;
        MonoBehaviour m_owner;

        public virtual Type agentType => typeof(Transform);
        public Component agent => m_agent;
        public Blackboard blackboard { get; private set; }
        public string name => GetType().Name;

        /// <summary>This task's copy for one owner: fields copied, BBParameter fields cloned and bound to the owner's blackboard.</summary>
        public Task CloneFor(MonoBehaviour owner)
        {
            Task copy = (Task)MemberwiseClone();
            copy.m_owner = owner;
            copy.blackboard = owner.GetComponent<Blackboard>();
            Component found = agentType == typeof(Transform) ? owner.transform : owner.GetComponent(agentType);
            copy.m_agent = found ? found : null;
            for (Type t = GetType(); t != typeof(Task); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (typeof(BBParameter).IsAssignableFrom(f.FieldType))
                    {
                        var p = f.GetValue(copy) is BBParameter old ? old.Clone() : (BBParameter)Activator.CreateInstance(f.FieldType);
                        p.bb = copy.blackboard;
                        f.SetValue(copy, p);
                    }
            return copy;
        }

        /// <summary>False (and an error) when the owner lacks the agent.</summary>
        protected bool Ready()
        {
            if (m_agent == null) { Debug.LogError(name + ": the owner has no " + agentType.Name); return false; }
            return true;
        }

        public Coroutine StartCoroutine(IEnumerator routine) => m_owner.StartCoroutine(routine);
    }

    /// <summary>OnExecute when started, OnUpdate each frame until EndAction; OnStop when it ends or is interrupted.</summary>
    public abstract class ActionTask : Task
    {
        public bool isRunning { get; private set; }

        public void ExecuteAction()
        {
            if (!Ready()) return;
            isRunning = true;
            OnExecute();
        }

        public void UpdateAction()
        {
            if (!isRunning) return;
            OnUpdate();
        }

        /// <summary>Ends the action (from itself, or interrupted by the FSM).</summary>
        public void EndAction()
        {
            if (!isRunning) return;
            isRunning = false;
            OnStop();
        }

        protected virtual void OnExecute() { }
        protected virtual void OnUpdate() { }
        protected virtual void OnStop() { }
    }

    public abstract class ActionTask<T> : ActionTask where T : class
    {
        public override Type agentType => typeof(T);
        public new T agent => base.agent as T;
    }

    /// <summary>OnEnable when its transition becomes active (again after Disable), OnCheck when checked.</summary>
    public abstract class ConditionTask : Task
    {
        bool m_enabled;

        public void Enable()
        {
            if (!m_enabled && Ready()) { m_enabled = true; OnEnable(); }
        }

        public void Disable() => m_enabled = false;

        public bool CheckCondition()
        {
            if (!Ready()) return false;
            Enable();
            return OnCheck();
        }

        protected virtual void OnEnable() { }
        protected virtual bool OnCheck() => true;
    }

    public abstract class ConditionTask<T> : ConditionTask where T : class
    {
        public override Type agentType => typeof(T);
        public new T agent => base.agent as T;
    }
}
