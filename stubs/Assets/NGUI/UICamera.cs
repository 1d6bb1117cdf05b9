// Replacement of the NGUI library, written for this project's build from its callers: input relayed as NGUI's
// messages, event listeners, buttons, sliders and helpers. Nothing renders, so nothing is raycast: the host or a test
// names the object under the pointer through UICamera's StandIn calls.
using System.Collections.Generic;
using UnityEngine;

/// Turns the pointer's hovers, presses, clicks and drags into NGUI's messages to the object under it: OnHover(bool),
/// OnPress(bool), OnSelect(bool), OnClick(), OnDoubleClick(), OnDragStart(), OnDrag(Vector2), OnDragEnd(), OnDrop(GameObject).
/// During each message currentTouch, currentTouchID, currentCamera, lastHit and lastEventPosition describe the event.
public class UICamera : MonoBehaviour
{
    public enum ControlScheme { Mouse, Touch, Controller }
    public enum ClickNotification { None, Always, BasedOnDelta }

    public class MouseOrTouch
    {
        public KeyCode key = KeyCode.Mouse0;
        public Vector2 pos, lastPos, delta, totalDelta;
        public Camera pressedCam;
        public GameObject last, current, pressed, dragged;
        public float pressTime, clickTime = float.MinValue;
        public ClickNotification clickNotification = ClickNotification.Always;
        public bool touchBegan = true, pressStarted, dragStarted;
        public bool isOverUI => current != null;
    }

    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);
    public delegate void ObjectDelegate(GameObject go, GameObject obj);

    public static VoidDelegate onClick, onDoubleClick, onDragStart, onDragEnd;
    public static BoolDelegate onHover, onPress, onSelect;
    public static VectorDelegate onDrag;
    public static ObjectDelegate onDrop;

    public static UICamera current;
    public static Camera currentCamera;
    public static MouseOrTouch currentTouch;
    public static int currentTouchID = -100;
    public static ControlScheme currentScheme = ControlScheme.Mouse;
    public static RaycastHit lastHit;
    public static Vector2 lastEventPosition;
    public static Vector3 lastWorldPosition;
    public static GameObject hoveredObject;
    public static GameObject genericEventHandler;
    public static bool isDragging;

    public float mouseDragThreshold = 4f;
    public float mouseClickThreshold = 10f;

    static readonly MouseOrTouch mouse = new MouseOrTouch();
    static GameObject mSelected;
    static int notifying;

    public Camera cachedCamera => GetComponent<Camera>();

    /// The selected object gets OnSelect(true); the one it replaces gets OnSelect(false).
    public static GameObject selectedObject
    {
        get => mSelected;
        set
        {
            if (mSelected == value) return;
            var old = mSelected;
            mSelected = value;
            if (old != null) { onSelect?.Invoke(old, false); Notify(old, "OnSelect", false); }
            if (value != null) { onSelect?.Invoke(value, true); Notify(value, "OnSelect", true); }
        }
    }

    /// Sends a message to an active object (and to the generic handler), as NGUI does.
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (notifying > 10 || !NGUITools.GetActive(go)) return;
        ++notifying;
        go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        if (genericEventHandler != null && genericEventHandler != go)
            genericEventHandler.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        --notifying;
    }

    /// The pointer now lies over go (null: over nothing): OnHover(false) to the old object, OnHover(true) to the new.
    public static void StandInHover(GameObject go)
    {
        Begin(go);
        if (hoveredObject != go)
        {
            var old = hoveredObject;
            hoveredObject = go;
            if (old != null) { onHover?.Invoke(old, false); Notify(old, "OnHover", false); }
            if (go != null) { onHover?.Invoke(go, true); Notify(go, "OnHover", true); }
        }
        End();
    }

    /// The left button goes down on go, or comes up over go. A release over the pressed object that has not moved past
    /// the click threshold clicks it, and a second click within 0.35 s of loop time is also a double click.
    public static void StandInPress(GameObject go, bool pressed)
    {
        if (pressed) Press(go);
        else Release(go);
    }

    /// A press and a release on go.
    public static void StandInClick(GameObject go)
    {
        Press(go);
        Release(go);
    }

    /// The pointer moves by delta while the button is held (pressing go first if nothing is pressed). Past the drag
    /// threshold the pressed object gets OnDragStart, then OnDrag(delta) for this and each later move.
    public static void StandInDrag(GameObject go, Vector2 delta)
    {
        if (mouse.pressed == null) Press(go);
        Begin(go);
        var t = mouse;
        t.lastPos = t.pos;
        t.pos += delta;
        t.delta = delta;
        t.totalDelta += delta;
        lastEventPosition = t.pos;
        var cam = current;
        float drag = cam != null ? cam.mouseDragThreshold : 4f, click = cam != null ? cam.mouseClickThreshold : 10f;
        if (t.totalDelta.magnitude > click) t.clickNotification = ClickNotification.None;
        if (!t.dragStarted && t.totalDelta.magnitude > drag)
        {
            t.dragStarted = true;
            onDragStart?.Invoke(t.dragged);
            Notify(t.dragged, "OnDragStart", null);
        }
        if (t.dragStarted)
        {
            isDragging = true;
            onDrag?.Invoke(t.dragged, delta);
            Notify(t.dragged, "OnDrag", delta);
            isDragging = false;
        }
        End();
    }

    static void Press(GameObject go)
    {
        if (hoveredObject != go) StandInHover(go);
        Begin(go);
        var t = mouse;
        t.pos = t.lastPos = Input.mousePosition;
        t.delta = t.totalDelta = Vector2.zero;
        t.pressed = t.dragged = go;
        t.pressStarted = true;
        t.dragStarted = false;
        t.pressTime = Time.unscaledTime;
        t.pressedCam = currentCamera;
        t.clickNotification = ClickNotification.Always;
        lastEventPosition = t.pos;
        if (go != null)
        {
            onPress?.Invoke(go, true);
            Notify(go, "OnPress", true);
        }
        selectedObject = go;
        End();
    }

    static void Release(GameObject go)
    {
        var t = mouse;
        if (!t.pressStarted) return;
        Begin(go);
        var pressed = t.pressed;
        if (t.dragStarted)
        {
            onDragEnd?.Invoke(t.dragged);
            Notify(t.dragged, "OnDragEnd", null);
            if (go != null && go != t.dragged) { onDrop?.Invoke(go, t.dragged); Notify(go, "OnDrop", t.dragged); }
        }
        if (pressed != null)
        {
            onPress?.Invoke(pressed, false);
            Notify(pressed, "OnPress", false);
        }
        if (pressed != null && pressed == go && t.clickNotification != ClickNotification.None)
        {
            float now = Time.unscaledTime;
            onClick?.Invoke(pressed);
            Notify(pressed, "OnClick", null);
            if (t.clickTime + 0.35f > now)
            {
                onDoubleClick?.Invoke(pressed);
                Notify(pressed, "OnDoubleClick", null);
                t.clickTime = float.MinValue;
            }
            else t.clickTime = now;
        }
        t.pressed = t.dragged = null;
        t.pressStarted = t.dragStarted = false;
        End();
    }

    static void Begin(GameObject go)
    {
        current = FindObjectOfType<UICamera>();
        currentCamera = current != null ? current.cachedCamera : null;
        currentTouch = mouse;
        currentTouchID = -1;
        mouse.last = mouse.current;
        mouse.current = go;
        if (go != null)
        {
            lastHit = new RaycastHit { point = go.transform.position, collider = go.GetComponent<Collider>() };
            lastWorldPosition = lastHit.point;
        }
    }

    static void End()
    {
        currentTouch = null;
        currentTouchID = -100;
    }

    /// Forgets the pointer's state (a new start for the next run).
    public static void StandInReset()
    {
        var t = mouse;
        t.pressed = t.dragged = t.current = t.last = null;
        t.pressStarted = t.dragStarted = false;
        t.clickTime = float.MinValue;
        hoveredObject = mSelected = genericEventHandler = null;
        isDragging = false;
    }
}

/// Hands an object's NGUI messages to delegates.
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);
    public delegate void ObjectDelegate(GameObject go, GameObject obj);

    public object parameter;
    public VoidDelegate onClick, onDoubleClick, onDragStart, onDragEnd;
    public BoolDelegate onHover, onPress, onSelect;
    public VectorDelegate onDrag;
    public ObjectDelegate onDrop;

    void OnClick() => onClick?.Invoke(gameObject);
    void OnDoubleClick() => onDoubleClick?.Invoke(gameObject);
    void OnHover(bool isOver) => onHover?.Invoke(gameObject, isOver);
    void OnPress(bool isPressed) => onPress?.Invoke(gameObject, isPressed);
    void OnSelect(bool selected) => onSelect?.Invoke(gameObject, selected);
    void OnDragStart() => onDragStart?.Invoke(gameObject);
    void OnDrag(Vector2 delta) => onDrag?.Invoke(gameObject, delta);
    void OnDragEnd() => onDragEnd?.Invoke(gameObject);
    void OnDrop(GameObject go) => onDrop?.Invoke(gameObject, go);

    /// The object's listener, added when missing.
    public static UIEventListener Get(GameObject go)
    {
        var listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}

/// A clickable button: a click runs its onClick delegates while it is enabled.
public class UIButton : MonoBehaviour
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    /// Enabled while the script is and its collider (if any) is.
    public bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            var col = GetComponent<Collider>();
            return col == null || col.enabled;
        }
        set
        {
            var col = GetComponent<Collider>();
            if (col != null) col.enabled = value;
            else enabled = value;
        }
    }

    protected virtual void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        EventDelegate.Execute(onClick);
        current = null;
    }
}

/// A bar showing a value from 0 to 1 (in steps when numberOfSteps is above 1); a change runs onChange.
public class UIProgressBar : MonoBehaviour
{
    public static UIProgressBar current;
    public Transform thumb;
    [SerializeField] protected UIWidget mBG;
    [SerializeField] protected UIWidget mFG;
    [SerializeField] protected float mValue = 1f;
    public int numberOfSteps;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    public UIWidget foregroundWidget { get => mFG; set => mFG = value; }
    public UIWidget backgroundWidget { get => mBG; set => mBG = value; }

    public float value
    {
        get => numberOfSteps > 1 ? Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1) : mValue;
        set
        {
            float val = Mathf.Clamp01(value);
            if (mValue == val) return;
            float before = this.value;
            mValue = val;
            if (before == this.value) return;
            ForceUpdate();
            if (NGUITools.GetActive(this) && EventDelegate.IsValid(onChange))
            {
                current = this;
                EventDelegate.Execute(onChange);
                current = null;
            }
        }
    }

    /// Shows the value: a filled foreground sprite takes it as its fill amount, another foreground widget as its share
    /// of the background's width.
    public virtual void ForceUpdate()
    {
        if (mFG is UIBasicSprite sprite && sprite.type == UIBasicSprite.Type.Filled) sprite.fillAmount = value;
        else if (mFG != null && mBG != null) mFG.width = Mathf.RoundToInt(mBG.width * value);
    }

    protected void Start()
    {
        OnStart();
        ForceUpdate();
    }

    protected virtual void OnStart() { }
}

/// A bar the pointer sets: a press on the background takes the value under the pointer and a drag follows it; a press
/// on the foreground (the thumb) keeps the value where it is and a drag moves it by as much as the pointer moves.
public class UISlider : UIProgressBar
{
    float mOffset;

    protected void OnPressBackground(GameObject go, bool isPressed)
    {
        if (isPressed) value = ScreenToValue(UICamera.lastEventPosition);
    }

    protected void OnDragBackground(GameObject go, Vector2 delta) => value = ScreenToValue(UICamera.lastEventPosition);

    protected void OnPressForeground(GameObject go, bool isPressed)
    {
        if (isPressed) mOffset = value - ScreenToValue(UICamera.lastEventPosition);
    }

    protected void OnDragForeground(GameObject go, Vector2 delta) => value = mOffset + ScreenToValue(UICamera.lastEventPosition);

    /// The UI camera's ray through the screen point meets the background's plane; the point's place across the
    /// background's width, from its left edge, is the value (without a camera the screen point is taken as the world one).
    protected float ScreenToValue(Vector2 screenPos)
    {
        var t = mBG != null ? mBG.cachedTransform : transform;
        Vector3 world = screenPos;
        var cam = UICamera.currentCamera;
        if (cam != null)
        {
            var ray = cam.ScreenPointToRay(screenPos);
            new Plane(t.rotation * Vector3.back, t.position).Raycast(ray, out float dist);
            world = ray.GetPoint(dist);
        }
        float width = mBG != null ? mBG.width : 1f;
        float left = mBG != null ? -width * ((int)mBG.pivot % 3) * 0.5f : 0f;
        return (t.InverseTransformPoint(world).x - left) / width;
    }
}

public static class NGUITools
{
    public static bool GetActive(Behaviour mb) => mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
    public static bool GetActive(GameObject go) => go != null && go.activeInHierarchy;
}

/// NGUI's on-screen log: here the lines are printed and kept.
public static class NGUIDebug
{
    static readonly List<string> lines = new List<string>();
    public static IReadOnlyList<string> Lines => lines;

    public static void Log(params object[] objs)
    {
        string text = objs == null ? "" : string.Join(", ", System.Array.ConvertAll(objs, o => o == null ? "null" : o.ToString()));
        lines.Add(text);
        if (lines.Count > 50) lines.RemoveAt(0);
        Debug.Log(text);
    }

    public static void Clear() => lines.Clear();
}
