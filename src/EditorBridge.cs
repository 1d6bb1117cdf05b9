// Temporary bridge: the few members of M4EditorManager, DataManager and M4SceneManager that the M4 data classes call, copied from those files until they join the build (issue 5). Delete this file when they do.
using System;
using System.Collections.Generic;
using UnityEngine;

public class M4EditorManager : MonoBehaviour
{
    public static string FixString(string oriString)
    {
        return string.IsNullOrEmpty(oriString) ? "" : oriString.Replace("\"", "");
    }
    public static void FixString(ref List<string> oriString)
    {
        if (oriString != null) for (int i = 0; i < oriString.Count; i++) oriString[i] = FixString(oriString[i]);
    }
}

public class DataManager : MonoBehaviour, IDownloadComplete
{
    static DataManager gins;
    public static DataManager ins { get { if (gins == null) gins = Method.GetInstance<DataManager>(true); return gins; } }

    public void Download(string key, string url, AppFileType fileType, Action<DownloadFormat> completeCallBack = null)
    {
        if (string.IsNullOrEmpty(url) || !url.Contains("http"))
        {
            if (completeCallBack != null) completeCallBack(new DownloadFormat { Key = key, DownloadURL = "", DownloadType = DownloadType.DoNotDownload });
            return;
        }
        var handle = fileType == AppFileType.mp4 || fileType == AppFileType.gif ? DownloadHandleMethod.StoreOnly : DownloadHandleMethod.FileAndInMemory;
        BatchDownloadTool.ins.AddDownloadTask(new DownloadFormat(this, key, url, DataDefine.GetLocalPath(DataDefine.GetFileNameByURL(url, fileType)), fileTyp: DownloadType.WWWObject, handleMethod: handle, completeCallBack: completeCallBack));
    }
    public void OnDownloadComplete(DownloadFormat data) { }
    public void OnAllDownloadComplete() { }
}

public class M4SceneManager : MonoBehaviour
{
    static M4SceneManager gins;
    public static M4SceneManager ins { get { if (gins == null) gins = Method.GetInstance<M4SceneManager>(true); return gins; } }
    public string SaveFolderName = "SceneImage";

    public string GetPhotoSavePath(string eventID, string interactiveID, string sceneName)
    {
        string dataPath = Application.dataPath;
        return Method.CombineString(dataPath.Replace("/" + Method.GetLastCharString(dataPath, '/'), ""), "/", SaveFolderName, "/", eventID, "/", interactiveID, "/", sceneName, ".png");
    }
}
