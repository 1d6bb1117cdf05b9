/*
 * Queues download requests grouped by the completion callback that will receive them, then works
 * through them one at a time in a coroutine, reporting averaged progress to registered listeners
 * and telling each callback group when the whole batch ends. Tasks added while the tool is Idle go
 * straight into DownloadList, and tasks added in any other state wait in PendingDownloadList.
 * StartDownload switches to Downloading, which starts ExeDownload, and ExeDownload runs
 * SingleDownload for each task. OnTotalDownloadComplete then empties the batch and returns to
 * Idle, which moves pending tasks across and starts the next batch. For each task, SingleDownload
 * decides whether to fetch the URL, read an existing local file instead, or skip, and it may write
 * the bytes to FileStorePath.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 批次下載器.
/// 功能:
/// 1.可累積需要下載清單，
/// 2.再依序下載，
/// 3.下載後若有存至本地功能，則會自動返回使用本地的快取
/// 4.下載成功會回傳ＷＷＷ物件
/// </summary>
public class BatchDownloadTool : BatchDownloadToolMethod
{
    /// <summary>
    /// 繼承自下載工具的訊息方法
    /// 目前處理狀態
    /// 0:閒置
    /// 1:下載中
    /// 2:暫停中
    /// </summary>
    public enum State
    {
        /// <summary>
        /// Void is the starting value. Tasks added before Awake therefore land in the pending list,
        /// and Awake's switch to Idle moves them across and starts them.
        /// </summary>
        Void          = -1,
        Idle          = 0, 
        Downloading   = 1,
        Interrupted   = 2
    }

    private static BatchDownloadTool gInstance = null;
    public   static BatchDownloadTool ins
    {
        get
        {
            // Resolves the shared instance on first use: an existing component in the scene, or
            // during play a new component on a GameObject named after the type. Awake also claims
            // gInstance if it is still null.
            if( gInstance == null )
            {
                gInstance = BatchDownloadTool.GetInstance<BatchDownloadTool>();
            }
            return gInstance;
        }
    }

    /// <summary>
    /// 本次要下載的檔案總數
    /// </summary>
    protected int TotalCount;

    /// <summary>
    /// 目前下載工具狀態
    /// </summary>
    [HideInInspector]
    public  State   CurrentState = State.Void;
    /// <summary>
    /// One cached yield instruction is reused by every progress-polling loop, so a new one is not
    /// allocated each frame.
    /// </summary>
    protected WaitForEndOfFrame WaitForEOF = new WaitForEndOfFrame();

    /// <summary>
    /// 下載進度監聽者
    /// </summary>
    protected List<IDownloadProgress> ProgressListeners = new List<IDownloadProgress>();

    /// <summary>
    /// 下載資料格式清單
    /// 將所有Caller存起來下載完後一次返還資料
    /// </summary>
    protected Dictionary<IDownloadComplete, List<DownloadFormat>> DownloadList = new Dictionary<IDownloadComplete, List<DownloadFormat>>();

    /// <summary>
    /// 等待下載的資料清單
    /// 下載進行中加入的任務先放在此清單，回到閒置時再併到下載列表中一次下載
    /// </summary>
    protected Dictionary<IDownloadComplete, List<DownloadFormat>> PendingDownloadList = new Dictionary<IDownloadComplete, List<DownloadFormat>>();


    /// <summary>
    /// 變更工具狀態
    /// </summary>
    /// <param name="toState"></param>
    protected virtual void ChangeState( State toState )
    {
        /// 相同就不用改了
        if( CurrentState == toState )
        {
            return;
        }
        // The state is set before the switch so that, in the Idle branch, the re-added pending
        // tasks see Idle and go into DownloadList rather than back into the pending list.
        CurrentState = toState;

        switch( CurrentState )
        {
            case State.Idle:
                if( PendingDownloadList.Count > 0)
                {                    
                    List<IDownloadComplete> callerKeyList = new List<IDownloadComplete>();
                    callerKeyList.AddRange(PendingDownloadList.Keys);

                    // callerKeyList is a snapshot of the keys, and each pass takes index 0 and
                    // then removes it, so the pending dictionary can change while it is walked.
                    // Example: two callers holding 3 and 1 tasks give four AddDownloadTask calls,
                    // after which both keys are removed.
                    for (int i = 0, max=callerKeyList.Count; i < max; i++)
                    {
                        for (int j = 0, max2 = PendingDownloadList[callerKeyList[0]].Count; j < max2; j++)
                        {
                            // Re-adding through AddDownloadTask resets each task's progress to 0
                            // and its status to Idle, and applies the duplicate check against
                            // DownloadList.
                            AddDownloadTask(PendingDownloadList[callerKeyList[0]][0]);
                            PendingDownloadList[callerKeyList[0]].RemoveAt(0);
                        }
                        PendingDownloadList.Remove(callerKeyList[0]);
                        callerKeyList.RemoveAt(0);
                    }
                    
                    // Starting only when something was pending keeps an emptied tool Idle instead
                    // of looping through empty batches.
                    StartDownload();
                }
                break;
            case State.Downloading:
                // Each entry into Downloading starts a new ExeDownload. The early return above
                // prevents a second coroutine when StartDownload is called while already
                // downloading.
                StartCoroutine(ExeDownload());
                break;
            default:
                break;

        }
       
    }

    /// <summary>
    /// 不需檔案快取路徑的物件
    /// </summary> 
    /// <param name="caller"></param>
    /// <param name="taskName"></param>
    /// <param name="downloadURL"></param>
    /// <param name="downloadType"></param>
    public void AddDownloadTask(IDownloadComplete caller, string taskName, string downloadURL, DownloadType downloadType)
    {
        // Defaults are no store path, size 0 (so ExeDownload never retries on size) and CacheOnly,
        // so the result comes back as the WWW object.
        AddDownloadTask(caller, taskName, downloadURL, "", 0, downloadType, DownloadHandleMethod.CacheOnly);
    }

    /// <summary>
    /// 不需檔案大小，用於取WWW結果的
    /// </summary>
    /// <param name="caller"></param>
    /// <param name="taskName"></param>
    /// <param name="downloadURL"></param>
    /// <param name="storePath"></param>
    /// <param name="downloadType"></param>
    /// <param name="downloadHandleMethod"></param>
    public void AddDownloadTask(IDownloadComplete caller, string taskName, string downloadURL, string storePath , DownloadType downloadType, DownloadHandleMethod downloadHandleMethod)
    {
        AddDownloadTask(caller, taskName, downloadURL, storePath, 0, downloadType, downloadHandleMethod);
    }

    /// <summary>
    /// 用於下載整使用及直接存到硬碟的檔案
    /// </summary>
    /// <param name="caller"></param>
    /// <param name="taskName"></param>
    /// <param name="downloadURL"></param>
    /// <param name="dataSize"></param>
    /// <param name="downloadType"></param>
    public void AddDownloadTask(IDownloadComplete caller, string taskName, string downloadURL, int dataSize, DownloadType downloadType)
    {
        // Passes a size but no store path, with CacheOnly. A positive size makes ExeDownload
        // compare it with info.ResourceFileSize after each attempt.
        AddDownloadTask(caller, taskName, downloadURL, "", dataSize, downloadType, DownloadHandleMethod.CacheOnly);
    }

    /// <summary>
    /// 加入下載任務
    /// </summary>
    /// <param name="caller"></param>
    /// <param name="key"></param>
    /// <param name="downloadURL"></param>
    /// <param name="fileStorePath"></param>
    /// <param name="fileSize"></param>
    /// <param name="downloadType"></param>
    /// <param name="handleMethod"></param>
    public void AddDownloadTask(IDownloadComplete caller, string key, string downloadURL, string fileStorePath , int fileSize , DownloadType downloadType, DownloadHandleMethod handleMethod )
    {
        // The caller both groups the task and supplies OnDownloadComplete, so caller cannot be
        // null here.
        AddDownloadTask(new DownloadFormat(caller, key, downloadURL, fileStorePath, fileSize, downloadType,  handleMethod, caller.OnDownloadComplete));
    }

    public void AddDownloadTask(DownloadFormat format)
    {
        // Only an Idle tool accepts tasks into the active batch. During Downloading, Interrupted
        // or Void they wait in PendingDownloadList until ChangeState(Idle) merges them.
        if(CurrentState == State.Idle)
        {
            /// 建立一個表列，讓每個類別用來儲放下載需求清單
            if(!DownloadList.ContainsKey(format.CompleteCallBack))
            {
                DownloadList.Add(format.CompleteCallBack, new List<DownloadFormat>());
            }

            // 判斷這個下載清單是否已經存在了
            if (DownloadList[format.CompleteCallBack].Contains(format))
            {
                // Duplicates are judged by List.Contains, that is by DownloadFormat's equality,
                // and only within the same callback group.
                Debug.LogWarning("已經存在於下載清單中");
                return;
            }
            // Resetting here lets a format object that finished in an earlier batch be queued
            // again and actually run, because ExeDownload skips entries marked Success or
            // NeedNotToDownload.
            format.DownloadProgress = 0f;
            format.Status = DonwloadStatus.Idle;
            DownloadList[format.CompleteCallBack].Add(format);
        }
        else
        {
            /// 建立一個表列，讓每個類別用來儲放下載需求清單
            if (!PendingDownloadList.ContainsKey(format.CompleteCallBack))
            {
                PendingDownloadList.Add(format.CompleteCallBack, new List<DownloadFormat>());
            }

            // 判斷這個下載清單是否已經存在了
            if (PendingDownloadList[format.CompleteCallBack].Contains(format))
            {
                Debug.LogWarning("已經存在於Pending的下載清單中");
                return;
            }

            // Pending tasks keep their old progress and status until the merge in ChangeState
            // resets them.
            PendingDownloadList[format.CompleteCallBack].Add(format);
        }
    }


    /// <summary>
    /// 註冊進度列表
    /// </summary>
    /// <param name="i"></param>
    public void RegisterProgressCallBack(IDownloadProgress i)
    {
        // Listeners are kept unique. A null listener can be stored, but UpdateDownloadProgress
        // skips it.
        if(!ProgressListeners.Contains(i))
        {
            ProgressListeners.Add(i);
        }
    }

    /// <summary>
    /// 取消註冊進度列表
    /// </summary>
    /// <param name="i"></param>
    public void UnregisterProgressCallBack(IDownloadProgress i)
    {
        if(ProgressListeners.Contains(i))
        {
            ProgressListeners.Remove(i);
        }
    }
	
    /// <summary>
    /// 單檔下載方法
    /// </summary>
    /// <returns></returns>
    public IEnumerator SingleDownload(DownloadFormat format, bool doCallBack = true)
    {
        // bContinue becomes false when the request cannot or need not be made. The completion
        // callback at the end still runs in that case.
        bool bContinue = true;
        string url = ParseToRightDownloadPath(format.DownloadURL);

        /// 下載後只回傳不用儲存的話，先看本地同檔名有沒有下載過
        if( format.HandleMethod == DownloadHandleMethod.CacheOnly )
        {
            if( !string.IsNullOrEmpty(format.FileStorePath) )
            {
				// For CacheOnly, a previously stored copy is read from disk instead of the network
				// when one exists.
				if( System.IO.File.Exists( format.FileStorePath ) )
				{
	                /// 有找到的話，則換到從檔案系統讀取
	                url = ParseToRightDownloadPath( format.FileStorePath );
				}
            }
        }
        /// 下載後要將資料存入硬碟中
        else if( string.IsNullOrEmpty(format.FileStorePath) )
        {
            /// 發生問題啦，指定要存入硬碟但卻沒有儲存路徑
            format.SetErrorInfo( DownloadErrorType.FileStorePathNull );
            // StoreOnly or CacheAndStore without a path is recorded as an error, and nothing is
            // requested.
            bContinue = false;
        }
        else if(System.IO.File.Exists(format.FileStorePath))
        {
            /// 如果不需要下載就直接退出吧
            if ( format.HandleMethod == DownloadHandleMethod.StoreOnly)
            {
                // StoreOnly with the file already on disk needs no request. Progress and status
                // are left as they are.
                bContinue = false;
            }
            else
            {
                ///不是下載快取路徑的話，指定回傳的路徑改為硬碟儲放路徑
                url = ParseToRightDownloadPath(format.FileStorePath);
            }
        }

        /// 檢查有無重複動作了
        if (bContinue)
        {			
			/// 下載前清掉快取
			Caching.ClearCache();
			
            // Progress is copied from the WWW once per frame and pushed both to the tool's
            // listeners and to the task's own OnProgressHandle.
            WWW www = new WWW(url);
            while(!www.isDone)
            {
                format.DownloadProgress = www.progress;
                UpdateDownloadProgress();
                if (format.OnProgressHandle != null) format.OnProgressHandle(format);

                yield return WaitForEOF;
            }

            if(string.IsNullOrEmpty(www.error))
            {
                switch (format.HandleMethod)
                {
                    case DownloadHandleMethod.CacheOnly:
                        /// 直接回傳回去，反正結果也有UNITY CACHE的快取
                        format.DownloadProgress = 1f;
                        // A CacheOnly success keeps the WWW as the result but does not change
                        // Status here. When run from ExeDownload, SetComplete is called afterwards
                        // if no error is recorded.
                        format.Resource = www;
                        break;
                    default:
                        /// 是否為儲存置硬碟模式，則需要看有沒有儲存路徑
                        
                         if(string.IsNullOrEmpty(format.FileStorePath))
                        {
                            /// 反正有要求要下載了，卻沒給路徑就是你的ERROR
                            format.SetErrorInfo(DownloadErrorType.FileStorePathNull);
                        }
                        else
                        { 
                            string errorMsg = "";
                            // An existing file is rewritten only when a positive expected size
                            // differs from its byte count; otherwise it is accepted and errorMsg
                            // stays empty. Example: FileSize 1000 with a 900-byte file on disk
                            // means the new bytes overwrite it.
                            if(System.IO.File.Exists(format.FileStorePath))
                            {
                                if ( format.FileSize > 0 && GetFileSize(format.FileStorePath) != format.FileSize)
                                {
									/// 指定的檔名大小和實際路徑檔案大小不同，則OverWrite
                                    errorMsg = WriteIntoLocal(format.FileStorePath, www.bytes);
                                }
                            }
                            else
                            {
                                errorMsg = WriteIntoLocal(format.FileStorePath, www.bytes);
                            }

                            if (string.IsNullOrEmpty(errorMsg))
                            {
                                /// 確認完成下載
                                format.DownloadProgress = 1f;

                                format.Status = DonwloadStatus.Success;
                                // CacheAndStore returns the WWW as well. StoreOnly drops it and
                                // leaves Resource null.
                                if(format.HandleMethod == DownloadHandleMethod.CacheAndStore)
                                {
                                    /// 同時有快取及存入硬碟則回傳WWW物件
                                    format.Resource = www;
                                }
                                else
                                {
                                    www = null;
                                    format.Resource = null;
                                }
                            }
                            else
                            {
                                format.SetErrorInfo(DownloadErrorType.WhiteInError, errorMsg);
                            }
                        }                        
                        break;
                }
            }
            else
            {
                if (url.Contains("file://"))
                {
                    /// 代表讀取本地端路徑失敗
                    format.SetErrorInfo(DownloadErrorType.DownloadFailure, www.error);
                }
                else 
                {
                    /// 是否確認有網路
                    if (IsNetworkConnected())
                    {
                        format.SetErrorInfo(DownloadErrorType.DownloadFailure, www.error);
                    }
                    else
                    {
                        format.SetErrorInfo(DownloadErrorType.NoNetwork);
                    }
                }
            }
        }

        // ExeDownload passes doCallBack false and raises the callback itself only on error, so a
        // task is not reported twice.
        if( doCallBack && format.OnDownloadComplete != null)
        {
            format.OnDownloadComplete(format);
        }
    }


    /// <summary>
    /// 子類別可以重寫該段來設置不同的判斷方式
    /// </summary>
    protected virtual bool IsNetworkConnected()
    {
        // Both carrier data and local area reachability count as connected. Any other value counts
        // as not connected.
        switch (Application.internetReachability)
        {
            case NetworkReachability.NotReachable:
                return false;
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                Debug.Log("mobile 3G or 4G connection");
                return true;
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                Debug.Log("wifi or normal connection");
                return true;
            default:
                return false;
        }
    }
    /// <summary>
    /// 開始下載
    /// </summary>
    public void StartDownload()
    {
        // Has no effect when already Downloading. From Idle, Interrupted or Void it starts
        // ExeDownload, even with an empty list.
        ChangeState(State.Downloading);
    }

    /// <summary>
    /// 只計算下載列表中的數量，Pending清單中的任務不算在內
    /// </summary>
    public int WantToDownloadCount
    {
        get
        {
            // Counts every queued task, including ones ExeDownload will skip, and this count
            // becomes the divisor for averaged progress.
            int count = 0;
            foreach(IDownloadComplete key in DownloadList.Keys)
            {
                count += DownloadList[key].Count;
            }
            return count;
        }

    }

    /// <summary>
    /// Walks a snapshot of the callers in order, and each caller's tasks in order, running one task
    /// at a time and yielding until each finishes.
    /// </summary>
    protected virtual IEnumerator ExeDownload()
    {
		/// 下載前清掉快取，否則WWW不會有進度
		Caching.ClearCache();

        // TotalCount is fixed for this batch. Tasks added meanwhile go to the pending list and do
        // not change it.
        TotalCount = WantToDownloadCount;

        if (TotalCount == 0)
        {
            // With nothing queued, it waits one second and then finishes the batch normally, so
            // callers still get OnAllDownloadComplete.
            yield return new WaitForSeconds(1f);
            OnTotalDownloadComplete();
        }
        else
        {
            List<IDownloadComplete> callerKeyList = new List<IDownloadComplete>();
            callerKeyList.AddRange(DownloadList.Keys);

            for (int i = 0, max = callerKeyList.Count; i < max; i++)
            {
                IDownloadComplete caller = callerKeyList[i];

                if (caller != null)
                {
                    if (DownloadList.ContainsKey(caller))
                    {
                        for (int j = 0, max2 = DownloadList[caller].Count; j < max2; j++)
                        {
                            // A state change away from Downloading skips the remaining tasks of
                            // every caller, but OnTotalDownloadComplete still runs at the end.
                            if (CurrentState != State.Downloading)
                            {
                                break;
                            }

                            // Tasks already marked Success or NeedNotToDownload are skipped.
                            if (DownloadList[caller][j].Status != DonwloadStatus.Success
                                && DownloadList[caller][j].Status != DonwloadStatus.NeedNotToDownload)
                            {
                                var info = DownloadList[caller][j];
                                info.DownloadProgress = 0f;
                                UpdateDownloadProgress();

                                switch (info.DownloadType)
                                {
                                    case DownloadType.DoNotDownload:
                                    case DownloadType.ValueOnly:
                                        // continue moves on to the next task, skipping the error
                                        // and completion handling below.
                                        info.Status = DonwloadStatus.NeedNotToDownload;
                                        continue;
                                    case DownloadType.Txt:
                                    case DownloadType.Assetbundle:
                                    case DownloadType.WWWObject:     
                                        // Retries until the stored size matches. A mismatch with a
                                        // positive FileSize deletes the stored file and loops
                                        // again, while a non-positive FileSize or an error stops.
                                        // Example: FileSize 2048 with ResourceFileSize 2000
                                        // deletes the file and downloads again.
                                        while (true)
                                        {
                                            if (info.NeedToDownload)
                                            {
                                                // Runs the single download as a nested coroutine and
                                                // waits for it. Its callback is suppressed and
                                                // handled below instead.
                                                yield return StartCoroutine(SingleDownload(info, false));
                                            }

                                            /// 檢查下載後大小有無正確，正確則離開
                                            if (info.ResourceFileSize == info.FileSize)
                                            {
                                                break;
                                            }
                                            else if (info.FileSize <= 0)
                                            {
                                                break;
                                            }
                                            else if (info.Status == DonwloadStatus.HasError)
                                            {
                                                /// 出錯不要刪檔案
                                                break;
                                            }
                                            else
                                            {
                                                /// 刪除資料
                                                if (!string.IsNullOrEmpty(info.FileStorePath))
                                                {
                                                    if (System.IO.File.Exists(info.FileStorePath))
                                                    {
                                                        /// 刪掉，讓下一次跑Loop時重新下載資料
                                                        System.IO.File.Delete(info.FileStorePath);
                                                    }
                                                }
                                            }
                                        }

                                        break;
                                }
                                /// 因為直接抓DownloadList[caller][j]的指針會導致Error,故改用這種方式
                                if (info.Status == DonwloadStatus.HasError)
                                {
                                    // The error is logged first and then replaced by a
                                    // DownloadFailure whose message is the earlier error's text.
                                    // That replacement is what the task's callback receives.
                                    OnDownloadError(info.ErrorInfo);

                                    info.SetErrorInfo(DownloadErrorType.DownloadFailure, info.ErrorInfo.ToString());
                                    if (info.OnDownloadComplete != null) info.OnDownloadComplete(info);
                                }
                                else
                                {
                                    info.SetComplete();
                                }
                            }
                        }
                    }
                }
            }

            OnTotalDownloadComplete();
            callerKeyList = null;
        }
    }

    /// <summary>
    /// 更新進度
    /// </summary>
    protected void UpdateDownloadProgress(float totalProgress = 0f)
    {
        //　沒有進度要監聽，離開
        if (ProgressListeners.Count == 0)
        {
            return;
        }

        /// 沒有指定外部進度，在裡頭計算個別檔案下載完成度
        if (totalProgress == 0 && TotalCount != 0)
        {
            // A passed value of 0 means the average is computed here; a non-zero value is sent as
            // is. TotalCount 0 leaves 0 and avoids dividing by zero. Example: three tasks at 1,
            // 0.5 and 0 give 1.5 / 3 = 0.5.
            foreach (IDownloadComplete anImp in DownloadList.Keys)
            {
                for (int i = 0; i < DownloadList[anImp].Count; i++)
                {
                    /// 累積每個檔案已下載的百分比
                    totalProgress += DownloadList[anImp][i].DownloadProgress;
                }
            }

            /// 最後再以累積百分比及全部檔案總數互除
            totalProgress /= TotalCount;
        }

        foreach (IDownloadProgress anImp in ProgressListeners)
        {
            if (anImp != null)
            {
                /// TotalDownload的百分比是每一檔案的相加起來，然後再除總數
                anImp.OnTotalProgress(totalProgress);
            }
        }
    }

    /// <summary>
    /// Virtual so a subclass can report the error differently. The base class only logs it.
    /// </summary>
    protected virtual void OnDownloadError(DownloadErrorInfo errorInfo)
    {
        /// 畫面呼叫不了就用SB來印就好
        Debug.LogError("DownError : " + errorInfo.ToString());
    }

    /// <summary>
    /// 當整個下載完成時
    /// </summary>
    protected void OnTotalDownloadComplete()
    {
        // Passing 1 skips the averaging, so listeners see full progress even when skipped tasks
        // left their own progress at 0.
        UpdateDownloadProgress(1);

        if (DownloadList != null)
        {
            List<IDownloadComplete> callerKeyList = new List<IDownloadComplete>();
            callerKeyList.AddRange(DownloadList.Keys);

            // Iterates a snapshot, always taking index 0 and then removing it. The state is still
            // Downloading during OnAllDownloadComplete, so tasks a caller adds there go to the
            // pending list and start after the switch to Idle below.
            for (int i = 0, max = callerKeyList.Count; i < max; i++)
            {
                if (callerKeyList[0] != null)
                {
                    callerKeyList[0].OnAllDownloadComplete();

                    if (DownloadList.ContainsKey(callerKeyList[0]))
                    {
                        for (int j = 0, max2 = DownloadList[callerKeyList[0]].Count; j < max2; j++)
                        {
                            DownloadList[callerKeyList[0]].RemoveAt(0);
                        }
                        DownloadList[callerKeyList[0]].Clear();
                    }
                }
                callerKeyList.RemoveAt(0);
            }
            callerKeyList = null;
            DownloadList.Clear();
            
        }

        // Returning to Idle merges any pending tasks and starts the next batch if there are some.
        ChangeState(State.Idle);
    }

    public virtual void Clear()
    {
        // Stops ExeDownload and any SingleDownload it started, then empties the batch without
        // calling OnAllDownloadComplete.
        StopAllCoroutines();

        if (DownloadList != null)
        {
            List<IDownloadComplete> callerKeyList = new List<IDownloadComplete>();
            callerKeyList.AddRange(DownloadList.Keys);

            for (int i = 0, max = callerKeyList.Count; i < max; i++)
            {
                if (callerKeyList[0] != null)
                {
                    if (DownloadList.ContainsKey(callerKeyList[0]))
                    {
                        for (int j = 0, max2 = DownloadList[callerKeyList[0]].Count; j < max2; j++)
                        {
                            DownloadList[callerKeyList[0]].RemoveAt(0);
                        }
                        DownloadList[callerKeyList[0]].Clear();
                    }
                }
                callerKeyList.RemoveAt(0);
            }
            callerKeyList = null;
            DownloadList.Clear();
        }
        // PendingDownloadList is not emptied. If the tool was not already Idle, this switch merges
        // and starts those tasks; if it was already Idle, the early return in ChangeState leaves
        // them waiting.
        ChangeState(State.Idle);
    }

    // Awake is called when the script instance is being loaded.
    protected virtual void Awake()
    {
        // The first instance is kept as the shared one. A later component does not replace it but
        // still switches itself to Idle.
        if (gInstance == null)
        {
            gInstance = this;
        }

        ChangeState(State.Idle);
    }
}
