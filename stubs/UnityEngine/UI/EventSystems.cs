// Stand-in for UnityEngine.EventSystems: UIBehaviour, the pointer handler interfaces, the pointer event data,
// and an EventSystem whose static Click(go[, clickCount]) sends pointer down then click to an active object's
// enabled handlers (how the console start and tests "touch" the UI).
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }

    /// <summary>Base of the UI components.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class PointerEventData
    {
        public int clickCount { get; set; } = 1;
    }

    public class EventSystem : UIBehaviour
    {
        /// <summary>Stand-in for a tap: down, then click with the given clickCount; returns how many handlers got a call.</summary>
        public static int Click(GameObject target, int clickCount = 1)
        {
            if (target == null || !target.activeInHierarchy) return 0;
            var data = new PointerEventData { clickCount = clickCount };
            int n = 0;
            foreach (Component c in target.GetComponents<Component>())
                if (c is IPointerDownHandler h && (!(c is Behaviour b) || b.enabled)) { h.OnPointerDown(data); n++; }
            foreach (Component c in target.GetComponents<Component>())
                if (c is IPointerClickHandler h && (!(c is Behaviour b) || b.enabled)) { h.OnPointerClick(data); n++; }
            return n;
        }
    }
}
