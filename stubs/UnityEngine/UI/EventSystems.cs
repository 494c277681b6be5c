// Stand-in for UnityEngine.EventSystems: UIBehaviour, the pointer handler interfaces, the pointer event data,
// and a small EventSystem whose static Click(go[, clickCount]) sends pointer down, up and click to an object's
// enabled handlers (how the console start and tests "touch" the UI).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

    /// <summary>Base of the UI components.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class BaseEventData
    {
        public bool used { get; private set; }
        public BaseEventData(EventSystem eventSystem) { }
        public void Use() { used = true; }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public int clickCount { get; set; }
        public InputButton button { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerEnter { get; set; }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { clickCount = 1; }
    }

    /// <summary>Stand-in event system: sends pointer events straight to an object's handlers.</summary>
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        protected virtual void OnEnable() { current = this; }
        protected virtual void OnDisable() { if (current == this) current = null; }

        /// <summary>Stand-in: every enabled handler of T on the active object gets the call; returns how many did.</summary>
        public static int Execute<T>(GameObject target, PointerEventData data, System.Action<T, PointerEventData> call)
            where T : class, IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy) return 0;
            int n = 0;
            foreach (Component c in target.GetComponents<Component>())
            {
                T h = c as T;
                if (h == null) continue;
                Behaviour b = c as Behaviour;
                if (b != null && !b.enabled) continue;
                call(h, data);
                n++;
            }
            return n;
        }

        /// <summary>Stand-in for a tap: down, up, then click with the given clickCount.</summary>
        public static int Click(GameObject target, int clickCount = 1)
        {
            var data = NewData(target);
            data.clickCount = clickCount;
            int n = Execute<IPointerDownHandler>(target, data, (h, d) => h.OnPointerDown(d));
            n += Execute<IPointerUpHandler>(target, data, (h, d) => h.OnPointerUp(d));
            n += Execute<IPointerClickHandler>(target, data, (h, d) => h.OnPointerClick(d));
            return n;
        }

        public static PointerEventData NewData(GameObject target)
        {
            var data = new PointerEventData(current) { pointerPress = target, pointerEnter = target };
            if (target != null) data.position = target.transform.position;
            return data;
        }
    }
}
