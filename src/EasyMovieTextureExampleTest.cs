/*
 * Test component that sets a video path on a VideoPlaybackCtrller at Start and loads it. With
 * VideoPath empty, a fixed local path is built from TestVideoIndex (1 to 4). Otherwise VideoPath
 * is used, prefixed with streamingAssetsPath when StreamingAssetPath is set.
 */
using UnityEngine;

// Suppressing unused variable warning
#pragma warning disable 0168
#pragma warning disable 0219

public class EasyMovieTextureExampleTest : MonoBehaviour {

	[RangeAttribute(1, 4)]
	public int TestVideoIndex = 1;

    public bool StreamingAssetPath;
    public VideoPlaybackCtrller Ctrller;
    public string VideoPath;

    void Start ()
    {
        if (string.IsNullOrEmpty(VideoPath))
            Ctrller.VideoPath = "D:/SourceTreeProject/PelbetecPlus/Assets/Test/Video/Video_" + Method.GetNumberIndexNameRule(TestVideoIndex) + ".mp4";
        else
        {
            if (StreamingAssetPath)
                VideoPath = Application.streamingAssetsPath + VideoPath;

            Ctrller.VideoPath = VideoPath;
        }
        Test();
    }

    [ContextMenu("TEST")]
    void Test()
    {
        Ctrller.Init();
        Ctrller.LoadLocalVideo(Ctrller.VideoPath, false);
    }
}

#pragma warning restore 0219
#pragma warning restore 0168
