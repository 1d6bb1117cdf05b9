/*
 * Base entry for one captured UI object, storing its name, parent name, local transform, widget
 * size, depth, pivot and color, plus optional collider, button and panel settings. UpdateUIToData
 * fills these from a scene object. UpdateUI writes them back to UIObj and to CurrentWidget, which
 * subclasses create before calling it, and Clear destroys the created object together with its
 * extra components.
 */
using System;
using UnityEngine;

public class SimulateReaderValueBase
{
    public bool Disable;

    public Vector2              Pos      =  Vector2.zero;
    public Vector3              Rot      = Vector3.zero;
    public Vector3              Scale    = Vector3.one;

    /// <summary>
    /// -1 means no size was captured, and UpdateSize then keeps the widget's own size on that side.
    /// </summary>
    public int                  Width    = -1;
    public int                  Height   = -1;

    public UIWidget.Pivot       Pivot    = UIWidget.Pivot.Center;
    public Color32              Color    = new Color32(255, 255, 255, 255);

    public string               Name;
    public string               ParentName;

    public SimulateReaderCollider Col;
    public SimulateReaderBtn      Btn;
    public SimulateReaderPanel    Panel;

    public int                  Depth;
    public int                  DataIndex;

    public GameObject         UIObj;

    protected UIWidget          CurrentWidget;

    protected SimulateReaderData        RefData;

    #region 輸出結果

    /// <summary>
    /// Display 轉 Data
    /// </summary>
    public virtual void UpdateUIToData(Transform targetObj)
    {
        if (this.Disable)
        {
            return;
        }

        if (targetObj == null)
        {
            return;
        }

        this.Name = targetObj.name;
        // Only the parent's name is kept, so parents are matched by name when the UI is generated.
        this.ParentName = targetObj.parent.name;

        // The z position is dropped, and generation places the object at z 0.
        this.Pos    = new Vector2(targetObj.localPosition.x, targetObj.localPosition.y);
        this.Rot    = targetObj.localEulerAngles;
        this.Scale  = targetObj.localScale;

        JsonSimulateReaderDefine.CheckCol(targetObj, ref this.Col);
        JsonSimulateReaderDefine.CheckBtn(targetObj, ref this.Btn);
        JsonSimulateReaderDefine.CheckUIPanel(targetObj, ref this.Panel);

        var widget = targetObj.GetComponent<UIWidget>();

        // Objects without a widget keep the default Width, Height, depth, pivot and color.
        if (widget != null)
        {
            this.Width  = widget.width;
            this.Height = widget.height;
            this.Depth  = widget.depth;
            this.Pivot  = widget.pivot;
            this.Color  = widget.color;

            widget = null;
        }
    }

    #endregion

    #region 顯示

    /// <summary>
    /// Data 轉 Display
    /// </summary>
    public virtual void UpdateUI(SimulateReaderData  data)
    {
        this.RefData = data;

        if (this.UIObj == null)
        {
            return;
        }

        this.UpdateSize();

        if (this.CurrentWidget != null)
        {
            this.CurrentWidget.depth = this.Depth;
            this.CurrentWidget.pivot = this.Pivot;
            this.CurrentWidget.color = this.Color;
        }

        this.UIObj.transform.localPosition  = new Vector3(this.Pos.x, this.Pos.y, 0);
        this.UIObj.transform.localEulerAngles  = this.Rot;
        this.UIObj.transform.localScale = this.Scale;

        // A disabled entry is still built, but it is left inactive.
        this.UIObj.SetActive(!this.Disable);
    }

    /// <summary>
    /// When both Width and Height are set they are applied as they are. When only one is set, the
    /// other side is scaled to keep the aspect ratio, so Width 200 on a 100×50 widget gives times 2
    /// and a 200×100 widget.
    /// </summary>
    protected void UpdateSize()
    {
        if (this.CurrentWidget == null)
        {
            return;
        }
        
        if (this.Width == -1 && this.Height == -1)
        {
            return;
        }

        if (this.Width != -1 && this.Height != -1)
        {
            this.CurrentWidget.width  = this.Width;
            this.CurrentWidget.height = this.Height;

            return;
        }

        if (this.Width != -1)
        {
            float times = (float)this.Width / (float)this.CurrentWidget.width;

            this.CurrentWidget.width  =  this.Width;
            this.CurrentWidget.height =  Mathf.RoundToInt(this.CurrentWidget.height * times);

            return;
        }

        if (this.Height != -1)
        {
            float times = (float)this.Height / (float)this.CurrentWidget.height;

            this.CurrentWidget.width  = Mathf.RoundToInt(this.CurrentWidget.width * times);
            this.CurrentWidget.height = this.Height;

            return;
        }
    }

    #endregion

    #region 清理

    public virtual void Clear()
    {
        if (this.Col != null)
        {
            this.Col.Clear();
            this.Col = null;
        }

        if (this.Btn != null)
        {
            this.Btn.Clear();
            this.Btn = null;
        }

        if (this.Panel != null)
        {
            this.Panel.Clear();
            this.Panel = null;
        }

        this.RefData = null;

        if (this.UIObj != null)
        {
            // Destroying UIObj also removes the widget and any components that were added to it.
            UnityEngine.Object.DestroyImmediate(this.UIObj);
        }
    }

    #endregion
}
