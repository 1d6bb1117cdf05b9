/*
 * Wraps a MediaPlayerCtrl in a state machine over VideoStatus. Load, play, pause, stop and unload
 * calls, and button names, move the state; ChangeState shows or hides the bound button, loading
 * and error objects and notifies each registered IVideoPlaybackEvent listener. The player's
 * first-frame, end and error callbacks, set in Init, also advance the state. UpdateFit sizes
 * FitParent and the video plane from the video's aspect ratio, the screen ratio, full-screen mode
 * and the orientation. On every sixth frame Update refreshes the time labels, time bars and
 * listeners and follows device rotation. Init must run before loading so that the callbacks and
 * the base screen size are in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utility;

public class VideoPlaybackCtrller : UIBtnLockBase
{
    /// <summary>
    /// Void means nothing is loaded. Reloading marks a replay after Stop or End, or a resume after
    /// an app pause, so that OnVideoReady does not pause the video again.
    /// </summary>
    public enum VideoStatus
    {
        Void = -1,
        Loading,
        Reloading,
        Ready,
        Playing,
        Pause,
        Stop,
        End,
        Error,
    }

    #region Value

    public VideoStatus PlayerStatus = VideoStatus.Void;

    //設定區
    public bool AutoExeOnStart = false;
    public bool AutoScalePlaneSize = true;
    public bool FitEdge = true;
    public bool AutoPlay = true;
    public bool LoopPlay = false;
    public bool DisableRendererWhenLoading = true;
    public bool FullScreenMode = false;
    public bool AllowAutoExeAppPauseEvent = false;
    public bool AllowRotation = false;
    /// <summary>
    /// At least one of the two must be positive; Init derives the other from the current screen
    /// aspect.
    /// </summary>
    public int ScreenWidth = 0, ScreenHeight = 0;
    /// <summary>
    /// Upper limits on the final width and height in FitParent units. A zero component removes the
    /// limit on that axis, and the limits are ignored in full-screen mode.
    /// </summary>
    public Vector2 MaxSizeValue;
    public DeviceOrientation CurScreenOrientation;
    public List<GameObject> PlayBtns = new List<GameObject>();
    public List<GameObject> PauseBtns = new List<GameObject>();
    public List<GameObject> StopBtns = new List<GameObject>();
    public List<GameObject> ErrorObjs = new List<GameObject>();
    public List<GameObject> LoadingObjs = new List<GameObject>();
    public List<GameObject> FullScreenHideObjs = new List<GameObject>();
    public List<GameObject> FullScreenShowObjs = new List<GameObject>();
    public List<UILabel> TimeLabels = new List<UILabel>();
    public List<NGUIVideoBarCtrller> TimeBar = new List<NGUIVideoBarCtrller>();
    public string VideoPath;
    public string TimeText;
    public string TotalTimeText;
    public Vector2 VideoSize;
    public Transform FitParent;
    public MeshRenderer VideoRenderer;
    public MediaPlayerCtrl.MEDIA_SCALE ScaleType;
    public MediaPlayerCtrl VideoPlayer;


    protected string TimeIntervalString = ":";

    
    protected bool IsAppPaused = false;
    protected bool IsFitHeightBase = false;
    protected bool IsStreamingAssetPath = false;
    /// <summary>
    /// On a reload VideoPath equals this value, so the streaming-asset flag survives and the
    /// shortened path is not given a file prefix.
    /// </summary>
    protected string LoadedVideoPath = null;//上次載入時組成的VideoPath
    /// <summary>
    /// Position in milliseconds to seek to once the first frame is ready; cleared after the seek
    /// and by the Void state.
    /// </summary>
    protected int AssignVideoTime = 0;
    protected string PathFrontWord = "file://";
    
    protected List<IVideoPlaybackEvent> CallBack = new List<IVideoPlaybackEvent>();

    protected DeviceOrientation CurOrientation = DeviceOrientation.Unknown;
    /// <summary>
    /// An unknown size (zero) counts as wide, as does any video whose width is at least its height.
    /// </summary>
    public bool IsWideTypeVideo { get { return !(VideoSize != Vector2.zero) || VideoSize.x >= VideoSize.y; } }
    /// <summary>
    /// For example, 1920x1080 gives about 1.778. The value is 0 until Ready fills VideoSize, and
    /// UpdateFit and the plane buttons use that 0 to skip resizing.
    /// </summary>
    public float VideoSizeRatio { get { return VideoSize != Vector2.zero ? VideoSize.x / VideoSize.y : 0f; } }
    public virtual bool IsTracked { protected get; set; }

    protected Material _VideoMat;
    public Material VideoMat
    {
        get
        {
            // The cache is refreshed from the scale target's renderer on every read while a target
            // exists; otherwise the last cached material is returned.
            if (VideoScaleTarget != null && VideoPlayer.m_TargetMaterial.Length > 0)
            {
                MeshRenderer r = VideoScaleTarget.GetComponent<MeshRenderer>();
                if (r != null)
                    _VideoMat = r.material;
            }
            return _VideoMat;
        }
    }

    protected Transform _ScaleTarget;
    public Transform VideoScaleTarget
    {
        get
        {
            // Cached after the first successful lookup: the transform of the player's first target
            // material.
            if (_ScaleTarget == null)
                if (VideoPlayer != null)
                    if (VideoPlayer.m_TargetMaterial.Length > 0)
                        _ScaleTarget = VideoPlayer.m_TargetMaterial[0].transform;
            return _ScaleTarget;
        }
    }

    #endregion //Value

    #region Init & Clear

    protected virtual void Start()
    {
        // Start does nothing unless AutoExeOnStart is set; then it runs Init and loads the
        // VideoPath set in the inspector.
        if (AutoExeOnStart)
        {
            Init();
            LoadLocalVideo(VideoPath);
        }
    }

    public void Init()
    {
        if (VideoPlayer == null)
        {
            Debug.LogError("Video Player = null");
            return;
        }

        // Only logs; Init continues, and UpdateFit later returns early without a FitParent.
        if (AutoScalePlaneSize || FitEdge)
        {
            if (FitParent == null)
            {
                Debug.LogError("要設置FitParent");
            }
        }

        if (ScreenWidth <= 0 && ScreenHeight <= 0)
        {
            Debug.LogError("要設置寬/高其中一個預設參數");
        }
        else
        {
            // With ScreenHeight 720 on a 1920x1080 screen, ScreenWidth becomes 720 × 1.778 = 1280
            // and height becomes the base. When both values are set, IsFitHeightBase keeps its
            // current value, false by default, so width is the base.
            if (ScreenWidth <= 0)
            {
                IsFitHeightBase = true;
                ScreenWidth = (int)(ScreenHeight * (float)Screen.width / Screen.height);
            }
            else if (ScreenHeight <= 0)
            {
                IsFitHeightBase = false;
                ScreenHeight = (int)(ScreenWidth * (float)Screen.height / Screen.width);
            }
        }

        // The player's own looping is turned off; LoopPlay is handled in OnVideoEnd by replaying
        // through a reload.
        VideoPlayer.m_bLoop = false;
        VideoPlayer.m_ScaleValue = ScaleType;
        VideoPlayer.OnVideoFirstFrameReady = OnVideoReady;
        VideoPlayer.OnEnd = OnVideoEnd;
        // Any error from the player, whatever its codes, moves the state to Error.
        VideoPlayer.OnVideoError = (error, extra) => ChangeState(VideoStatus.Error);

        // Starting in Void clears the size, times, pending seek and texture and hides the
        // renderer.
        ChangeState(VideoStatus.Void);
    }

    public virtual void Clear()
    {
        IsStreamingAssetPath = false;
        VideoPath = null;
        VideoPlayer.OnVideoFirstFrameReady = null;
        VideoPlayer.OnEnd = null;

        // UnloadVideo ends in the Void state, so listeners see the reset.
        UnloadVideo();
    }

    #endregion //Init & Clear

    #region Method

    public void RegisterCallBack(IVideoPlaybackEvent inf)
    {
        // Duplicate registrations are ignored, so a listener is notified once per event.
        if (!CallBack.Contains(inf))
        {
            CallBack.Add(inf);
        }
    }

    public void UnregisterCallBack(IVideoPlaybackEvent inf)
    {
        if (CallBack.Contains(inf))
        {
            CallBack.Remove(inf);
        }
    }

    /// <summary>
    /// Runs ChangeState again with the current state to reapply visibility and notify listeners
    /// again; in Ready this also rereads the duration and size and reapplies full-screen mode.
    /// </summary>
    public void UpdateStatus()
    {
        ChangeState(PlayerStatus);
    }

    /// <summary>
    /// 改變播放器狀態時，執行Active開啟or關閉物件
    /// </summary>
    /// <param name="toState"></param>
    protected virtual void ChangeState(VideoStatus toState)
    {
        // All five object groups are hidden first, and each case re-enables only the ones for its
        // state; Void and Reloading show none.
        PlayerStatus = toState;
        Method.SetObjectsActive(false, PlayBtns);
        Method.SetObjectsActive(false, PauseBtns);
        Method.SetObjectsActive(false, StopBtns);
        Method.SetObjectsActive(false, ErrorObjs);
        Method.SetObjectsActive(false, LoadingObjs);

        switch (PlayerStatus)
        {
            case VideoStatus.Void:
                {
                    // Clearing VideoSize makes VideoSizeRatio 0, so resizing stops until the next
                    // Ready.
                    AssignVideoTime = 0;
                    VideoSize = Vector2.zero;

                    if (VideoRenderer != null)
                    {
                        VideoRenderer.enabled = false;
                    }

                    TimeText = GetTimeFormat(0);
                    TotalTimeText = GetTimeFormat(0);

                    if (VideoMat != null)
                    {
                        VideoMat.mainTexture = null;
                    }
                }
                break;
            case VideoStatus.Loading:
                {
                    if (DisableRendererWhenLoading)
                    {
                        // With DisableRendererWhenLoading set, the renderer is hidden only when a
                        // path is set.
                        if (!string.IsNullOrEmpty(VideoPath))
                        {
                            VideoRenderer.enabled = false;
                        }
                    }

                    TimeText = GetTimeFormat(0);
                    TotalTimeText = GetTimeFormat(0);
                    Method.SetObjectsActive(true, LoadingObjs);
                }
                break;
            case VideoStatus.Reloading:
                {
                    VideoRenderer.enabled = true;
                    TimeText = GetTimeFormat(0);
                    TotalTimeText = GetTimeFormat(0);
                }
                break;
            case VideoStatus.Ready:
                {
                    VideoRenderer.enabled = true;
                    // Ready is passed through within OnVideoReady, which moves straight to Playing
                    // (hiding these buttons); without AutoPlay, the pause that follows shows them
                    // again.
                    if (!AutoPlay)
                    {
                        Method.SetObjectsActive(true, PlayBtns);
                    }

                    // The duration is in milliseconds, which is the unit GetTimeFormat expects.
                    int thousandSec = VideoPlayer.GetDuration();
                    TimeText = GetTimeFormat(0);
                    TotalTimeText = GetTimeFormat(thousandSec);

                    // This is the moment VideoSize becomes non-zero, which releases
                    // WaitForGetVideoRatio and enables UpdateFit.
                    VideoSize = new Vector2(VideoPlayer.GetVideoWidth(), VideoPlayer.GetVideoHeight());

                    // Reapplying the current mode runs UpdateFit with the new size and tells
                    // listeners the mode.
                    EnableFullScreenMode(FullScreenMode);
                }
                break;
            case VideoStatus.Playing:                
                {
                    Method.SetObjectsActive(true, PauseBtns);
                    Method.SetObjectsActive(true, StopBtns);
                }
                break;
            case VideoStatus.Pause:
            case VideoStatus.Stop:
                {
                    Method.SetObjectsActive(true, PlayBtns);
                }
                break;
            case VideoStatus.End:
                {
                    // With LoopPlay the play buttons stay hidden, because OnVideoEnd replays
                    // straight away.
                    if (!LoopPlay)
                    {
                        Method.SetObjectsActive(true, PlayBtns);
                    }
                }
                break;
            case VideoStatus.Error:
                {
                    VideoRenderer.enabled = false;
                    TimeText = GetTimeFormat(0);
                    TotalTimeText = GetTimeFormat(0);
                    Method.SetObjectsActive(true, ErrorObjs);
                }
                break;
        }

        // Listeners are told after the objects have been updated; null entries are skipped.
        for (int i = 0; i < CallBack.Count; i++)
        {
            if (CallBack[i] != null)
            {
                CallBack[i].OnChangeVideoStatus(PlayerStatus, this);
            }
        }
    }

    public void WaitForGetVideoRatio(Action result)
    {
        // StopAllCoroutines ends any earlier wait, and any other coroutine on this component. On
        // an inactive object no wait starts, and result is never invoked.
        if (VideoSize == Vector2.zero)
        {
            StopAllCoroutines();
            if (gameObject.activeInHierarchy)
                StartCoroutine(_WaitForGetVideoRatio(result));
        }
        else
        {
            if (result != null)
                result();
        }
    }

    protected IEnumerator _WaitForGetVideoRatio(Action result)
    {
        // Polls once per frame until Ready sets VideoSize, with no timeout; Void or Error keep it
        // waiting.
        while (VideoSize == Vector2.zero)
        {
            yield return null;
        }
        if (result != null)
            result();
    }

    public virtual void LimitSize(Vector2 value)
    {
        // The limits are applied at once through UpdateFit; they have no effect until the video
        // ratio is known.
        MaxSizeValue = value;
        UpdateFit();
    }

    /// <summary>
    /// 調整子物件比例尺寸
    /// </summary>
    public virtual void UpdateFit()
    {
        if (FitParent == null)
            return;

        // w and h are the plane's scale relative to the base size; a ratio of 0 makes the math
        // meaningless, which is why the scales are applied only when the ratio is non-zero.
        float w = 1f, h = 1f, ratio = VideoSizeRatio;
        // Rotation is reset on every fit; only landscape full-screen rotates the parent again.
        FitParent.localEulerAngles = Vector3.zero;
        if (IsWideTypeVideo)
        {
            if (FullScreenMode)
            {
                switch (CurOrientation)
                {
                    //LandscapeLeft | LandscapeRight
                    case DeviceOrientation.LandscapeLeft:
                    case DeviceOrientation.LandscapeRight:
                        {
                            if (CurOrientation == DeviceOrientation.LandscapeLeft)
                            {
                                //右
                                FitParent.localEulerAngles = Vector3.forward * 270f;
                            }
                            else
                            {
                                //左
                                FitParent.localEulerAngles = Vector3.forward * 90f;
                            }

                            // The plane is rotated so that the video's width runs along the
                            // screen's height. With a 4:3 video (ratio 1.333) and a window ratio
                            // of 0.5625, h = 0.75 exceeds 0.5625, so w becomes 0.75 and h becomes
                            // 0.5625.
                            w = 1f;
                            h = 1f / ratio;
                            if (FitEdge)
                            {
                                float windowRatio = (float)Screen.width / (float)Screen.height;
                                if (h > windowRatio)
                                {
                                    w = windowRatio * ratio;
                                    h = windowRatio;
                                }
                            }
                        }
                        break;
                    default:
                        {
                            //Portrait
                            w = 1f;
                            // w takes the screen's width/height ratio: on a 1080x1920 screen w =
                            // 0.5625, and a 16:9 video gives h ≈ 0.316.
                            h = (w = (float)Screen.width / (float)Screen.height) / ratio;
                        }
                        break;
                }
            }
            else if (IsTracked)
            {
                // A tracked plane keeps unit width, and its height follows the ratio.
                w = 1f;
                h = 1f / ratio;
            }
            else
            {
                h = (w = (float)Screen.width / (float)Screen.height) / ratio;
            }
        }
        else
        {
            // A tall video is scaled to unit height. When not tracked, or in full screen, FitEdge
            // narrows it to the window: ratio 0.75 with a window ratio of 0.5625 gives w = 0.5625
            // and h = 0.75.
            w = ratio;
            h = 1f;

            if (FitEdge)
            {
                if (!IsTracked || FullScreenMode)
                {
                    float windowRatio = (float)Screen.width / (float)Screen.height;
                    if (w > windowRatio)
                    {
                        w = windowRatio;
                        h = windowRatio / ratio;
                    }
                }
            }
        }

        // An unknown size (ratio 0) leaves every scale as it is.
        if (ratio != 0f)
        {
            if (AutoScalePlaneSize)
            {
                // VideoScaleTarget must exist here; it is also read below even when
                // AutoScalePlaneSize is false.
                VideoScaleTarget.localScale = new Vector3(w, h, 1f);
            }

            float scaleValue = 1f, baseValue = IsFitHeightBase ? ScreenHeight : ScreenWidth;
            if (MaxSizeValue != Vector2.zero && !FullScreenMode)
            {
                // These are the final width and height in FitParent units. With a base of 1280, a
                // plane scale of (1, 0.5625) and MaxSizeValue (640, 480), the x factor is 0.5 and
                // the y factor 0.667; the smaller one, 0.5, is kept.
                float curV4Y = baseValue * VideoScaleTarget.localScale.x;
                float curV4Z = baseValue * VideoScaleTarget.localScale.y;

                if (MaxSizeValue.x > 0f && curV4Y > MaxSizeValue.x)
                {
                    scaleValue = MaxSizeValue.x / curV4Y;
                }

                if (MaxSizeValue.y > 0f && curV4Z > MaxSizeValue.y)
                {
                    float fixScale = MaxSizeValue.y / curV4Z;
                    if (scaleValue > fixScale)
                    {
                        scaleValue = fixScale;
                    }
                }
            }

            // The base size is applied uniformly, so both axes keep the proportions set on the
            // plane.
            FitParent.localScale = Vector3.one * baseValue * scaleValue;
        }
    }

    #endregion //Method

    #region CallBack

    protected virtual void OnVideoReady()
    {
        // The status is read before ChangeState overwrites it.
        bool isReload = PlayerStatus == VideoStatus.Reloading;

        // The player was loaded with autoplay forced on, so it is already running. The order goes
        // to Ready, seeks to any pending position, then moves to Playing.
        ChangeState(VideoStatus.Ready);
        if (AssignVideoTime > 0)
        {
            VideoPlayer.SeekTo(AssignVideoTime);
            AssignVideoTime = 0;
        }
        ChangeState(VideoStatus.Playing);

        //目前功能是需要先顯示一幀畫面再等使用者手動撥放
        if (!AutoPlay && !isReload)
        {
            // A replay or resume skips this pause so the video keeps running.
            PauseVideo();
        }

    }

    protected virtual void OnVideoEnd()
    {
        ChangeState(VideoStatus.End);

        if (LoopPlay)
        {
            // The state is End at this point, so PlayVideo restarts the video from the beginning
            // through a reload.
            PlayVideo();
        }
    }

    public void OnSlide(float value)
    {
        // The slider value is passed straight to the player's seek bar.
        if (VideoPlayer != null)
            VideoPlayer.SetSeekBarValue(value);
    }

    #endregion //CallBack

    #region Load & Play

    public virtual void LoadLocalVideo(string path, bool isReload = false, int thousandSec = 0)
    {
        if (VideoPlayer == null)
        {
            Debug.LogError("Video Player = null");
            return;
        }
        // The value is in milliseconds; OnVideoReady seeks to it only when it is greater than 0.
        AssignVideoTime = thousandSec;
        if (isReload)
            ChangeState(VideoStatus.Reloading);
        else
            ChangeState(VideoStatus.Loading);
        if (path != LoadedVideoPath)
            IsStreamingAssetPath = false;
        VideoPath = path;
        // A path containing Application.streamingAssetsPath is marked as a streaming asset and
        // shortened with Method.GetLastCharString; on a later reload the else-if branch only
        // strips a file prefix.
        if (VideoPath.Contains(Application.streamingAssetsPath))
        {
            IsStreamingAssetPath = true;
            VideoPath = Method.GetLastCharString(VideoPath, '/');
        }
        else if (IsStreamingAssetPath)
        {
            if (VideoPath.Contains(PathFrontWord))
                VideoPath = VideoPath.Replace(PathFrontWord, "");
        }
        else
        {
            if (!VideoPath.Contains(PathFrontWord))
                VideoPath = PathFrontWord + VideoPath;
        }

        // Backslashes become forward slashes before the path is stored and loaded.
        VideoPath = VideoPath.Replace("\\", "/");
        LoadedVideoPath = VideoPath;
        Debug.Log("VideoPath = " + VideoPath);
        try
        {
            VideoPlayer.UnLoad();
            // Autoplay is always forced on, whatever AutoPlay says; a paused start is done in
            // OnVideoReady instead.
            VideoPlayer.m_bAutoPlay = true;
            VideoPlayer.Load(VideoPath);
        }
        catch (Exception e)
        {
            // This catches only exceptions thrown by these calls; failures reported later arrive
            // through OnVideoError, set in Init.
            ChangeState(VideoStatus.Error);
            Debug.LogError("Load Video Error : " + e);
        }
    }
    /// <summary>
    /// 停止 / 卸載 視頻
    /// </summary>
    public virtual void UnloadVideo()
    {
        // The player is unloaded only when something may be loaded, but the state always resets to
        // Void.
        if (PlayerStatus != VideoStatus.Void)
            if (VideoPlayer != null)
                VideoPlayer.UnLoad();
        ChangeState(VideoStatus.Void);
    }

    public virtual void PlayVideo()
    {
        // Stop and End reload the video from the start; Ready and Pause resume. Void, Loading,
        // Reloading and Error do nothing.
        switch (PlayerStatus)
        {
            case VideoStatus.Stop:
            case VideoStatus.End:
                LoadLocalVideo(VideoPath, true);
                break;
            case VideoStatus.Ready:
            case VideoStatus.Pause:
                VideoPlayer.Play();
                ChangeState(VideoStatus.Playing);
                break;
            case VideoStatus.Playing:
                break;
        }
    }

    /// <summary>
    /// The position is in milliseconds. Stop and End reload with a pending seek; states not listed
    /// are ignored.
    /// </summary>
    public virtual void PlayVideo(int thousandSec)
    {
        switch (PlayerStatus)
        {
            case VideoStatus.Playing:
                VideoPlayer.SeekTo(thousandSec);
                break;
            case VideoStatus.Ready:
            case VideoStatus.Pause:
                VideoPlayer.SeekTo(thousandSec);
                PlayVideo();
                break;
            case VideoStatus.Stop:
            case VideoStatus.End:
                LoadLocalVideo(VideoPath, true, thousandSec);
                break;
        }
    }

    public virtual void PauseVideo()
    {
        // Only a playing video is paused; in any other state the call does nothing.
        if (PlayerStatus == VideoStatus.Playing)
        {
            VideoPlayer.Pause();
            ChangeState(VideoStatus.Pause);
        }
    }

    public virtual void StopVideo()
    {
        // Only a playing video is stopped; the next PlayVideo then reloads it.
        if (PlayerStatus == VideoStatus.Playing)
        {
            VideoPlayer.Stop();
            ChangeState(VideoStatus.Stop);
        }
    }

    #endregion //Load & Play

    #region ComSetting

    public virtual void EnableFullScreenMode(bool enable)
    {
        // The flag is set first because UpdateFit reads it.
        FullScreenMode = enable;
        UpdateFit();

        Method.SetObjectsActive(enable, FullScreenShowObjs);
        Method.SetObjectsActive(!enable, FullScreenHideObjs);

        for (int i = 0, max = CallBack.Count; i < max; i++)
        {
            if (CallBack[i] != null)
            {
                CallBack[i].OnChangeFullScreenMode(FullScreenMode, this);
            }
        }
    }

    /// <summary>
    /// 設定是否顯示畫面 (不影響聲音)
    /// </summary>
    /// <param name="active"></param>
    public virtual void SetMaterialActive(bool active)
    {
        if (VideoRenderer != null)
        {
            VideoRenderer.enabled = active;
        }
    }

    #endregion //ComSetting

    #region Time Format

    /// <summary>
    /// The milliseconds are first cut to whole seconds by integer division.
    /// </summary>
    protected virtual string GetTimeFormat(int thousandSec)
    {
        int second = thousandSec / 1000;
        int min = (int)Method.ConvertSecondTimeToTargetTimeType(second, Method.TimeType.Minute);
        if (min < 60)
        {
            // The seconds part is second - 60 × min, so 125 seconds with min 2 leaves 5.
            return Method.CombineString(new object[]{
            min, TimeIntervalString,
            Method.GetNumberIndexNameRule(second - 60 * min, 99)
        });
        }
        else
        {
            // From 60 minutes upward the text has hours, remaining minutes and seconds: 3725
            // seconds gives min 62 and hour 1, so the parts are 1, 2 and 5.
            int hour = (int)Method.ConvertSecondTimeToTargetTimeType(second, Method.TimeType.Hour);
            return Method.CombineString(new object[]{
            hour, TimeIntervalString,
            min - hour * 60, TimeIntervalString,
            Method.GetNumberIndexNameRule(second - 60 * min, 99)
        });
        }
    }

    #endregion //Time Format

    #region 被動操作區

    /// <summary>
    /// EventDelegate Call
    /// </summary>
    /// <param name="btnName"></param>
    public virtual void VideoBtnClick(string btnName)
    {
        Debug.Log("VideoBtnClick : " + btnName);
        if (VideoPlayer == null)
        {
            Debug.LogError("Video Player = null");
            return;
        }

        // Clicks are ignored while locked or while the app is paused; otherwise AutoUnlock from
        // the base class runs.
        if (BtnLock || IsAppPaused)
            return;
        AutoUnlock();

        switch (btnName)
        {
            case "PlayBtn":
                PlayVideo();
                break;
            case "PauseBtn":
                PauseVideo();
                break;
            case "StopBtn":
                StopVideo();
                break;
            case "UnloadBtn":
                UnloadVideo();
                break;
            case "LoadBtn":
                LoadLocalVideo(VideoPath);
                break;
            case "EnableFullScreenBtn":
                EnableFullScreenMode(true);
                break;
            case "DisableFullScreenBtn":
                EnableFullScreenMode(false);
                break;
            case "FullScreenBtn":
                EnableFullScreenMode(!FullScreenMode);
                break;
        }

        // Listeners get every processed click name, including names no case handled.
        for (int i = 0, max = CallBack.Count; i < max; i++)
        {
            if (CallBack[i] != null)
            {
                CallBack[i].OnVideoBtnClick(btnName, this);
            }
        }
    }

    #endregion //被動操作區

    #region SystemCall

    protected void OnApplicationPause(bool paused)
    {
        // Only acts when AllowAutoExeAppPauseEvent is set; OnPauseApp and OnResumeApp stay public
        // for manual calls.
        if (AllowAutoExeAppPauseEvent)
        {
            if (paused)
                OnPauseApp();
            else
                OnResumeApp();
        }
    }

    public virtual void OnPauseApp()
    {
        //沒有暫停中 = 開始暫停
        if (!IsAppPaused)
        {
            IsAppPaused = true;
            if (PlayerStatus == VideoStatus.Playing)
            {
                // Order matters: UnloadVideo passes through Void, which zeroes AssignVideoTime, so
                // the saved position is written back afterwards.
                int thousandSec = VideoPlayer.GetSeekPosition();
                UnloadVideo();
                AssignVideoTime = thousandSec;
            }
        }
    }

    public virtual void OnResumeApp()
    {
        //有在暫停 = 繼續進行
        if (IsAppPaused)
        {
            IsAppPaused = false;
            // Only a saved position above 0 triggers a reload; a video unloaded at position 0
            // stays in Void, and a video that was not playing was never unloaded.
            if (AssignVideoTime > 0)
            {
                LoadLocalVideo(VideoPath, true, AssignVideoTime);
            }
        }
    }

    protected virtual void Update()
    {
        // Runs on one frame in six, about ten times a second at 60 fps.
        if (Time.frameCount % 6 == 0)
        {
            if (VideoPlayer == null || IsAppPaused)
                return;

            if (FullScreenMode && AllowRotation)
            {
                // The orientation is polled only in full screen with AllowRotation. A change
                // refits first, then notifies listeners.
                CurScreenOrientation = Input.deviceOrientation;
                if (CurOrientation != CurScreenOrientation)
                {
                    CurOrientation = CurScreenOrientation;
                    UpdateFit();

                    for (int i = 0, max = CallBack.Count; i < max; i++)
                    {
                        if (CallBack[i] != null)
                        {
                            CallBack[i].OnChangeScreenOrientation(CurOrientation, this);
                        }
                    }
                }
            }

            // The position is read in every state, including Void, so the label text follows
            // whatever the player reports.
            TimeText = GetTimeFormat(VideoPlayer.GetSeekPosition());
            for (int i = 0, max = TimeLabels.Count; i < max; i++)
            {
                if (TimeLabels[i] != null)
                {
                    TimeLabels[i].text = TimeText;
                }
            }

            for (int i = 0, max = CallBack.Count; i < max; i++)
            {
                if (CallBack[i] != null)
                {
                    CallBack[i].OnUpdateVideoTime(TimeText, TotalTimeText, this);
                }
            }

            if (TimeBar != null)
            {
                float timeBarValue = VideoPlayer.GetSeekBarValue();
                if (PlayerStatus == VideoStatus.End)
                    timeBarValue = 1f;
                for (int i = 0, max = TimeBar.Count; i < max; i++)
                {
                    if (TimeBar[i] != null)
                    {
                        // A bar the user is dragging is left alone and only logged, so playback
                        // does not fight the drag.
                        if (TimeBar[i].IsHumanCtrl)
                        {
                            Debug.Log("<<TimeBar IsHumanCtrl>> " + Method.GetLogValueFormat("PlayerStatus", PlayerStatus, "BarValue", timeBarValue));

                        }
                        else
                        {
                            TimeBar[i].SliderValue = timeBarValue;
                        }
                    }
                }
                // Listeners get the value even when every bar skipped it.
                for (int i = 0, max = CallBack.Count; i < max; i++)
                {
                    if (CallBack[i] != null)
                    {
                        CallBack[i].OnUpdateVideoTimeBarValue(timeBarValue, this);
                    }
                }
            }
        }
    }
    #endregion //System
}
