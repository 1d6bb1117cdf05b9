/*
 * Tests for local video playback through VideoPlaybackCtrller, including its status flow, time
 * label, time bar, play and pause icons and the control bar. Scene wires a media player, NGUI
 * widgets and button delegates around the controller, and a Log component records each status
 * change and button name in order. Tests then step frames or time and compare the log with the
 * expected sequences. Seeking is driven by pointer presses at screen x positions, which line up
 * with the bar because the constructor sets up a pixel-exact camera.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// A local video loads, plays, pauses, seeks and ends on the loop; labels and bars follow; a missing file shows
/// the error state.
public class VideoTests : NguiWorld
{
    /// <summary>
    /// Records status names and clicked button names in the order the controller reports them. The
    /// other events are ignored.
    /// </summary>
    class Log : MonoBehaviour, IVideoPlaybackEvent
    {
        public readonly List<string> Got = new List<string>();
        public void OnChangeVideoStatus(VideoPlaybackCtrller.VideoStatus status, VideoPlaybackCtrller target) => Got.Add(status.ToString());
        public void OnChangeFullScreenMode(bool isFullScreenMode, VideoPlaybackCtrller target) { }
        public void OnChangeScreenOrientation(DeviceOrientation orientation, VideoPlaybackCtrller target) { }
        public void OnUpdateVideoTime(string curTime, string totalTime, VideoPlaybackCtrller target) { }
        public void OnUpdateVideoTimeBarValue(float timeBarValue, VideoPlaybackCtrller target) { }
        public void OnVideoBtnClick(string btnName, VideoPlaybackCtrller target) => Got.Add(btnName);
    }

    /// The server stand-in's 5-second clip.
    static readonly string Promo = Path.Combine(ApiServerRunner.DataDir, "files", "video", "promo.mp4");

    VideoPlaybackCtrller ctrl;
    NGUIVideoBarCtrller bar;
    UILabel label;
    UIButton pauseBtn;
    GameObject playIcon, pauseIcon, loading, error, thumb;
    readonly Log log;

    public VideoTests()
    {
        // An NGUI camera: orthographic, one unit a pixel.
        var cam = Object.FindObjectOfType<UICamera>().cachedCamera;
        cam.orthographic = true;
        // A half-height of 540 gives a 1080-pixel-high view, the same as the controller's
        // ScreenHeight.
        cam.orthographicSize = 540;
        log = Obj("Log").AddComponent<Log>();
    }

    /// The video's scene: player and plane, play/pause/loading/error objects, a time label and bar; the example loads path.
    void Scene(string path, bool autoPlay = true)
    {
        var media = Obj("Media").AddComponent<MediaPlayerCtrl>();
        var plane = Obj("Plane", media.transform);
        plane.AddComponent<MeshRenderer>();
        media.m_TargetMaterial = new[] { plane };
        label = Widget<UILabel>("Time");
        bar = Scripted<NGUIVideoBarCtrller>("Bar", b =>
        {
            var bg = Widget<UISprite>("BG", b.transform, 500, 20);
            bg.gameObject.AddComponent<BoxCollider>();
            b.backgroundWidget = bg;
            b.foregroundWidget = Widget<UISprite>("FG", b.transform, 500, 20);
            thumb = Obj("Thumb", b.transform);
            thumb.AddComponent<BoxCollider>();
            b.thumb = thumb.transform;
        });
        playIcon = Obj("PlayIcon");
        pauseIcon = Obj("PauseIcon");
        loading = Obj("Loading");
        error = Obj("Error");
        ctrl = Scripted<VideoPlaybackCtrller>("Video", c =>
        {
            c.VideoPlayer = media;
            c.VideoRenderer = plane.GetComponent<MeshRenderer>();
            c.FitParent = media.transform;
            c.ScreenHeight = 1080;
            c.AutoPlay = autoPlay;
            c.PlayBtns.Add(playIcon);
            c.PauseBtns.Add(pauseIcon);
            c.LoadingObjs.Add(loading);
            c.ErrorObjs.Add(error);
            c.TimeLabels.Add(label);
            c.TimeBar.Add(bar);
            c.RegisterCallBack(log);
        });
        // OnSlide receives the bar's current value, so moving the bar seeks the video.
        var seek = new EventDelegate(ctrl, "OnSlide");
        seek.parameters[0] = new EventDelegate.Parameter(bar, "value");
        bar.onChange.Add(seek);
        pauseBtn = Obj("PauseBtn").AddComponent<UIButton>();
        // The click passes the button object's name, "PauseBtn", which then shows up in the log.
        var click = new EventDelegate(ctrl, "VideoBtnClick");
        click.parameters[0] = new EventDelegate.Parameter(pauseBtn.gameObject, "name");
        pauseBtn.onClick.Add(click);
        Scripted<EasyMovieTextureExampleTest>("Example", e => { e.Ctrller = ctrl; e.VideoPath = path; });
    }

    /// The video plane, named as the button it stands for.
    VideoPlaneBtnCtrller Plane(string name) => Scripted<VideoPlaneBtnCtrller>(name, p => p.VideoCtrller = ctrl);

    static void PressAt(GameObject go, float screenX, bool pressed = true)
    {
        // y = 540 is the vertical middle of the 1080-pixel screen, where the bar sits.
        Input.mousePosition = new Vector3(screenX, 540);
        UICamera.StandInPress(go, pressed);
    }

    [Fact]
    public void LocalVideoPlaysPausesSeeksAndEnds()
    {
        Scene(Promo);
        var play = Plane("PlayBtn");
        Assert.True(Player.RunUntil(() => ctrl.PlayerStatus == VideoPlaybackCtrller.VideoStatus.Playing, 10));
        // The 5-second clip's total time is shown as minutes and seconds.
        Assert.Equal("0:05", ctrl.TotalTimeText);
        Assert.True(pauseIcon.activeSelf && !playIcon.activeSelf && !loading.activeSelf);

        // After 2.5 s the label shows "0:02", so seconds are truncated. The bar is about 2.5 / 5 =
        // 0.5, and the foreground width follows it as round(500 × value).
        Player.RunFor(2.5f);
        Assert.Equal("0:02", label.text);
        Assert.InRange(bar.value, 0.46f, 0.52f);
        Assert.Equal(Mathf.RoundToInt(500 * bar.value), bar.foregroundWidget.width);

        // While paused for 1 s, the time label does not advance and the play icon replaces the
        // pause icon.
        UICamera.StandInClick(pauseBtn.gameObject);
        Player.RunFor(1f);
        Assert.Equal("0:02", label.text);
        Assert.True(playIcon.activeSelf && !pauseIcon.activeSelf);

        // The bar's background spans screen x 710 to 1210: a press at 1110 seeks to 80%.
        PressAt(bar.backgroundWidget.gameObject, 1110);
        PressAt(bar.backgroundWidget.gameObject, 1110, false);
        // (1110 − 710) / 500 = 0.8 of 5 s gives 4 s, so the label reads "0:04" and the bar reads
        // 0.8.
        Player.Frames(6);
        Assert.Equal("0:04", label.text);
        Assert.Equal(0.8f, bar.value, 3);

        UICamera.StandInClick(play.gameObject);
        Assert.True(Player.RunUntil(() => ctrl.PlayerStatus == VideoPlaybackCtrller.VideoStatus.End, 90));
        Player.Frames(6);
        Assert.Equal("0:05", label.text);
        Assert.Equal(1f, bar.value);
        Assert.True(playIcon.activeSelf && !pauseIcon.activeSelf);
        // The expected log: load, play, pause by the named button, play again by the play plane,
        // then end.
        Assert.Equal(new[] { "Void", "Loading", "Ready", "Playing", "Pause", "PauseBtn", "Playing", "PlayBtn", "End" }, log.Got);
    }

    [Fact]
    public void ALocalVideoLoadedAfterAStreamingAssetIsOpenedAsAFile()
    {
        // A video under the streaming assets folder is given to the player by its bare file name.
        File.Copy(Promo, Application.streamingAssetsPath + "/promo.mp4");
        Scene(Application.streamingAssetsPath + "/promo.mp4");
        Assert.True(Player.RunUntil(() => ctrl.PlayerStatus == VideoPlaybackCtrller.VideoStatus.Playing, 10));
        Assert.Equal("promo.mp4", ctrl.VideoPlayer.m_strFileName);

        // The next video is a plain local file, loaded without clearing the player first.
        ctrl.VideoPath = Promo;
        UICamera.StandInClick(Plane("LoadBtn").gameObject);
        Assert.True(Player.RunUntil(() => ctrl.PlayerStatus == VideoPlaybackCtrller.VideoStatus.Playing, 10));
        // A plain local path is given to the player as a file URL with forward slashes.
        Assert.Equal("file://" + Promo.Replace("\\", "/"), ctrl.VideoPlayer.m_strFileName);
    }

    [Fact]
    public void MissingFileShowsTheErrorState()
    {
        Scene(Path.Combine(DataRoot, "missing.mp4"));
        Player.Frames(3);
        // A missing file reaches Error within three frames. Only the error object is shown, and
        // the total time stays "0:00".
        Assert.Equal(VideoPlaybackCtrller.VideoStatus.Error, ctrl.PlayerStatus);
        Assert.True(error.activeSelf && !loading.activeSelf && !playIcon.activeSelf && !pauseIcon.activeSelf);
        Assert.Equal("0:00", ctrl.TotalTimeText);
    }

    [Fact]
    public void AHeldBarIsNotMovedByPlaybackAndItsThumbDragSeeks()
    {
        Scene(Promo);
        // After 1.05 s the bar is at about 0.21 of the clip.
        Player.RunFor(1.05f);
        float before = bar.value;
        PressAt(thumb, 800);
        // A 100-pixel drag on the 500-pixel bar moves it by 0.2, and 12 frames of playback do not
        // move it while it is held.
        UICamera.StandInDrag(thumb, new Vector2(100, 0));
        Assert.Equal(before + 0.2f, bar.value, 3);
        Player.Frames(12);
        Assert.Equal(before + 0.2f, bar.value, 3);
        Assert.True(bar.IsHumanCtrl);
        // Releasing seeks to the dragged spot. The bar then moves forward from that spot, past the
        // +0.2 mark.
        PressAt(thumb, 900, false);
        Player.Frames(12);
        Assert.InRange(bar.value, before + 0.26f, before + 0.3f);
    }

    [Fact]
    public void WithoutAutoPlayTheFirstFrameShowsPausedAndAnEndedVideoPlaysAgainFromTheStart()
    {
        // Without AutoPlay, the first frame shows as paused with the play icon visible.
        Scene(Promo, autoPlay: false);
        Player.Frames(6);
        Assert.Equal(VideoPlaybackCtrller.VideoStatus.Pause, ctrl.PlayerStatus);
        Assert.True(playIcon.activeSelf);
        var play = Plane("PlayBtn");
        UICamera.StandInClick(play.gameObject);
        Assert.True(Player.RunUntil(() => ctrl.PlayerStatus == VideoPlaybackCtrller.VideoStatus.End, 400));
        Player.RunFor(0.3f);
        // Pressing play after the end logs "Reloading", and the video starts again from zero, so
        // 1.2 s later the label reads "0:01".
        UICamera.StandInClick(play.gameObject);
        Player.RunFor(1.2f);
        Assert.Equal(VideoPlaybackCtrller.VideoStatus.Playing, ctrl.PlayerStatus);
        Assert.Equal("0:01", label.text);
        Assert.Equal(new[] { "Void", "Loading", "Ready", "Playing", "Pause", "Playing", "PlayBtn", "End", "Reloading", "PlayBtn", "Ready", "Playing" }, log.Got);
    }

    [Fact]
    public void ControlBarHidesAfterItsDurationOnlyWhilePlaying()
    {
        var panel = Obj("Panel");
        // Both transform data arrays are built from the same panel transform.
        var barCtrl = Scripted<VideoBarCtrller>("Bar", b =>
        {
            b.BarActivePanel = panel;
            b.BarTransData = new[] { new TransformData(panel.transform) };
            b.BtnTransData = new[] { new TransformData(panel.transform) };
        });
        bool paused = false;
        barCtrl.PauseBtnCallBack = () => paused = true;
        // The switch button shows the panel. While not playing, it stays shown even after 6 s.
        UICamera.StandInClick(Button("Btn_SwitchBarActive", barCtrl).gameObject);
        Assert.True(panel.activeSelf);
        Player.RunFor(6f);
        Assert.True(panel.activeSelf);
        // Once playing, the panel is hidden between 4.9 and 5.1 s later.
        barCtrl.IsPlaying = true;
        Player.RunFor(4.9f);
        Assert.True(panel.activeSelf);
        Player.RunFor(0.2f);
        Assert.False(panel.activeSelf);
        // The PauseBtn click runs the PauseBtnCallBack delegate.
        UICamera.StandInClick(Button("PauseBtn", barCtrl).gameObject);
        Assert.True(paused);
    }
}
