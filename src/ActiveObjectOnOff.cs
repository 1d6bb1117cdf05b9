/*
 * Switches the objects in OnTargets on and those in OffTargets off by passing each list to
 * Method.SetObjectsActive. The switch is started from Awake when AwakeTrigger is true and from
 * Start otherwise, and it runs at once or after DelayDuration seconds.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 用Inspector上的按鈕來控制OnTargets與OffTargets的開啟與關閉
/// </summary>
public class ActiveObjectOnOff : MonoBehaviour {

    /// <summary>
    /// 要開啟的物件
    /// </summary>
    public List<GameObject> OnTargets = new List<GameObject>();
    /// <summary>
    /// 要關閉的物件
    /// </summary>
    public List<GameObject> OffTargets = new List<GameObject>();
    /// <summary>
    /// 是否在Awake時呼叫OnOff()
    /// </summary>
    public bool AwakeTrigger = true;
    /// <summary>
    /// 調整ActiveOnOff前多久時間延遲呼叫(多久時間後呼叫一次Execute)，若宣染問題看不見物件消失等等可藉此解
    /// </summary>
    public float DelayDuration;

    /// <summary>
    /// 啟動OnOff狀態
    /// </summary>
    protected virtual void OnOff() {
        // Exact comparison: only a DelayDuration of exactly 0 runs Execute within this call, and
        // any other value goes through Invoke. Invoke finds the method by its name string, so
        // renaming Execute would break only the delayed path.
        if ( DelayDuration == 0 ) {
            Execute();
        } else {
            Invoke( "Execute",DelayDuration );
        }
    }
    /// <summary>
    /// 實際執行
    /// </summary>
    protected virtual void Execute() {
        Method.SetObjectsActive( true, OnTargets );
        Method.SetObjectsActive( false, OffTargets );
    }

    protected virtual void Awake() {
        if ( AwakeTrigger ) {
            OnOff();
        }
    }
    protected virtual void Start() {
        if ( !AwakeTrigger ) {
            OnOff();
        }
    }
}
