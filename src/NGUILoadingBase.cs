/*
 * Base for a progress loading screen. Setting Progress clamps it to 0 to 1 and pushes it to every
 * progress slider, sprite fill and percentage label through the inherited update helpers.
 * SetActive opens or closes the panel and the extra show objects. It also resets progress to 0,
 * then shows the loading type at CurLoadingTypeIndex only while active. Every type is hidden when
 * the loading is inactive or the index fails the check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 標準進度Loading基底
/// </summary>
public class NGUILoadingBase : NGUIMultiUIMethodBase
{
    public UIPanel Panel;
    public GameObject[] LoadingTypes;
    public GameObject[] LoadingBarObjects;

    public List<UILabel> LoadingTextLabels;
    /// <summary>
    /// %%
    /// </summary>
    public List<UILabel> ProgressLabels;
    /// <summary>
    /// 1.0f
    /// </summary>
    public List<UISprite> ProgressSpriteSliders;
    /// <summary>
    /// 1.0F
    /// </summary>
    public List<UISlider> ProgressSliders;
    /// <summary>
    /// Decimals in the percentage text. Progress 0.4567 sends 45.67 with this count to
    /// Method.GetFloatString.
    /// </summary>
    public int PercentPointShowCount = 1;

    public List<NGUIUISetActiveShowCtrller> SetActiveShowObjs;

    /// <summary>
    /// Read by UpdateLoadingType. Changing it directly takes effect only on the next SetLoadingType
    /// or SetActive.
    /// </summary>
    public int CurLoadingTypeIndex = 0;

    protected float _P;
    public virtual float Progress
    {
        get { return _P; }
        set
        {
            // Out-of-range values are clamped first. Example: 1.2 becomes 1, so sliders and fills
            // show full and labels get 100.
            _P = Mathf.Clamp01(value);
            UpdateUISliders(ProgressSliders, _P);
            UpdateUISpritesFillAmount(ProgressSpriteSliders, _P);
            UpdateUILabels(ProgressLabels, Method.GetFloatString(_P * 100, PercentPointShowCount));
        }
    }

    public bool IsActive
    {
        // Changed only through SetActive, and read by UpdateLoadingType.
        get; protected set;
    }

    /// <summary>
    /// 初始化設定
    /// </summary>
    public virtual void Init()
    {

    }

    /// <summary>
    /// 指定要顯示的進度條類型
    /// </summary>
    /// <param name="index"></param>
    public virtual void SetLoadingType(int index)
    {
        CurLoadingTypeIndex = index;
        UpdateLoadingType();
    }

    /// <summary>
    /// 更新進度條類型
    /// </summary>
    protected void UpdateLoadingType()
    {
        if (IsActive)
        {
            // Passing index plus one checks that the array is long enough to hold that index.
            if (Method.CheckHasClassValue(LoadingTypes, CurLoadingTypeIndex + 1))
            {
                // Shows only the selected type and hides the rest of the array.
                Method.ActiveTargetAndCloseOther(LoadingTypes[CurLoadingTypeIndex], LoadingTypes);
            }
            else
            {
                Method.SetObjectsActive(false, LoadingTypes);
            }
        }
        else
        {
            Method.SetObjectsActive(false, LoadingTypes);
        }
    }

    /// <summary>
    /// 設定loading開關
    /// </summary>
    /// <param name="active"></param>
    public virtual void SetActive(bool active)
    {
        // IsActive is stored first because UpdateLoadingType at the end reads it. Progress returns
        // to 0 whether opening or closing.
        IsActive = active;
        Progress = 0.0f;

        if (Panel != null)
        {
            Panel.gameObject.SetActive(active);
        }

        if (SetActiveShowObjs != null)
        {
            for (int i = 0, l = SetActiveShowObjs.Count; i < l; i++)
            {
                if (SetActiveShowObjs[i] != null)
                {
                    // Each show object gets the new state; null entries are skipped.
                    SetActiveShowObjs[i].SetActive(IsActive);
                }
            }
        }

        UpdateLoadingType();
    }

    /// <summary>
    /// 設定loading中的label開關
    /// </summary>
    public void SetLoadingTextActive(bool active)
    {
        // Shows or hides the loading text labels without changing their text.
        Method.SetObjectsActive(active, LoadingTextLabels);
    }

    /// <summary>
    /// 更新loading中的文字訊息
    /// </summary>
    public void SetLoadingText(string textInfo)
    {
        UpdateUILabels(LoadingTextLabels, textInfo);
    }
}
