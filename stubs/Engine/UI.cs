// Plain stand-in for Unity's UI, event system and events (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events): they hold what scripts set; no drawing.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine {
    public class Canvas : Behaviour { }
}

namespace UnityEngine.Events {
    public delegate void UnityAction<T0>(T0 arg0);
    public abstract class UnityEvent<T0> {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (var call in calls.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.UI {
    public abstract class Graphic : UIBehaviour {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
    }
    public class MaskableGraphic : Graphic { }
    public class Image : MaskableGraphic {
        public Sprite sprite { get; set; }
        float fill = 1f;
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }
    public class Text : MaskableGraphic {
        public string text { get; set; } = "";
    }
    public class Selectable : UIBehaviour { }
    /// <summary>
    /// Has no onClick event, unlike Unity's Button; Host.Click runs a given callback instead.
    /// </summary>
    public class Button : Selectable { }
    public class Slider : Selectable {
        float sliderValue;
        /// <summary>
        /// Always clamped to 0..1, unlike Unity, which clamps to the slider's minValue..maxValue.
        /// </summary>
        public float value { get { return sliderValue; } set { sliderValue = Mathf.Clamp01(value); } }
    }
}

namespace UnityEngine.EventSystems {
    public abstract class UIBehaviour : MonoBehaviour { }
    public abstract class AbstractEventData { }
    public class BaseEventData : AbstractEventData { public BaseEventData(EventSystem eventSystem) { } }
    public class PointerEventData : BaseEventData {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
    }
    public struct RaycastResult { public GameObject gameObject; }
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag }

    public class EventSystem : UIBehaviour {
        GameObject selected;
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get { return selected; } }
        public void SetSelectedGameObject(GameObject selected) { this.selected = selected; }
        void OnEnable() { current = this; }
        void OnDisable() { if (current == this) current = null; }
        // UI rectangles are in screen pixels: a RectTransform's world position is its centre, sizeDelta times its scale its size.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) {
            foreach (var go in Engine.objects) {
                var g = go.GetComponent<UnityEngine.UI.Graphic>();
                var rect = go.transform as RectTransform;
                if (g == null || rect == null || !g.isActiveAndEnabled || !g.raycastTarget) continue;
                var canvas = go.GetComponentInParent<Canvas>();
                if (canvas != null && !canvas.enabled) continue;
                Vector3 c = rect.position, s = Vector3.Scale(rect.lossyScale, rect.sizeDelta);
                if (Mathf.Abs(eventData.position.x - c.x) <= Mathf.Abs(s.x) / 2 && Mathf.Abs(eventData.position.y - c.y) <= Mathf.Abs(s.y) / 2)
                    raycastResults.Add(new RaycastResult { gameObject = go });
            }
        }
    }

    public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler {
        public class TriggerEvent : UnityEngine.Events.UnityEvent<BaseEventData> { }
        public class Entry {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }
        List<Entry> entries;
        public List<Entry> triggers { get { return entries ?? (entries = new List<Entry>()); } set { entries = value; } }
        void Execute(EventTriggerType id, BaseEventData eventData) { foreach (var e in triggers.ToArray()) if (e.eventID == id) e.callback.Invoke(eventData); }
        public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
        public virtual void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
        public virtual void OnDrag(PointerEventData eventData) { Execute(EventTriggerType.Drag, eventData); }
    }
}
