/*
 * Runs the loading phase, batch-downloading queued resources and popping up their progress.
 * Download queues tasks on BatchDownloadTool, and StartDownload sets the start time and then runs
 * the batch. If no tasks are queued, it completes at once. OnAllDownloadComplete waits until
 * MinLoadingDuration has passed since that start, hides the popup and invokes the stored callback
 * once. DownloadVideo runs one mp4 download as its own coroutine, outside the batch.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Battlehub.UIControls;

/// <summary>
/// 掛在 M4SDK 上
/// </summary>
public class DataDownloadBase : MonoBehaviour, IDownloadComplete, IDownloadProgress
{
    /// <summary>
    /// Counted from TimeCounter, which _StartDownload sets, so even an instant completion keeps the
    /// loading popup up this long.
    /// </summary>
    public float MinLoadingDuration = 1f; //最短 loading 時間

    protected float TimeCounter;
    protected IEnumerator ExeCoroutine;
    protected Action OnAllDownloadCompleteCallBack;
    private Coroutine startCoroutine;
    private Coroutine completeCoroutine;

    public void OnTotalProgress(float progress)
    {
        PopupWindow.Message("資源檔案下載中　　　　　" + Method.GetFloatPercentToString(progress, 2));
    }

    public void OnDownloadComplete(DownloadFormat data)
    {
    }

    /// <summary>
    /// 必要資料 還有 Config 的檔案都下載完了
    /// </summary>
    public void OnAllDownloadComplete()
    {
        // Stops a pending start and any earlier completion wait, so only one wait runs and the
        // callback fires at most once per start.
        if (startCoroutine != null)
        {
            StopCoroutine(startCoroutine);
        }
        if (completeCoroutine != null)
        {
            StopCoroutine(completeCoroutine);
        }
        completeCoroutine = StartCoroutine(_OnAllDownloadComplete());
    }
    protected IEnumerator _OnAllDownloadComplete()
    {
        //最短的資料讀取時間
        while (Time.time - TimeCounter < MinLoadingDuration)
        {
            // Example: with a start at 10.0 s, a duration of 1 and the downloads done at 10.3 s,
            // this loops frame by frame until 11.0 s.
            yield return null;
        }

        PopupWindow.Hide();

        //開始顯示遊戲
        if (OnAllDownloadCompleteCallBack != null)
        {
            OnAllDownloadCompleteCallBack();
        }

        // Cleared so that a repeated completion signal does not show the game twice.
        OnAllDownloadCompleteCallBack = null;
    }

    public void StartDownload(Action onAllDownloadCompleteCallBack)
    {
        // This also stops a running DownloadVideo coroutine.
        StopAllCoroutines();
        startCoroutine = StartCoroutine(_StartDownload(onAllDownloadCompleteCallBack));
    }
    protected virtual IEnumerator _StartDownload(Action onAllDownloadCompleteCallBack)
    {
        M4EditorManager.ins.ShowMessage("準備開始下載資源");

        //開始讀取
        TimeCounter = Time.time;
        OnAllDownloadCompleteCallBack = onAllDownloadCompleteCallBack;

        //要先填入任務
        if (BatchDownloadTool.ins.WantToDownloadCount > 0)
        {
            // Tasks must already be queued through Download; this registers this object for the
            // progress and completion callbacks.
            BatchDownloadTool.ins.RegisterProgressCallBack(this);
            BatchDownloadTool.ins.StartDownload();
        }
        else
        {
            // With nothing queued, completion still waits out MinLoadingDuration.
            OnAllDownloadComplete();
        }

        yield return null;
    }

    /// <summary>
    /// 下載物件的狀態不一定，可能不存在(null)、有舊資料，一定會回傳 DownloadFormat
    /// </summary>
    public void Download(string key, string url, AppFileType fileType, Action<DownloadFormat> completeCallBack = null)
    {
        url = CheckURL(url);

        // An empty or non-http URL queues nothing; the callback runs right away with a
        // DoNotDownload result that has no resource.
        if (string.IsNullOrEmpty(url))
        {
            //視為已經有下載了
            DownloadFormat downloadFormat = new DownloadFormat();
            downloadFormat.Key = key;
            downloadFormat.DownloadURL = url;
            downloadFormat.DownloadType = DownloadType.DoNotDownload;
            downloadFormat.Resource = null;

            if (completeCallBack != null)
            {
                completeCallBack(downloadFormat);
            }
            return;
        }

        //web 開頭的不一定是 webview 或是 weblink ，但應該是 APP 端才有需要做的，所以在此略過
        if (fileType == AppFileType.Unknown)
        {
            // An unknown type is skipped silently for webview/weblink URLs; otherwise it is
            // logged, and no callback is ever called.
            if (!url.Contains("webview") && !url.Contains("weblink"))
            {
                Debug.LogError("UnknownfileType : " + Method.GetLogValueFormat("key", key, "url", url));
                return;
            }
        }
        else
        {
            //取下檔名 會自動加上 @2x 區分 
            string fileName = DataDefine.GetFileNameByURL(url, fileType);
            string downloadSavePath = DataDefine.GetLocalPath(fileName);

            // mp4 and gif files are only written to disk; all other types are also cached.
            DownloadHandleMethod downloadHandleMethod = fileType == AppFileType.mp4 || fileType == AppFileType.gif ? DownloadHandleMethod.StoreOnly : DownloadHandleMethod.CacheAndStore;

            //註冊下載任務
            DownloadFormat downloadTask = new DownloadFormat(this, key, url, downloadSavePath, fileTyp: DownloadType.WWWObject, handleMethod: downloadHandleMethod, completeCallBack: completeCallBack);
            // Only queued here; the task runs once StartDownload starts the batch.
            BatchDownloadTool.ins.AddDownloadTask(downloadTask);
        }
    }

    /// <summary>
    /// 單純只下載，下載完就結束
    /// </summary>
    public void DownloadVideo(string key, string url, Action<DownloadFormat> onProgressCallBack, Action<DownloadFormat> completeCallBack = null)
    {
        // Only one video download runs at a time; starting another stops the previous one.
        if (ExeCoroutine != null)
        {
            StopCoroutine(ExeCoroutine);
            ExeCoroutine = null;
        }

        url = CheckURL(url);
        if (string.IsNullOrEmpty(url))
        {
            // Unlike Download, an invalid URL here returns without calling completeCallBack.
            return;
        }

        string downloadSavePath = DataDefine.GetLocalPath(DataDefine.GetFileNameByURL(url, AppFileType.mp4));
        DownloadFormat downloadTask = new DownloadFormat(this, key, url, downloadSavePath, fileTyp: DownloadType.WWWObject, handleMethod: DownloadHandleMethod.StoreOnly, completeCallBack: completeCallBack);
        downloadTask.OnProgressHandle = onProgressCallBack;
        ExeCoroutine = BatchDownloadTool.ins.SingleDownload(downloadTask);
        StartCoroutine(ExeCoroutine);
    }

    public virtual void Clear()
    {
        BatchDownloadTool.ins.Clear();
    }

    protected string CheckURL(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            return "";
        }

        // The substring check lets both http and https through, as well as any URL that contains
        // "http" anywhere.
        if (!url.Contains("http"))
        {
            return "";
        }

        return Method.ParseToRightDownloadPath(url);
    }
}
