// Stand-in for the events of animation clips (not Unity API): the Animator stand-in plays no clips, so a content
// prefab lists here what its clips' events would do: after a trigger is set (or when enabled), wait, then send a
// message to the object or destroy it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Stands in for the animation clips' events of a content prefab (the Animator stand-in plays no
    /// clips): an entry starts when its trigger is set on the object's Animator (without a trigger,
    /// when the object is enabled), then after its delay sends its message to the object, or destroys
    /// the object when it has no message. A set "Die" trigger (the die clip) ends all entries.
    /// </summary>
    public class ClipEvents : MonoBehaviour
    {
        [Serializable]
        public class Entry
        {
            public string trigger;
            public float delay;
            public string message;
        }

        public List<Entry> m_events = new List<Entry>();

        private Animator m_animator;

        void OnEnable()
        {
            m_animator = GetComponent<Animator>();
            foreach (Entry e in m_events)
            {
                if (string.IsNullOrEmpty(e.trigger))
                {
                    StartCoroutine(Play(e));
                }
            }
        }

        void Update()
        {
            if (!m_animator)
            {
                return;
            }
            if (m_animator.IsTriggerSet("Die"))
            {
                StopAllCoroutines();
                enabled = false;
                return;
            }
            foreach (Entry e in m_events)
            {
                if (!string.IsNullOrEmpty(e.trigger) && m_animator.IsTriggerSet(e.trigger))
                {
                    m_animator.ResetTrigger(e.trigger);
                    StartCoroutine(Play(e));
                }
            }
        }

        IEnumerator Play(Entry e)
        {
            yield return new WaitForSeconds(e.delay);
            if (string.IsNullOrEmpty(e.message))
            {
                Destroy(gameObject);
            }
            else
            {
                SendMessage(e.message, SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>Adds the component with entries given as (trigger, delay, message) triples.</summary>
        public static ClipEvents Add(GameObject go, params object[] entries)
        {
            ClipEvents clips = go.AddComponent<ClipEvents>();
            for (int i = 0; i + 2 < entries.Length; i += 3)
            {
                clips.m_events.Add(new Entry { trigger = (string)entries[i], delay = Convert.ToSingle(entries[i + 1]), message = (string)entries[i + 2] });
            }
            return clips;
        }
    }
}
