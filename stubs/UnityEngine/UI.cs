// Stand-in for Unity's UI (UnityEngine.UI), UnityEvent and the EventSystem: texts, images,
// buttons, sliders, scroll views and canvas groups hold their state; a Button's onClick runs its
// listeners; the EventSystem and the pointer and drag handlers are called by the host's click and
// drag commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase CopyRemapped(Func<object, object> remap);

        /// <summary>Listeners added while the scene is built are the ones a scene file holds: Instantiate copies them.</summary>
        internal static List<(Delegate d, bool persistent)> Copy(List<(Delegate d, bool persistent)> listeners, Func<object, object> remap) =>
            listeners.Where(l => l.persistent).Select(l => (Rebind(l.d, remap), true)).ToList();

        /// <summary>Points a copied call at the copies; a call with an argument (a closure) gets its captured objects remapped.</summary>
        static Delegate Rebind(Delegate d, Func<object, object> remap)
        {
            object target = d.Target, copy = remap(target);
            if (copy == target && target != null && !(target is Object))
            {
                copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, null);
                foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    f.SetValue(copy, remap(f.GetValue(target)));
            }
            return copy == target ? d : Delegate.CreateDelegate(d.GetType(), copy, d.Method);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        List<(Delegate d, bool persistent)> listeners = new List<(Delegate, bool)>();
        public void AddListener(UnityAction call) => listeners.Add((call, EngineHost.Loading));
        public void Invoke()
        {
            foreach (var l in listeners.ToList()) ((UnityAction)l.d)();
        }
        internal override UnityEventBase CopyRemapped(Func<object, object> remap)
        {
            var copy = (UnityEvent)Activator.CreateInstance(GetType(), true);
            copy.listeners = Copy(listeners, remap);
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; private set; }
        /// <summary>True while the host's pointer is on a UI object.</summary>
        public static bool pointerOverUI;
        void OnEnable() => current = this;
        public bool IsPointerOverGameObject() => pointerOverUI;
    }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }
        public PointerEventData(EventSystem eventSystem) { }
        public InputButton button;
        public Vector2 position;
        public GameObject pointerEnter;
        /// <summary>
        /// Always null in this stub; Unity gives the camera of the raycaster that took the press,
        /// which is null only for an overlay canvas.
        /// </summary>
        public Camera pressEventCamera => null;
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public Material material;
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public TextAnchor alignment;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
        /// <summary>
        /// Reads only the field here, while Unity also gives false when a parent CanvasGroup
        /// forbids interaction.
        /// </summary>
        public bool IsInteractable() => interactable;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        float m_Value;
        public float minValue, maxValue = 1;
        /// <summary>Raised when the value changes (Unity's hands the value on; no listener here reads it).</summary>
        [Serializable] public class SliderEvent : UnityEvent { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float value
        {
            get => m_Value;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke();
            }
        }
    }

    public class Scrollbar : Selectable
    {
        /// <summary>
        /// Plain fields in this stub: setting value neither clamps it to 0..1 nor raises an event,
        /// as Unity's Scrollbar does.
        /// </summary>
        public float value, size = 0.2f;
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public Vector2 velocity;
        /// <summary>
        /// Plain fields here; in Unity these are worked out from the content's bounds, and setting
        /// them moves the content.
        /// </summary>
        public float verticalNormalizedPosition = 1, horizontalNormalizedPosition;
    }


    public class LayoutGroup : UIBehaviour
    {
        public RectOffset padding = new RectOffset();
    }
    public class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing;
    }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize = new Vector2(100, 100), spacing;
        public int constraintCount = 2;
    }
    public class ContentSizeFitter : UIBehaviour { }
    public class LayoutElement : UIBehaviour
    {
        public float minWidth = -1, minHeight = -1;
    }

}

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, MiddleLeft, MiddleCenter, MiddleRight }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
    }

    public class Canvas : Behaviour { }

    public static class RectTransformUtility
    {
        /// <summary>The screen point in the rectangle's own space (the UI draws 1:1 on the screen here).</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(screenPoint);
            // Always true in this stub; Unity gives false when the ray through the screen point
            // misses the rectangle's plane.
            return true;
        }
    }

    [Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;
    }
}
