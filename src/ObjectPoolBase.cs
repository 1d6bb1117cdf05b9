/*
 * Single-template object pool: elements are made from ElementTemplateObj through GenerateObject,
 * wait in PoolObjs, and are tracked in ActiveObjs while handed out. Awake can hide the storage
 * parent and pre-fills FirstTimeGenerateCount copies. A get takes the front pooled object, grows
 * the pool by OnceGenerateCount when it is empty, positions the object and calls its OnGetObj.
 * Recycling calls OnRecycleObj and moves the object back under the pool parent, and elements
 * forward clicks to OnElementClicked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPoolBase : ObjectPoolMethodBase.MixMethod {
    /// <summary>
    /// When true, Awake deactivates the pool parent, so recycled objects parented under it are
    /// inactive in the hierarchy.
    /// </summary>
    public bool HidePoolPanel = true;
    public int FirstTimeGenerateCount;
    public GameObject ElementTemplateObj;
    /// <summary>
    /// Growth step used when a get finds the pool empty; at that moment a value of 0 or less is
    /// rewritten to 1.
    /// </summary>
    public int OnceGenerateCount = 1;

    /// <summary>
    /// Objects waiting to be handed out; the front entry is the next one returned.
    /// </summary>
    protected List<GameObject> PoolObjs = new List<GameObject>();
    /// <summary>
    /// Objects handed out and not yet recycled.
    /// </summary>
    protected List<GameObject> ActiveObjs = new List<GameObject>();


    public Transform _PoolParent;
    protected Transform PoolParent {
        get {
            if ( _PoolParent == null ) {
                // Created on first read by passing "Pool" and this transform to GenerateObject,
                // unless one was assigned.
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

    protected PoolElementBase GetCtrlScript( GameObject target ) {
        // Gives null when target has no PoolElementBase; target itself must be non-null.
        return target.GetComponent<PoolElementBase>();
    }

    /// <summary>
    /// 批量產生空物件(放進池裡)
    /// </summary>
    /// <param name="count">產生個數</param>
    public virtual void GeneratePool( int count ) {
        if ( count > 0 ) {
            GameObject tempObj = null;
            PoolElementBase tempCS = null;
            for ( int i = 0; i < count; i++ ) {
                // Each new copy goes through RecycleObj after OnGenerateObj has wired its click to
                // OnElementClicked. So it starts in PoolObjs under the pool parent and has already
                // received OnRecycleObj once.
                tempObj = GenerateObject( ElementTemplateObj, this.PoolParent );
                tempCS = GetCtrlScript( tempObj );
                if ( tempCS ) {
                    tempCS.OnGenerateObj( OnElementClicked );
                }
                RecycleObj( tempObj );
            }
        }
    }

    /// <summary>
    /// 取得物件池的物件(並取得腳本)
    /// </summary>
    /// <returns>產生(取得)出的腳本</returns>
    public PoolElementBase GetPoolObjScript() {
        // The non-generic forms return the element's PoolElementBase, or null if it has none, and
        // the forms without a parent use ActiveParent.
        return GetCtrlScript( GetPoolGameObj( ActiveParent ) );
    }
    /// <summary>
    /// 取得物件池的物件(並取得腳本)
    /// </summary>
    /// <param name="scale">縮放</param>
    /// <returns>產生(取得)出的腳本</returns>
    public PoolElementBase GetPoolObjScript( Vector3 scale ) {
        return GetCtrlScript( GetPoolGameObj( ActiveParent, scale ) );
    }
    /// <summary>
    /// 取得物件池的物件(並取得腳本)
    /// </summary>
    /// <param name="pos">位置</param>
    /// <param name="rot">旋轉</param>
    /// <param name="scale">縮放</param>
    /// <returns>產生(取得)出的腳本</returns>
    public PoolElementBase GetPoolObjScript( Vector3 pos, Vector3 rot, Vector3 scale ) {
        return GetCtrlScript( GetPoolGameObj( ActiveParent, pos, rot, scale ) );
    }

    /// <summary>
    /// 取得物件池的物件(並取得腳本)
    /// </summary>
    /// <returns>產生(取得)出的腳本</returns>
    public PoolElementBase GetPoolObjScript( Transform parent ) {
        return GetCtrlScript( GetPoolGameObj( parent ) );
    }
    /// <summary>
    /// 取得物件池的物件(並取得腳本)
    /// </summary>
    /// <param name="scale">縮放</param>
    /// <returns>產生(取得)出的腳本</returns>
    public PoolElementBase GetPoolObjScript( Transform parent, Vector3 scale ) {
        return GetCtrlScript( GetPoolGameObj( parent, scale ) );
    }
    /// <summary>
    /// 取得物件池的物件(並取得腳本)
    /// </summary>
    /// <param name="pos">位置</param>
    /// <param name="rot">旋轉</param>
    /// <param name="scale">縮放</param>
    /// <returns>產生(取得)出的腳本</returns>
    public PoolElementBase GetPoolObjScript( Transform parent, Vector3 pos, Vector3 rot, Vector3 scale ) {
        return GetCtrlScript( GetPoolGameObj( parent, pos, rot, scale ) );
    }

    /// <summary>
    /// 取得物件池的物件(並取得腳本)
    /// </summary>
    /// <typeparam name="T">物件腳本類型</typeparam>
    /// <returns>產生(取得)出的腳本</returns>
    public T GetPoolObjScript<T>() where T : MonoBehaviour {
        // The generic forms call GetComponent directly on the returned object, and T must derive
        // from MonoBehaviour.
        return GetPoolGameObj( ActiveParent ).GetComponent<T>();
    }
    /// <summary>
    /// 取得物件池的物件(並取得腳本)
    /// </summary>
    /// <typeparam name="T">物件腳本類型</typeparam>
    /// <param name="scale">縮放</param>
    /// <returns>產生(取得)出的腳本</returns>
    public T GetPoolObjScript<T>( Vector3 scale ) where T : MonoBehaviour {
        return GetPoolGameObj( ActiveParent, scale ).GetComponent<T>();
    }
    /// <summary>
    /// 取得物件池的物件(並取得腳本)
    /// </summary>
    /// <typeparam name="T">物件腳本類型</typeparam>
    /// <param name="pos">位置</param>
    /// <param name="rot">旋轉</param>
    /// <param name="scale">縮放</param>
    /// <returns>產生(取得)出的腳本</returns>
    public T GetPoolObjScript<T>( Vector3 pos, Vector3 rot, Vector3 scale ) where T : MonoBehaviour {
        return GetPoolGameObj( ActiveParent, pos, rot, scale ).GetComponent<T>();
    }

    /// <summary>
    /// 取得物件池的物件(並取得腳本)
    /// </summary>
    /// <typeparam name="T">物件腳本類型</typeparam>
    /// <param name="parent">父層</param>
    /// <returns>產生(取得)出的腳本</returns>
    public T GetPoolObjScript<T>( Transform parent ) where T : MonoBehaviour {
        return GetPoolGameObj( parent ).GetComponent<T>();
    }
    /// <summary>
    /// 取得物件池的物件(並取得腳本)
    /// </summary>
    /// <typeparam name="T">物件腳本類型</typeparam>
    /// <param name="parent">父層</param>
    /// <param name="scale">縮放</param>
    /// <returns>產生(取得)出的腳本</returns>
    public T GetPoolObjScript<T>( Transform parent, Vector3 scale ) where T : MonoBehaviour {
        return GetPoolGameObj( parent, scale ).GetComponent<T>();
    }
    /// <summary>
    /// 取得物件池的物件(並取得腳本)
    /// </summary>
    /// <typeparam name="T">物件腳本類型</typeparam>
    /// <param name="parent">父層</param>
    /// <param name="pos">位置</param>
    /// <param name="rot">旋轉</param>
    /// <param name="scale">縮放</param>
    /// <returns>產生(取得)出的腳本</returns>
    public T GetPoolObjScript<T>( Transform parent, Vector3 pos, Vector3 rot, Vector3 scale ) where T : MonoBehaviour {
        return GetPoolGameObj( parent, pos, rot, scale ).GetComponent<T>();
    }

    /// <summary>
    /// 取得物件池的物件
    /// </summary>
    /// <returns>產生(取得)出的物件</returns>
    public GameObject GetPoolGameObj() {
        return GetPoolGameObj( ActiveParent, Vector3.zero, Vector3.zero, Vector3.one );
    }
    /// <summary>
    /// 取得物件池的物件
    /// </summary>
    /// <param name="scale">縮放</param>
    /// <returns>產生(取得)出的物件</returns>
    public GameObject GetPoolGameObj( Vector3 scale ) {
        return GetPoolGameObj( ActiveParent, Vector3.zero, Vector3.zero, scale );
    }
    /// <summary>
    /// 取得物件池的物件
    /// </summary>
    /// <param name="pos">位置</param>
    /// <param name="rot">旋轉</param>
    /// <param name="scale">縮放</param>
    /// <returns>產生(取得)出的物件</returns>
    public GameObject GetPoolGameObj( Vector3 pos, Vector3 rot, Vector3 scale ) {
        return GetPoolGameObj( ActiveParent, pos, rot, scale );
    }

    /// <summary>
    /// 取得物件池的物件
    /// </summary>
    /// <param name="parent">父層</param>
    /// <returns>產生(取得)出的物件</returns>
    public GameObject GetPoolGameObj( Transform parent ) {
        return GetPoolGameObj( parent, Vector3.zero, Vector3.zero, Vector3.one );
    }
    /// <summary>
    /// 取得物件池的物件
    /// </summary>
    /// <param name="parent">父層</param>
    /// <param name="scale">縮放</param>
    /// <returns>產生(取得)出的物件</returns>
    public GameObject GetPoolGameObj( Transform parent, Vector3 scale ) {
        return GetPoolGameObj( parent, Vector3.zero, Vector3.zero, scale );
    }
    /// <summary>
    /// 取得物件池的物件
    /// </summary>
    /// <param name="parent">父層</param>
    /// <param name="pos">位置</param>
    /// <param name="rot">旋轉</param>
    /// <param name="scale">縮放</param>
    /// <returns>產生(取得)出的物件</returns>
    public virtual GameObject GetPoolGameObj( Transform parent, Vector3 pos, Vector3 rot, Vector3 scale ) {
        GameObject obj = null;

        //若池裡沒物件
        if ( PoolObjs.Count == 0 ) {
            //產生物件
            if ( OnceGenerateCount <= 0 ) {
                // This rewrites the field itself, so a configured 0 stays 1 from then on and each
                // empty get adds one copy.
                OnceGenerateCount = 1;
            }
            GeneratePool( OnceGenerateCount ); //OnceGenerateCount有可能是0
        }

        //取池裡的第一個物件
        obj = PoolObjs[0];
        // The pool is refilled above when empty, so PoolObjs[0] exists whenever generation
        // produced a copy. The object is removed from PoolObjs only after SetTransform and
        // OnGetObj have run.
        ActiveObjs.Add( obj );
        SetTransform( obj, parent, pos, rot, scale, true );
        PoolElementBase tempCS = GetCtrlScript( obj );
        if ( tempCS ) {
            tempCS.OnGetObj();
        }
        PoolObjs.RemoveAt( 0 );

        return obj;
    }

    /// <summary>
    /// 回收單一物件到池裡(用gameobject)
    /// </summary>
    public virtual void RecycleObj( GameObject targetObj ) {
        PoolElementBase tempCS = GetCtrlScript( targetObj );
        if ( tempCS != null ) {
            // OnRecycleObj also runs for objects never handed out, which is how freshly generated
            // copies get their reset.
            tempCS.OnRecycleObj();
        }
        if ( ActiveObjs.Contains( targetObj ) ) {
            ActiveObjs.Remove( targetObj );
        }
        PoolObjs.Add( targetObj );
        // Setting transform.parent keeps the world position, rotation and scale, and
        // MatchParentLayer is then applied with the pool parent.
        targetObj.transform.parent = this.PoolParent;
        MatchParentLayer( targetObj,this.PoolParent );
    }
    /// <summary>
    /// 回收單一物件到池裡(用script)
    /// </summary>
    public virtual void RecycleObj( PoolElementBase target ) {
        // Same steps as the GameObject overload, but target must be non-null because its
        // gameObject and script are used directly.
        GameObject tempObj = target.gameObject;
        target.OnRecycleObj();
        if ( ActiveObjs.Contains( tempObj ) ) {
            ActiveObjs.Remove( tempObj );
        }
        PoolObjs.Add( tempObj );
        target.transform.parent = this.PoolParent;
        MatchParentLayer( target.transform,this.PoolParent );
    }
    /// <summary>
    /// 回收物件池裡所有物件到池裡
    /// 記得要於init()之後調用
    /// </summary>
    public virtual void RecycleAllObjs() {
        // The count is taken first because each RecycleObj removes ActiveObjs[0], so recycling the
        // front j times empties the list. Example: 3 active objects take three passes, each
        // recycling the current front.
        int j = ActiveObjs.Count;
        for ( int i = 0; i < j; i++ ) {
            RecycleObj( ActiveObjs[0] );
        }
    }

    /// <summary>
    /// 清除池內所有
    /// </summary>
    public virtual void ClearPool() {
        PoolElementBase tempCS = null;
        int j = PoolObjs.Count;
        //清空池內物件
        for ( int i = 0; i < j; i++ ) {
            // Destroys only the waiting objects, calling each element's Clear first. Objects still
            // in ActiveObjs are untouched here.
            tempCS = GetCtrlScript( PoolObjs[0] );
            if ( tempCS ) {
                tempCS.Clear();
            }
            if ( PoolObjs[0] != null ) {
                // DestroyImmediate destroys the object within this call; a null entry is only
                // dropped from the list.
                DestroyImmediate( PoolObjs[0] );
            }
            PoolObjs.RemoveAt( 0 );
        }
    }
    public virtual void Clear() {
        // Recycling first moves every active object into PoolObjs, so ClearPool destroys those as
        // well.
        RecycleAllObjs();
        ClearPool();
    }

    /// <summary>
    /// Click target for every element this pool generates; empty so subclasses can override it.
    /// </summary>
    public virtual void OnElementClicked( PoolElementBase element ) {

    }

    protected virtual void Awake() {
        if ( HidePoolPanel ) {
            PoolParent.gameObject.SetActive( false );
        }
        // Pre-filling is skipped for a count of 0 or less, and the pool then grows on the first
        // get.
        if ( FirstTimeGenerateCount > 0 ) {
            GeneratePool( FirstTimeGenerateCount );
        }
    }
}
