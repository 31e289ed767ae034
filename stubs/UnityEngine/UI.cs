// Stand-in for the Unity engine's UI, events and event-system parts (UnityEngine.UI, .Events, .EventSystems): state only.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => (calls ??= new List<UnityAction>()).Add(call);
        public void Invoke() => calls?.ToArray().ToList().ForEach(c => c());
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class EventSystem : MonoBehaviour
    {
    }

    public class PointerEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) { }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        /// <summary>The size of the sprite's rect.</summary>
        public void SetNativeSize()
        {
            // Copies the sprite's rect size as it is and leaves the anchors alone, whereas Unity
            // scales by the sprite's pixels per unit against the canvas and sets anchorMax to
            // anchorMin.
            if (sprite != null)
            {
                rectTransform.sizeDelta = sprite.rect.size;
            }
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : MonoBehaviour
    {
        public Graphic targetGraphic;
    }

    public class Button : Selectable
    {
    }

    public class Toggle : Selectable
    {
        public bool isOn = true;
    }

    public class Slider : Selectable
    {
        public float minValue;
        public float maxValue = 1;
        float current;

        /// <summary>Clamped to the slider's range.</summary>
        public float value { get { return current; } set { current = Mathf.Clamp(value, minValue, maxValue); } }
    }

    public class Scrollbar : Selectable
    {
        public enum Direction
        {
            LeftToRight, RightToLeft, BottomToTop, TopToBottom,
        }

        public Direction direction;
        public RectTransform handleRect;
        float current, handleSize = 0.2f;

        public float value { get { return current; } set { current = Mathf.Clamp01(value); } }
        public float size { get { return handleSize; } set { handleSize = Mathf.Clamp01(value); } }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public bool horizontal = true;
        public bool vertical = true;
    }
}
