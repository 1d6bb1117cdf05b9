/*
 * Shared helpers for the downloader: finding or creating a scene component, reading file sizes,
 * writing bytes to disk, turning a path or URL into a loadable address, and building strings in
 * one reused StringBuilder. DownloadDefine repeats the check SingleDownload makes on the store
 * path and handling method before requesting anything. DonwloadStatusInfo holds a URL or path
 * together with its status, filter keys and a lazily created error record.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;

public class BatchDownloadToolMethod : MonoBehaviour 
{
    protected StringBuilder StaticSB;
    /// <summary>
    /// 找尋存在場景中的物件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    protected static T GetInstance<T>(bool autoGenerateNew = true) where T : UnityEngine.Component
    {
        // Any active instance already in the scene is returned. Otherwise an object named after
        // the type is reused or created, but only while playing and when autoGenerateNew is true;
        // in every other case null is returned.
        T instance = (T)FindObjectOfType(typeof(T));

        if (instance == null)
        {
            string objName = typeof(T).Name;

            var obj = GameObject.Find(objName);

            if (autoGenerateNew)
            {
                if (Application.isPlaying)
                {
                    if (obj == null)
                    {
                        obj = new GameObject(objName);
                    }

                    instance = obj.AddComponent<T>();
                }
            }
        }

        return instance;
    }

    /// <summary>
    /// 取得檔案的大小
    /// </summary>
    public static int GetFileSize(string filePath)
    {
        int fileSize = -1;

        if (System.IO.File.Exists(filePath))
        {
            // The size is the full byte count read from disk, and -1 means the file is missing.
            fileSize = System.IO.File.ReadAllBytes(filePath).Length;
        }
        else
        {
            Debug.LogWarning("路徑中不存在檔案 " + filePath);
        }

        return fileSize;
    }

    protected string WriteIntoLocal(string localPath, byte[] rawBytes)
    {
        // 確認及創立目的地資料夾跟檔案
        string fileName  = GetLastCharString(localPath, '/');
        // The directory is the path minus its last '/' segment. Example: 'data/img/a.png' gives
        // fileName 'a.png' and localDir 'data/img'.
        string localDir  = localPath.Replace("/" + fileName, "");

        if (!System.IO.Directory.Exists(localDir))
        {
            System.IO.Directory.CreateDirectory(localDir);
        }

        if (System.IO.File.Exists(localPath))
        {
            // An existing file is deleted before the new bytes are written.
            System.IO.File.Delete(localPath);
        }

        // 創出新檔
        try
        {
            System.IO.File.WriteAllBytes(localPath, rawBytes);
        }
        catch (System.IO.IOException e)
        {
            // Returns the exception text on an IOException and an empty string on success.
            // SingleDownload treats any non-empty result as a write error.
            return e.ToString();
        }

        return "";
    }

    /// <summary>
    /// 將路徑統整成可讀取的格式
    /// </summary>
    /// <param name="localPathOrURL"></param>
    /// <returns></returns>
    protected string ParseToRightDownloadPath(string localPathOrURL, bool addStringToAvoidCache = false)
    {
        string parse = "";

        if (localPathOrURL.Contains("http") == false && localPathOrURL.Contains("file://") == false )
        {
            if (System.IO.File.Exists(localPathOrURL) == true)
            {
                parse = "file://" + localPathOrURL;
            }
            else
            {
                Debug.LogError("路徑資源不存在：" + localPathOrURL);
            }
        }
        else
        {
            parse = localPathOrURL;

            if(addStringToAvoidCache && !parse.Contains("?p="))
            {
                // Appends a random p value from 1 to 999999, joined with '&' when the address
                // already has a '?' and with '?p=' when it does not.
                parse = CombineString(localPathOrURL, parse.Contains("?") ? "&p=" : "?p=", UnityEngine.Random.Range(1, 1000000));
            }
        }
        return parse;
    }

    protected string GetLogValueFormat(params object[] logValues)
    {
        string logMsg = "";

        int logValuesCount = logValues.Length;
        // Values are read as key and value pairs, and an odd trailing key is dropped. Example:
        // ('id', 5, 'x') gives '[id = 5]'.
        if (logValuesCount % 2 != 0)
        {
            logValuesCount--;
        }

        for(int i =0; i < logValuesCount; i++)
        {
            if(i % 2 == 0)
            {
                logMsg = CombineString(logMsg, "[", logValues[i] == null ? "NULL_KEY" : logValues[i].ToString(), " = ");
            }
            else
            {
                logMsg = CombineString(logMsg , logValues[i] == null ? "NULL_VALUE" : logValues[i].ToString() , "]");
            }
        }

        return logMsg;
    }

    protected string GetLastCharString(string checkString, char checkChar)
    {
        // Split returns at least one element, so this is the text after the last separator, or the
        // whole string when there is none.
        string[] split = checkString.Split(checkChar);
        if (split.Length > 0)
        {
            return split[split.Length - 1];
        }
        else
        {
            return "";
        }
    }

    protected string CombineString(params object[] values)
    {
        if(StaticSB == null)
        {
            StaticSB = new StringBuilder();
        }

        for(int i =0,max = values.Length; i< max; i++)
        {
            if(values[i] != null)
            {
                StaticSB.Append(values[i].ToString());
            }
        }
        string returnValue = StaticSB.ToString();

        // Resetting Length empties the shared builder for the next call. Null values were skipped
        // above.
        StaticSB.Length = 0;

        return returnValue;
    }
}


public class DownloadDefine
{
    public static bool NeedToDownload(string localPath, DownloadHandleMethod handleMethod)
    {
        bool bNeedToDownload = true;
       

        // Mirrors SingleDownload's pre-check: CacheOnly always needs a request, a store mode
        // without a path never does, and StoreOnly with the file already on disk does not.
        if ( handleMethod != DownloadHandleMethod.CacheOnly)
        {
            if(string.IsNullOrEmpty(localPath))
            {
                bNeedToDownload = false;
            }
            else if (System.IO.File.Exists(localPath))
            {
                if (handleMethod == DownloadHandleMethod.StoreOnly)
                {
                    bNeedToDownload = false;
                }
            }            
        }

        return bNeedToDownload;
    }
}

public class DonwloadStatusInfo
{
    public DonwloadStatusInfo(string urlOrPath)
    {
        UrlOrPath = urlOrPath;
        Status    = DonwloadStatus.Idle;
    }
    public DonwloadStatusInfo(string urlOrPath, string[] filterKey)
    {
        UrlOrPath  = urlOrPath;
        Status     = DonwloadStatus.Idle;
        // A string[] passes straight through as the params object array, so each key is cast back
        // to string. A null or empty array leaves FilterKey null.
        FilterKey  = GetClassList<string>(filterKey);
    }
    public string UrlOrPath;
    public DonwloadStatus Status;

    public DownloadErrorInfo ErrorInfo;

    public List<string> FilterKey;

    public void SetErrorInfo(DownloadErrorType errorType, string errorMsg = "")
    {
        // The error record is created once and then overwritten field by field on each call.
        if (ErrorInfo == null)
        {
            ErrorInfo = new DownloadErrorInfo();
        }
       
        ErrorInfo.ErrorType = errorType;
        ErrorInfo.UrlOrPath = UrlOrPath;
        ErrorInfo.ErrorMsg = errorMsg;
    }
        
    private List<T> GetClassList<T>(params object[] values) where T : class
    {
        List<T> allValues = null;

        if (values != null)
        {
            int max = values.Length;

            if (max > 0)
            {
                allValues = new List<T>();
                for (int i = 0; i < max; i++)
                {
                    allValues.Add((T)values[i]);
                }
            }            
        }
        return allValues;
    }
}
