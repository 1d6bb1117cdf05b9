// Stand-in of the Unity engine (UnityEngine.UI, .EventSystems, .Events): uGUI widgets that hold their values and events that call their listeners, written for this project's build on .NET. Nothing renders.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    /// A listener saved with a scene or prefab: a method of an object, kept by Instantiate and pointed at the copy.
    [Serializable]
    public class PersistentCall
    {
        public UnityEngine.Object target;
        public string methodName;
    }

    public abstract class UnityEventBase
    {
        protected readonly List<Delegate> listeners = new List<Delegate>();
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        public void RemoveAllListeners() => listeners.Clear();
        public int GetPersistentEventCount() => m_PersistentCalls.Count;
        protected void Call(params object[] args) { foreach (var l in listeners.ToArray()) l.DynamicInvoke(args); }

        /// What the editor's event tools save into a scene or prefab (UnityEventTools.AddPersistentListener).
        protected void AddPersistent(Delegate call) => m_PersistentCalls.Add(new PersistentCall { target = (UnityEngine.Object)call.Target, methodName = call.Method.Name });

        protected void CallPersistent(object[] args)
        {
            foreach (var call in m_PersistentCalls.ToArray())
                if (call.target != null)
                    call.target.GetType().GetMethod(call.methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)?.Invoke(call.target, args);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void AddPersistentListener(UnityAction call) => AddPersistent(call);
        public void Invoke() { CallPersistent(null); foreach (var l in listeners.ToArray()) ((UnityAction)l)(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        /// <summary>
        /// Only runtime listeners run here. Persistent calls saved on the event are skipped, unlike
        /// Unity, whose Invoke runs both kinds.
        /// </summary>
        public void Invoke(T0 arg0) { foreach (var l in listeners.ToArray()) ((UnityAction<T0>)l)(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => listeners.Remove(call);
        /// <summary>
        /// Persistent calls are skipped here too, unlike Unity.
        /// </summary>
        public void Invoke(T0 arg0, T1 arg1) { foreach (var l in listeners.ToArray()) ((UnityAction<T0, T1>)l)(arg0, arg1); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }
        public bool sendNavigationEvents = true;
        public int pixelDragThreshold = 10;
        void OnEnable() { if (current == null) current = this; }
        void OnDisable() { if (current == this) current = null; }
        /// <summary>
        /// Only stores the object. Unity also sends OnDeselect to the previously selected object
        /// and OnSelect to the new one.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
        public void SetSelectedGameObject(GameObject selected, BaseEventData data) => currentSelectedGameObject = selected;
        /// <summary>
        /// Always false here. Unity reports whether the pointer is over a UI object that a
        /// raycaster hits.
        /// </summary>
        public bool IsPointerOverGameObject() => false;
        public bool IsPointerOverGameObject(int pointerId) => false;
        /// <summary>
        /// Only empties the list. Unity fills it with the hits of every active raycaster.
        /// </summary>
        public void RaycastAll(PointerEventData data, List<RaycastResult> results) => results.Clear();
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
        public bool used { get; private set; }
        public void Use() => used = true;
        public GameObject selectedObject;
    }

    public enum PointerEventButton { Left, Right, Middle }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position, delta, pressPosition, scrollDelta;
        public InputButton button;
        public int clickCount, pointerId;
        public float clickTime;
        public bool dragging, eligibleForClick;
        public GameObject pointerPress, pointerDrag, pointerEnter, rawPointerPress, lastPress;
        public RaycastResult pointerCurrentRaycast, pointerPressRaycast;
        public Camera enterEventCamera, pressEventCamera;
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public float distance;
        public Vector3 worldPosition;
        public Vector2 screenPosition;
        public bool isValid => gameObject != null;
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
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
    public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var handlers = target.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToArray();
            // As Unity's event system does, a handler's exception is logged and the others still run.
            foreach (var h in handlers)
                try { functor(h, eventData); }
                catch (Exception e) { Debug.LogException(e); }
            return handlers.Length > 0;
        }

        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            for (var t = root.transform; t != null; t = t.parent)
                if (Execute(t.gameObject, eventData, callbackFunction)) return t.gameObject;
            return null;
        }

        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (var t = root == null ? null : root.transform; t != null; t = t.parent)
                if (t.GetComponents<T>().Length > 0) return t.gameObject;
            return null;
        }

        public static EventFunction<IPointerClickHandler> pointerClickHandler => (h, d) => h.OnPointerClick((PointerEventData)d);
        public static EventFunction<IPointerDownHandler> pointerDownHandler => (h, d) => h.OnPointerDown((PointerEventData)d);
        public static EventFunction<IPointerUpHandler> pointerUpHandler => (h, d) => h.OnPointerUp((PointerEventData)d);
        public static EventFunction<IPointerEnterHandler> pointerEnterHandler => (h, d) => h.OnPointerEnter((PointerEventData)d);
        public static EventFunction<IPointerExitHandler> pointerExitHandler => (h, d) => h.OnPointerExit((PointerEventData)d);
        public static EventFunction<IBeginDragHandler> beginDragHandler => (h, d) => h.OnBeginDrag((PointerEventData)d);
        public static EventFunction<IDragHandler> dragHandler => (h, d) => h.OnDrag((PointerEventData)d);
        public static EventFunction<IEndDragHandler> endDragHandler => (h, d) => h.OnEndDrag((PointerEventData)d);
        public static EventFunction<IDropHandler> dropHandler => (h, d) => h.OnDrop((PointerEventData)d);
        public static EventFunction<ISelectHandler> selectHandler => (h, d) => h.OnSelect(d);
        public static EventFunction<IDeselectHandler> deselectHandler => (h, d) => h.OnDeselect(d);
        public static EventFunction<ISubmitHandler> submitHandler => (h, d) => h.OnSubmit(d);
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public Material material;
        public RectTransform rectTransform => transform as RectTransform ?? (RectTransform)gameObject.AddComponent(typeof(RectTransform));
        public Canvas canvas => GetComponentInParent<Canvas>();
        public virtual void SetAllDirty() { }
        public virtual void SetVerticesDirty() { }
        public virtual void SetNativeSize() { }
        /// <summary>
        /// Sets the alpha of color at once and ignores duration. Unity tweens the CanvasRenderer's
        /// color over time and leaves color as it was.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => color = new Color(color.r, color.g, color.b, alpha);
        /// <summary>
        /// Replaces color at once and ignores duration and useAlpha. Unity tweens the
        /// CanvasRenderer's color instead, and keeps its alpha when useAlpha is false.
        /// </summary>
        public void CrossFadeColor(Color target, float duration, bool ignoreTimeScale, bool useAlpha) => color = target;
    }

    public abstract class MaskableGraphic : Graphic { public bool maskable = true; }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public Font font;
        public int fontSize = 14;
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public bool supportRichText = true, resizeTextForBestFit;
        public HorizontalWrapMode horizontalOverflow;
        public VerticalWrapMode verticalOverflow;
        public float lineSpacing = 1f;
        /// <summary>
        /// An estimate from the character count, not measured with the font as in Unity. For
        /// example, 10 characters at size 14 give 10 × 14 × 0.5 = 70.
        /// </summary>
        public float preferredWidth => text.Length * fontSize * 0.5f;
        public float preferredHeight => fontSize * 1.2f * (1 + text.Count(c => c == '\n'));
    }

    public enum HorizontalWrapMode { Wrap, Overflow }
    public enum VerticalWrapMode { Truncate, Overflow }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public Sprite sprite, overrideSprite;
        public Type type;
        public FillMethod fillMethod;
        public float fillAmount = 1f;
        public bool preserveAspect, fillCenter = true;
        public Texture mainTexture => sprite != null ? sprite.texture : null;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0, 0, 1, 1);
        public Texture mainTexture => texture;
    }

    public class Shadow : MonoBehaviour { public Color effectColor = new Color(0, 0, 0, 0.5f); public Vector2 effectDistance = new Vector2(1, -1); public bool useGraphicAlpha = true; }
    public class Outline : Shadow { }
    public class Mask : UIBehaviour { public bool showMaskGraphic = true; }
    public class RectMask2D : UIBehaviour { }

    public class Selectable : UIBehaviour, IPointerClickHandler
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public Graphic targetGraphic;
        public Transition transition = Transition.ColorTint;
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
        /// <summary>
        /// No CanvasGroup is consulted here. In Unity, a parent CanvasGroup whose interactable is
        /// false makes this false.
        /// </summary>
        public virtual bool IsInteractable() => m_Interactable && isActiveAndEnabled;
        public virtual void Select() { if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject); }
        public virtual void OnPointerClick(PointerEventData eventData) { }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        /// <summary>
        /// Any pointer button clicks here. Unity's Button reacts only to the left button, and the
        /// same holds for Toggle below.
        /// </summary>
        public override void OnPointerClick(PointerEventData eventData) { if (IsInteractable()) onClick.Invoke(); }
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn;
        public Graphic graphic;
        [SerializeField] ToggleGroup m_Group;

        public ToggleGroup group
        {
            get => m_Group;
            set { m_Group?.Unregister(this); m_Group = value; m_Group?.Register(this); if (m_IsOn) m_Group?.NotifyOn(this); }
        }

        public bool isOn { get => m_IsOn; set => Set(value, true); }
        public void SetIsOnWithoutNotify(bool value) => Set(value, false);

        void Set(bool value, bool notify)
        {
            if (m_IsOn == value) return;
            if (!value && m_Group != null && !m_Group.allowSwitchOff && m_Group.ActiveCount() == 1) return;
            m_IsOn = value;
            if (value) m_Group?.NotifyOn(this);
            if (notify) onValueChanged.Invoke(value);
        }

        /// <summary>
        /// Always fires onValueChanged, even when the toggle that turned on was set with
        /// SetIsOnWithoutNotify. Unity's group switches the others off silently in that case.
        /// </summary>
        internal void SwitchOff() { m_IsOn = false; onValueChanged.Invoke(false); }
        void OnEnable() => m_Group?.Register(this);
        public override void OnPointerClick(PointerEventData eventData) { if (IsInteractable()) isOn = !isOn; }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;
        readonly List<Toggle> toggles = new List<Toggle>();
        internal void Register(Toggle t) { if (!toggles.Contains(t)) toggles.Add(t); }
        internal void Unregister(Toggle t) => toggles.Remove(t);
        internal int ActiveCount() => toggles.Count(t => t.isOn);
        internal void NotifyOn(Toggle on) { foreach (var t in toggles.ToArray()) if (t != on && t.isOn) t.SwitchOff(); }
        public bool AnyTogglesOn() => toggles.Any(t => t.isOn);
        public IEnumerable<Toggle> ActiveToggles() => toggles.Where(t => t.isOn);
        /// <summary>
        /// Turns toggles off without callbacks, unlike Unity's default. The allowSwitchOff guard in
        /// Set can also keep the last toggle on, whereas Unity lifts that guard for this call.
        /// </summary>
        public void SetAllTogglesOff() { foreach (var t in toggles.ToArray()) t.SetIsOnWithoutNotify(false); }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        /// <summary>
        /// These are plain fields, so changing them does not re-clamp value as Unity's properties
        /// do.
        /// </summary>
        public float minValue, maxValue = 1f;
        public bool wholeNumbers;
        [SerializeField] float m_Value;
        public float value { get => m_Value; set { var v = Mathf.Clamp(wholeNumbers ? Mathf.Round(value) : value, minValue, maxValue); if (v == m_Value) return; m_Value = v; onValueChanged.Invoke(v); } }
        public float normalizedValue { get => maxValue == minValue ? 0 : (m_Value - minValue) / (maxValue - minValue); set => this.value = minValue + value * (maxValue - minValue); }
        /// <summary>
        /// Clamps without rounding, unlike Unity, which also rounds here when wholeNumbers is set.
        /// </summary>
        public void SetValueWithoutNotify(float v) => m_Value = Mathf.Clamp(v, minValue, maxValue);
    }

    public class Scrollbar : Selectable
    {
        [Serializable] public class ScrollEvent : UnityEvent<float> { }
        public ScrollEvent onValueChanged = new ScrollEvent();
        /// <summary>
        /// Plain fields: value is neither clamped to 0–1 nor notified when set, unlike Unity.
        /// </summary>
        public float value, size = 1f;
    }

    public class ScrollRect : UIBehaviour
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        public RectTransform content, viewport;
        public bool horizontal = true, vertical = true;
        /// <summary>
        /// Stored values only. They are not derived from content and viewport as in Unity, and
        /// setting them moves nothing.
        /// </summary>
        public Vector2 normalizedPosition;
        public float horizontalNormalizedPosition, verticalNormalizedPosition = 1f;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        public void StopMovement() { }
    }

    public class InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }
        public enum CharacterValidation { None, Integer, Decimal, Alphanumeric, Name, EmailAddress }
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] string m_Text = "";
        public Text textComponent;
        public Graphic placeholder;
        public ContentType contentType;
        public LineType lineType;
        public CharacterValidation characterValidation;
        public int characterLimit;
        public bool readOnly;
        public int caretPosition;
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnValidateInput onValidateInput;
        public bool isFocused { get; private set; }
        public bool multiLine => lineType != LineType.SingleLine;

        public string text
        {
            get => m_Text;
            set => SetText(value, true);
        }

        public void SetTextWithoutNotify(string value) => SetText(value, false);

        void SetText(string value, bool notify)
        {
            value = value ?? "";
            if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
            if (m_Text == value) return;
            m_Text = value;
            if (textComponent != null) textComponent.text = contentType == ContentType.Password ? new string('*', value.Length) : value;
            if (notify) onValueChanged.Invoke(value);
        }

        public void ActivateInputField() { isFocused = true; Select(); }
        public void DeactivateInputField() { if (isFocused) { isFocused = false; onEndEdit.Invoke(m_Text); } }
        public void MoveTextEnd(bool shift) => caretPosition = m_Text.Length;
        public void ForceLabelUpdate() { if (textComponent != null) textComponent.text = m_Text; }

        /// The user's typing: each character passes onValidateInput as in Unity, then edit ends.
        public void StandInType(string typed)
        {
            ActivateInputField();
            var s = m_Text;
            foreach (var ch in typed)
            {
                if (characterLimit > 0 && s.Length >= characterLimit) break;
                char c = onValidateInput != null ? onValidateInput(s, s.Length, ch) : ch;
                if (c == '\0') continue;
                s += c;
                SetText(s, true);
            }
            DeactivateInputField();
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable] public class OptionData
        {
            public string text;
            public Sprite image;
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public OptionData(Sprite image) { this.image = image; }
            public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
        }

        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        public List<OptionData> options { get => m_Options; set { m_Options = value; RefreshShownValue(); } }
        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] int m_Value;
        public Text captionText, itemText;
        public Image captionImage;
        public RectTransform template;
        public DropdownEvent onValueChanged = new DropdownEvent();

        public int value { get => m_Value; set => Set(value, true); }
        public void SetValueWithoutNotify(int v) => Set(v, false);

        void Set(int v, bool notify)
        {
            if (m_Options.Count > 0) v = Mathf.Clamp(v, 0, m_Options.Count - 1);
            if (m_Value == v) return;
            m_Value = v;
            RefreshShownValue();
            if (notify) onValueChanged.Invoke(v);
        }

        public void RefreshShownValue()
        {
            if (captionText != null) captionText.text = m_Value >= 0 && m_Value < m_Options.Count ? m_Options[m_Value].text : "";
        }

        public void AddOptions(List<OptionData> list) { m_Options.AddRange(list); RefreshShownValue(); }
        public void AddOptions(List<string> list) { m_Options.AddRange(list.Select(s => new OptionData(s))); RefreshShownValue(); }
        public void AddOptions(List<Sprite> list) { m_Options.AddRange(list.Select(s => new OptionData(s))); RefreshShownValue(); }
        public void ClearOptions() { m_Options.Clear(); m_Value = 0; RefreshShownValue(); }
        public void Show() { }
        public void Hide() { }
    }

    public class LayoutElement : UIBehaviour
    {
        public float minWidth = -1, minHeight = -1, preferredWidth = -1, preferredHeight = -1, flexibleWidth = -1, flexibleHeight = -1;
        public bool ignoreLayout;
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding = new RectOffset();
        public TextAnchor childAlignment;
    }

    /// Lays its active children out in a row (or a column), each by its own size, every frame.
    public class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing;
        public bool childForceExpandWidth = true, childForceExpandHeight = true, childControlWidth, childControlHeight;
        protected virtual bool Vertical => false;

        /// <summary>
        /// Only sets anchoredPosition from each child's current sizeDelta. childControl*,
        /// childForceExpand*, childAlignment and LayoutElement sizes are ignored, unlike Unity. For
        /// example, vertical with padding.top 5 and spacing 2, and two children 20 high with pivot
        /// y 0.5: the first child gets y = -(5 + 10) = -15, offset becomes 27, and the second child
        /// gets y = -(27 + 10) = -37.
        /// </summary>
        void LateUpdate()
        {
            float offset = Vertical ? padding.top : padding.left;
            foreach (Transform child in transform)
            {
                var rt = child as RectTransform;
                if (rt == null || !child.gameObject.activeSelf || (child.GetComponent<LayoutElement>()?.ignoreLayout ?? false)) continue;
                var size = rt.sizeDelta;
                rt.anchoredPosition = Vertical
                    ? new Vector2(padding.left + rt.pivot.x * size.x, -(offset + (1 - rt.pivot.y) * size.y))
                    : new Vector2(offset + rt.pivot.x * size.x, -padding.top - (1 - rt.pivot.y) * size.y);
                offset += (Vertical ? size.y : size.x) + spacing;
            }
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { protected override bool Vertical => true; }
    public class GridLayoutGroup : LayoutGroup { public Vector2 cellSize = new Vector2(100, 100), spacing; }
    public class ContentSizeFitter : UIBehaviour { public enum FitMode { Unconstrained, MinSize, PreferredSize } public FitMode horizontalFit, verticalFit; }
    public class CanvasScaler : UIBehaviour { public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize } public ScaleMode uiScaleMode; public Vector2 referenceResolution = new Vector2(800, 600); public float matchWidthOrHeight; }
    public class GraphicRaycaster : UIBehaviour { }

    public static class LayoutRebuilder
    {
        /// <summary>
        /// Does nothing here. Unity recomputes the layout under layoutRoot at once.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
        public static void MarkLayoutForRebuild(RectTransform rect) { }
    }
}

namespace UnityEngine
{
    [Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
        public int horizontal => left + right;
        public int vertical => top + bottom;
    }
}
