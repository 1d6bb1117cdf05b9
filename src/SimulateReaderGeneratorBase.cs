/*
 * Base for generators that build named GameObjects under a panel and track them by name in Objs,
 * so they can be looked up with GetUIObj and destroyed together by Clear. GenerateUIObj creates an
 * object, parents it with a reset transform and the parent's layer, and registers it.
 * CombineString and CopyListToList are shared helpers.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

public class SimulateReaderGeneratorBase {
    protected Dictionary<string, GameObject> Objs = new Dictionary<string,GameObject>();
    protected Transform DataPanel;
    protected StringBuilder SB;

    public GameObject GetUIObj(string objectName) {
        if (this.Objs.ContainsKey(objectName)) {
            return this.Objs[objectName];
        }
        return null;
    }

    public virtual void Clear() {
        if (this.DataPanel != null) {
            // The panel's own entry is removed first so the loop below cannot destroy the panel
            // itself, and DataPanel is then forgotten.
            if (this.Objs.ContainsKey(this.DataPanel.name)) {
                this.Objs.Remove(this.DataPanel.name);
            }
            this.DataPanel = null;
        }

        // 將剩餘的Objs依序刪掉pool內的Object
        List<string> keyLs = new List<string>(this.Objs.Keys);
        // Each pass takes the first remaining key and removes it, so after Count passes every key
        // has been handled; entries whose object is already gone are simply removed.
        for (int i = 0, cnt = keyLs.Count; i < cnt; i++) {
            if (this.Objs[keyLs[0]] != null) {
                GameObject.DestroyImmediate(this.Objs[keyLs[0]]);
            }
            this.Objs.Remove(keyLs[0]);
            keyLs.RemoveAt(0);
        }
        this.Objs.Clear();
        keyLs.Clear();
        keyLs = null;
    }

    protected GameObject GenerateUIObj(string objectName, Transform parent) {
        GameObject obj = new GameObject(objectName);
        this.SetTransform(obj, parent);
        this.AddToObjDic(objectName, obj);
        return obj;
    }

    protected void AddToObjDic(string name, GameObject obj) {
        if (string.IsNullOrEmpty(name)) {
            return;
        }

        // Empty names are not tracked, and a duplicate name logs an error and keeps the first
        // object; in both cases the new object stays out of Objs.
        if (this.Objs.ContainsKey(name)) {
            Debug.LogError(this.CombineString("已有相同名稱物件：", name));
            return;
        }
        this.Objs.Add(name, obj);
    }

    protected void SetTransform(GameObject target, Transform parent) {
        if (target == null) {
            return;
        }
        target.transform.parent = parent;
        target.transform.localPosition = Vector3.zero;
        target.transform.localEulerAngles = Vector3.zero;
        target.transform.localScale = Vector3.one;
        // The parent's layer is applied to the target and to every descendant, inactive ones
        // included, so the whole subtree shares that layer.
        int layer = parent.gameObject.layer;
        Transform[] tarTrans = target.GetComponentsInChildren<Transform>(true);
        for (int i = 0, cnt = tarTrans.Length; i < cnt; i++) {
            tarTrans[i].gameObject.layer = layer;
        }
    }

    protected string CombineString(params object[] values) {
        if (this.SB == null) {
            this.SB = new StringBuilder();
        }

        for (int i = 0; i < values.Length; i++) {
            this.SB.Append(values[i].ToString());
        }

        // Resetting Length empties the shared builder so the next call starts from nothing.
        string txt = this.SB.ToString();
        this.SB.Length = 0;
        return txt;
    }

    protected void CopyListToList<T>(List<T> fromList, ref List<T> toList) {
        if (fromList != null) {
            if (toList == null) {
                toList = new List<T>();
            }
            toList.Clear();
            for (int i = 0, cnt = fromList.Count; i < cnt; i++) {
                toList.Add(fromList[i]);
            }
        } else {
            Debug.LogWarning("fromList = null");
            toList = null;
        }
    }
}
