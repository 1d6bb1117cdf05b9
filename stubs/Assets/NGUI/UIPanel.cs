// Replacement of the NGUI library, written for this project's build from its callers: panels, the root, scroll views and springs; nothing renders.
using UnityEngine;

public static class UIDrawCall
{
    public enum Clipping { None = 0, TextureMask = 1, SoftClip = 3, ConstrainButDontClip = 4 }
}

/// A panel holds its depth, alpha and clip region; the clip offset follows the panel when a scroll view or spring moves it.
public class UIPanel : UIRect
{
    [SerializeField] float mAlpha = 1f;
    [SerializeField] int mDepth;
    [SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
    [SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    [SerializeField] Vector2 mClipOffset = Vector2.zero;
    public Vector2 clipSoftness = new Vector2(4f, 4f);
    public Texture2D clipTexture;

    public override float alpha { get => mAlpha; set => mAlpha = Mathf.Clamp01(value); }
    public int depth { get => mDepth; set => mDepth = value; }
    public UIDrawCall.Clipping clipping { get => mClipping; set => mClipping = value; }
    public Vector4 baseClipRegion { get => mClipRange; set => mClipRange = value; }
    public Vector2 clipOffset { get => mClipOffset; set => mClipOffset = value; }

    /// The visible size: the clip region's, or the screen's in the root's units when the panel does not clip.
    public Vector2 GetViewSize()
    {
        if (mClipping != UIDrawCall.Clipping.None) return new Vector2(mClipRange.z, mClipRange.w);
        var root = GetComponentInParent<UIRoot>();
        float h = root != null ? root.activeHeight : Screen.height;
        return new Vector2(h * Screen.width / Screen.height, h);
    }

    /// Centre and size of what the panel shows, in its own space.
    public Vector4 finalClipRegion
    {
        get
        {
            var size = GetViewSize();
            return mClipping != UIDrawCall.Clipping.None
                ? new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, size.x, size.y)
                : new Vector4(0f, 0f, size.x, size.y);
        }
    }

    /// Bottom-left, top-left, top-right and bottom-right of the shown region, in world space.
    public Vector3[] worldCorners
    {
        get
        {
            var r = finalClipRegion;
            float x0 = r.x - 0.5f * r.z, y0 = r.y - 0.5f * r.w, x1 = x0 + r.z, y1 = y0 + r.w;
            var t = cachedTransform;
            return new[] { t.TransformPoint(x0, y0, 0f), t.TransformPoint(x0, y1, 0f), t.TransformPoint(x1, y1, 0f), t.TransformPoint(x1, y0, 0f) };
        }
    }

    /// The panel that draws the given object: the nearest one on it or above it.
    public static UIPanel Find(Transform trans)
    {
        for (; trans != null; trans = trans.parent)
        {
            var p = trans.GetComponent<UIPanel>();
            if (p != null) return p;
        }
        return null;
    }
}

/// The UI's root: it decides the height, in UI units, that the screen shows.
public class UIRoot : MonoBehaviour
{
    public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }

    public Scaling scalingStyle = Scaling.Flexible;
    public int manualWidth = 1280, manualHeight = 720, minimumHeight = 320, maximumHeight = 1536;
    public bool fitWidth, fitHeight = true;

    public int activeHeight
    {
        get
        {
            if (scalingStyle != Scaling.Constrained) return Mathf.Clamp(Screen.height, minimumHeight, maximumHeight);
            if (fitWidth && !fitHeight) return Mathf.RoundToInt(manualWidth * (float)Screen.height / Screen.width);
            return manualHeight;
        }
    }
}

/// NGUI's spring and dampening curves, counted in milliseconds of loop time.
public static class NGUIMath
{
    public static float SpringLerp(float strength, float deltaTime)
    {
        if (deltaTime > 1f) deltaTime = 1f;
        int ms = Mathf.RoundToInt(deltaTime * 1000f);
        float step = 0.001f * strength, cumulative = 0f;
        for (int i = 0; i < ms; ++i) cumulative = Mathf.Lerp(cumulative, 1f, step);
        return cumulative;
    }

    public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime) =>
        Vector3.Lerp(from, to, SpringLerp(strength, deltaTime));

    public static Vector3 SpringDampen(ref Vector3 velocity, float strength, float deltaTime)
    {
        if (deltaTime > 1f) deltaTime = 1f;
        float factor = 1f - strength * 0.001f;
        float total = Mathf.Pow(factor, Mathf.RoundToInt(deltaTime * 1000f));
        Vector3 moved = velocity * ((total - 1f) / Mathf.Log(factor));
        velocity *= total;
        return moved * 0.06f;
    }
}

/// A scroll view moves its panel: momentum glides it and dies away; the clip offset moves the other way so the window stays put.
public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

    public Movement movement = Movement.Horizontal;
    public Vector2 customMovement = new Vector2(1f, 0f);
    public float dampenStrength = 9f;
    public float momentumAmount = 35f;
    Vector3 mMomentum;
    UIPanel mPanel;

    public UIPanel panel => mPanel != null ? mPanel : (mPanel = GetComponent<UIPanel>());
    public Vector3 currentMomentum { get => mMomentum; set => mMomentum = value; }
    public bool canMoveHorizontally => movement == Movement.Horizontal || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.x != 0f);
    public bool canMoveVertically => movement == Movement.Vertical || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.y != 0f);

    /// Moves the panel by an offset in its own space.
    public void MoveRelative(Vector3 relative)
    {
        if (!canMoveHorizontally) relative.x = 0f;
        if (!canMoveVertically) relative.y = 0f;
        transform.localPosition += relative;
        if (panel != null) panel.clipOffset -= new Vector2(relative.x, relative.y);
    }

    /// Moves the panel by an offset in world space.
    public void MoveAbsolute(Vector3 absolute) =>
        MoveRelative(transform.InverseTransformPoint(absolute) - transform.InverseTransformPoint(Vector3.zero));

    void LateUpdate()
    {
        if (mMomentum.magnitude > 0.0001f) MoveAbsolute(NGUIMath.SpringDampen(ref mMomentum, dampenStrength, Time.deltaTime));
        else mMomentum = Vector3.zero;
    }
}

/// Springs a panel's object to a local position on the loop's time, then calls onFinished.
public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();
    public static SpringPanel current;

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        var sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }

    void Update()
    {
        var t = transform;
        Vector3 before = t.localPosition, after = NGUIMath.SpringLerp(before, target, strength, Time.deltaTime);
        bool done = (after - target).sqrMagnitude < 0.01f;
        if (done) after = target;
        t.localPosition = after;
        var panel = GetComponent<UIPanel>();
        if (panel != null) panel.clipOffset -= new Vector2(after.x - before.x, after.y - before.y);
        if (!done) return;
        enabled = false;
        if (onFinished != null)
        {
            current = this;
            onFinished();
            current = null;
        }
    }
}

/// Springs its scroll view so that the chosen child sits at the panel's centre.
public class UICenterOnChild : MonoBehaviour
{
    public float springStrength = 8f;
    public SpringPanel.OnFinished onFinished;
    public GameObject centeredObject { get; private set; }

    UIScrollView ScrollView => GetComponentInParent<UIScrollView>();

    public void CenterOn(Transform target)
    {
        var sv = ScrollView;
        if (target == null || sv == null || sv.panel == null) return;
        var corners = sv.panel.worldCorners;
        Transform pt = sv.panel.cachedTransform;
        Vector3 offset = pt.InverseTransformPoint(target.position) - pt.InverseTransformPoint((corners[2] + corners[0]) * 0.5f);
        if (!sv.canMoveHorizontally) offset.x = 0f;
        if (!sv.canMoveVertically) offset.y = 0f;
        offset.z = 0f;
        centeredObject = target.gameObject;
        sv.currentMomentum = Vector3.zero;
        SpringPanel.Begin(sv.panel.cachedGameObject, pt.localPosition - offset, springStrength).onFinished = onFinished;
    }
}
