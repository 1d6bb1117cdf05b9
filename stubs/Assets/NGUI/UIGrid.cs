// Replacement of the NGUI library, written for this project's build from its callers: grid and table layouts.
using System.Collections.Generic;
using UnityEngine;

/// Lays its active children out in cells, as NGUI's grid does.
public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical, CellSnap }

    public Arrangement arrangement = Arrangement.Horizontal;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public int maxPerLine;
    public float cellWidth = 200f, cellHeight = 200f;
    public bool hideInactive = true;

    public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
    {
        float x = pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom ? 0.5f
            : pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight ? 1f : 0f;
        float y = pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right ? 0.5f
            : pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight ? 1f : 0f;
        return new Vector2(x, y);
    }

    /// <summary>
    /// Runs only when called: this grid has no Start or Update, whereas NGUI's grid lays itself out
    /// when it starts and when repositionNow is set.
    /// </summary>
    public virtual void Reposition()
    {
        int x = 0, y = 0, maxX = 0, maxY = 0;
        var placed = new System.Collections.Generic.List<Transform>();
        foreach (Transform t in transform)
        {
            if (hideInactive && !t.gameObject.activeSelf) continue;
            // CellSnap takes the vertical branch here, whereas NGUI's grid with CellSnap rounds
            // each child's position to the nearest cell instead.
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z)
                : new Vector3(cellWidth * y, -cellHeight * x, t.localPosition.z);
            placed.Add(t);
            maxX = Mathf.Max(maxX, x);
            maxY = Mathf.Max(maxY, y);
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
        }
        if (pivot == UIWidget.Pivot.TopLeft) return;
        var po = GetPivotOffset(pivot);
        float fx, fy;
        if (arrangement == Arrangement.Horizontal) { fx = Mathf.Lerp(0f, maxX * cellWidth, po.x); fy = Mathf.Lerp(-maxY * cellHeight, 0f, po.y); }
        else { fx = Mathf.Lerp(0f, maxY * cellWidth, po.x); fy = Mathf.Lerp(-maxX * cellHeight, 0f, po.y); }
        foreach (var t in placed) t.localPosition -= new Vector3(fx, fy, 0f);
    }
}

/// Lays its active children out in rows of `columns` cells, each cell as large as the widgets under the child, as
/// NGUI's table does: columns as wide as their widest cell, rows as high as their highest, `padding` around each.
public class UITable : MonoBehaviour
{
    public enum Direction { Down, Up }

    public int columns;
    public Direction direction = Direction.Down;
    public Vector2 padding = Vector2.zero;
    public bool hideInactive = true;

    /// The rectangle of the widgets under the child, in the child's own space.
    static Rect Bounds(Transform child)
    {
        bool any = false;
        float x0 = 0, y0 = 0, x1 = 0, y1 = 0;
        foreach (var w in child.GetComponentsInChildren<UIWidget>())
        {
            var po = UIGrid.GetPivotOffset(w.pivot);
            Vector3 p = child.InverseTransformPoint(w.transform.position);
            float l = p.x - po.x * w.width, b = p.y - po.y * w.height;
            if (!any) { x0 = l; y0 = b; x1 = l + w.width; y1 = b + w.height; any = true; continue; }
            x0 = Mathf.Min(x0, l); y0 = Mathf.Min(y0, b); x1 = Mathf.Max(x1, l + w.width); y1 = Mathf.Max(y1, b + w.height);
        }
        return new Rect(x0, y0, x1 - x0, y1 - y0);
    }

    /// <summary>
    /// Like the grid, this table lays out only when called, whereas NGUI's table repositions itself
    /// in Start.
    /// </summary>
    public virtual void Reposition()
    {
        var children = new List<Transform>();
        foreach (Transform t in transform) if (!hideInactive || t.gameObject.activeSelf) children.Add(t);
        int cols = columns > 0 ? columns : children.Count;
        var bounds = children.ConvertAll(Bounds);
        var colWidth = new float[Mathf.Max(cols, 1)];
        var rowHeight = new float[(children.Count + cols - 1) / Mathf.Max(cols, 1)];
        for (int i = 0; i < children.Count; i++)
        {
            colWidth[i % cols] = Mathf.Max(colWidth[i % cols], bounds[i].width);
            rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], bounds[i].height);
        }
        float y = 0;
        for (int r = 0, i = 0; r < rowHeight.Length; r++)
        {
            float x = 0;
            for (int c = 0; c < cols && i < children.Count; c++, i++)
            {
                var b = bounds[i];
                float top = direction == Direction.Down ? -y - padding.y : y + padding.y + rowHeight[r];
                var p = children[i].localPosition;
                children[i].localPosition = new Vector3(x + padding.x - b.xMin, top - b.yMax, p.z);
                x += colWidth[c] + padding.x * 2f;
            }
            y += rowHeight[r] + padding.y * 2f;
        }
    }
}
