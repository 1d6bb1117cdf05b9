/*
 * Reads list files into a grid, turns each row into a DownloadFormat kept in FileDataList, and
 * hands the rows that need downloading to BatchDownloadTool. A list given by path or URL is queued
 * in PendingDownloadUrl and fetched by DownloadList, which removes it from the queue once it is
 * parsed; a TextAsset is parsed at once. StartDownload waits until that queue is empty, then
 * starts the batch, and OnAllDownloadComplete reports ErrorType to the saved callback. Subclasses
 * adapt it through FilterURL, DownloadErrorHandle and the other virtual hooks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ListDownloadBase : StatePattenBase, IDownloadComplete {

    #region Variable

    public virtual bool IsDownloading { get; protected set; }

    /// <summary>
    /// When false every downloadable row gets FileSize 0, so those rows add nothing to
    /// TotalByteSize.
    /// </summary>
    public bool DoCheckByte = false;
    /// <summary>
    /// If set, DownloadList calls it with the list's WWW progress once per frame until that list
    /// finishes.
    /// </summary>
    public Action<float> LoadingListProgress;

    /// <summary>
    /// Every recorded row by key, DoNotDownload and ValueOnly rows included; OnDownloadComplete can
    /// also add entries here.
    /// </summary>
    protected Dictionary<string, DownloadFormat> FileDataList = new Dictionary<string, DownloadFormat>();
    /// <summary>
    /// Lists still to be fetched, keyed by the string passed to SetupDownloadList. An entry leaves
    /// only when its text loads, so a failed list stays here and keeps WaitForListReady waiting.
    /// </summary>
    protected Dictionary<string, DonwloadStatusInfo> PendingDownloadUrl = new Dictionary<string, DonwloadStatusInfo>();
    /// <summary>
    /// Guards WaitForListReady so only one wait runs at a time.
    /// </summary>
    protected bool IsPending = false;
    protected int TotalByteSize = 0;
    protected DownloadErrorType ErrorType;
    protected Action<DownloadErrorType> CompleteCallBack;
    #endregion

    #region Public 

    /// <summary>
    /// A null asset is ignored; otherwise the text is parsed right away, with no pending entry.
    /// </summary>
    public virtual void SetupDownloadList(TextAsset textFile, params string[] filterKey) {
        if (textFile != null) {
            ParseText(textFile.text, Method.GetClassList<string>(filterKey));
        }
    }

    /// <summary>
    /// If the resolved path is empty, the entry is marked LocalFileNotExist, passed to
    /// DownloadErrorHandle and left pending. Calling again with a string already queued reuses its
    /// entry and starts another DownloadList.
    /// </summary>
    public virtual void SetupDownloadList(string localPathOrURL, params string[] filterKey) {
        //清理緩存
        Caching.ClearCache();
        string path = Method.ParseToRightDownloadPath(localPathOrURL, false);
        //判斷有沒有加入過字典防止重複
        if (!PendingDownloadUrl.ContainsKey(localPathOrURL)) {
            PendingDownloadUrl.Add(localPathOrURL, new DonwloadStatusInfo(path, filterKey));
        }
        if (string.IsNullOrEmpty(path)) {
            PendingDownloadUrl[localPathOrURL].SetErrorInfo(DownloadErrorType.LocalFileNotExist, "");
            DownloadErrorHandle(PendingDownloadUrl[localPathOrURL].ErrorInfo);
        }
        else {
            StartCoroutine(DownloadList());
        }
    }

    /// <summary>
    /// The callback is called with the error type once the list has finished. The actual start
    /// waits until every pending list has been parsed.
    /// </summary>
    public void StartDownload(Action<DownloadErrorType> completeCallBack = null) {
        // IsDownloading is set at once. A second call while a wait is running replaces
        // CompleteCallBack but starts no second wait, so the latest callback is the one
        // OnAllDownloadComplete calls.
        IsDownloading = true;
        CompleteCallBack = completeCallBack;
        StartCoroutine(WaitForListReady());
    }
    #endregion

    #region Protected

    protected IEnumerator WaitForListReady() {
        if (!IsPending) {
            IsPending = true;
            // Checked once per end of frame; the batch starts only after every queued list has
            // been parsed and removed.
            while (PendingDownloadUrl.Count > 0) {
                yield return WaitForEOF;
            }
            StartDownloadListObj();
            IsPending = false;
        }
    }

    protected void StartDownloadListObj() {
        // With no rows recorded, the batch tool is not started and completion is reported at once
        // with NoFileDataList.
        if (FileDataList.Count > 0) {
            ErrorType = DownloadErrorType.NoError;
            BatchDownloadTool.ins.StartDownload();
        }
        else {
            ErrorType = DownloadErrorType.NoFileDataList;

            Debug.LogWarning("FileDataList檔案為空");
            OnAllDownloadComplete();
        }
    }
    #endregion

    #region Private

    #endregion

    #region BaseData

    public IEnumerator DownloadList() {
        // Keys are copied first because entries are removed inside the loop, which a live
        // enumeration of the dictionary would not allow.
        List<string> keys = new List<string>(PendingDownloadUrl.Keys);
        for (int i = 0, max = keys.Count; i < max; i++) {
            Caching.ClearCache();
            // Skips lists that another running DownloadList is already fetching, since each
            // SetupDownloadList call starts its own coroutine over all queued keys.
            if (PendingDownloadUrl[keys[i]].Status != DonwloadStatus.Downloading) {
                WWW loadDataNow = new WWW(PendingDownloadUrl[keys[i]].UrlOrPath);
                PendingDownloadUrl[keys[i]].Status = DonwloadStatus.Downloading;

                if (LoadingListProgress != null) {
                    while (!loadDataNow.isDone) {
                        LoadingListProgress(loadDataNow.progress);
                        yield return WaitForEOF;
                    }
                }
                else {
                    yield return loadDataNow;
                }

                // On success the list is parsed with its own filter keys and dropped from the
                // queue. On failure the error goes to DownloadErrorHandle, as NoNetwork for an
                // http path while NetworkCheck reports no connection and otherwise as
                // DownloadFailure with WWW's error text. The loop then stops, leaving later lists
                // of this run unfetched.
                if (string.IsNullOrEmpty(loadDataNow.error)) {
                    ParseText(loadDataNow.text, PendingDownloadUrl[keys[i]].FilterKey);
                    PendingDownloadUrl[keys[i]] = null;
                    PendingDownloadUrl.Remove(keys[i]);
                }
                else {
                    if (PendingDownloadUrl[keys[i]].UrlOrPath.Contains("http") && !NetworkCheck.ins.IsConnected()) {
                        PendingDownloadUrl[keys[i]].SetErrorInfo(DownloadErrorType.NoNetwork, "");
                        DownloadErrorHandle(PendingDownloadUrl[keys[i]].ErrorInfo);
                        break;
                    }
                    else {
                        PendingDownloadUrl[keys[i]].SetErrorInfo(DownloadErrorType.DownloadFailure, loadDataNow.error);
                        DownloadErrorHandle(PendingDownloadUrl[keys[i]].ErrorInfo);
                        break;
                    }
                }
            }
        }
        keys.Clear();
    }

    /// <summary>
    /// GetData and GetResource return null for a key not in FileDataList.
    /// </summary>
    public virtual DownloadFormat GetData(string key) {
        if (FileDataList.ContainsKey(key)) {
            return FileDataList[key];
        }
        return null;
    }

    public virtual WWW GetResource(string key) {
        if (FileDataList.ContainsKey(key)) {
            return FileDataList[key].Resource;
        }
        return null;
    }

    public virtual void UnloadResource(string key) {
        if (FileDataList.ContainsKey(key)) {
            FileDataList[key].UnloadResource(false);
        }
    }

    /// <summary>
    /// Unlike UnloadResource, this passes true and also clears Resource, so GetResource then
    /// returns null while the entry itself stays.
    /// </summary>
    public virtual void RemoveResource(string key) {
        if (FileDataList.ContainsKey(key)) {
            FileDataList[key].UnloadResource(true);
            FileDataList[key].Resource = null;
        }
    }

    //Parse Data 做區分
    protected virtual void ParseText(string textInfo, List<string> filterKey) {
        // Empty text, or text containing "Error 40", is logged as an error and produces no rows.
        if (string.IsNullOrEmpty(textInfo)) {
            Debug.LogError("textInfo為空");
            return;
        }
        //錯誤則Return
        if (textInfo.Contains("Error 40")) {
            Debug.LogError(textInfo);
            return;
        }
        string[,] textGrid = TextFileTool.ins.ParseDocumentToArray(textInfo, false);
        ParseGrid(textGrid, filterKey);
    }

    /// <summary>
    /// Same as SetDownloadData, with the store path built by GetLocalPath from the file name.
    /// </summary>
    public void SetDownloadDataWithDefaultPath(string key, string downloadURL, string fileNameWithExtension, int dataSize, DownloadType downloadType, DownloadHandleMethod downloadHandleMethod) {
        SetDownloadData(key, downloadURL, GetLocalPath(fileNameWithExtension), dataSize, downloadType, downloadHandleMethod);
    }

    /// <summary>
    /// A key already in FileDataList is logged and nothing is built; otherwise the format is wired
    /// to this object's OnProgressHandle and OnDownloadComplete.
    /// </summary>
    public void SetDownloadData(string key, string downloadURL, string storePath, int dataSize, DownloadType downloadType, DownloadHandleMethod downloadHandleMethod) {
        if (FileDataList.ContainsKey(key)) {
            Debug.LogError("ContainsSameKey : " + key);
            return;
        }
        DownloadFormat format = new DownloadFormat(key, this);
        format.DownloadURL = downloadURL;
        format.FileStorePath = storePath;
        format.FileSize = dataSize;
        format.DownloadType = downloadType;
        format.HandleMethod = downloadHandleMethod;
        format.OnProgressHandle = OnProgressHandle;
        format.OnDownloadComplete = OnDownloadComplete;
        SetDownloadData(format);
    }

    /// <summary>
    /// The format goes to BatchDownloadTool only if AddFileData accepted its key; a null format is
    /// ignored.
    /// </summary>
    public void SetDownloadData(DownloadFormat format) {
        if (format != null && AddFileData(format)) {
            BatchDownloadTool.ins.AddDownloadTask(format);
        }
    }

    /// <summary>
    /// Records the format under its key; a repeated key is logged and skipped.
    /// </summary>
    bool AddFileData(DownloadFormat format) {
        if (FileDataList.ContainsKey(format.Key)) {
            Debug.LogError("ContainsSameKey : " + format.Key);
            return false;
        }
        FileDataList.Add(format.Key, format);
        return true;
    }

    #endregion

    #region Parse

    //Get To Format
    protected virtual void ParseGrid(string[,] gridInfo, List<string> filterKey) {
        string name = "";
        // Row 0 is skipped, and every later row up to the last is read. Columns: 0 key, 1 file
        // name (or the value for ValueOnly), 2 version, 3 download type, 4 handle method, 5 size,
        // 6 URL. Rows with an empty key, or with a key missing from a non-empty filterKey, are
        // skipped; a null or empty filter takes all rows.
        for (int y = 1, yMax = gridInfo.GetLength(0) - 1; y <= yMax; y++) {
            name = gridInfo[y, 0];
            if (string.IsNullOrEmpty(name)) {
                continue;
            }
            if (filterKey != null && filterKey.Count > 0 && !filterKey.Contains(name)) {
                continue;
            }

            DownloadFormat currentDownlaodData = new DownloadFormat(name, this);
            //固定設定值
            currentDownlaodData.FileName = gridInfo[y, 1];
            currentDownlaodData.FileStorePath = GetLocalPath(currentDownlaodData.FileName);
            currentDownlaodData.DownloadType = Method.IntStringToEnum<DownloadType>(gridInfo[y, 3]);
            currentDownlaodData.HandleMethod = Method.IntStringToEnum<DownloadHandleMethod>(gridInfo[y, 4]);

            // DoNotDownload and ValueOnly rows are only recorded. They never reach
            // BatchDownloadTool and add nothing to TotalByteSize.
            // A repeated key is logged and skipped, as SetDownloadData does.
            if (currentDownlaodData.DownloadType == DownloadType.DoNotDownload) {
                AddFileData(currentDownlaodData);
            }
            else if (currentDownlaodData.DownloadType == DownloadType.ValueOnly) {
                currentDownlaodData.Value = gridInfo[y, 1];
                AddFileData(currentDownlaodData);
            }
            else {
                //判斷要不要Check數量和Size
                if (DoCheckByte) {
                    // Array rows parse the whole size cell; other rows take only the text before
                    // the first comma, e.g. "2048,1" gives 2048.
                    if (currentDownlaodData.DownloadType == DownloadType.Array) {
                        currentDownlaodData.FileSize = Method.ParseValueToInt(gridInfo[y, 5]);
                    }
                    else {
                        string info = gridInfo[y, 5].ToString();
                        //因為 Color 型態的分隔符號是, 不能取用
                        if (info.Contains(",")) {
                            currentDownlaodData.FileSize = Method.ParseValueToInt(info.Split(',')[0]);
                        }
                        else {
                            currentDownlaodData.FileSize = Method.ParseValueToInt(info);
                        }
                    }
                }
                else {
                    currentDownlaodData.FileSize = 0;
                }

                //新舊檔案判斷
                WWWMethod.CompareVersion(Method.ParseValueToFloat(gridInfo[y, 2]), currentDownlaodData.FileStorePath, true);
                // Column 6 is used only when the format has no URL yet, and the result always
                // passes through FilterURL, which returns it unchanged unless overridden.
                if (string.IsNullOrEmpty(currentDownlaodData.DownloadURL)) {
                    currentDownlaodData.DownloadURL = gridInfo[y, 6];
                }
                currentDownlaodData.DownloadURL = FilterURL(currentDownlaodData.DownloadURL);

                //將URL,StorePath,FileSize,DownlaodType,HandleMethod註冊
                SetDownloadData(currentDownlaodData);
                TotalByteSize += currentDownlaodData.FileSize;
            }
        }
    }

    protected virtual string FilterURL(string url) {
        return url;
    }

    /// <summary>
    /// Only a successful download with a resource is kept. It fills the Resource of the existing
    /// entry, or adds a new entry when the key is unknown.
    /// </summary>
    public virtual void OnDownloadComplete(DownloadFormat downloadInfo) {
        //加入FileDataList
        if (downloadInfo.Status == DonwloadStatus.Success && downloadInfo.Resource != null) {
            if (FileDataList.ContainsKey(downloadInfo.Key)) {
                FileDataList[downloadInfo.Key].Resource = downloadInfo.Resource;
            }
            else {
                FileDataList.Add(downloadInfo.Key, new DownloadFormat(downloadInfo.Key, downloadInfo.Resource));
            }
        }
    }

    protected virtual void OnProgressHandle(DownloadFormat downloadInfo) {
    }

    public virtual void OnSingleDownloadComplete(DownloadResult result, object reslutData) {

    }

    //下載完成
    public virtual void OnAllDownloadComplete() {
        // Ends the download state and hands ErrorType to the callback given to StartDownload; with
        // none given, only the log runs.
        IsDownloading = false;
        Debug.Log("所有任務下載完成");
        if (CompleteCallBack != null) CompleteCallBack(ErrorType);
    }

    /// <summary>
    /// Removes persistentDataPath and "/Download/" wherever they occur and then rebuilds the path,
    /// so a bare name and an already built path give the same result. For example, "a.png" and
    /// persistentDataPath + "/Download/a.png" both map to persistentDataPath + "/Download/a.png".
    /// </summary>
    public virtual string GetLocalPath(string fileName) {
        string shortFileName = fileName.Replace(Application.persistentDataPath, "").Replace("/Download/", "");
        return Application.persistentDataPath + "/Download/" + shortFileName;
    }
    #endregion

    /// <summary>
    /// The base only logs; subclasses override it to react to list errors reported by
    /// SetupDownloadList and DownloadList.
    /// </summary>
    protected virtual void DownloadErrorHandle(DownloadErrorInfo errorInfo) {
        Debug.LogError("需要override下載錯誤的處理方式 : " + errorInfo);
    }

    public virtual void Clear() {

    }
}
