/*
 * Button lock flag with delayed unlocking through MonoBehaviour.Invoke. Subclasses may override
 * BtnLock, which Lock, Unlock and the timers all go through.
 */
using UnityEngine;

public class UIBtnLockBase : MonoBehaviour
{
    protected float UnlockDuration = 0.2f;

    protected bool BLock;

    public virtual bool BtnLock
    {
        get { return BLock; }
        set { BLock = value; }
    }

    /// <summary>
    /// 0.2秒後解鎖,取消延遲時間(有時間就會進行先前延遲過的解鎖函式)
    /// </summary>
    protected void AutoUnlock()
    {
        InvokeUnlock(UnlockDuration);
    }

    /// <summary>
    /// duration 延遲時間後解鎖,取消延遲時間(有時間就會進行先前延遲過的解鎖函式)
    /// </summary>
    /// <param name="duration">秒數</param>
    protected void InvokeUnlock(float duration)
    {
        BtnLock = true;
        // Cancels any pending unlock first, so only the latest delay counts. The string must match
        // the Unlock method name.
        CancelInvoke("Unlock");
        Invoke("Unlock", duration);
    }

    /// <summary>
    /// 取消延遲時間(有時間就會進行先前延遲過的解鎖函式)
    /// </summary>
    protected void CancelUnlock()
    {
        // Drops any pending unlock and keeps the buttons locked until Unlock is called.
        CancelInvoke("Unlock");
        BtnLock = true;
    }

    public void Lock()
    {
        BtnLock = true;
    }

    public void Unlock()
    {
        BtnLock = false;
    }

    public virtual void BtnClick(string btnName)
    {

    }
}
