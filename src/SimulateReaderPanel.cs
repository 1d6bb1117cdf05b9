/*
 * Keeps an NGUI panel's depth and alpha. Init adds a UIPanel with these values to a target,
 * UpdateUIToData reads them from an existing panel, and Clear destroys the panel that Init added.
 */
using System;
using UnityEngine;

public class SimulateReaderPanel
{
    public bool Disable;

    public int      Depth;
    /// <summary>
    /// Alpha starts at 1, so a panel created without captured values is fully opaque.
    /// </summary>
    public float    Alpha = 1.0f;

    public UIPanel  Panel;

    #region 顯示

    public void Init(GameObject target)
    {
        if (this.Disable)
        {
            return;
        }

        if (target != null)
        {
            this.Panel = target.AddComponent<UIPanel>();

            this.Panel.depth = this.Depth;
            this.Panel.alpha = this.Alpha;
        }
    }

    #endregion

    #region 輸出結果

    /// <summary>
    /// Display 轉 Data
    /// </summary>
    public void UpdateUIToData(UIPanel panel)
    {
        if (this.Disable)
        {
            return;
        }

        if (panel == null)
        {
            return;
        }

        this.Depth = panel.depth;
        this.Alpha = panel.alpha;
    }

    #endregion

    #region 清理

    public void Clear()
    {
        if (this.Panel != null)
        {
            UnityEngine.Object.DestroyImmediate(this.Panel);
        }
    }

    #endregion
}
