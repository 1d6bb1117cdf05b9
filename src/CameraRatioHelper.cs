/*
 * Sets the viewport of each camera in Targets to a rectangle placed around Pivot, XSize wide as a
 * screen fraction, with a pixel shape that matches Ratio. UpdateRatio runs on enable when
 * AutoExeOnEnable is true, and can also be run from the context menu.
 */
using UnityEngine;

/// <summary>
/// 調整Camera面板顯示長寬比
/// </summary>
public class CameraRatioHelper : MonoBehaviour {
    /// <summary>
    /// 調整子物件相機面板顯示長寬比
    /// </summary>
    public Camera[] Targets;

    protected float Width;
    protected float Height;
    protected float XPos;
    protected float YPos;

    /// <summary>
    /// 啟用時是否要自動執行UpdateRatio
    /// </summary>
    public bool AutoExeOnEnable = true;
    /// <summary>
    /// X方向延展幾趴
    /// </summary>
    public float XSize = 0.5f;
    /// <summary>
    /// 顯示范圍長寬比(如：寬度1920、高度1080，1920 / 1080 = 16 / 9)
    /// </summary>
    public Vector2 Ratio = new Vector2( 16f, 9f ); //y/x
    /// <summary>
    /// 設定圖片放置的軸心
    /// </summary>
    public Vector2 Pivot = new Vector2( 0.5f, 0.5f );

    protected float _ScreenWidth;
    /// <summary>
    /// Reads Screen.width on every access; the backing field only holds the last value read.
    /// </summary>
    protected float ScreenWidth {
        get {
            _ScreenWidth = Screen.width;
            return _ScreenWidth;
        }
    }
    protected float _ScreenHeight;
    protected float ScreenHeight {
        get {
            _ScreenHeight = Screen.height;
            return _ScreenHeight;
        }
    }

    /// <summary>
    /// 更新目標相機顯示長寬比
    /// </summary>
    [ContextMenu( "UpdateRatio" )]
    public virtual void UpdateRatio() {
        // An empty array does nothing and null entries are skipped, but Targets itself must be
        // assigned.
        if ( Targets.Length > 0 ) {
            Width = XSize;
            // Height is chosen so that pixel width over pixel height equals Ratio.x over Ratio.y.
            // Example on a 1920x1200 screen with XSize 0.5 and 16:9: Height = 0.5*1920*9/16/1200 =
            // 0.45, which gives 960x540 pixels. With a 0.5 pivot, XPos = 0.25 and YPos = 0.275.
            Height = XSize * ScreenWidth * Ratio.y / Ratio.x / ScreenHeight;
            XPos = Pivot.x - Width * 0.5f;
            YPos = Pivot.y - Height * 0.5f;

            int tempMax = Targets.Length;
            for ( int i = 0; i < tempMax; i++ ) {
                if ( Targets[i] != null ) {
                    Targets[i].rect = new Rect( XPos, YPos, Width, Height );
                }
            }
        }
    }

    protected virtual void OnEnable() {
        if ( AutoExeOnEnable ) {
            UpdateRatio();
        }
    }
}
