using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// Downloads from the API server stand-in and file://, stored, versioned and reported.
public class DownloadTests : StandInWorld
{
    /// <summary>
    /// Files keeps completions in arrival order, so a test can compare keys against the order tasks
    /// were added. Progress holds only the latest total.
    /// </summary>
    class Caller : IDownloadComplete, IDownloadProgress
    {
        public List<DownloadFormat> Files = new List<DownloadFormat>();
        public bool AllDone;
        public float Progress;
        public void OnDownloadComplete(DownloadFormat data) => Files.Add(data);
        public void OnAllDownloadComplete() => AllDone = true;
        public void OnTotalProgress(float progress) => Progress = progress;
    }

    /// <summary>
    /// The server is started in the constructor, so it runs for every test.
    /// </summary>
    public DownloadTests() => ApiServerRunner.Start();

    [Fact]
    public void ABatchStoresServerAndLocalFilesAndReportsProgress()
    {
        string local = Path.Combine(DataRoot, "note.txt");
        Directory.CreateDirectory(DataRoot);
        File.WriteAllText(local, "hello");
        string store = Application.persistentDataPath + "/download/";
        var caller = new Caller();
        // The progress callback is registered before tasks are added and started.
        BatchDownloadTool.ins.RegisterProgressCallBack(caller);
        BatchDownloadTool.ins.AddDownloadTask(caller, "frame", "https://api.service.example/files/images/frame_a.png", store + "frame_a.png", DownloadType.WWWObject, DownloadHandleMethod.StoreOnly);
        BatchDownloadTool.ins.AddDownloadTask(caller, "note", "file://" + local, store + "note.txt", DownloadType.WWWObject, DownloadHandleMethod.StoreOnly);
        BatchDownloadTool.ins.StartDownload();
        Assert.True(Player.RunUntil(() => caller.AllDone, 600));
        // Completions arrive in the order the tasks were added, server file first, local file
        // second.
        Assert.Equal(new[] { "frame", "note" }, caller.Files.ConvertAll(f => f.Key));
        // After all files complete, the last reported total is exactly 1.
        Assert.Equal(1f, caller.Progress);
        Assert.Equal("hello", File.ReadAllText(store + "note.txt"));
        // LoadImage returns true only for bytes that decode as an image, so the stored file holds
        // the downloaded PNG.
        Assert.True(new Texture2D(2, 2).LoadImage(File.ReadAllBytes(store + "frame_a.png")));
    }

    [Fact]
    public void ARequestSavesItsFileAndVersion()
    {
        string path = WWWMethod.LocalFolder + "intro.png";
        Texture2D image = null;
        // The chain sets the URL, the save path and the version 2 before GetImage starts the
        // request.
        WWWMethod.NewRequest("https://api.service.example/files/images/intro.png").SaveToPath(path).CompareFileVersion(2f).GetImage(t => image = t);
        Assert.True(Player.RunUntil(() => image != null, 600));
        Assert.True(image.width > 0 && File.Exists(path));
        // The version is kept in PlayerPrefs under "RequestVersionKey_" plus the save path.
        Assert.Equal(2f, PlayerPrefs.GetFloat("RequestVersionKey_" + path));
        // An equal version gives false. The newer version 3 gives true and, with the flag set, the
        // stored file is gone afterwards.
        Assert.False(WWWMethod.CompareVersion(2f, path, true));
        Assert.True(WWWMethod.CompareVersion(3f, path, true));
        Assert.False(File.Exists(path));
    }

    [Fact]
    public void AMissingFileReportsItsError()
    {
        var caller = new Caller();
        // No store path is given and no progress callback is registered for this task.
        BatchDownloadTool.ins.AddDownloadTask(caller, "gone", "https://api.service.example/files/images/none.png", DownloadType.WWWObject);
        BatchDownloadTool.ins.StartDownload();
        Assert.True(Player.RunUntil(() => caller.AllDone, 600));
        // A failed file is still reported through OnDownloadComplete, with HasError status and
        // DownloadFailure, and AllDone still fires.
        var missing = Assert.Single(caller.Files);
        Assert.Equal(DonwloadStatus.HasError, missing.Status);
        Assert.Equal(DownloadErrorType.DownloadFailure, missing.ErrorInfo.ErrorType);
    }

    [Fact]
    public void AVideoDownloadReportsItsProgress()
    {
        int progressCalls = 0;
        DownloadFormat done = null;
        new GameObject("data").AddComponent<DataDownloadBase>().DownloadVideo("promo", "https://api.service.example/files/video/promo.mp4", f => progressCalls++, f => done = f);
        Assert.True(Player.RunUntil(() => done != null, 600));
        Assert.Equal(DonwloadStatus.Success, done.Status);
        Assert.True(progressCalls > 0);
    }

    [Fact]
    public void AVideoStillDownloadingWhenAllCompleteRunsStillCallsBack()
    {
        DownloadFormat done = null;
        var data = new GameObject("data").AddComponent<DataDownloadBase>();
        // OnAllDownloadComplete is called while the video is still downloading. The video's own
        // callback must still arrive later with Success.
        data.DownloadVideo("promo", "https://api.service.example/files/video/promo.mp4", null, f => done = f);
        data.OnAllDownloadComplete();
        Assert.True(Player.RunUntil(() => done != null, 600));
        Assert.Equal(DonwloadStatus.Success, done.Status);
    }

    [Fact]
    public void AListCallsItsCallbackOnceFinished()
    {
        // Nullable, so the poll can tell "no answer yet" apart from NoError.
        DownloadErrorType? result = null;
        var list = new GameObject("list").AddComponent<ListDownloadBase>();
        // GetLocalPath builds the store path from the file name.
        list.SetDownloadData("frame", "https://api.service.example/files/images/frame_a.png", list.GetLocalPath("frame_a.png"), 0, DownloadType.WWWObject, DownloadHandleMethod.StoreOnly);
        list.StartDownload(e => result = e);
        Assert.True(Player.RunUntil(() => result != null, 600));
        Assert.Equal(DownloadErrorType.NoError, result);
    }
}
