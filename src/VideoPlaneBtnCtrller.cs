/*
 * Makes a clickable video plane. Mouse-up or an OnClick message on this object sends the object's
 * name to the linked VideoPlaybackCtrller as a button name. While enabled, the component is
 * registered as a playback listener, and every status change rescales the collider target and the
 * icon to the video's aspect ratio.
 */
using UnityEngine;

public class VideoPlaneBtnCtrller : UIBtnLockBase, IVideoPlaybackEvent
{
    #region Value

    public VideoPlaybackCtrller VideoCtrller;
    public bool AllowClick = true;
    public bool FitHeight = true;
    /// <summary>
    /// Base scales that UpdateSize multiplies or divides by the width/height ratio on one axis.
    /// </summary>
    public float ColBaseScale = 0.01f;
    public float IconBaseScale = 0.2f;
    /// <summary>
    /// When false, the collider keeps whatever scale it already has.
    /// </summary>
    public bool ScaleColWithVideoPlane = false;
    public Transform ColTarget;
    public Transform IconTarget;

    #endregion //Val

    #region Event CallBack

    public void OnChangeVideoStatus(VideoPlaybackCtrller.VideoStatus status, VideoPlaybackCtrller target)
    {
        UpdateSize();
    }
    public void OnChangeFullScreenMode(bool isFullScreenMode, VideoPlaybackCtrller target)
    {
    }
    public void OnChangeScreenOrientation(DeviceOrientation orientation, VideoPlaybackCtrller target)
    {
    }
    public void OnUpdateVideoTime(string curTime, string totalTime, VideoPlaybackCtrller target)
    {
        
    }
    public void OnUpdateVideoTimeBarValue(float timeBarValue, VideoPlaybackCtrller target)
    {

    }
    public void OnVideoBtnClick(string btnName, VideoPlaybackCtrller target)
    {
    }
    #endregion //Event CallBack

    #region Set

    private void UpdateSize()
    {
        // The ratio is width over height and stays 0 until the controller reaches Ready, so
        // nothing is rescaled before the video size is known.
        float ratio = VideoCtrller.VideoSizeRatio;
        if (ratio != 0f)
        {
            // For a 9:16 video the ratio is 0.5625: the collider x becomes 0.01 × 0.5625 ≈ 0.0056
            // and the icon x becomes 0.2 / 0.5625 ≈ 0.356.
            if (ratio < 1f)
            {
                if (ScaleColWithVideoPlane)
                    ColTarget.localScale = new Vector3(ColBaseScale * ratio, ColBaseScale, 1f);
                if (IconTarget != null)
                    IconTarget.localScale = new Vector3(IconBaseScale / ratio, IconBaseScale, 1f);
            }
            else
            {
                // For a 16:9 video the ratio is about 1.778: the collider y becomes 0.01 / 1.778 ≈
                // 0.0056 and the icon y becomes 0.2 × 1.778 ≈ 0.356.
                if (ScaleColWithVideoPlane)
                    ColTarget.localScale = new Vector3(ColBaseScale, ColBaseScale / ratio, 1f);
                if (IconTarget != null)
                    IconTarget.localScale = new Vector3(IconBaseScale, IconBaseScale * ratio, 1f);
            }
        }
    }

    #endregion //Set
    
    #region System

    private void OnMouseUp()
    {
        if (AllowClick)
        {
            if (BtnLock)
                return;
            AutoUnlock();

            // The GameObject's name acts as the button name, so it must match a case in
            // VideoBtnClick, such as "PlayBtn", to trigger an action.
            VideoCtrller.VideoBtnClick(gameObject.name);
        }
    }

    private void OnClick()
    {
        if (AllowClick)
        {
            if (BtnLock)
                return;
            AutoUnlock();

            VideoCtrller.VideoBtnClick(gameObject.name);
        }
    }


    private void Awake()
    {
        if (VideoCtrller == null)
        {
            Debug.LogError("VideoCtrller = null");
            // Without a controller the component logs the problem and removes itself at once.
            DestroyImmediate(this);
            return;
        }
        if (ColTarget == null) 
            ColTarget = transform;
    }

    private void OnEnable()
    {
        VideoCtrller.RegisterCallBack(this);
        // Registration alone would miss a size that was already known, so the size is applied here
        // as well.
        UpdateSize();
    }

    private void OnDisable()
    {
        // Unregistering keeps the controller from calling a disabled listener.
        VideoCtrller.UnregisterCallBack(this);
    }

    #endregion //System
}
