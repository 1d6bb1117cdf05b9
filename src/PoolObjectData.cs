/*
 * One named pool used by MultipleObjectsPoolBase, holding the template, the waiting PoolObjs, the
 * handed-out ActiveObjs, and storage and active parents. The template comes from Resources, from a
 * downloaded AssetBundle, or by direct assignment. GeneratePool makes copies of it, GetPoolGameObj
 * hands out the front copy and grows the pool when it is empty, and RecycleObj takes copies back.
 * ClearPool destroys every copy after recycling the active ones, and ClearTemplate drops the
 * template, destroying it only when it came from an AssetBundle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PoolObjectData : ObjectPoolMethodBase.Method {
    /// <summary>
    /// 物件池
    /// </summary>
    public List<GameObject> PoolObjs = new List<GameObject>();
    /// <summary>
    /// 正在使用的物件
    /// </summary>
    public List<GameObject> ActiveObjs = new List<GameObject>();
    /// <summary>
    /// 元素生成位置(層級)
    /// </summary>
    public Transform PoolParent;
    /// <summary>
    /// 實際使用位置(層級)
    /// </summary>
    public Transform ActiveParent;
    /// <summary>
    /// 模板(要魔改成什麼東西放在物件池裡)
    /// </summary>
    public GameObject TemplateObj;
    /// <summary>
    /// 名字(類型)
    /// </summary>
    public string TemplateName;
    /// <summary>
    /// 第一次生成數量
    /// </summary>
    public int FirstTimeGenerateCount;
    /// <summary>
    /// 單次生成數量
    /// </summary>
    public int OnceGenerateCount = 1;
    /// <summary>
    /// Passed to each element at generation, so elements made before it was set keep their earlier
    /// callback.
    /// </summary>
    public Action<PoolElementBase> OnClickEvent;
    /// <summary>
    /// 元件模板記錄從哪裡生成
    /// </summary>
    public PoolLoadPathMethod LoadMethod;
    /// <summary>
    /// 模板記錄的生成或讀取路徑
    /// </summary>
    public string LoadPath;
    /// <summary>
    /// A single WaitForEndOfFrame reused across polling iterations.
    /// </summary>
    WaitForEndOfFrame WaitForEOF = new WaitForEndOfFrame();

    /// <summary>
    /// 建構式
    /// </summary>
    /// <param name="templateName">模板名稱</param>
    /// <param name="poolParent">模板父層</param>
    public PoolObjectData( string templateName, Transform poolParent ) {
        this.TemplateName = templateName;
        this.PoolParent = poolParent;
    }

    /// <summary>
    /// 用路徑動態讀取要回收的對象作為模板
    /// </summary>
    /// <param name="loadPath">Resources路徑下的模板</param>
    public void LoadTemplateFromResources( string loadPath ) {
        this.LoadMethod = PoolLoadPathMethod.FromResources;
        try {
            // Resources.Load gives null when nothing exists at loadPath; an exception is swallowed
            // and leaves the previous template in place.
            this.TemplateObj = Resources.Load<GameObject>( loadPath );
        } catch ( Exception ) {
        }

    }
    /// <summary>
    /// 用路徑動態讀取要回收的對象作為模板
    /// </summary>
    /// <param name="loadPath">AssetBundle路徑下的模板</param>
    public IEnumerator LoadTemplateFromAssetbundle( string loadPath, Transform prefabParent ) {
        this.LoadMethod = PoolLoadPathMethod.FromPath;
        this.LoadPath = loadPath;

        // Caching.ClearCache empties the whole AssetBundle cache, not only the entries for this
        // path.
        Caching.ClearCache();
        if ( !loadPath.Contains( "http" ) && !loadPath.Contains( "file://" ) ) {
            //若要為本機域名最前方添加file://，就先檢查有沒有檔案
            if ( !System.IO.File.Exists( loadPath ) ) {
                Debug.LogWarning( "路徑資源不存在：" + loadPath );
                yield break;
            } else {
                loadPath = "file://" + loadPath;
            }
        } else {
            //若是http開頭則進行break cache
            loadPath = loadPath + ( loadPath.Contains( "?" ) ? "&p=" : "?p=" ) + UnityEngine.Random.Range( 100000,1000000 ).ToString();
        }
        WWW www = new WWW( loadPath );
        yield return www;
        while ( !www.isDone ) {
            yield return WaitForEOF;
        }
        if ( string.IsNullOrEmpty( www.error ) ) {
            AssetBundle bundle = www.assetBundle;
            // The stored template is what GenerateObject returns for the bundle's main asset under
            // prefabParent. Unloading with false frees the bundle but keeps the assets already
            // loaded from it.
            this.TemplateObj = GenerateObject( bundle.mainAsset, prefabParent );
            bundle.Unload( false );
        } else {
            // On error the template stays as it was, and callers get only the warning, no
            // exception.
            Debug.LogWarning( www.error );
        }
        www.Dispose();
    }

    /// <summary>
    /// 直接對指定物件池元件記錄批量產生空的物件
    /// </summary>
    /// <param name="count">產生個數</param>
    public bool GeneratePool( int count ) {
        // Returns false without a template so GetPoolGameObj can return null instead of indexing
        // an empty list; a count of 0 or less still returns true.
        if ( this.TemplateObj == null ) {
            return false;
        }
        if ( count > 0 ) {
            GameObject tempObj = null;
            PoolElementBase tempCS = null;
            for ( int i = 0; i < count; i++ ) {
                tempObj = GenerateObject( this.TemplateObj, this.PoolParent );
                tempCS = GetCtrlScript( tempObj );
                if ( tempCS ) {
                    // Each copy gets the record's click callback and its TemplateName as PoolKey,
                    // then goes through RecycleObj so it starts out pooled.
                    tempCS.OnGenerateObj( this.OnClickEvent, this.TemplateName );
                }
                RecycleObj( tempObj );
            }
        }
        return true;
    }

    protected PoolElementBase GetCtrlScript( GameObject target ) {
        if ( target == null ) {
            return null;
        }
        return target.GetComponent<PoolElementBase>();
    }


    /// <summary>
    /// 回收單一物件到池裡(用gameobject)
    /// </summary>
    public void RecycleObj( GameObject targetObj ) {
        if ( targetObj != null ) {
            PoolElementBase tempCS = GetCtrlScript( targetObj );
            if ( tempCS != null ) {
                tempCS.OnRecycleObj();
            }
            if ( ActiveObjs.Contains( targetObj ) ) {
                ActiveObjs.Remove( targetObj );
            }
            PoolObjs.Add( targetObj );
            // SetParent with true keeps the world position, rotation and scale while moving the
            // object under PoolParent.
            targetObj.transform.SetParent( this.PoolParent, true );
        } else {
            // A null object is logged and both lists stay unchanged.
            Debug.LogError( "Recycle Null Obj!" );
        }
    }
    /// <summary>
    /// 回收物件池裡所有物件到池裡
    /// 記得要於init()之後調用
    /// </summary>
    public void RecycleAllObjs() {
        // Each RecycleObj removes ActiveObjs[0], so the count is taken first and the front is
        // recycled j times.
        int j = ActiveObjs.Count;
        for ( int i = 0; i < j; i++ ) {
            RecycleObj( ActiveObjs[0] );
        }
    }

    /// <summary>
    /// 清除模板與池內東西
    /// </summary>
    public void Clear() {
        ClearTemplate();
        ClearPool();
    }

    /// <summary>
    /// 清除模板
    /// </summary>
    public void ClearTemplate() {
        if ( TemplateObj != null ) {
            // A Resources template is only dereferenced and left to the UnloadUnusedAssets call
            // below. A template from an AssetBundle was produced through GenerateObject and is
            // destroyed.
            if ( LoadMethod == PoolLoadPathMethod.FromResources ) {

            } else if ( LoadMethod == PoolLoadPathMethod.FromPath ) {
                try {
                    UnityEngine.Object.Destroy( TemplateObj );
                } catch ( Exception ) {

                }
            }
            TemplateObj = null;
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// 清除池內所有
    /// </summary>
    public void ClearPool() {
        //先把正被使用的收回物件池
        RecycleAllObjs();

        PoolElementBase ctrlScript = null;
        // RecycleAllObjs above has already moved the active objects here, so this loop destroys
        // every copy, calling each element's Clear first.
        int j = PoolObjs.Count;
        //清空池內物件
        for ( int i = 0; i < j; i++ ) {
            ctrlScript = GetCtrlScript( PoolObjs[0] );
            if ( ctrlScript ) {
                ctrlScript.Clear();
            }
            if ( PoolObjs[0] != null ) {
                UnityEngine.Object.DestroyImmediate( PoolObjs[0] );
            }
            PoolObjs.RemoveAt( 0 );
        }
    }


    /// <summary>
    /// 取得物件池的物件
    /// </summary>
    /// <param name="parent">父層</param>
    /// <param name="pos">位置</param>
    /// <param name="rot">旋轉</param>
    /// <param name="scale">縮放</param>
    /// <returns>產生(取得)出的物件</returns>
    public GameObject GetPoolGameObj( Transform parent, Vector3 pos, Vector3 rot, Vector3 scale ) {
        bool flag = true;
        GameObject obj = null;

        //若池裡沒物件
        if ( PoolObjs.Count == 0 ) {
            //產生物件
            if ( OnceGenerateCount <= 0 ) {
                OnceGenerateCount = 1;
            }
            // A OnceGenerateCount of 0 or less is first rewritten to 1. Example: an empty pool
            // with a template and a count of 0 makes one copy and returns it. With no template the
            // flag is false, and null is returned with both lists unchanged.
            flag = GeneratePool( OnceGenerateCount ); //OnceGenerateCount有可能是0
        }
        if ( flag ) {

            //取池裡的第一個物件
            obj = PoolObjs[0];
            ActiveObjs.Add( obj );
            SetTransform( obj, parent, pos, rot, scale, true );
            PoolElementBase ctrlScript = GetCtrlScript( obj );
            if ( ctrlScript ) {
                ctrlScript.OnGetObj();
            }
            PoolObjs.RemoveAt( 0 );
        }

        return obj;
    }
}
