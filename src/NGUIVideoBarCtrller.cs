/*
 * UISlider for a video progress bar. IsHumanCtrl is true while the background or thumb is held
 * down, and SliderValue moves the bar with stepping applied.
 */
using UnityEngine;

[ExecuteInEditMode]
public class NGUIVideoBarCtrller : UISlider
{
    public bool IsHumanCtrl { get; private set; }

    /// <summary>
    /// Progress bar's current value.
    /// </summary>
    public float SliderValue
    {
        get
        {
            // With steps, the value snaps to the nearest step: 5 steps and mValue 0.3 give
            // round(1.2)/4 = 0.25.
            if (numberOfSteps > 1)
                return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
            return mValue;
        }
        set
        {
            float val = Mathf.Clamp01(value);

            if (mValue != val)
            {
                var oldValue = this.value;
                mValue = val;
                // Only a change in the stepped value redraws. With 5 steps, going from 0.26 to 0.3
                // stays at 0.25, so ForceUpdate is skipped.
                if (oldValue != this.value)
                {
                    ForceUpdate();
                    if (NGUITools.GetActive(this) && EventDelegate.IsValid(onChange))
                    {
                        current = this;
                        current = null;
                    }
                }
            }
        }
    }

    protected override void OnStart()
    {
        // Input goes to the background when it has a collider, and otherwise to the slider's own
        // object.
        UIEventListener listener = UIEventListener.Get(mBG != null && (mBG.GetComponent<Collider>() != null || mBG.GetComponent<Collider2D>() != null) ? mBG.gameObject : gameObject);
        listener.onPress += OnPressBG;
        listener.onDrag += OnDragBG;

        // The thumb gets its own handlers only when it has a collider and is not the foreground
        // transform.
        if (thumb != null)
            if (thumb.GetComponent<Collider>() != null || thumb.GetComponent<Collider2D>() != null)
                if (mFG == null || thumb != mFG.cachedTransform)
                {
                    listener = UIEventListener.Get(thumb.gameObject);
                    listener.onPress += OnPressFG;
                    listener.onDrag += OnDragFG;
                }
    }

    void OnPressBG(GameObject go, bool isPressed)
    {
        // The flag is set before forwarding, so it holds for the whole press and drops on release.
        IsHumanCtrl = isPressed;
        OnPressBackground(go, isPressed);
    }

    void OnDragBG(GameObject go, Vector2 delta)
    {
        OnDragBackground(go, delta);
    }

    void OnPressFG(GameObject go, bool isPressed)
    {
        IsHumanCtrl = isPressed;
        OnPressForeground(go, isPressed);
    }

    void OnDragFG(GameObject go, Vector2 delta)
    {
        OnDragForeground(go, delta);
    }
}
