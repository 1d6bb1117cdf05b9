/*
 * Stores a box collider's offset and size as 2D values and builds a BoxCollider on a value's UI
 * object from them, reusing one already there. UpdateUIToData reads the values back from an
 * existing collider, and Clear destroys the collider this instance set up.
 */
using System;
using UnityEngine;

public class SimulateReaderCollider
{
    public bool Disable;

    public Vector2 Offset = Vector2.zero;
    public Vector2 Size   = Vector2.zero;

    protected BoxCollider Col;

    #region 顯示

    public void Init(SimulateReaderValueBase data)
    {
        this.Col = data.UIObj.GetComponent<BoxCollider>();

        if (this.Col == null)
        {
            this.Col = data.UIObj.AddComponent<BoxCollider>();
        }

        this.Col.center = new Vector3(this.Offset.x, this.Offset.y, 0);

        // A zero size means fit the widget, so a 200×80 widget gives a 200×80×0 collider; with no
        // widget the collider keeps its current size.
        if (this.Size == Vector2.zero)
        {
            var widget = data.UIObj.GetComponent<UIWidget>();

            if (widget != null)
            {
                this.Col.size = new Vector3(widget.width, widget.height, 0);
            }
        }
        else
        {
            this.Col.size = new Vector3(this.Size.x, this.Size.y, 0);
        }
    }

    #endregion

    #region 輸出結果

    /// <summary>
    /// Display 轉 Data
    /// </summary>
    public void UpdateUIToData(BoxCollider col)
    {
        if (this.Disable)
        {
            return;
        }

        if (col == null)
        {
            return;
        }

        this.Offset = new Vector2(col.center.x, col.center.y);

        this.Size = new Vector2(col.size.x, col.size.y);
    }

    #endregion

    #region 清理

    public void Clear()
    {
        if (this.Col == null)
        {
            return;
        }
        
        UnityEngine.Object.DestroyImmediate(this.Col);
    }

    #endregion
}
