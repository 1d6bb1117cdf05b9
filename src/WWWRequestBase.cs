/*
 * State shared by requests: status, progress with its listeners, the execution key and the done
 * callback. It also provides virtual ExeWWW and OnExeDone hooks that subclasses override.
 */
using System.Collections;
using System.Collections.Generic;

//WWW請求狀態機
public class WWWRequestBase : IClearStruct
{
    /// <summary>
    /// Requests start in WaitForStart, are Handling while loading, and end in Success or HasError.
    /// </summary>
    public enum RequestStatus
    {
        WaitForStart = 0,
        Handling,
        Success,
        HasError
    }

    public RequestStatus Status = RequestStatus.WaitForStart;
    public bool ShowDebug = false;
    public float Progress = 0;

    /// <summary>
    /// Key under which the request is queued; Clear resets it to null.
    /// </summary>
    protected string ExeKey = null;

    protected System.Action ExeDoneCallBack = null;
    public bool IsExeDone { get; protected set; }

    /// <summary>
    /// The same delegate is added only once.
    /// </summary>
    protected List<System.Action<float>> ProgressCallBackList = new List<System.Action<float>>();

    protected void RegisterProgressCallBack(System.Action<float> progressCallBack)
    {
        if (!ProgressCallBackList.Contains(progressCallBack))
            ProgressCallBackList.Add(progressCallBack);
    }

    protected void UnregisterProgressCallBack(System.Action<float> progressCallBack)
    {
        if (ProgressCallBackList.Contains(progressCallBack))
            ProgressCallBackList.Remove(progressCallBack);
    }

    /// <summary>
    /// Stores the value, then reports it to each non-null listener, using a count read before the
    /// loop.
    /// </summary>
    protected void UpdateProgress(float value)
    {
        Progress = value;
        for(int a=0,aMax=ProgressCallBackList.Count; a< aMax; a++)
        {
            if (ProgressCallBackList[a] != null)
                ProgressCallBackList[a](Progress);
        }
    }

    /// <summary>
    /// 執行成功的最後一步
    /// </summary>
    protected virtual void OnExeDone()
    {
    }

    protected virtual IEnumerator ExeWWW()
    {
        yield return null;
    }

    public virtual void Clear()
    {
        IsExeDone = false;
        Progress = 0;
        ExeKey = null;

        ExeDoneCallBack = null;

        Status = RequestStatus.WaitForStart;

        //確保沒有委派依然存在
        if(ProgressCallBackList!=null)
        {
            // Removes the first entry once for each original entry, leaving the list empty.
            for(int a=0,aMax=ProgressCallBackList.Count; a<aMax; a++)
            {
                ProgressCallBackList[0] = null;
                ProgressCallBackList.RemoveAt(0);
            }
        }
    }
}
