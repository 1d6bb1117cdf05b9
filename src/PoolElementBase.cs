/*
 * Hooks a pooled element receives from its pool for generation, refresh, hand-out, recycling and
 * clearing before destruction, all empty for subclasses to fill. OnClick passes the element to the
 * callback stored at generation unless BtnLock is set.
 */
using System;
using UnityEngine;

/// <summary>
/// 放在pool element上的腳本，提供回收事件(等同old init、clear)的實作，並提供點擊後經過物件池腳本轉傳的方法
/// </summary>
public class PoolElementBase : ObjectPoolMethodBase.LockBtn {
    [HideInInspector]
    public string PoolKey = "";

    public ObjectPoolBase PoolCtrller;

    protected Action<PoolElementBase> OnClickEvent;
    /// <summary>
    /// PoolObjectData calls this overload with its TemplateName as the key, while ObjectPoolBase
    /// uses the one-argument form and leaves PoolKey empty.
    /// </summary>
    public virtual void OnGenerateObj( Action<PoolElementBase> onClickEvent,string key ) {
        this.OnClickEvent = onClickEvent;
        this.PoolKey = key;
    }
    public virtual void OnGenerateObj( Action<PoolElementBase> onClickEvent ) {
        this.OnClickEvent = onClickEvent;
    }
    public virtual void UpdateObj() {

    }
    public virtual void OnGetObj() {

    }
    public virtual void OnRecycleObj() {

    }
    public virtual void Clear() {

    }

    protected virtual void OnClick() {
        //若按鈕鎖定則不執行
        if ( BtnLock ) {
            return;
        }
        //自動解鎖(按鈕解鎖)
        AutoUnlock();

        if ( OnClickEvent != null ) {
            OnClickEvent( this );
        }
    }
}
