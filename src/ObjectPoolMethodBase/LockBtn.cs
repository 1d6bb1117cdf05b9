/*
 * Holds a click-lock flag for a button MonoBehaviour and lets it be set, cleared, or cleared after
 * a delay through MonoBehaviour.Invoke of Unlock by name; BtnClick is an empty virtual hook for
 * subclasses.
 */
using UnityEngine;

namespace ObjectPoolMethodBase {
    /// <summary>
    /// 按鈕的click事件實作方法
    /// </summary>
    public class LockBtn : MonoBehaviour {
        //按鈕是否鎖定click事件
        protected bool BLock = false;
        public bool BtnLock { get { return BLock; } set { BLock = value; } }


        /// <summary>
        /// Delay in seconds used by AutoUnlock.
        /// </summary>
        protected float UnlockDuration = 0.2f;

        protected void AutoUnlock() {
            InvokeUnlock(UnlockDuration);
        }

        //鎖定後於 duration 秒時解除click鎖定
        protected void InvokeUnlock(float duration) {
            BtnLock = true;
            // Cancelling the pending Unlock first makes repeated calls restart the delay, e.g.
            // with 0.2 locking at 0s and again at 0.1s unlocks at 0.3s.
            CancelInvoke("Unlock");
            Invoke("Unlock", duration);
        }

        //取消 自動解鎖 => 一律鎖住
        protected void CancelUnlock() {
            // Stops any pending Unlock so the lock stays on until Unlock is called.
            CancelInvoke("Unlock");
            BtnLock = true;
        }


        /// <summary>
        /// 鎖定click
        /// </summary>
        public void Lock() {
            BtnLock = true;
        }


        /// <summary>
        /// 解除click鎖定
        /// </summary>
        public void Unlock() {
            BtnLock = false;
        }


        /// <summary>
        /// 當按鈕被click時會呼叫此函式(由子類別作handle)
        /// </summary>
        /// <param name="btnName"></param>
        public virtual void BtnClick(string btnName) {

        }
    }
}
