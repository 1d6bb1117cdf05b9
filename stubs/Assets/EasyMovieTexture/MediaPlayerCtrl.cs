// Stand-in of EasyMovieTexture's MediaPlayerCtrl, a video device, written from its callers: it loads a file that
// exists (length and size read from an MP4's header), plays, pauses, seeks and ends on the player loop's time;
// a missing file gives the error state. Nothing is decoded or drawn.
using System;
using System.IO;
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public enum MEDIAPLAYER_STATE { NOT_READY, READY, END, PLAYING, PAUSED, STOPPED, ERROR }
    public enum MEDIAPLAYER_ERROR { MEDIA_ERROR_IO = -1004, MEDIA_ERROR_UNKNOWN = 1 }
    public enum MEDIA_SCALE { SCALE_X_TO_Y, SCALE_X_TO_Z }

    public delegate void VideoEnd();
    public delegate void VideoFirstFrameReady();
    public delegate void VideoError(MEDIAPLAYER_ERROR errorCode, MEDIAPLAYER_ERROR errorCodeExtra);

    public string m_strFileName;
    public GameObject[] m_TargetMaterial = new GameObject[0];
    public bool m_bAutoPlay = true;
    public bool m_bLoop;
    public MEDIA_SCALE m_ScaleValue;

    public VideoEnd OnEnd;
    public VideoFirstFrameReady OnVideoFirstFrameReady;
    public VideoError OnVideoError;

    private MEDIAPLAYER_STATE state = MEDIAPLAYER_STATE.NOT_READY;
    private string loaded;
    private float position, duration;
    private int width, height;
    private bool firstFrame;

    private void Start()
    {
        if (m_bAutoPlay && !string.IsNullOrEmpty(m_strFileName) && loaded == null) Load(m_strFileName);
    }

    private void Update()
    {
        if (state != MEDIAPLAYER_STATE.PLAYING) return;
        if (!firstFrame)
        {
            firstFrame = true;
            OnVideoFirstFrameReady?.Invoke();
            return;
        }
        position += Time.deltaTime * 1000f;
        if (position < duration) return;
        if (m_bLoop) { position = 0; return; }
        position = duration;
        state = MEDIAPLAYER_STATE.END;
        OnEnd?.Invoke();
    }

    public void Load(string strFileName)
    {
        m_strFileName = loaded = strFileName;
        position = duration = width = height = 0;
        firstFrame = false;
        string path = strFileName.StartsWith("file://") ? strFileName.Substring(7)
            : Path.IsPathRooted(strFileName) ? strFileName : Path.Combine(Application.streamingAssetsPath, strFileName);
        if (!File.Exists(path))
        {
            Debug.LogError("MediaPlayerCtrl: cannot open " + strFileName);
            state = MEDIAPLAYER_STATE.ERROR;
            OnVideoError?.Invoke(MEDIAPLAYER_ERROR.MEDIA_ERROR_IO, MEDIAPLAYER_ERROR.MEDIA_ERROR_UNKNOWN);
            return;
        }
        ReadHeader(File.ReadAllBytes(path));
        state = MEDIAPLAYER_STATE.READY;
        if (m_bAutoPlay) Play();
    }

    public void Play()
    {
        if (loaded != m_strFileName && !string.IsNullOrEmpty(m_strFileName)) Load(m_strFileName);
        if (state == MEDIAPLAYER_STATE.ERROR || state == MEDIAPLAYER_STATE.NOT_READY) return;
        if (state == MEDIAPLAYER_STATE.END || state == MEDIAPLAYER_STATE.STOPPED) position = 0;
        state = MEDIAPLAYER_STATE.PLAYING;
    }

    public void Pause()
    {
        if (state == MEDIAPLAYER_STATE.PLAYING) state = MEDIAPLAYER_STATE.PAUSED;
    }

    public void Stop()
    {
        if (state == MEDIAPLAYER_STATE.ERROR || state == MEDIAPLAYER_STATE.NOT_READY) return;
        position = 0;
        state = MEDIAPLAYER_STATE.STOPPED;
    }

    public void UnLoad()
    {
        loaded = null;
        position = duration = width = height = 0;
        state = MEDIAPLAYER_STATE.NOT_READY;
    }

    public void SeekTo(int iSeek) => position = Mathf.Clamp(iSeek, 0, duration);
    public int GetSeekPosition() => (int)position;
    public int GetDuration() => (int)duration;
    public float GetSeekBarValue() => duration <= 0 ? 0 : position / duration;
    public void SetSeekBarValue(float fValue) => position = Mathf.Clamp01(fValue) * duration;
    public int GetVideoWidth() => width;
    public int GetVideoHeight() => height;
    public MEDIAPLAYER_STATE GetCurrentState() => state;

    /// Length from the movie header box, size from the first track header box with a picture.
    private void ReadHeader(byte[] b)
    {
        int mvhd = Find(b, "mvhd");
        if (mvhd > 0)
        {
            bool v1 = b[mvhd + 4] == 1;
            int at = mvhd + 8 + (v1 ? 16 : 8);
            double scale = U32(b, at);
            double length = v1 ? (double)U32(b, at + 4) * 4294967296.0 + U32(b, at + 8) : U32(b, at + 4);
            if (scale > 0) duration = (float)(length / scale * 1000.0);
        }
        for (int tkhd = Find(b, "tkhd"); tkhd > 0 && width == 0; tkhd = Find(b, "tkhd", tkhd + 4))
        {
            int at = tkhd + 8 + (b[tkhd + 4] == 1 ? 32 : 20) + 8 + 8 + 36;
            if (at + 8 > b.Length) break;
            width = (int)(U32(b, at) >> 16);
            height = (int)(U32(b, at + 4) >> 16);
        }
    }

    private static int Find(byte[] b, string type, int from = 0)
    {
        for (int i = Math.Max(from, 4); i + 4 <= b.Length; i++)
            if (b[i] == type[0] && b[i + 1] == type[1] && b[i + 2] == type[2] && b[i + 3] == type[3]) return i;
        return -1;
    }

    private static uint U32(byte[] b, int i) => i + 4 > b.Length ? 0 : (uint)(b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]);
}
