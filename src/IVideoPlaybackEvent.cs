using UnityEngine;

/// <summary>
/// Listener of a VideoPlaybackCtrller: status, full-screen, orientation, time and button changes.
/// </summary>
public interface IVideoPlaybackEvent
{
    void OnChangeVideoStatus(VideoPlaybackCtrller.VideoStatus status, VideoPlaybackCtrller target);
    void OnChangeFullScreenMode(bool isFullScreenMode, VideoPlaybackCtrller target);
    void OnChangeScreenOrientation(DeviceOrientation orientation, VideoPlaybackCtrller target);
    void OnUpdateVideoTime(string curTime, string totalTime, VideoPlaybackCtrller target);
    void OnUpdateVideoTimeBarValue(float timeBarValue, VideoPlaybackCtrller target);
    void OnVideoBtnClick(string btnName, VideoPlaybackCtrller target);
}

// Named only by the video files' using lines.
namespace Utility { }
