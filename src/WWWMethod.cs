using System.IO;
using UnityEngine;

/// <summary>Helpers of WWWRequest and the download lists: new requests, the local folder, path tests and file versions.</summary>
public static class WWWMethod
{
    public static WWWRequest NewRequest(string url)
    {
        return new WWWRequest(url);
    }

    /// <summary>Where requests save by default, ending in '/'.</summary>
    public static string LocalFolder { get { return Application.persistentDataPath + "/"; } }

    /// <summary>The last path segment, without a query: "http://a/b/c.png?x=1" gives "c.png".</summary>
    public static string GetFileNameFromURL(string url)
    {
        return Method.GetLastCharString(url.Split('?')[0], '/');
    }

    public static bool IsLocalPath(string url)
    {
        return url.StartsWith("file://") || !url.Contains("://");
    }

    public static bool IsNetworkConnected()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    /// <summary>
    /// Compares a file's stored version (kept under the same key as WWWRequest's) with the new one;
    /// when they differ the new one is stored and, if told so, the old file is deleted. Returns
    /// whether the file needs to be fetched again.
    /// </summary>
    public static bool CompareVersion(float newVersion, string localPath, bool deleteOldFile)
    {
        string key = Method.CombineString("RequestVersionKey_", localPath);
        bool isNew = !PlayerPrefs.HasKey(key) || PlayerPrefs.GetFloat(key) != newVersion;
        if (isNew)
        {
            if (deleteOldFile && File.Exists(localPath)) File.Delete(localPath);
            PlayerPrefs.SetFloat(key, newVersion);
        }
        return isNew || !File.Exists(localPath);
    }
}
