/*
 * Runs several object pools from one component, each a PoolObjectData record in PoolObjList that
 * is looked up by TemplateName. A record gets its template by direct assignment, from Resources,
 * or from a downloaded AssetBundle, and Awake pre-fills each listed record with its
 * FirstTimeGenerateCount copies. Get calls take an object from the named record and place it under
 * a chosen parent, and Recycle calls hand it back. AutoRecycleObj schedules a recycle after a
 * delay and tracks it in AutoCycleFlag, so a later get or a newer schedule cancels it. Clicks on
 * generated elements are routed to OnElementClicked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MultipleObjectsPoolBase : ObjectPoolMethodBase.MixMethod {
    /// <summary>
    /// When true, Awake deactivates the shared pool parent, so objects parented under it are
    /// inactive in the hierarchy.
    /// </summary>
    public bool HidePoolPanel = true;

    /// <summary>
    /// 物件池(
    /// </summary>
    public List<PoolObjectData> PoolObjList = new List<PoolObjectData>();
    /// <summary>
    /// 物件池父層
    /// </summary>
    public Transform _PoolParent;
    /// <summary>
    /// Created on first read by passing "Pool" and this transform to GenerateObject, then reused.
    /// Records created by this component, and records without a PoolParent, are given this
    /// transform as their storage parent.
    /// </summary>
    protected Transform PoolParent {
        get {
            if ( _PoolParent == null ) {
                _PoolParent = GenerateObject( "Pool", this.transform ).transform;
            }
            return _PoolParent;
        }
    }

    protected GameObject _SelfObj;
    protected GameObject SelfObj {
        get {
            if ( _SelfObj == null ) {
                _SelfObj = this.gameObject;
            }
            return _SelfObj;
        }
    }

    /// <summary>
    /// 實際上會放在物件池裡的物件
    /// 依照範本物件自行設定init、clear行為
    /// </summary>
    public Transform ActiveParent;

    /// <summary>
    /// 根據模板名稱取得元件記錄
    /// </summary>
    /// <param name="templateName">模板名稱(或key)</param>
    /// <returns>產生出的元件記錄(取得失敗則為null)</returns>
    protected PoolObjectData GetPoolObjectData( string templateName ) {
        // Linear scan that returns the first record whose TemplateName equals the key, using
        // ordinal string equality, or null when none matches. If two records share a name, only
        // the earlier one is ever found.
        for ( int i = 0, imax = PoolObjList.Count; i < imax; i++ ) {
            if ( PoolObjList[i].TemplateName == templateName ) {
                return PoolObjList[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 清除物件池元件與回收的物件記錄
    /// </summary>
    /// <param name="templateName">模板名稱(或key)</param>
    public void ClearPoolObjectData( string templateName ) {
        // Only the first matching record is cleared (template and pooled objects, through its
        // Clear) and removed. The break stops the loop right after RemoveAt, before the cached
        // imax could index past the shortened list.
        for ( int i = 0, imax = PoolObjList.Count; i < imax; i++ ) {
            if ( PoolObjList[i].TemplateName == templateName ) {
                PoolObjList[i].Clear();
                PoolObjList[i] = null;
                PoolObjList.RemoveAt( i );
                break;
            }
        }
    }
    /// <summary>
    /// 清除物件池元件與回收的物件記錄
    /// </summary>
    /// <param name="data">物件池元件記錄</param>
    public void ClearPoolObjectData( PoolObjectData data ) {
        // The record is removed only if listed, but its template and pool are cleared either way,
        // so data must not be null.
        if ( PoolObjList.Contains( data ) ) {
            PoolObjList.Remove( data );
        }
        data.Clear();
        data = null;
    }
    /// <summary>
    /// 更新指定的物件池正在使用的各個物件
    /// </summary>
    /// <param name="templateName">物件池元件記錄名稱</param>
    public void UpdateAllActiveObjs( string templateName ) {
        // Calls UpdateObj on each active object of the named record that has a PoolElementBase.
        // Null entries and objects without the script are skipped, and an unknown name does
        // nothing.
        PoolObjectData tempData = GetPoolObjectData( templateName );
        if ( tempData != null ) {
            PoolElementBase element = null;
            for ( int i = 0,imax = tempData.ActiveObjs.Count; i < imax;i++ ) {
                if ( tempData.ActiveObjs[i] != null ) {
                    element = tempData.ActiveObjs[i].GetComponent<PoolElementBase>();
                    if ( element ) {
                        element.UpdateObj();
                    }
                }
            }
        }
    }
    public List<GameObject> GetAllActiveObjs( string templateName ) {
        // Returns the record's own ActiveObjs list, not a copy, so changes to it change the
        // record. Returns null when no record has that name.
        PoolObjectData tempData = GetPoolObjectData( templateName );
        if ( tempData != null ) {
            return tempData.ActiveObjs;
        }
        return null;
    }

    /// <summary>
    /// 直接對物件池記錄設定模板(通常用於在物件池記錄開始初始化前，先設定可能會使用到的範本項目)
    /// </summary>
    /// <param name="templateName">元件記錄名稱</param>
    /// <param name="templateObj">模板物件</param>
    public virtual void SetTemplateDirectly( string templateName, GameObject templateObj ) {
        //找到一樣名稱的項目
        PoolObjectData tempData = GetPoolObjectData( templateName );
        //若不存在則產生新記錄
        if ( tempData == null ) {
            // The new record takes the shared PoolParent and is listed at once, so later lookups
            // by this name find it even before any template exists.
            tempData = new PoolObjectData( templateName, PoolParent );
            PoolObjList.Add( tempData );
        }
        //若物件池中記錄模板是空的，就從物件池外傳入的資料生成記錄
        if ( tempData.TemplateObj == null ) {
            // An existing template is kept: templateObj is ignored when the record already has
            // one, so the first object set wins.
            tempData.TemplateObj = templateObj;
        }
    }
    /// <summary>
    /// 用路徑動態讀取要回收的對象作為模板
    /// </summary>
    /// <param name="templateName">元件記錄名稱</param>
    /// <param name="loadPath">AssetBundles Server路徑</param>
    public virtual IEnumerator LoadTemplateFromAssetbundle( string templateName, string loadPath ) {
        //找到一樣名稱的項目
        PoolObjectData tempData = GetPoolObjectData( templateName );
        //若不存在則產生新記錄
        if ( tempData == null ) {
            tempData = new PoolObjectData( templateName, PoolParent );
            PoolObjList.Add( tempData );
        }
        //若物件池中記錄模板是空的，就自動從表格載入
        if ( tempData.TemplateObj == null ) {
            // The caller must run this through StartCoroutine. It resumes only after the record's
            // download coroutine ends, and it only creates the record when a template is already
            // present.
            yield return StartCoroutine( tempData.LoadTemplateFromAssetbundle( loadPath, PoolParent ) );
        }
    }
    /// <summary>
    /// 用路徑動態讀取要回收的對象作為模板
    /// </summary>
    /// <param name="templateName">元件記錄名稱</param>
    /// <param name="loadPath">AssetBundles Local路徑</param>
    public virtual void LoadTemplateFromResources( string templateName, string loadPath ) {
        //找到一樣名稱的項目
        PoolObjectData tempData = GetPoolObjectData( templateName );
        //若不存在則產生新記錄
        if ( tempData == null ) {
            tempData = new PoolObjectData( templateName, PoolParent );
            PoolObjList.Add( tempData );
        }
        //若物件池中記錄模板是空的，就自動從表格載入
        if ( tempData.TemplateObj == null ) {
            // Same flow as the AssetBundle path, but synchronous: Resources is consulted only
            // while the record has no template.
            tempData.LoadTemplateFromResources( loadPath );
        }
    }
    /// <summary>
    /// 直接對指定物件池元件記錄批量產生空的物件
    /// </summary>
    /// <param name="templateName">物件池元件記錄名稱</param>
    /// <param name="count">產生個數</param>
    public void GeneratePool( string templateName, int count ) {
        PoolObjectData tempData = GetPoolObjectData( templateName );
        if ( tempData != null ) {
            // An unknown name does nothing; this overload never creates a record.
            GeneratePool( tempData, count );
        }
    }
    /// <summary>
    /// 直接對指定物件池元件記錄批量產生空的物件
    /// </summary>
    /// <param name="data">物件池元件記錄</param>
    /// <param name="count">產生個數</param>
    public void GeneratePool( PoolObjectData data, int count ) {
        if ( data != null ) {
            //若記錄沒有收納位置，則設定預設收納位置
            if ( data.PoolParent == null ) {
                // A record without its own PoolParent falls back to the shared one. This runs even
                // when count is 0, which is the case in Awake for records with no first-time
                // count.
                data.PoolParent = PoolParent;
            }
            // OnClickEvent is assigned before generating because the record passes it to each new
            // element's OnGenerateObj. With a count of 0 or less neither step runs, so the
            // record's click routing stays unset until a later positive count.
            if ( count > 0 ) {
                //初始化記錄
                data.OnClickEvent = OnElementClicked;
                //產生物件
                data.GeneratePool( count );
            }
        }
    }

    /// <summary>
    /// 取得物件池的物件(並取得腳本)
    /// </summary>
    /// <typeparam name="T">物件腳本類型</typeparam>
    /// <returns>產生(取得)出的腳本</returns>
    public T GetPoolObjScript<T>( string templateName ) where T : class {
        // Overloads without a parent use zero position and rotation and a scale of one, then defer
        // to the full form. T only has to be a class, so an interface type can be requested
        // through GetComponent.
        return GetPoolObjScript<T>( templateName, Vector3.zero, Vector3.zero, Vector3.one );
    }
    /// <summary>
    /// 取得物件池的物件(並取得腳本)
    /// </summary>
    /// <typeparam name="T">物件腳本類型</typeparam>
    /// <param name="scale">縮放</param>
    /// <returns>產生(取得)出的腳本</returns>
    public T GetPoolObjScript<T>( string templateName, Vector3 scale ) where T : class {
        return GetPoolObjScript<T>( templateName, Vector3.zero, Vector3.zero, scale );
    }
    /// <summary>
    /// 取得物件池的物件(並取得腳本)
    /// </summary>
    /// <typeparam name="T">模板封包類型</typeparam>
    /// <param name="templateName"></param>
    /// <param name="pos">位置</param>
    /// <param name="rot">旋轉</param>
    /// <param name="scale">縮放</param>
    /// <returns>產生(取得)出的腳本</returns>
    public virtual T GetPoolObjScript<T>( string templateName, Vector3 pos, Vector3 rot, Vector3 scale ) where T : class {
        //從相對應模板封包類型的物件池中生新物件
        GameObject poolObj = GetPoolGameObj( templateName, pos, rot, scale );
        // Null when the name is unknown or the record produced no object; otherwise GetComponent
        // can still give null if the object lacks T.
        if ( poolObj != null ) {
            return poolObj.GetComponent<T>();
        }
        return null;
    }

    /// <summary>
    /// 取得物件池的物件(並取得腳本)
    /// </summary>
    /// <typeparam name="T">物件腳本類型</typeparam>
    /// <param name="templateName"></param>
    /// <param name="parent">父層</param>
    /// <returns>產生(取得)出的腳本</returns>
    public T GetPoolObjScript<T>( string templateName, Transform parent ) where T : class {
        // These overloads use the given parent instead of the ActiveParent fallback.
        return GetPoolObjScript<T>( templateName, parent, Vector3.zero, Vector3.zero, Vector3.one );
    }
    /// <summary>
    /// 取得物件池的物件(並取得腳本)
    /// </summary>
    /// <typeparam name="T">物件腳本類型</typeparam>
    /// <param name="templateName"></param>
    /// <param name="parent">父層</param>
    /// <param name="scale">縮放</param>
    /// <returns>產生(取得)出的腳本</returns>
    public T GetPoolObjScript<T>( string templateName, Transform parent, Vector3 scale ) where T : class {
        return GetPoolObjScript<T>( templateName, parent, Vector3.zero, Vector3.zero, scale );
    }
    /// <summary>
    /// 取得物件池的物件(並取得腳本)
    /// </summary>
    /// <typeparam name="T">模板封包類型</typeparam>
    /// <param name="templateName"></param>
    /// <param name="parent">父層</param>
    /// <param name="pos">位置</param>
    /// <param name="rot">旋轉</param>
    /// <param name="scale">縮放</param>
    /// <returns>產生(取得)出的腳本</returns>
    public virtual T GetPoolObjScript<T>( string templateName, Transform parent, Vector3 pos, Vector3 rot, Vector3 scale ) where T : class {
        //從相對應模板封包類型的物件池中生新物件
        GameObject poolObj = GetPoolGameObj( templateName, parent, pos, rot, scale );
        if ( poolObj != null ) {
            return poolObj.GetComponent<T>();
        }
        return null;
    }

    /// <summary>
    /// 取得物件池的物件
    /// </summary>
    /// <param name="templateName">模板名稱</param>
    /// <returns>產生(取得)出的物件</returns>
    public GameObject GetPoolGameObj( string templateName ) {
        return GetPoolGameObj( templateName, Vector3.zero, Vector3.zero, Vector3.one );
    }
    /// <summary>
    /// 取得物件池的物件
    /// </summary>
    /// <param name="templateName">模板名稱</param>
    /// <param name="scale">縮放</param>
    /// <returns>產生(取得)出的物件</returns>
    public GameObject GetPoolGameObj( string templateName, Vector3 scale ) {
        return GetPoolGameObj( templateName, Vector3.zero, Vector3.zero, scale );
    }
    /// <summary>
    /// 取得物件池的物件
    /// </summary>
    /// <param name="templateName">模板名稱</param>
    /// <param name="pos">位置</param>
    /// <param name="rot">旋轉</param>
    /// <param name="scale">縮放</param>
    /// <returns>產生(取得)出的物件</returns>
    public virtual GameObject GetPoolGameObj( string templateName, Vector3 pos, Vector3 rot, Vector3 scale ) {
        //從相對應模板封包類型的物件池中生新物件
        GameObject poolObj = null;
        PoolObjectData tempData = GetPoolObjectData( templateName );
        if ( tempData != null ) {
            // The record's own ActiveParent wins, and this component's ActiveParent is used only
            // when the record has none.
            poolObj = tempData.GetPoolGameObj( ( tempData.ActiveParent != null ) ? tempData.ActiveParent : ActiveParent, pos, rot, scale );
            if ( poolObj != null ) {
                // Handing an object out clears any pending AutoRecycleObj schedule for it, so an
                // object recycled and handed out again is not pulled back by an older timer.
                AutoCycleFlag.Remove( poolObj );
            }
        }
        return poolObj;
    }

    /// <summary>
    /// 取得物件池的物件
    /// </summary>
    /// <param name="templateName">模板名稱</param>
    /// <param name="parent">父層</param>
    /// <returns>產生(取得)出的物件</returns>
    public GameObject GetPoolGameObj( string templateName, Transform parent ) {
        return GetPoolGameObj( templateName, parent, Vector3.zero, Vector3.zero, Vector3.one );
    }
    /// <summary>
    /// 取得物件池的物件
    /// </summary>
    /// <param name="templateName">模板名稱</param>
    /// <param name="parent">父層</param>
    /// <param name="scale">縮放</param>
    /// <returns>產生(取得)出的物件</returns>
    public GameObject GetPoolGameObj( string templateName, Transform parent, Vector3 scale ) {
        return GetPoolGameObj( templateName, parent, Vector3.zero, Vector3.zero, scale );
    }
    /// <summary>
    /// 取得物件池的物件
    /// </summary>
    /// <param name="templateName">模板名稱</param>
    /// <param name="parent">父層</param>
    /// <param name="pos">位置</param>
    /// <param name="rot">旋轉</param>
    /// <param name="scale">縮放</param>
    /// <returns>產生(取得)出的物件</returns>
    public virtual GameObject GetPoolGameObj( string templateName, Transform parent, Vector3 pos, Vector3 rot, Vector3 scale ) {
        //從相對應模板封包類型的物件池中生新物件
        GameObject poolObj = null;
        PoolObjectData tempData = GetPoolObjectData( templateName );
        if ( tempData != null ) {
            poolObj = tempData.GetPoolGameObj( parent, pos, rot, scale );
            if ( poolObj != null ) {
                // Same schedule cancellation as the overload without a parent.
                AutoCycleFlag.Remove( poolObj );
            }
        }
        return poolObj;
    }

    /// <summary>
    /// 回收單一物件到物件池
    /// </summary>
    /// <param name="templateName">模板名稱</param>
    /// <param name="targetObj">要回收的物件</param>
    public void RecycleObj( string templateName, GameObject targetObj ) {
        PoolObjectData tempData = GetPoolObjectData( templateName );
        if ( tempData != null ) {
            tempData.RecycleObj( targetObj );
        }
    }
    /// <summary>
    /// 經過指定時間後自動回收物件
    /// </summary>
    /// <param name="templateName">回收物件的模板類型(類似範本類型)</param>
    /// <param name="obj">回收的物件</param>
    /// <param name="duration">持續時間</param>
    public virtual void AutoRecycleObj( string templateName, GameObject obj, float duration ) {
        // The load-relative time serves as a token for this schedule. A newer call for the same
        // object overwrites it, and the delayed check recycles only while the stored token still
        // matches. Example: scheduled at t=2 for 3 s and again at t=4 for 3 s, the object is left
        // alone at about t=5 because 4 is stored, not 2, and it is recycled at about t=7.
        float addTime = Time.timeSinceLevelLoad;
        if ( !AutoCycleFlag.ContainsKey( obj ) ) {
            AutoCycleFlag.Add( obj, addTime );
        } else {
            AutoCycleFlag[obj] = addTime;
        }
        StartCoroutine( DelayAction( duration, () => {
            // Get calls remove the entry, which cancels this callback. Two schedules made in the
            // same frame share one token, so whichever fires first recycles the object and the
            // other finds no entry.
            if ( AutoCycleFlag.ContainsKey( obj ) && AutoCycleFlag[obj] == addTime ) {
                PoolObjectData tempData = GetPoolObjectData( templateName );
                if ( tempData != null ) {
                    tempData.RecycleObj( obj );
                }
                // Removed even when the record no longer exists, so the entry does not outlive its
                // schedule.
                AutoCycleFlag.Remove( obj );
            }
        } ) );
    }
    /// <summary>
    /// 延遲執行(協助AutoRecycleObj)
    /// </summary>
    /// <param name="duration">持續時間</param>
    /// <param name="callBack">執行方法</param>
    protected IEnumerator DelayAction( float duration, Action callBack ) {
        // Polls once per frame against Time.time. With a duration of 0 or less the loop never
        // yields, and callBack runs inside the StartCoroutine call itself.
        float time = Time.time;
        while ( Time.time - time < duration ) {
            yield return null;
        }
        if ( callBack != null ) {
            callBack();
        }
    }

    /// <summary>
    /// 回收物件池裡所有物件到物件池
    /// </summary>
    /// <param name="templateName">物件池元件記錄名稱</param>
    public virtual void RecycleAllObjs( string templateName ) {
        PoolObjectData tempData = GetPoolObjectData( templateName );
        if ( tempData != null ) {
            tempData.RecycleAllObjs();
        }
    }
    /// <summary>
    /// 回收物件池記錄
    /// </summary>
    /// <param name="templateName">物件池元件記錄名稱</param>
    public virtual PoolObjectData RecyclePool( string templateName ) {
        // ClearPool recycles the record's active objects and destroys the pooled ones. The record
        // and its template stay in PoolObjList, and the record is returned, or null when the name
        // is unknown.
        PoolObjectData tempData = GetPoolObjectData( templateName );
        if ( tempData != null ) {
            tempData.ClearPool();
        }
        return tempData;
    }
    /// <summary>
    /// 回收模板
    /// </summary>
    /// <param name="templateName">物件池元件記錄名稱</param>
    public virtual void ClearTemplate( string templateName ) {
        PoolObjectData tempData = GetPoolObjectData( templateName );
        if ( tempData != null ) {
            // Pooled objects remain, but once they run out, get calls for this record return null
            // until a new template is set.
            tempData.ClearTemplate();
        }
    }
    /// <summary>
    /// 清理物件池元件記錄、模板、池內物件
    /// </summary>
    public virtual void Clear() {
        // Records and their templates stay in PoolObjList, and only their objects are recycled and
        // destroyed. Unused assets are then unloaded and a full garbage collection is forced.
        for ( int i = 0,imax = PoolObjList.Count; i < imax; i++ ) {
            PoolObjList[i].RecycleAllObjs();
            PoolObjList[i].ClearPool();
        }
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    /// <summary>
    /// Receives clicks from elements of every record that generated with a positive count; empty
    /// here so subclasses can override it.
    /// </summary>
    public virtual void OnElementClicked( PoolElementBase element ) {

    }

    protected virtual void Awake() {
        // Reading PoolParent here creates the pool parent if none was assigned.
        if ( HidePoolPanel ) {
            PoolParent.gameObject.SetActive( false );
        }
        for ( int i = 0,imax = PoolObjList.Count; i < imax; i++ ) {
            // Pre-fills each record already in PoolObjList. A record whose template is still
            // missing generates nothing yet.
            GeneratePool( PoolObjList[i],PoolObjList[i].FirstTimeGenerateCount );
        }
    }

    /// <summary>
    /// Maps an object to the time stamp of its latest AutoRecycleObj call; an entry means a recycle
    /// is still pending.
    /// </summary>
    protected Dictionary<GameObject,float> AutoCycleFlag = new Dictionary<GameObject,float>();
}
