using System;
using UnityEngine;

/// <summary>How a download task is fetched; the number is the asset table's type column.</summary>
public enum DownloadType
{
    DoNotDownload,
    ValueOnly,
    Txt,
    WWWObject,
    Assetbundle,
    Array
}

/// <summary>What is done with a fetched file; the number is the asset table's handle column.</summary>
public enum DownloadHandleMethod
{
    CacheOnly,
    StoreOnly,
    CacheAndStore
}

public enum DonwloadStatus
{
    Idle,
    Downloading,
    Success,
    HasError,
    NeedNotToDownload
}

public enum DownloadErrorType
{
    NoError,
    NoNetwork,
    DownloadFailure,
    FileStorePathNull,
    WhiteInError,
    LocalFileNotExist,
    NoFileDataList
}

public enum DownloadResult
{
    Success,
    Failure
}

/// <summary>A caller of BatchDownloadTool: told of each finished file and of the end of its batch.</summary>
public interface IDownloadComplete
{
    void OnDownloadComplete(DownloadFormat data);
    void OnAllDownloadComplete();
}

/// <summary>Told of a batch's overall progress, 0 to 1.</summary>
public interface IDownloadProgress
{
    void OnTotalProgress(float progress);
}

/// <summary>What went wrong with one download.</summary>
public class DownloadErrorInfo
{
    public DownloadErrorType ErrorType;
    public string UrlOrPath;
    public string ErrorMsg;

    public override string ToString()
    {
        return Method.GetLogValueFormat("ErrorType", ErrorType, "UrlOrPath", UrlOrPath, "ErrorMsg", ErrorMsg);
    }
}

/// <summary>One download task: where from, where to store, how to handle it, and its state and result.</summary>
public class DownloadFormat
{
    public string Key;
    public string DownloadURL;
    public string FileStorePath;
    public string FileName;
    public string Value;
    public int FileSize;
    public DownloadType DownloadType;
    public DownloadHandleMethod HandleMethod;
    public DonwloadStatus Status = DonwloadStatus.Idle;
    public float DownloadProgress;
    public WWW Resource;
    public DownloadErrorInfo ErrorInfo;
    /// <summary>The caller; BatchDownloadTool groups its tasks by it.</summary>
    public IDownloadComplete CompleteCallBack;
    public Action<DownloadFormat> OnDownloadComplete;
    public Action<DownloadFormat> OnProgressHandle;

    public DownloadFormat() { }

    public DownloadFormat(string key, IDownloadComplete caller)
    {
        Key = key;
        CompleteCallBack = caller;
    }

    public DownloadFormat(string key, WWW resource)
    {
        Key = key;
        Resource = resource;
        Status = DonwloadStatus.Success;
    }

    public DownloadFormat(IDownloadComplete caller, string key, string url, string fileStorePath, int fileSize = 0, DownloadType fileTyp = DownloadType.WWWObject, DownloadHandleMethod handleMethod = DownloadHandleMethod.CacheOnly, Action<DownloadFormat> completeCallBack = null)
    {
        CompleteCallBack = caller;
        Key = key;
        DownloadURL = url;
        FileStorePath = fileStorePath;
        FileSize = fileSize;
        DownloadType = fileTyp;
        HandleMethod = handleMethod;
        OnDownloadComplete = completeCallBack;
    }

    public bool NeedToDownload { get { return DownloadDefine.NeedToDownload(FileStorePath, HandleMethod); } }

    /// <summary>Bytes of the fetched resource, else of the stored file, else -1.</summary>
    public int ResourceFileSize
    {
        get
        {
            if (Resource != null) return Resource.bytesDownloaded;
            if (!string.IsNullOrEmpty(FileStorePath) && System.IO.File.Exists(FileStorePath)) return (int)new System.IO.FileInfo(FileStorePath).Length;
            return -1;
        }
    }

    public void SetErrorInfo(DownloadErrorType errorType, string errorMsg = "")
    {
        if (ErrorInfo == null) ErrorInfo = new DownloadErrorInfo();
        ErrorInfo.ErrorType = errorType;
        ErrorInfo.UrlOrPath = DownloadURL;
        ErrorInfo.ErrorMsg = errorMsg;
        Status = DonwloadStatus.HasError;
    }

    /// <summary>Marks the task done and hands it to its completion callback.</summary>
    public void SetComplete()
    {
        Status = DonwloadStatus.Success;
        DownloadProgress = 1f;
        if (OnDownloadComplete != null) OnDownloadComplete(this);
    }

    /// <summary>Frees the fetched data; an asset bundle is unloaded, with its loaded objects when told so.</summary>
    public void UnloadResource(bool unloadAllLoadedObjects = false)
    {
        if (Resource == null) return;
        if (DownloadType == DownloadType.Assetbundle && Resource.assetBundle != null) Resource.assetBundle.Unload(unloadAllLoadedObjects);
        Resource.Dispose();
    }
}
