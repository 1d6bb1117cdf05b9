/*
 * Keeps named WWW downloads for a single handler object and tells a GameObject through SendMessage
 * when each one finishes. method_DownloadObject records a RequestFormat in list_Request and
 * list_WaitForCallBack and starts a WWW, or a cache-backed one when a version is given, stored
 * under the request's name in dic_DownloadData. Update polls every third frame, calls back on
 * success, and on error drops the request, retries it, or sends it to a failed-callback method.
 * Finished downloads can then be read as a WWW, instantiated from their asset bundle, or unloaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WWWObjectHandler : MonoBehaviour
{
    #region Define

    /// <summary>
    /// One request. StoreName is the dic_DownloadData key and the string sent to CallBackMethod;
    /// Version -1 means a plain WWW instead of the cache.
    /// </summary>
    [System.Serializable]
    public class RequestFormat
    {
        public string StoreName = "";
        public string RequestURL = "";
        public GameObject CallBackObject;
        public string CallBackMethod = "";
        public int Version = 0;
        public string FailedCallBackMethod = "";
    }

    #endregion

    #region Variable

    /// <summary>
    /// Every known request, used to reject a new one with the same URL or name. A success leaves
    /// its entry here; only errors or the RemoveRequest methods take entries out.
    /// </summary>
    [SerializeField]
    public List<RequestFormat> list_Request = new List<RequestFormat>();
    /// <summary>
    /// Requests whose callback is still due; Update disables the component when this list is empty.
    /// </summary>
    private List<RequestFormat> list_WaitForCallBack = new List<RequestFormat>();
    private WaitForEndOfFrame WaitForEOF = new WaitForEndOfFrame();
    private Dictionary<string, WWW> dic_DownloadData = new Dictionary<string, WWW>();
    private static WWWObjectHandler gInstance = null;

    #endregion

    #region Method
    /// <summary>
    /// Returns the cached instance, else one found in the scene, else a new GameObject carrying
    /// this component.
    /// </summary>
    public static WWWObjectHandler GetInstance()
    {
        if (gInstance == null)
        {
            gInstance = FindObjectOfType(typeof(WWWObjectHandler)) as WWWObjectHandler;
            if (gInstance == null)
            {
                gInstance = new GameObject("Script_WWWObjectHandler").AddComponent<WWWObjectHandler>();
            }
        }
        return gInstance;
    }

    public void method_DownloadObject(string requestURL, string storeName, GameObject callBackObject, string callBackMethod, string failedCallBackMethod = "")
    {
        // Passes version -1, so the download does not use the cache.
        method_DownloadObject(requestURL, storeName, callBackObject, callBackMethod, -1, failedCallBackMethod);
    }

    /// <summary>
    /// A download already finished under storeName calls back at once, whether or not it ended with
    /// an error. A request whose URL or name matches one in list_Request is ignored with no
    /// callback. Otherwise the request is queued and the component is enabled so Update polls it.
    /// </summary>
    public void method_DownloadObject(string requestURL, string storeName, GameObject callBackObject, string callBackMethod, int version, string failedCallBackMethod = "")
    {
        if (string.IsNullOrEmpty(requestURL) || string.IsNullOrEmpty(storeName))
        {
            return;
        }
        //判斷下載是否完成
        if (dic_DownloadData.ContainsKey(storeName) && dic_DownloadData[storeName].isDone == true)
        {
            callBackObject.SendMessage(callBackMethod, storeName, SendMessageOptions.DontRequireReceiver);
            return;
        }
        for (int i = 0; i < list_Request.Count; i++)
        {
            if (list_Request[i].RequestURL == requestURL)
            {
                return;
            }
            if (list_Request[i].StoreName == storeName)
            {
                return;
            }
        }

        RequestFormat request = new RequestFormat();
        request.RequestURL = requestURL;
        request.StoreName = storeName;
        request.CallBackObject = callBackObject;
        request.CallBackMethod = callBackMethod;
        request.Version = version;
        request.FailedCallBackMethod = failedCallBackMethod;
        list_Request.Add(request);
        list_WaitForCallBack.Add(request);

        enabled = true;
        // If a WWW is still stored under this name, e.g. after its request was removed with
        // method_RemoveRequestByName, no new one starts and Update waits on the stored one.
        if (!dic_DownloadData.ContainsKey(storeName))
        {
            if (version == -1)
            {
                dic_DownloadData.Add(storeName, new WWW(requestURL));
            }
            else
            {
                StartCoroutine(WaitForCache(request));
            }
        }
    }

    public void method_RedownloadObject(RequestFormat request)
    {
        if (request.Version == -1)
        {
            method_DownloadObject(request.RequestURL, request.StoreName, request.CallBackObject, request.CallBackMethod, request.FailedCallBackMethod);
        }
        else
        {
            method_DownloadObject(request.RequestURL, request.StoreName, request.CallBackObject, request.CallBackMethod, request.Version, request.FailedCallBackMethod);
        }
    }

    /// <summary>
    /// Waits for Unity's cache to be ready before the versioned request starts; until then no entry
    /// exists, so method_GetProgress reports 0.
    /// </summary>
    private IEnumerator WaitForCache(RequestFormat format)
    {
        while (!Caching.ready)
        {
            yield return WaitForEOF;
        }
        WWW www = WWW.LoadFromCacheOrDownload(format.RequestURL, format.Version);
        dic_DownloadData.Add(format.StoreName, www);
    }

    //可取得下載進度
    public float method_GetProgress(string ResourceName)
    {
        // Returns 0 for an unknown name, 1 once finished, and otherwise the WWW's progress.
        if (dic_DownloadData.ContainsKey(ResourceName))
        {
            if (dic_DownloadData[ResourceName].isDone == false)
            {
                return dic_DownloadData[ResourceName].progress;
            }
            else
            {
                return 1.0f;
            }
        }
        return 0.0f;
    }

    //可於外部取得已下載的Assets資料
    public GameObject method_GenerateFromWWWBundle(string ResourceName)
    {
        //判斷當前是否已下載
        if (dic_DownloadData.ContainsKey(ResourceName))
        {
            //判斷當前是否已下載完成
            if (dic_DownloadData[ResourceName].isDone)
            {
                //判斷當前是否下載出現錯誤
                if (dic_DownloadData[ResourceName].error == null)
                {
                    // Instantiates the bundle's main asset; unknown, unfinished or failed
                    // downloads give null.
                    return Instantiate(dic_DownloadData[ResourceName].assetBundle.mainAsset) as GameObject;
                }
                else
                {
                    return null;
                }
            }
        }
        return null;
    }

    public GameObject method_GenerateFromWWWBundle(string ResourceName, Vector3 GeneratePos)
    {
        //判斷當前是否已下載
        if (dic_DownloadData.ContainsKey(ResourceName))
        {
            //判斷當前是否已下載完成
            if (dic_DownloadData[ResourceName].isDone)
            {
                // Places the copy at GeneratePos with identity rotation; null if the name is
                // unknown or the download is unfinished.
                return Instantiate(dic_DownloadData[ResourceName].assetBundle.mainAsset, GeneratePos, Quaternion.identity) as GameObject;
            }
        }
        return null;
    }

    public WWW method_GetWWW(string ResourceName)
    {
        // Only a finished WWW is returned; otherwise null.
        if (dic_DownloadData.ContainsKey(ResourceName))
        {
            if (dic_DownloadData[ResourceName].isDone)
            {
                return dic_DownloadData[ResourceName];
            }
        }
        return null;
    }

    //把下載的資料清除 
    ///<param name="ResourceName">下載資料的key值</param>
    ///<param name="unloadAllLoadedObjects">是否把載下來的所有Instance資料刪除</param>
    public void method_UnloadBundle(string ResourceName, bool unloadAllLoadedObjects)
    {
        if (dic_DownloadData.ContainsKey(ResourceName) == false)
        {
            return;
        }
        // The bundle is unloaded only for a finished download, then the entry is dropped.
        // list_Request keeps the request, so a new download with the same URL or name is ignored
        // until a RemoveRequest method removes it.
        if (dic_DownloadData[ResourceName] != null && dic_DownloadData[ResourceName].isDone)
        {
            dic_DownloadData[ResourceName].assetBundle.Unload(unloadAllLoadedObjects);
        }
        dic_DownloadData[ResourceName] = null;
        dic_DownloadData.Remove(ResourceName);
    }

    public void method_UnloadWWW(string ResourceName)
    {
        if (dic_DownloadData.ContainsKey(ResourceName) == false)
        {
            return;
        }
        // Drops the stored WWW without unloading any bundle; list_Request is left unchanged.
        dic_DownloadData[ResourceName] = null;
        dic_DownloadData.Remove(ResourceName);
    }

    public void method_RemoveRequestByURL(string RequestURL)
    {
        if (string.IsNullOrEmpty(RequestURL))
        {
            return;
        }
        // Removes only the first match from list_Request; the waiting list and the stored WWW are
        // untouched.
        for (int i = 0; i < list_Request.Count; i++)
        {
            if (list_Request[i].RequestURL == RequestURL)
            {
                list_Request.RemoveAt(i);
                return;
            }
        }
    }

    public void method_RemoveRequestByName(string RequestName)
    {
        if (string.IsNullOrEmpty(RequestName))
        {
            return;
        }
        for (int i = 0; i < list_Request.Count; i++)
        {
            if (list_Request[i].StoreName == RequestName)
            {
                list_Request.RemoveAt(i);
                return;
            }
        }
    }
    #endregion

    #region  Update

    public void update_HandleLoadingRequest()
    {
        // Runs only on frames whose frame count is a multiple of 3.
        if (Time.frameCount % 3 == 0)
        {
            if (list_WaitForCallBack.Count == 0)
            {
                // Disabling stops Update until method_DownloadObject enables the component again.
                enabled = false;
                return;
            }

            // At most one finished request is handled per pass. Each branch removes it from
            // list_WaitForCallBack and returns at once, since changing the list would break the
            // running foreach.
            foreach (RequestFormat request in list_WaitForCallBack)
            {
                if (dic_DownloadData.ContainsKey(request.StoreName) && dic_DownloadData[request.StoreName].isDone)
                {
                    if (dic_DownloadData[request.StoreName].error == null)
                    {
                        // On success the request leaves only the waiting list; its WWW stays
                        // stored for later reads, and the callback gets StoreName.
                        list_WaitForCallBack.Remove(request);
                        if (request.CallBackObject != null)
                        {
                            request.CallBackObject.SendMessage(request.CallBackMethod, request.StoreName, SendMessageOptions.DontRequireReceiver);
                        }
                        return;
                    }
                    else
                    {
                        // A 404 drops the request without retrying; only the failed-callback
                        // method, if one is set, is called.
                        if (dic_DownloadData[request.StoreName].error.ToString().Contains("404"))
                        {
                            Debug.Log("檔案遺失");
                            list_WaitForCallBack.Remove(request);
                            list_Request.Remove(request);
                            dic_DownloadData.Remove(request.StoreName);
                            if (!string.IsNullOrEmpty(request.FailedCallBackMethod) && request.CallBackObject != null)
                            {
                                request.CallBackObject.SendMessage(request.FailedCallBackMethod, request, SendMessageOptions.DontRequireReceiver);
                            }
                            return;
                        }
                        // Any other error rebuilds the request as a copy and clears all its
                        // tracking first, so the duplicate checks in method_DownloadObject let the
                        // retry through. Without a failed-callback method it retries at once; with
                        // one, that method gets the copy instead.
                        Debug.Log(dic_DownloadData[request.StoreName].error.ToString());
                        RequestFormat redownLoadRequest = new RequestFormat();
                        redownLoadRequest.RequestURL = request.RequestURL;
                        redownLoadRequest.StoreName = request.StoreName;
                        redownLoadRequest.CallBackObject = request.CallBackObject;
                        redownLoadRequest.CallBackMethod = request.CallBackMethod;
                        redownLoadRequest.Version = request.Version;
                        redownLoadRequest.FailedCallBackMethod = request.FailedCallBackMethod;

                        list_WaitForCallBack.Remove(request);
                        list_Request.Remove(request);
                        dic_DownloadData.Remove(request.StoreName);

                        if (string.IsNullOrEmpty(redownLoadRequest.FailedCallBackMethod))
                        {
                            method_RedownloadObject(redownLoadRequest);
                        }
                        else
                        {
                            redownLoadRequest.CallBackObject.SendMessage(redownLoadRequest.FailedCallBackMethod, redownLoadRequest, SendMessageOptions.DontRequireReceiver);
                        }
                        return;
                    }
                }
            }
        }
    }
    #endregion

    public virtual void Awake()
    {
        // Keeps the first instance awakened as the one GetInstance returns.
        if (gInstance == null)
        {
            gInstance = this;
        }
    }
    public virtual void Update()
    {
        update_HandleLoadingRequest();
    }

}
