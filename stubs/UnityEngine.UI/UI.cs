// Stand-in for the engine's UI packages (UnityEngine.UI, UnityEngine.EventSystems,
// UnityEngine.Events): images, texts, buttons, scroll views and layout groups that keep their
// state, pointer handlers that the console device calls, and events with listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            foreach (var l in listeners.ToArray()) l();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public GameObject pointerPress;
    }

    public class UIBehaviour : MonoBehaviour
    {
        public bool IsActive() => isActiveAndEnabled;
    }

    /// <summary>Hands a pointer event to the nearest object, from the target up, that handles it.</summary>
    public static class ExecuteEvents
    {
        /// <summary>
        /// This walks up through the parents and returns the object that handled the event, as the
        /// engine's ExecuteHierarchy does; the engine's Execute runs only on the target and returns
        /// a bool.
        /// </summary>
        public static GameObject Execute<T>(GameObject target, Action<T> handler) where T : IEventSystemHandler
        {
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                bool found = false;
                foreach (var c in t.gameObject.GetComponents<T>())
                {
                    if (c is Behaviour b && !b.isActiveAndEnabled) continue;
                    found = true;
                    try { handler(c); }
                    catch (Exception e) { Engine.LogException(e); }
                }
                if (found) return t.gameObject;
            }
            return null;
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;
    using UnityEngine.Events;

    /// <summary>Marks components that put a RectTransform on their object, as UI parts do.</summary>
    public interface IRectTransformUser { }

    public class Graphic : UIBehaviour, IRectTransformUser
    {
        [SerializeField] Color m_Color = Color.white;

        public virtual Color color { get => m_Color; set => m_Color = value; }
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        [SerializeField] Sprite m_Sprite;
        [NonSerialized] Sprite m_OverrideSprite;
        [SerializeField] float m_FillAmount = 1;
        [SerializeField] Type m_Type;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Sprite overrideSprite { get => m_OverrideSprite ?? m_Sprite; set => m_OverrideSprite = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
        public Type type { get => m_Type; set => m_Type = value; }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        [SerializeField] Font m_Font;

        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public Font font { get => m_Font; set => m_Font = value; }
    }

    public class Mask : UIBehaviour { }

    public class Selectable : UIBehaviour, IRectTransformUser, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField] bool m_Interactable = true;
        public Graphic targetGraphic;

        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        /// <summary>
        /// With no target graphic, this falls back to the object's own Graphic; the engine returns
        /// only the target graphic as an Image.
        /// </summary>
        public Image image { get => (targetGraphic ?? GetComponent<Graphic>()) as Image; set => targetGraphic = value; }

        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [NonSerialized] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && interactable) m_OnClick.Invoke();
        }
    }

    public class GraphicRaycaster : UIBehaviour { }

    public class ScrollRect : UIBehaviour, IRectTransformUser
    {
        public RectTransform content;
        [SerializeField] float m_Horizontal;

        public float horizontalNormalizedPosition { get => m_Horizontal; set => m_Horizontal = Mathf.Clamp01(value); }
    }

    /// <summary>Lines up the active children each frame: one column, one row, or a grid.</summary>
    public abstract class LayoutGroup : UIBehaviour, IRectTransformUser
    {
        public float spacing;

        protected abstract Vector2 Place(int index, Vector2 size);

        /// <summary>
        /// Each child is placed by its index and its own size, with no padding or alignment; the
        /// engine's groups stack children by their summed sizes.
        /// </summary>
        void LateUpdate()
        {
            int i = 0;
            foreach (Transform c in transform)
            {
                if (!c.gameObject.activeSelf) continue;
                Vector2 size = c is RectTransform r ? r.sizeDelta : Vector2.zero;
                Vector2 p = Place(i++, size);
                c.localPosition = new Vector3(p.x, p.y, c.localPosition.z);
            }
        }
    }

    public class VerticalLayoutGroup : LayoutGroup
    {
        protected override Vector2 Place(int index, Vector2 size) => new Vector2(0, -index * (size.y + spacing));
    }

    public class HorizontalLayoutGroup : LayoutGroup
    {
        protected override Vector2 Place(int index, Vector2 size) => new Vector2(index * (size.x + spacing), 0);
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize = new Vector2(100, 100);
        /// <summary>
        /// Here every grid uses this many columns; the engine's grid, which is flexible by default,
        /// uses the count only under a fixed constraint.
        /// </summary>
        public int constraintCount = 4;

        protected override Vector2 Place(int index, Vector2 size) =>
            new Vector2(index % constraintCount * (cellSize.x + spacing), -(index / constraintCount) * (cellSize.y + spacing));
    }
}
