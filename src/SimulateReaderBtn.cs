/*
 * Holds a button binding's send target name, method name and value type, and moves it between data
 * and scene. Init attaches a JsonSimulateReaderBtnCtrller to the value's UI object once a target
 * object has been resolved. UpdateUIToData copies the binding back out of such a controller, and
 * Clear destroys the controller again.
 */
using System;
using UnityEngine;

public class SimulateReaderBtn
{
    public enum ValueType
    {
        Data,
        Name,
        None,
    }

    public bool Disable;

    public string           SendTargetName = "";
    public string           SendMethodName = "";
    public ValueType        SendValueType;

    public GameObject            SendTarget;

    public JsonSimulateReaderBtnCtrller BtnCtrller;

    #region 顯示

    public void Init(GameObject target, SimulateReaderValueBase data)
    {
        if (this.Disable)
        {
            return;
        }

        this.SendTarget = target;

        // No controller is added when the generator found the target neither among its own objects
        // nor through GameObject.Find.
        if (this.SendTarget != null)
        {
            this.BtnCtrller = data.UIObj.AddComponent<JsonSimulateReaderBtnCtrller>();

            this.BtnCtrller.Init(data);
        }
    }

    #endregion

    #region 輸出結果

    /// <summary>
    /// Display 轉 Data
    /// </summary>
    public void UpdateUIToData(JsonSimulateReaderBtnCtrller btn)
    {
        if (this.Disable)
        {
            return;
        }

        if (btn == null)
        {
            return;
        }

        this.SendTargetName = btn.SendTarget.name;
        this.SendMethodName = btn.SendMethodName;
        this.SendValueType = btn.SendValueType;
    }

    #endregion

    #region 清理

    public void Clear()
    {
        this.SendTarget = null;

        if (this.BtnCtrller != null)
        {
            this.BtnCtrller.Clear();
            UnityEngine.Object.DestroyImmediate(this.BtnCtrller);
        }
    }

    #endregion
}
