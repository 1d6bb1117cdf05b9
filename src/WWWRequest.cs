/*
 * Wraps one Unity WWW load behind a chained setup API. Callers set a save path, a post form, a
 * bundle key, version or size checks and result callbacks, then call Exe, which passes the ExeWWW
 * coroutine and OnExeDone to ExeMethod under a key. ExeWWW chooses between a local copy and Url,
 * sends a form when one is set, and writes downloaded bytes to SavePath. OnExeDone turns the
 * finished WWW into text, a texture or an audio clip, reading from an asset bundle when one came
 * back, and then runs the callbacks. Failures go through SetError, and Clear resets an instance so
 * it can be reused.
 */
using System.IO;
using System.Text;
using UnityEngine;

[System.Serializable]
public class WWWRequest : WWWRequestBase
{
    public string Url;
    public string SavePath;

    /// <summary>
    /// The address actually loaded: set in ExeWWW from Url, and replaced by the local file path
    /// when a cached copy is read instead.
    /// </summary>
    public string FinalRequestUrl;
    public string AssetbundleKey;

    /// <summary>
    /// Every Get*, On*, SetPostForm and SetBundleKey call sets this, and in ExeWWW it makes an
    /// existing local file be read in place of Url.
    /// </summary>
    public bool WantToCache;
    /// <summary>
    /// Set by CompareFileVersion or CompareFileSize; ExeWWW then deletes the existing SavePath file
    /// and downloads it again.
    /// </summary>
    public bool WantToUpdateFile;
    public float ClientVersion;
    /// <summary>
    /// NewVersion is the requested version, and ClientVersion the one read from PlayerPrefs; after
    /// a successful save, a NewVersion above 0 becomes the stored version.
    /// </summary>
    public float NewVersion;

    public string ErrorMsg;
    public WWWRequestErrorType ErrorType;
    /// <summary>
    /// Text, Image and Audio keep their results across Exe calls; OnExeDone only builds one that is
    /// still empty, so running a succeeded request again reuses it.
    /// </summary>
    public string Text;
    public Texture2D Image;
    public AudioClip Audio;

    /// <summary>
    /// When this list is empty, SetError logs the error instead of calling anyone.
    /// </summary>
    private System.Collections.Generic.List<System.Action<WWWRequest>> ErrorCallBackList = new System.Collections.Generic.List<System.Action<WWWRequest>>();
    /// <summary>
    /// Form fields; when it has entries and the target is not a local path, ExeWWW sends a POST
    /// instead of a GET.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, string> Post = new System.Collections.Generic.Dictionary<string, string>();

    /// <summary>
    /// Kept after the download finishes so OnExeDone can read its text, texture, clip or bundle;
    /// released by ClearWWW.
    /// </summary>
    private WWW RequestWWW = null;
    private AudioType AudioType;

    private System.Action<string> OnGetTextCallBack = null;
    private System.Action<Texture2D> OnGetImageCallBack = null;
    private System.Action<AudioClip> OnGetAudioCallBack = null;

    #region 取得部分

    public bool NoError { get { return ErrorType == WWWRequestErrorType.NoError; } }

    public bool HasError { get { return ErrorType != WWWRequestErrorType.NoError; } }

    /// <summary>
    /// Returns -1 when there is no SavePath or no file there; ExeWWW compares this with the
    /// download length to decide whether to write.
    /// </summary>
    public long FileSize { get { if (!string.IsNullOrEmpty(SavePath) && File.Exists(SavePath)) return Method.GetFileSize(SavePath); else return -1; } }

    /// <summary>
    /// Combines WWWMethod.LocalFolder with the file name taken from Url; with no Url it logs an
    /// error and returns "", which callers treat as no path.
    /// </summary>
    public string AutoDefaultPath { get { if(string.IsNullOrEmpty(Url)) { Debug.LogError("url = null，無法自動生成儲存路徑"); return ""; } else return Method.CombineString(WWWMethod.LocalFolder, WWWMethod.GetFileNameFromURL(Url)); } }

    #endregion

    public WWWRequest(string url)
    {
        // Clear sets Url to null, so it must run before Url is assigned.
        Clear();
        Url = url;
    }

    #region 覆寫

    public override string ToString()
    {
        return Method.GetLogValueFormat("Url", Url, "SavePath", SavePath, "FinalRequestUrl", FinalRequestUrl, "AssetbundleKey", AssetbundleKey, "ErrorMsg", ErrorMsg, "ErrorType", ErrorType);
    }

    #endregion

    #region 簡易指令函式

    public WWWRequest RegisterProgress(System.Action<float> progressCallBack)
    {
        RegisterProgressCallBack(progressCallBack);
        return this;
    }

    public WWWRequest UnregisterProgress(System.Action<float> progressCallBack)
    {
        UnregisterProgressCallBack(progressCallBack);
        return this;
    }

    #region GetText

    /// <summary>
    /// Only stores the callback and runs nothing; Exe must be called afterwards, while GetText runs
    /// Exe at once.
    /// </summary>
    public WWWRequest OnGetText(System.Action<string> onGetTextCallBack)
    {
        WantToCache = true;
        OnGetTextCallBack = onGetTextCallBack;
        return this;
    }

    public WWWRequest GetTextFromBundle(string bundleKey, System.Action<string> textResult)
    {
        // The key names the TextAsset loaded from the bundle when the download turns out to be an
        // asset bundle.
        SetBundleKey(bundleKey);
        return GetText(textResult);
    }

    public WWWRequest GetText(System.Action<string> textResult)
    {
        // A null callback is logged and the request is not executed.
        if (textResult == null)
        {
            Debug.LogError("textResult = null");
            return this;
        }

        WantToCache = true;
        OnGetTextCallBack = textResult;
        return Exe();
    }

    #endregion

    #region GetImage

    public WWWRequest OnGetImage(System.Action<Texture2D> onGetImageCallBack)
    {
        WantToCache = true;
        OnGetImageCallBack = onGetImageCallBack;
        return this;
    }

    public WWWRequest GetImageFromBundle(string bundleKey, System.Action<Texture2D> imageResult)
    {
        SetBundleKey(bundleKey);
        return GetImage(imageResult);
    }

    public WWWRequest GetImage(System.Action<Texture2D> imageResult)
    {
        if (imageResult == null)
        {
            Debug.LogError("imageResult = null");
            return this;
        }

        WantToCache = true;
        OnGetImageCallBack = imageResult;
        return Exe();
    }

    #endregion

    #region GetAudio

    public WWWRequest OnGetAudio(System.Action<AudioClip> onGetAudioCallBack)
    {
        // Audio defaults to MPEG when no type is given.
        return OnGetAudio(AudioType.MPEG, onGetAudioCallBack);
    }

    public WWWRequest OnGetAudio(AudioType audioType, System.Action<AudioClip> onGetAudioCallBack)
    {
        WantToCache = true;
        AudioType = audioType;
        OnGetAudioCallBack = onGetAudioCallBack;
        return this;
    }

    public WWWRequest GetAudioFromBundle(string bundleKey, System.Action<AudioClip> audioResult)
    {
        SetBundleKey(bundleKey);
        return GetAudio(audioResult);
    }

    public WWWRequest GetAudioFromBundle(string bundleKey, AudioType audioType, System.Action<AudioClip> audioResult)
    {
        SetBundleKey(bundleKey);
        return GetAudio(audioType, audioResult);
    }

    public WWWRequest GetAudio(System.Action<AudioClip> audioResult)
    {
        return GetAudio(AudioType.MPEG, audioResult);
    }

    public WWWRequest GetAudio(AudioType audioType, System.Action<AudioClip> audioResult)
    {
        if (audioResult == null)
        {
            Debug.LogError("audioResult = null");
            return this;
        }

        WantToCache = true;
        AudioType = audioType;
        OnGetAudioCallBack = audioResult;
        return Exe();
    }

    #endregion

    #region 直接下達WWW指令

    /// <summary>
    /// 執行處理資源的請求
    /// </summary>
    public WWWRequest Exe(System.Action doneCallBack = null)
    {
        // A done callback from an earlier Exe is replaced, and IsExeDone stays false until
        // OnExeDone finishes.
        IsExeDone = false;
        ExeDoneCallBack = doneCallBack;

        //在此做最後一次的檢查，避免前面因忘記執行相關指令導致失敗
        if (Status == RequestStatus.Success)
        {
            // A request that already succeeded finishes at once with progress 1 through OnExeDone,
            // unless it has a SavePath whose file is gone; then the old WWW is released and a
            // fresh load is queued.
            bool needToCreateTask = false;
            if (!string.IsNullOrEmpty(SavePath) && !File.Exists(SavePath))
            {
                //如果是已經完成的項目，但又有Save路徑，且本機端已經不存在該檔案，那就需要再生成WWW
                needToCreateTask = true;
                ClearWWW();
            }

            //用以上兩者確認是否為真的Success
            if (!needToCreateTask)
            {
                UpdateProgress(1);
                OnExeDone();
                return this;
            }
        }

        Status = RequestStatus.WaitForStart;

        // The key is fetched once and reused on later Exe calls; the key returned by
        // ExeByAssignKey replaces it.
        if (ExeKey == null)
        {
            ExeKey = ExeMethod.GetKey(this);
        }

        // ExeWWW() builds a new enumerator on each call, and OnExeDone is handed over as the
        // completion step.
        ExeKey = ExeMethod.ExeByAssignKey(ExeKey, ExeWWW(), OnExeDone);
        
        return this;
    }

    /// <summary>
    /// 強制停止執行（很多Exe實際上只是隊列，不代表立即執行）
    /// </summary>
    public void Stop()
    {
        // The WWW of a succeeded request is kept so its results can still be read after stopping.
        if (!string.IsNullOrEmpty(ExeKey))
            ExeMethod.Stop(ExeKey);

        if (Status != RequestStatus.Success)
            ClearWWW();
    }

    /// <summary>
    /// Does nothing when there is no WWW; otherwise disposes it and drops the reference.
    /// </summary>
    public void ClearWWW()
    {
        if (RequestWWW!=null)
        {
            RequestWWW.Dispose();
            RequestWWW = null;
        }
    }

    #endregion

    #region 設置頁面請求實際處理方式的指令

    /// <summary>
    /// Unload(true) also destroys assets already loaded from the bundle; any exception is
    /// swallowed.
    /// </summary>
    public void UnloadBundle()
    {
        if (RequestWWW != null && RequestWWW.assetBundle != null)
        {
            try
            {
                RequestWWW.assetBundle.Unload(true);
            }
            catch (System.Exception)
            {
            }
        }
    }

    #endregion

    #region 基本重置

    public override void Clear()
    {
        base.Clear();

        Stop();

        WantToCache = false;
        WantToUpdateFile = false;
        NewVersion = 0;
        ClientVersion = 0;

        ErrorType = WWWRequestErrorType.NoError;
        Url = null;
        Text = null;
        ErrorMsg = null;
        SavePath = null;
        AssetbundleKey = null;
        FinalRequestUrl = null;

        OnGetTextCallBack = null;
        OnGetImageCallBack = null;
        OnGetAudioCallBack = null;

        Method.ClearClassList(ref ErrorCallBackList);

        if (Post != null)
            Method.ClearC2CDictionary(ref Post);

        // Results are destroyed with DestroyImmediate and allowDestroyingAssets true.
        if (Image != null)
            UnityEngine.Object.DestroyImmediate(Image, true);
        if (Audio != null)
            UnityEngine.Object.DestroyImmediate(Audio, true);
    }

    #endregion

    #region 生成與處理本機檔案相關
    /// <summary>
    /// 設置下一次執行請求的表單（設置後就會直接變成使用Post而非Get的方式）
    /// </summary>
    /// <param name="logValues">Key與Value會自動尋找成對的，若单數會捨棄最後一組沒有匹配的值</param>
    public WWWRequest SetPostForm(params object[] logValues)
    {
        WantToCache = true;

        // Arguments alternate key, value; e.g. ("id", 5, "name", "x", "extra") gives a count of 5,
        // trimmed to 4, producing id="5" and name="x", and "extra" is dropped.
        int logValueCount = logValues.Length;

        //數量若為單數，強制捨棄最後一個參數
        if(logValueCount % 2 != 0)
        {
            logValueCount -= 1;
        }

        string key = "";

        for (int a = 0; a < logValueCount; a++)
        {
            // Null entries are skipped; an empty key is not added, and its value is skipped too.
            if (logValues[a] != null)
            {
                if (a % 2 == 0)
                {
                    key = logValues[a].ToString();
                    if (!string.IsNullOrEmpty(key) && !Post.ContainsKey(key))
                        Post.Add(key, "");
                }
                else
                {
                    if (!string.IsNullOrEmpty(key))
                    {
                        if(Post.ContainsKey(key))
                        {
                            // A repeated key keeps the last value given for it.
                            Post[key] = logValues[a].ToString();
                        }
                        else
                        {
                            Post.Add(key, logValues[a].ToString());
                        }
                    }
                }
            }
        }

        return this;
    }

    public WWWRequest SetBundleKey(string key)
    {
        WantToCache = true;
        AssetbundleKey = key;
        return this;
    }

    /// <summary>
    /// 設置本機端的存檔路徑，並且生成指定副檔名
    /// </summary>
    /// <param name="extensionName">副檔名（不須填寫 "."）</param>
    public WWWRequest SaveWithAssignExtension(string extensionName)
    {
        // With extension "txt" the path becomes AutoDefaultPath + ".txt"; with no Url the request
        // is returned unchanged.
        string oldPath = AutoDefaultPath;
        if (!string.IsNullOrEmpty(oldPath))
            return SaveToPath(Method.CombineString(oldPath, ".", extensionName));
        else
            return this;
    }

    public WWWRequest Save()
    {
        return SaveToPath(AutoDefaultPath);
    }

    /// <summary>
    /// 設置本機端存檔路徑（沒有就會自動建立資料夾）
    /// </summary>
    /// <param name="fileName">檔案名稱</param>
    public WWWRequest Save(string fileName)
    {
        // The file name is placed under WWWMethod.LocalFolder.
        return SaveToPath(Method.CombineString(WWWMethod.LocalFolder, fileName));
    }

    /// <summary>
    /// 改用指定路徑生成
    /// </summary>
    /// <param name="savePath">需包含完整已編碼的路徑</param>
    public WWWRequest SaveToPath(string savePath)
    {
        // Only stores the path; the file is written by ExeWWW after a successful download.
        SavePath = savePath;
        return this;
    }

    public WWWRequest ExeSaveOnly(System.Action doneCallBack = null)
    {
        // Saves to the default path and runs with no result callback, so the download only lands
        // on disk.
        return Save().Exe(doneCallBack);
    }

    /// <summary>
    /// 存檔到自行訂定路徑（可包含各式副檔名）
    /// </summary>
    /// <param name="fileName">檔案名稱</param>
    public WWWRequest ExeSaveOnly(string fileName, System.Action doneCallBack = null)
    {
        return Save(fileName).Exe(doneCallBack);
    }

    /// <summary>
    /// 改用指定路徑將檔案存到本機
    /// </summary>
    /// <param name="savePath">需包含完整已編碼的路徑</param>
    public WWWRequest ExeSaveToPathOnly(string savePath, System.Action doneCallBack = null)
    {
        return SaveToPath(savePath).Exe(doneCallBack);
    }

    /// <summary>
    /// 刪除本機端檔案（有設定SavePath則以該Key為主，否則使用默認路徑）
    /// </summary>
    public WWWRequest DeleteLocalFile()
    {
        // With no SavePath, the path comes from Url; with neither, it logs an error and deletes
        // nothing.
        if (string.IsNullOrEmpty(SavePath))
        {
            if (ShowDebug)
                Debug.Log("使用默認路徑 (若不想使用默認路徑判斷則把這段指令加在Save()指令後面即可解決)");

            if (string.IsNullOrEmpty(Url))
            {
                Debug.LogError("url = null，無法生成默認路徑");
                return this;
            }

            // Uses AutoDefaultPath, the path Save() stores to.
            Method.DeleteLocalFile(AutoDefaultPath);
        }
        else
        {
            Method.DeleteLocalFile(SavePath);
        }

        return this;
    }

    #endregion

    #region 版本相關機制

    /// <summary>
    /// One PlayerPrefs key per save path, "RequestVersionKey_" followed by SavePath, so the stored
    /// version follows the path and not the Url.
    /// </summary>
    private string GetVersionKey()
    {
        return Method.CombineString("RequestVersionKey_", SavePath);
    }

    /// <summary>
    /// 該檔案的版本與本機端提供的版本是否一致（已經處理更新狀況，但也必須搭配ExeSaveOnly()）
    /// </summary>
    /// <param name="newVersion">請輸入大於0的數字</param>
    public WWWRequest CompareFileVersion(float newVersion)
    {
        // Versions of 0 or below are rejected and NewVersion is left unchanged.
        if (newVersion <= 0)
        {
            Debug.LogError("newVersion必須Set大於0的數字");
            return this;
        }

        NewVersion = newVersion;

        if (string.IsNullOrEmpty(SavePath))
        {
            Debug.LogError("一定要有本機端路徑才能比較版本 (把這段指令加在Save()指令後面可能解決)");
            return this;
        }

        // An update is forced only when the file exists and a stored version differs; e.g. stored
        // 1.0 with new 1.1 sets WantToUpdateFile, so ExeWWW deletes the file and downloads again.
        // A file with no stored version is left as is, and the version is recorded after the next
        // successful save.
        if (File.Exists(SavePath))
        {
            string localVersionKey = GetVersionKey();
            if (!string.IsNullOrEmpty(localVersionKey))
            {
                if (PlayerPrefs.HasKey(localVersionKey))
                {
                    ClientVersion = PlayerPrefs.GetFloat(localVersionKey);
                    if (ClientVersion != NewVersion)
                        WantToUpdateFile = true;
                }
            }
        }

        return this;
    }

    /// <summary>
    /// 該檔案的大小與本機端提供的檔案大小是否一致（已經處理更新狀況，但也必須搭配ExeSaveOnly()）
    /// </summary>
    /// <param name="size">檔案大小（單位Byte）</param>
    public WWWRequest CompareFileSize(long size)
    {
        if (string.IsNullOrEmpty(SavePath))
        {
            Debug.LogError("一定要有本機端路徑才能檢查檔案大小");
            return this;
        }

        // A size of 0 or below disables the check; e.g. expected 2048 against a 1024-byte file
        // forces a new download.
        if (size > 0 && Method.GetFileSize(SavePath) != size)
            WantToUpdateFile = true;

        return this;
    }

    #endregion

    /// <summary>
    /// The same delegate is not added twice.
    /// </summary>
    public WWWRequest RegisterErrorCallBack(System.Action<WWWRequest> callBack)
    {
        if (!ErrorCallBackList.Contains(callBack))
            ErrorCallBackList.Add(callBack);

        return this;
    }

    public WWWRequest UnregisterErrorCallBack(System.Action<WWWRequest> callBack)
    {
        if (ErrorCallBackList.Contains(callBack))
            ErrorCallBackList.Remove(callBack);

        return this;
    }

    #endregion

    /// <summary>
    /// Each error callback receives this request, so it can read ErrorType and ErrorMsg; the count
    /// is read once before the loop.
    /// </summary>
    private void SetError(WWWRequestErrorType errorType, string errorMsg = "")
    {
        ErrorType = errorType;
        ErrorMsg = errorMsg;
        Status = RequestStatus.HasError;

        int logCount = ErrorCallBackList.Count;
        if(logCount == 0)
        {
            Debug.LogError(Method.GetLogValueFormat("ErrorType", ErrorType, "ErrorMsg", ErrorMsg));
        }
        for (int a = 0; a < logCount; a++)
        {
            if (ErrorCallBackList[a] != null)
                ErrorCallBackList[a](this);
        }
    }

    #region 覆寫WWW方法

    protected override System.Collections.IEnumerator ExeWWW()
    {
        UpdateProgress(0);

        // An empty parsed address ends the coroutine with UrlNull before any WWW is created.
        FinalRequestUrl = Method.ParseToRightDownloadPath(Url, false);

        if (string.IsNullOrEmpty(FinalRequestUrl))
        {
            SetError(WWWRequestErrorType.UrlNull, "路徑不存在：" + Url);
            yield break;
        }

        bool needToCreateWWW = true;        

		// With no SavePath, a cached file at the default path is read when caching is wanted and
		// no update is forced. With a SavePath whose file exists, an update deletes the file so
		// Url is fetched, caching reads the file, and otherwise no WWW is made; Status then stays
		// WaitForStart, so OnExeDone builds no results.
		if (string.IsNullOrEmpty (SavePath)) 
		{
			if (!WantToUpdateFile && WantToCache) 
			{
				string autoPath = AutoDefaultPath;
				if (!string.IsNullOrEmpty (autoPath) && File.Exists (autoPath)) 
				{
					FinalRequestUrl = Method.ParseToRightDownloadPath (autoPath, false);
				}
			}
		}
		else
		{
			if (File.Exists(SavePath))
			{
				if (WantToUpdateFile) 
				{
					File.Delete (SavePath);
				}
				else if (WantToCache) 
				{
					FinalRequestUrl = Method.ParseToRightDownloadPath (SavePath, false);
				} 
				else 
				{
					needToCreateWWW = false;
				}
			}
		}

        if (needToCreateWWW)
        {
            // Unity's download cache is cleared before each new WWW is created.
            Caching.ClearCache();

            try
            {
                // Local paths are always read with GET, even when form fields are set.
                if (!WWWMethod.IsLocalPath(FinalRequestUrl) && Post.Count > 0)
                {
                    int a = 0;
                    WWWForm form = new WWWForm();

                    foreach (System.Collections.Generic.KeyValuePair<string, string> test in Post)
                    {
                        form.AddField(test.Key, test.Value);
                        if (ShowDebug)
                        {
                            Debug.Log(Method.CombineString("Post Param(", a, ") : ", Method.GetLogValueFormat("Key", test.Key, "Value", test.Value)));
                            a++;
                        }
                    }

                    RequestWWW = new WWW(FinalRequestUrl, form);

                    if (ShowDebug)
                    {
                        Debug.Log(Method.CombineString("WWWPost : ", Method.GetLogValueFormat("FinalRequestUrl", FinalRequestUrl)));
                    }
                }
                else
                {
                    RequestWWW = new WWW(FinalRequestUrl);

                    if (ShowDebug)
                    {
                        Debug.Log(Method.CombineString("WWWGet : ", Method.GetLogValueFormat("FinalRequestUrl", FinalRequestUrl)));
                    }
                }
            }
            catch (System.Exception e)
            {
                // A constructor exception leaves RequestWWW null, so the check below ends the
                // coroutine.
                SetError(WWWRequestErrorType.WWWError, e.Message);
            }

            if (RequestWWW == null)
                yield break;

            Status = RequestStatus.Handling;

            // Progress is polled and reported once per frame until the load completes.
            while (!RequestWWW.isDone)
            {
                UpdateProgress(RequestWWW.progress);
                yield return null;
            }

            if (!string.IsNullOrEmpty(RequestWWW.error))
            {
                // Local failures and remote failures while online report WWWError with the WWW
                // message; remote failures while offline report NoNetwork.
                if (WWWMethod.IsLocalPath(FinalRequestUrl))
                {
                    SetError(WWWRequestErrorType.WWWError, RequestWWW.error);
                }
                else
                {
                    if (WWWMethod.IsNetworkConnected())
                    {
                        SetError(WWWRequestErrorType.WWWError, RequestWWW.error);
                    }
                    else
                    {
                        SetError(WWWRequestErrorType.NoNetwork);
                    }
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(SavePath))
                {
                    // The bytes are written only when their length differs from the file on disk;
                    // FileSize is -1 when there is no file, so a first download is always written,
                    // and a file read back from SavePath is not rewritten.
                    if (FileSize != RequestWWW.bytes.Length)
                    {
                        Method.WriteIntoLocal(SavePath, RequestWWW.bytes);
                    }

                    // The version is stored only after a successful load with a SavePath.
                    if (NewVersion > 0)
                    {
                        ClientVersion = NewVersion;
                        PlayerPrefs.SetFloat(GetVersionKey(), NewVersion);
                    }
                }

                UpdateProgress(1);
                // Success is set only here, and OnExeDone checks it before building any result.
                Status = RequestStatus.Success;
            }
        }
    }

    protected override void OnExeDone()
    {
        // Results are built and delivered only on Success; the done callback and IsExeDone below
        // run in every case.
        if (Status == RequestStatus.Success)
        {
            #region Callback GetText
            if (OnGetTextCallBack != null)
            {
                if (string.IsNullOrEmpty(Text))
                {                    
                    if (RequestWWW != null)
                    {
                        if (RequestWWW.assetBundle != null)
                        {
                            string bundleError = "";

                            try
                            {
                                if (!string.IsNullOrEmpty(AssetbundleKey))
                                {
                                    // A bundle is read only with an AssetbundleKey; Unload(false)
                                    // frees the bundle but keeps the loaded asset.
                                    TextAsset textAsset = RequestWWW.assetBundle.LoadAsset(AssetbundleKey, typeof(TextAsset)) as TextAsset;

                                    if (textAsset != null)
                                    {
                                        Text = textAsset.text;
                                        RequestWWW.assetBundle.Unload(false);
                                    }
                                }
                            }
                            catch (System.Exception e)
                            {
                                bundleError = e.Message;
                            }

                            // If no text came out, the error includes the key and any exception
                            // message.
                            if (string.IsNullOrEmpty(Text))
                            {
                                SetError(WWWRequestErrorType.LoadBundleError, Method.CombineString("GetText : AssetbundleKey = ", AssetbundleKey, ",", bundleError));
                            }
                        }
                        else
                        {
                            Text = RequestWWW.text;

                            if (string.IsNullOrEmpty(Text))
                            {
                                Text = System.Text.Encoding.Default.GetString(RequestWWW.bytes);
                                if (string.IsNullOrEmpty(Text))
                                {
                                    SetError(WWWRequestErrorType.LoadTextError, "RequestWWW.text = null");
                                }
                            }                                
                        }

                        if (!string.IsNullOrEmpty(Text) && RequestWWW != null)
                            ClearWWW();
                    }
                    else
                    {
                        SetError(WWWRequestErrorType.RequestWWWNull);
                    }
                }

                // The callback is not called when no text was obtained; the failure is reported
                // through SetError instead.
                if (!string.IsNullOrEmpty(Text))
                    OnGetTextCallBack(Text);
            }
            #endregion

            #region Callback GetImage
            if (OnGetImageCallBack != null)
            {
                if (Image == null)
                {                    
                    if (RequestWWW != null)
                    {
                        if (RequestWWW.assetBundle != null)
                        {
                            string bundleError = "";

                            try
                            {
                                if (!string.IsNullOrEmpty(AssetbundleKey))
                                {
                                    // The as cast yields null when the asset is missing or not a
                                    // Texture2D, which leads to LoadBundleError.
                                    Image = RequestWWW.assetBundle.LoadAsset(AssetbundleKey, typeof(Texture2D)) as Texture2D;
                                    RequestWWW.assetBundle.Unload(false);
                                }
                            }
                            catch (System.Exception e)
                            {
                                bundleError = e.Message;     
                            }

                            if (Image == null)
                            {
                                SetError(WWWRequestErrorType.LoadBundleError, Method.CombineString("GetImage : AssetbundleKey = ", AssetbundleKey, ",", bundleError));
                            }
                        }
                        else
                        {
                            Image = RequestWWW.texture;

                            if (Image == null)
                            {
                                SetError(WWWRequestErrorType.LoadImageError, "RequestWWW.texture = null");
                            }                                
                        }

                        if (Image != null && RequestWWW != null)
                            RequestWWW.Dispose();
                    }
                    else
                    {
                        SetError(WWWRequestErrorType.RequestWWWNull);
                    }
                }

                if (Image != null)
                    OnGetImageCallBack(Image);
            }
            #endregion

            #region Callback GetAudio
            if (OnGetAudioCallBack != null)
            {
                if (Audio == null)
                {                    
                    if (RequestWWW != null)
                    {
                        if (RequestWWW.assetBundle != null)
                        {
                            string bundleError = "";

                            try
                            {
                                if (!string.IsNullOrEmpty(AssetbundleKey))
                                {
                                    Audio = RequestWWW.assetBundle.LoadAsset(AssetbundleKey, typeof(AudioClip)) as AudioClip;
                                    RequestWWW.assetBundle.Unload(false);
                                }
                            }
                            catch (System.Exception e)
                            {
                                bundleError = e.Message;
                            }

                            if (Audio == null)
                            {
                                SetError(WWWRequestErrorType.LoadBundleError, Method.CombineString("GetAudio : AssetbundleKey = ", AssetbundleKey, ",", bundleError));
                            }
                        }
                        else
                        {
                            try
                            {
                                // Loads a 3D, non-streaming clip of AudioType; exceptions are
                                // swallowed and reported below as LoadAudioError.
                                Audio = RequestWWW.GetAudioClip(true, false, AudioType);
                            }
                            catch (System.Exception)
                            {
                            }                                

                            if (Audio == null)
                            {
                                SetError(WWWRequestErrorType.LoadAudioError, "RequestWWW.GetAudioClip() = null");
                            }                                
                        }

                        if (Audio != null && RequestWWW != null)
                            RequestWWW.Dispose();
                    }
                    else
                    {
                        SetError(WWWRequestErrorType.RequestWWWNull);
                    }
                }
                
                if (Audio != null)
                    OnGetAudioCallBack(Audio);
            }
            #endregion
        }

        // The done callback runs after the result callbacks, and IsExeDone is set last.
        if (ExeDoneCallBack != null)
            ExeDoneCallBack();

        IsExeDone = true;
    }
    #endregion
}
