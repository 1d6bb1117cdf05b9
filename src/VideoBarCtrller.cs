/*
 * Runs a video control bar. Button clicks are passed on to callbacks supplied by the owner, and
 * the inner bar panel hides itself after AutoCloseDuration seconds of uninterrupted playback.
 * UpdateBar stores the wide-video flag and the orientation, so that later SetBarActive calls lay
 * the bar out the same way, using one entry of BarTransData and BtnTransData. Setting IsPlaying,
 * calling SetActive and enabling the object all reset the idle timer.
 */
using UnityEngine;
using Utility;

public class VideoBarCtrller : UIBtnLockBase
{
    #region Value

    public GameObject PlayBtn;
    public GameObject PauseBtn;
    public GameObject TimeLabelObj;
    public GameObject TimeProgressObj;
    public GameObject BarActivePanel;
    /// <summary>
    /// The countdown runs only while the bar is shown and IsPlaying is true.
    /// </summary>
    public float AutoCloseDuration = 5f;
    public Transform FullScreenParent;
    /// <summary>
    /// Index 0 is used for non-wide videos and for orientations other than landscape, 1 for
    /// LandscapeRight and 2 for LandscapeLeft. UpdateBar indexes both arrays without bounds checks,
    /// so with wide videos they need at least three entries.
    /// </summary>
    public TransformData[] BarTransData;
    public TransformData[] BtnTransData;
    public System.Action PlayBtnCallBack;
    public System.Action PauseBtnCallBack;
    public System.Action EndFullScreenCallBack;
    public System.Action<float> OnSlideCallBack;

    protected float TimeCounter;
    protected bool IsWideType;
    protected DeviceOrientation CurOrientation;
    /// <summary>
    /// The value changes only through SetBarActive, which also lays the bar out again.
    /// </summary>
    public bool IsBarActive { get; private set; }
    protected bool _IsPlaying;
    public bool IsPlaying
    {
        private get { return _IsPlaying; }
        // Any play or pause change restarts the idle countdown, so the bar stays visible for a
        // full AutoCloseDuration afterwards.
        set
        {
            _IsPlaying = value;
            TimeCounter = 0f;
        }
    }

    #endregion //Val

    #region Init & Clear

    public virtual void Init()
    {
        SetActive(false);
    }

    public virtual void Clear()
    {
        SetActive(false);

        // Dropping every callback keeps a previous owner's handlers from firing after reuse.
        PlayBtnCallBack = null;
        OnSlideCallBack = null;
        PauseBtnCallBack = null;
        EndFullScreenCallBack = null;
    }

    #endregion //Init & Clear

    #region Method

    /// <summary>
    /// 切換active
    /// </summary>
    /// <param name="active"></param>
    public virtual void SetActive(bool active)
    {
        TimeCounter = 0f;
        gameObject.SetActive(active);
    }

    /// <summary>
    /// 切換bar本身的active
    /// </summary>
    /// <param name="active"></param>
    public virtual void SetBarActive(bool active)
    {
        IsBarActive = active;
        // Uses the values stored by the last UpdateBar call; before any such call these are false
        // and the default orientation, so entry 0 is used.
        UpdateBar(IsWideType, CurOrientation);
    }

    public virtual void UpdateBar(bool isWideType, DeviceOrientation orientation)
    {
        IsWideType = isWideType;
        CurOrientation = orientation;

        // The panel's visibility always follows IsBarActive, whichever layout branch runs below.
        BarActivePanel.SetActive(IsBarActive);

        if (IsWideType)
        {
            switch (CurOrientation)
            {
                //左
                case DeviceOrientation.LandscapeRight:
                    {
                        //Bar
                        BarTransData[1].MatchData(false, true);
                        //Btn
                        BtnTransData[1].MatchData(false, true);
                    }
                    break;
                //右
                case DeviceOrientation.LandscapeLeft:
                    {
                        BarTransData[2].MatchData(false, true);
                        BtnTransData[2].MatchData(false, true);
                    }
                    break;
                default:
                    {
                        BarTransData[0].MatchData(false, true);
                        BtnTransData[0].MatchData(false, true);
                    }
                    break;
            }
        }
        else
        {
            BarTransData[0].MatchData(false, true);
            BtnTransData[0].MatchData(false, true);
        }
    }

    protected virtual void OnEnable()
    {
        TimeCounter = 0f;
    }

    protected virtual void Update()
    {
        // Both conditions must hold together; hiding the bar or pausing sends the next frame to
        // the else branch, which zeroes the count.
        if (IsBarActive && IsPlaying)
        {
            TimeCounter += Time.deltaTime;
            // With the default of 5, the bar closes on the first frame after more than 5 seconds
            // of continuous shown-and-playing time.
            if (TimeCounter > AutoCloseDuration)
            {
                SetBarActive(false);
            }
        }
        else
        {
            TimeCounter = 0f;
        }
    }

    public void OnProgressSlide(float slideValue)
    {
        // The slide value is passed on unchanged; without a subscriber it is dropped.
        if (OnSlideCallBack != null)
            OnSlideCallBack(slideValue);
    }

    #endregion //Method

    #region Click

    public override void BtnClick(string btnName)
    {
        // Clicks are ignored while BtnLock is set; otherwise AutoUnlock from the base class runs
        // before the button name is dispatched.
        if (BtnLock)
            return;

        AutoUnlock();
        // Names not listed here do nothing.
        switch (btnName)
        {
            case "PlayBtn":
                {
                    if (PlayBtnCallBack != null)
                        PlayBtnCallBack();
                }
                break;
            case "PauseBtn":
                {
                    if (PauseBtnCallBack != null)
                        PauseBtnCallBack();
                }
                break;
            case "Btn_EndFullScreen":
                {
                    if (EndFullScreenCallBack != null)
                        EndFullScreenCallBack();
                }
                break;
            case "Btn_SwitchBarActive":
                {
                    // The toggle goes through SetBarActive, so the layout is applied again and the
                    // idle count resets on the next Update if the bar becomes hidden.
                    SetBarActive(!IsBarActive);
                }
                break;
        }
    }

    #endregion //Click
}
