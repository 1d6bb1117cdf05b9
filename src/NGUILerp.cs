/*
 * Animates NGUI values over time: label numbers, slider values, panel alpha and sprite fill
 * amount. The work runs on one ExeCoroutineHelper, found or created on first use. Each family of
 * overloads narrows step by step: from a GameObject to its component, added if missing; from a
 * component to a key made by Coroutine.GetKey; and finally to a key overload. That overload stops
 * whatever runs under the same key, then starts LerpValue with a per-step setter and a finishing
 * setter that writes the exact target value. A null target returns an empty string without
 * starting anything. The Stop methods end a running lerp by the key derived from a component.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// 線性補間物件
/// </summary>
public class NGUILerp
{
    /// <summary>
    /// Cached on first use by the Coroutine property and shared by every lerp in this class.
    /// </summary>
    private static ExeCoroutineHelper corIns;
    public static ExeCoroutineHelper Coroutine
    {
        get
        {
            // Outside play mode GetInstance can return null, so the search repeats on each access
            // until a helper exists.
            if (corIns == null)
            {
                corIns = GetInstance<ExeCoroutineHelper>();
            }
            return corIns;
        }
    }

    #region 停止線性補間

    /// <summary>
    /// Returns false for a null target without touching the helper; otherwise returns the helper's
    /// Stop result for the target's derived key.
    /// </summary>
    public static bool Stop(UILabel target)
    {
        if (target == null)
        {
            return false;
        }
        return Coroutine.Stop(Coroutine.GetKey(target));
    }

    public static bool Stop(UISlider target)
    {
        if (target == null)
        {
            return false;
        }
        return Coroutine.Stop(Coroutine.GetKey(target));
    }

    public static bool Stop(UIPanel target)
    {
        if (target == null)
        {
            return false;
        }
        return Coroutine.Stop(Coroutine.GetKey(target));
    }

    public static bool Stop(UISprite target)
    {
        if (target == null)
        {
            return false;
        }
        return Coroutine.Stop(Coroutine.GetKey(target));
    }
    #endregion

    #region LerpLabelNumber

    /// <summary>
    /// GetComponent below adds a UILabel when the object has none, so this can attach a new
    /// component.
    /// </summary>
    public static string LerpLabelNumber(GameObject target, float duration, float fromValue, float toValue, int allowPoint, Action doneCallBack = null)
    {
        return LerpLabelNumber(GetComponent<UILabel>(target), duration, fromValue, toValue, allowPoint, doneCallBack);
    }

    public static string LerpLabelNumber(UILabel target, float duration, float fromValue, float toValue, int allowPoint, Action doneCallBack = null)
    {
        return LerpLabelNumber(Coroutine.GetKey(target), target, duration, fromValue, toValue, allowPoint, doneCallBack);
    }

    /// <summary>
    /// An empty key stops the lerp under the target's derived key; any other key stops only that
    /// key. Either way, a new lerp on a target does not fight an older one on the same key. The key
    /// is then passed to LerpValue unchanged.
    /// </summary>
    public static string LerpLabelNumber(string key, UILabel target, float duration, float fromValue, float toValue, int allowPoint, Action doneCallBack = null)
    {
        if (target == null)
        {
            return "";
        }

        /// 線性補間倒數中
        if (string.IsNullOrEmpty(key))
        {
            Coroutine.Stop(Coroutine.GetKey(target));
        }
        else
        {
            Coroutine.Stop(key);
        }

        return Coroutine.LerpValue(key, duration, fromValue, toValue, (value) =>
        {
            // Each step shows the value with exactly allowPoint decimals, cut rather than rounded
            // by GetFloatString.
            target.text = GetFloatString(value, allowPoint);
        }, () =>
        {
            // The finish writes toValue itself, so the label never ends on an in-between step.
            target.text = GetFloatString(toValue, allowPoint);
            if (doneCallBack != null)
            {
                doneCallBack();
            }
        }, false);
    }

    /// <summary>
    /// Stops only lerps under the derived key. A lerp started with a custom key is not stopped
    /// here, and a missing UILabel is added first.
    /// </summary>
    public static bool StopLerpLabelNumber(GameObject target)
    {
        return Stop(GetComponent<UILabel>(target));
    }
    #endregion

    #region LerpSliderValue

    public static string LerpSliderValue(GameObject target, float duration, float toValue, Action doneCallBack = null)
    {
        return LerpSliderValue(GetComponent<UISlider>(target), duration, toValue, doneCallBack);
    }

    public static string LerpSliderValue(UISlider target, float duration, float toValue, Action doneCallBack = null)
    {
        if (target == null)
        {
            return "";
        }

        // Starts from the slider's current value.
        return LerpSliderValue(target, duration, target.value, toValue, doneCallBack);
    }

    public static string LerpSliderValue(GameObject target, float duration, float fromValue, float toValue, Action doneCallBack = null)
    {
        return LerpSliderValue(GetComponent<UISlider>(target), duration, fromValue, toValue, doneCallBack);
    }

    public static string LerpSliderValue(UISlider target, float duration, float fromValue, float toValue, Action doneCallBack = null)
    {
        return LerpSliderValue(Coroutine.GetKey(target), target, duration, fromValue, toValue, doneCallBack);
    }

    public static string LerpSliderValue(string key, UISlider target, float duration, float fromValue, float toValue, Action doneCallBack = null)
    {
        if (target == null)
        {
            return "";
        }

        // Both ends are clamped into 0 to 1. Example: fromValue -0.2 and toValue 1.5 lerp from 0
        // to 1. The label number lerp has no such clamp.
        fromValue = Mathf.Clamp01(fromValue);
        toValue = Mathf.Clamp01(toValue);

        /// 線性補間倒數中
        if (string.IsNullOrEmpty(key))
        {
            Coroutine.Stop(Coroutine.GetKey(target));
        }
        else
        {
            Coroutine.Stop(key);
        }

        return Coroutine.LerpValue(key, duration, fromValue, toValue, (value) =>
        {
            target.value = value;
        }, () =>
        {
            // The final value is written directly so the slider lands exactly on the clamped
            // target.
            target.value = toValue;
            if (doneCallBack != null)
            {
                doneCallBack();
            }
        }, false);
    }

    public static bool StopLerpSliderValue(GameObject target)
    {
        return Stop(GetComponent<UISlider>(target));
    }
    #endregion

    #region LerpPanelAlpha

    public static string LerpPanelAlpha(GameObject target, float duration, float toValue, Action doneCallBack = null)
    {
        return LerpPanelAlpha(GetComponent<UIPanel>(target), duration, toValue, doneCallBack);
    }

    public static string LerpPanelAlpha(UIPanel target, float duration, float toValue, Action doneCallBack = null)
    {
        if (target == null)
        {
            return "";
        }

        // Starts from the panel's current alpha, so a fade that was cut short continues from where
        // it stopped.
        return LerpPanelAlpha(target, duration, target.alpha, toValue, doneCallBack);
    }

    public static string LerpPanelAlpha(GameObject target, float duration, float fromValue, float toValue, Action doneCallBack = null)
    {
        return LerpPanelAlpha(GetComponent<UIPanel>(target), duration, fromValue, toValue, doneCallBack);
    }

    public static string LerpPanelAlpha(UIPanel target, float duration, float fromValue, float toValue, Action doneCallBack = null)
    {
        return LerpPanelAlpha(Coroutine.GetKey(target), target, duration, fromValue, toValue, doneCallBack);
    }

    public static string LerpPanelAlpha(string key, UIPanel target, float duration, float fromValue, float toValue, Action doneCallBack = null)
    {
        if (target == null)
        {
            return "";
        }

        // Alpha is clamped into 0 to 1, matching the range NGUI panels use.
        fromValue = Mathf.Clamp01(fromValue);
        toValue = Mathf.Clamp01(toValue);

        /// 線性補間倒數中
        if (string.IsNullOrEmpty(key))
        {
            Coroutine.Stop(Coroutine.GetKey(target));
        }
        else
        {
            Coroutine.Stop(key);
        }

        return Coroutine.LerpValue(key, duration, fromValue, toValue, (value) =>
        {
            target.alpha = value;
        }, () =>
        {
            target.alpha = toValue;
            if (doneCallBack != null)
            {
                doneCallBack();
            }
        }, false);
    }

    public static bool StopLerpPanelAlpha(GameObject target)
    {
        return Stop(GetComponent<UIPanel>(target));
    }
    #endregion

    #region LerpSpriteFillAmount

    public static string LerpSpriteFillAmount(GameObject target, float duration, float toValue, Action doneCallBack = null)
    {
        return LerpSpriteFillAmount(GetComponent<UISprite>(target), duration, toValue, doneCallBack);
    }

    public static string LerpSpriteFillAmount(UISprite target, float duration, float toValue, Action doneCallBack = null)
    {
        if (target == null)
        {
            return "";
        }

        // Starts from the sprite's current fill amount.
        return LerpSpriteFillAmount(target, duration, target.fillAmount, toValue, doneCallBack);
    }

    public static string LerpSpriteFillAmount(GameObject target, float duration, float fromValue, float toValue, Action doneCallBack = null)
    {
        return LerpSpriteFillAmount(GetComponent<UISprite>(target), duration, fromValue, toValue, doneCallBack);
    }

    public static string LerpSpriteFillAmount(UISprite target, float duration, float fromValue, float toValue, Action doneCallBack = null)
    {
        return LerpSpriteFillAmount(Coroutine.GetKey(target), target, duration, fromValue, toValue, doneCallBack);
    }

    public static string LerpSpriteFillAmount(string key, UISprite target, float duration, float fromValue, float toValue, Action doneCallBack = null)
    {
        if (target == null)
        {
            return "";
        }

        // Fill amount is clamped into 0 to 1, the range a sprite fill can show.
        fromValue = Mathf.Clamp01(fromValue);
        toValue = Mathf.Clamp01(toValue);

        /// 線性補間倒數中
        if (string.IsNullOrEmpty(key))
        {
            Coroutine.Stop(Coroutine.GetKey(target));
        }
        else
        {
            Coroutine.Stop(key);
        }

        return Coroutine.LerpValue(key, duration, fromValue, toValue, (value) =>
        {
            target.fillAmount = value;
        }, () =>
        {
            // Writes the exact clamped target so the fill does not stop one step short.
            target.fillAmount = toValue;
            if (doneCallBack != null)
            {
                doneCallBack();
            }

        }, false);
    }

    public static bool StopLerpSpriteFillAmount(GameObject target)
    {
        return Stop(GetComponent<UISprite>(target));
    }
    #endregion  

    #region Other Method

    /// <summary>
    /// Finds a loaded ExeCoroutineHelper first. If none exists, it reuses a GameObject named after
    /// the type or creates one, then adds the component. This only happens in play mode with
    /// autoGenerateNew set; otherwise the result is null.
    /// </summary>
    private static T GetInstance<T>(bool autoGenerateNew = true) where T : Component
    {
        T ins = GameObject.FindObjectOfType(typeof(T)) as T;
        if (ins == null)
        {
            String insName = typeof(T).Name;
            GameObject insObject = GameObject.Find(insName);
            if (autoGenerateNew && Application.isPlaying)
            {
                if (insObject == null)
                {
                    insObject = new GameObject(insName);
                }

                ins = insObject.AddComponent<T>();
            }
        }

        return ins;
    }

    /// <summary>
    /// A null object gives null. Otherwise it returns the existing component or adds a new one, so
    /// it only returns null for a null object.
    /// </summary>
    private static T GetComponent<T>(GameObject targetObject) where T : Component
    {
        if (targetObject == null)
        {
            return null;
        }

        T t = targetObject.GetComponent<T>();
        if (t)
        {
            return t;
        }
        else
        {
            t = targetObject.AddComponent<T>();
        }

        return t;
    }

    /// <summary>
    /// Cuts the value to exactly pointCount decimals without rounding, or pads it with zeros.
    /// Examples: 3.14159 with 2 gives "3.14"; 2.5 with 3 gives "2.500"; 7 with 2 gives "7.00"; 9.99
    /// with 0 gives "9". Infinity and NaN come back as formatted.
    /// </summary>
    private static string GetFloatString(float Value, int pointCount)
    {
        // The invariant culture gives the dot that the trimming below looks for.
        String FV = Value.ToString(CultureInfo.InvariantCulture);
        if (float.IsInfinity(Value) || float.IsNaN(Value))
        {
            return FV;
        }
        if (FV.Contains("."))
        {
            if (pointCount <= 0)
            {
                return FV.Split('.')[0];
            }
            // Counts the digits after the dot. Example: "3.14159" has 5.
            int PointLenght = FV.Length - FV.IndexOf(".") - 1;
            if (PointLenght > pointCount)
            {
                FV = FV.Substring(0, FV.IndexOf(".") + pointCount + 1);
            }
            else if (PointLenght < pointCount)
            {
                // Number of zeros to append. Example: "2.5" with pointCount 3 has one digit, so
                // two zeros are added.
                int lenth = pointCount - (FV.Length - FV.IndexOf(".") - 1);
                for (int i = 0; i < lenth; i++)
                {
                    FV += "0";
                }
            }
        }
        else
        {
            // A whole-number string gets a dot and pointCount zeros; with pointCount 0 it is
            // returned as is.
            if (pointCount > 0)
            {
                FV += ".";
                for (int i = 0; i < pointCount; i++)
                {
                    FV += "0";
                }
            }
        }

        return FV;
    }
    #endregion
}
