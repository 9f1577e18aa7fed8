// Stand-in for Unity's UI (UnityEngine.UI), UnityEngine.Events and UnityEngine.EventSystems: components hold their values, nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        public abstract void RemoveAllListeners();
        /// <summary>
        /// Always 0 in this stub; Unity counts the persistent listeners set up in the editor.
        /// </summary>
        public int GetPersistentEventCount() => 0;
    }
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> m_pCalls = new List<UnityAction>();
        public void AddListener(UnityAction call) => m_pCalls.Add(call);
        public void RemoveListener(UnityAction call) => m_pCalls.Remove(call);
        public override void RemoveAllListeners() => m_pCalls.Clear();
        public void Invoke() { foreach (UnityAction a in m_pCalls.ToArray()) a(); }
    }
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> m_pCalls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => m_pCalls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => m_pCalls.Remove(call);
        public override void RemoveAllListeners() => m_pCalls.Clear();
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in m_pCalls.ToArray()) a(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public bool IsActive() => isActiveAndEnabled;
    }

    /// <summary>One instance, never null; the host sets currentSelectedGameObject to the object it taps.</summary>
    public class EventSystem : UIBehaviour
    {
        static EventSystem s_pCurrent;
        /// <summary>
        /// Reading gives a new EventSystem when none is set and never null, unlike Unity, where
        /// current is null while no EventSystem exists.
        /// </summary>
        public static EventSystem current { get => s_pCurrent ?? (s_pCurrent = new EventSystem()); set { if (value != null) s_pCurrent = value; } }
        /// <summary>The setter is the stand-in's own (Unity has SetSelectedGameObject only).</summary>
        public GameObject currentSelectedGameObject { get; set; }
        public GameObject firstSelectedGameObject { get; set; }
        public bool sendNavigationEvents = true;
        /// <summary>
        /// Only stores the object, while Unity also sends deselect and select events to the old and
        /// new objects.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer) => currentSelectedGameObject = selected;
        /// <summary>
        /// Always false, while Unity asks its input module whether the pointer is over a UI object.
        /// </summary>
        public bool IsPointerOverGameObject() => false;
        public bool IsPointerOverGameObject(int pointerId) => false;
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
        /// <summary>
        /// Goes through EventSystem.current and ignores the EventSystem given to the constructor,
        /// while Unity uses the one passed in.
        /// </summary>
        public GameObject selectedObject { get => EventSystem.current.currentSelectedGameObject; set => EventSystem.current.currentSelectedGameObject = value; }
    }
    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position, delta, pressPosition;
        public InputButton button;
        public int pointerId, clickCount;
        public GameObject pointerPress, pointerDrag, pointerEnter;
    }
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public Material material;
        public bool raycastTarget = true;
        public RectTransform rectTransform => (RectTransform)GetComponent(typeof(RectTransform));
        public Canvas canvas => (Canvas)GetComponentInParent(typeof(Canvas));
        public virtual Texture mainTexture => null;
        public void SetAllDirty() { }
        public void SetNativeSize() { }
        /// <summary>
        /// Sets color.a at once, while Unity tweens the CanvasRenderer's alpha over the duration
        /// and leaves color as it is.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => color.a = alpha;
        /// <summary>
        /// Replaces color at once, while Unity tweens the CanvasRenderer's color and leaves the
        /// color field unchanged.
        /// </summary>
        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) => color = targetColor;
    }
    public abstract class MaskableGraphic : Graphic
    {
        public bool maskable = true;
    }

    public class Text : MaskableGraphic
    {
        string m_strText = "";
        public string text { get => m_strText; set => m_strText = value ?? ""; }
        public Font font;
        public int fontSize = 14, resizeTextMinSize = 10, resizeTextMaxSize = 40;
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public bool resizeTextForBestFit, supportRichText = true, alignByGeometry;
        public float lineSpacing = 1f;
        public HorizontalWrapMode horizontalOverflow;
        public VerticalWrapMode verticalOverflow;
        /// <summary>
        /// A rough estimate from the character count: 10 characters at size 14 give 10 × 14 × 0.5 =
        /// 70. Unity measures the laid-out text.
        /// </summary>
        public float preferredWidth => m_strText.Length * fontSize * 0.5f;
        public float preferredHeight => fontSize * 1.2f * (m_strText.Count(c => c == '\n') + 1);
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public Sprite sprite, overrideSprite;
        public Type type;
        public FillMethod fillMethod = FillMethod.Radial360;
        public int fillOrigin;
        public bool fillClockwise = true, fillCenter = true, preserveAspect;
        float m_fFill = 1f;
        public float fillAmount { get => m_fFill; set => m_fFill = Mathf.Clamp01(value); }
        public override Texture mainTexture => (overrideSprite ?? sprite)?.texture;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0, 0, 1, 1);
        public override Texture mainTexture => texture;
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
        public bool IsInteractable() => interactable && isActiveAndEnabled;
        public virtual void Select() => EventSystem.current.currentSelectedGameObject = gameObject;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        public Graphic graphic;
        ToggleGroup m_pGroup;
        bool m_bOn;
        public ToggleGroup group
        {
            get => m_pGroup;
            set { m_pGroup?.m_pToggles.Remove(this); m_pGroup = value; value?.m_pToggles.Add(this); if (m_bOn) value?.NotifyToggleOn(this); }
        }
        /// <summary>Turning one on turns the others of its group off.</summary>
        public bool isOn { get => m_bOn; set => Set(value, true); }
        public void SetIsOnWithoutNotify(bool value) => Set(value, false);
        void Set(bool value, bool bNotify)
        {
            if (m_bOn == value) return;
            m_bOn = value;
            if (value) m_pGroup?.NotifyToggleOn(this);
            if (bNotify) onValueChanged.Invoke(value);
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        internal readonly List<Toggle> m_pToggles = new List<Toggle>();
        /// <summary>
        /// Set never reads this field, so the last toggle of a group can be switched off. Unity
        /// keeps one on unless allowSwitchOff is true.
        /// </summary>
        public bool allowSwitchOff;
        public void RegisterToggle(Toggle toggle) { if (!m_pToggles.Contains(toggle)) m_pToggles.Add(toggle); }
        public void UnregisterToggle(Toggle toggle) => m_pToggles.Remove(toggle);
        public void NotifyToggleOn(Toggle toggle) { foreach (Toggle t in m_pToggles.ToArray()) if (t != toggle) t.isOn = false; }
        public bool AnyTogglesOn() => m_pToggles.Any(t => t.isOn);
        public IEnumerable<Toggle> ActiveToggles() => m_pToggles.Where(t => t.isOn);
        public void SetAllTogglesOff() { foreach (Toggle t in m_pToggles.ToArray()) t.isOn = false; }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue, maxValue = 1f;
        public bool wholeNumbers;
        float m_fValue;
        public float value
        {
            get => m_fValue;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers) v = Mathf.Round(v);
                if (v == m_fValue) return;
                m_fValue = v;
                onValueChanged.Invoke(v);
            }
        }
        public float normalizedValue { get => Mathf.InverseLerp(minValue, maxValue, m_fValue); set => this.value = Mathf.Lerp(minValue, maxValue, value); }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        public enum ScrollbarVisibility { Permanent, AutoHide, AutoHideAndExpandViewport }
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        public RectTransform content, viewport;
        public bool horizontal = true, vertical = true, inertia = true;
        public MovementType movementType = MovementType.Elastic;
        public float elasticity = 0.1f, decelerationRate = 0.135f, scrollSensitivity = 1f;
        public Vector2 velocity;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        public float horizontalNormalizedPosition, verticalNormalizedPosition = 1f;
        /// <summary>
        /// Only stores the two numbers and moves no content, while Unity works the position out
        /// from the content and viewport bounds.
        /// </summary>
        public Vector2 normalizedPosition { get => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); set { horizontalNormalizedPosition = value.x; verticalNormalizedPosition = value.y; } }
        public void StopMovement() => velocity = Vector2.zero;
    }

    public class InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        public Text textComponent;
        public Graphic placeholder;
        public int characterLimit;
        public ContentType contentType;
        public LineType lineType;
        public bool readOnly;
        string m_strText = "";
        public bool isFocused { get; private set; }
        public string text
        {
            get => m_strText;
            set
            {
                // contentType, lineType and readOnly do not filter what is stored here, unlike
                // Unity's InputField, which validates the text against them.
                string v = value ?? "";
                if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
                if (v == m_strText) return;
                m_strText = v;
                if (textComponent != null) textComponent.text = v;
                onValueChanged.Invoke(v);
            }
        }
        public void ActivateInputField() => isFocused = true;
        public void DeactivateInputField() => isFocused = false;
        public override void Select() { base.Select(); isFocused = true; }
    }

    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }
        public ScaleMode uiScaleMode;
        public Vector2 referenceResolution = new Vector2(800, 600);
        public ScreenMatchMode screenMatchMode;
        public float matchWidthOrHeight, scaleFactor = 1f;
    }

    public class GraphicRaycaster : UIBehaviour { public bool ignoreReversedGraphics = true; }
}
