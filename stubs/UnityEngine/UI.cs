// Stand-in for the Unity engine: UI components that hold their values and raise their events
// (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems). Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (UnityAction c in calls.ToArray()) c(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg) { foreach (UnityAction<T0> c in calls.ToArray()) c(arg); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
    public class BaseEventData { }
    public class PointerEventData : BaseEventData
    {
        public Vector2 position, delta;
        public PointerEventData(EventSystem eventSystem) { }
    }
    public class EventSystem : UIBehaviour { }
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }
    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Type type;
        public enum OriginHorizontal { Left, Right }
        public int fillOrigin;
        float m_FillAmount = 1f;
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class RawImage : MaskableGraphic { public Texture texture; }

    public class Text : MaskableGraphic
    {
        string m_Text = "";
        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public int fontSize = 14;
        /// <summary>
        /// The preferred width here is the character count times fontSize, with no font measured,
        /// unlike Unity, which takes it from the laid-out text of the font.
        /// </summary>
        public float preferredWidth { get { return m_Text.Length * fontSize; } }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public bool IsInteractable() { return interactable && enabled; }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
        /// <summary>A press as the event system delivers it: nothing happens when the button is off.</summary>
        public void Press() { if (IsInteractable() && gameObject.activeInHierarchy) m_OnClick.Invoke(); }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        ToggleGroup m_Group;
        bool m_IsOn;
        public ToggleGroup group
        {
            get { return m_Group; }
            set { if (m_Group != null) m_Group.toggles.Remove(this); m_Group = value; if (value != null) value.toggles.Add(this); }
        }
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                if (!value && m_Group != null && !m_Group.allowSwitchOff && !m_Group.AnyOtherOn(this)) return;
                m_IsOn = value;
                if (value && m_Group != null) m_Group.TurnOthersOff(this);
                onValueChanged.Invoke(value);
            }
        }
        /// <summary>A press as the event system delivers it.</summary>
        public void Press() { if (IsInteractable() && gameObject.activeInHierarchy) isOn = !isOn; }
        internal override void Cloned() { if (m_Group != null) m_Group.toggles.Add(this); }
    }

    public class ToggleGroup : UIBehaviour
    {
        internal bool allowSwitchOff;
        internal readonly List<Toggle> toggles = new List<Toggle>();
        internal bool AnyOtherOn(Toggle t) { foreach (Toggle o in toggles) if (o != t && o.isOn) return true; return false; }
        internal void TurnOthersOff(Toggle t) { foreach (Toggle o in toggles.ToArray()) if (o != t && o.isOn) { bool s = allowSwitchOff; allowSwitchOff = true; o.isOn = false; allowSwitchOff = s; } }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public int characterLimit;
        public Text textComponent;
        public Graphic placeholder;
        string m_Text = "";
        public string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? "";
                if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
                if (v == m_Text) return;
                m_Text = v;
                if (textComponent != null) textComponent.text = v;
                onValueChanged.Invoke(v);
            }
        }
        /// <summary>What a person typing into the field does: the text changes.</summary>
        public void Type(string value) { text = value; }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        float m_Value;
        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
        /// <summary>
        /// The normalized value is the value itself, because this stub's range is fixed at 0 to 1;
        /// Unity's Slider maps it through minValue and maxValue.
        /// </summary>
        public float normalizedValue { get { return m_Value; } set { this.value = value; } }
    }

    public class Scrollbar : Selectable
    {
        public class ScrollEvent : UnityEvent<float> { }
        public ScrollEvent onValueChanged = new ScrollEvent();
        float m_Value;
        public float size = 0.2f;
        public float value { get { return m_Value; } set { float v = Mathf.Clamp01(value); if (v == m_Value) return; m_Value = v; onValueChanged.Invoke(v); } }
    }

    public class ScrollRect : UIBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        public RectTransform content;
        public bool vertical = true;
        public Vector2 velocity;
        Vector2 m_Normalized;
        /// <summary>
        /// The position is only stored and reported in this stub, and content never moves, unlike
        /// Unity, which derives normalizedPosition from the content and viewport bounds and moves
        /// the content when it is set.
        /// </summary>
        public Vector2 normalizedPosition { get { return m_Normalized; } set { if (value == m_Normalized) return; m_Normalized = value; onValueChanged.Invoke(value); } }
        public float horizontalNormalizedPosition { get { return m_Normalized.x; } set { normalizedPosition = new Vector2(value, m_Normalized.y); } }
        public float verticalNormalizedPosition { get { return m_Normalized.y; } set { normalizedPosition = new Vector2(m_Normalized.x, value); } }
    }

    public class LayoutElement : UIBehaviour { public float preferredWidth = -1; }
}
