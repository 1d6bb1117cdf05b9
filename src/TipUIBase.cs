/*
 * Places a tip widget next to a target object in an NGUI hierarchy and keeps it inside the visible
 * camera area. SetTarget reparents the tip and then calls CalcLimitPos, which turns the viewport
 * corners into edge coordinates in the tip parent's local space. It then moves the tip to the
 * target plus OffsetFromTarget and corrects each axis that crosses an edge, according to
 * UIOverflowHandle. CalcLimitPos has to run after the reparenting, because its limits are only
 * valid in the current parent's space.
 */
using UnityEngine;

public class TipUIBase : MonoBehaviour {

    /// <summary>
    /// Holds edge coordinates in the tip parent's local space and is rebuilt on every SetTarget.
    /// Here each member is a position on one axis, not a distance; a usable area needs ToLeft below
    /// ToRight and ToBottom below ToTop.
    /// </summary>
    protected DisFromCenter LimitPos;

    #region Variable
    public Camera _UICam;                           // 用來定位提示UI的畫面區域
    public Vector2 OffsetFromTarget;                // 位置偏移
    public bool HideOnAwake = true;
    public bool UILockHeight;                       // 當寬高比固定時,當Ratio設定是Height正數則Height固定,反之Width固定
    public Vector2 AssignScreenRatio;               // 若設定寬高比例則依照此比例配置

    public bool FilterUIGrid = true;                // 把上層是UIGrid的過濾掉，當箭頭又需要要接到物件後方

    public OverflowHandle UIOverflowHandle;         // 溢位處理方式
    /// <summary>
    /// Always applied as its absolute value, so a negative setting still steps the tip inward from
    /// the edge.
    /// </summary>
    public float OffsetWhenHitBorder = 10f;         // 若採取FitBorder策略,當碰到邊界時的偏移

    /// <summary>
    /// Insets from the viewport edges used in CalcLimitPos. ToRight and ToTop are subtracted from
    /// the upper-right corner; ToLeft and ToBottom are added to the lower-left corner.
    /// </summary>
    public DisFromCenter BoardSize;                 // 由於尺寸有時都會大於其視框範圍,因此可先定義偏移值

    protected Transform _SelfTransform;
    #endregion

    #region Enum
    /// <summary>
    /// Mirror first tries the offset on the opposite side of the target and clamps only if that
    /// still overflows. FitBorder clamps straight to the edge.
    /// </summary>
    public enum OverflowHandle
    {
        Mirror,
        FitBorder,
    }    
    #endregion    

    #region Class
    [System.Serializable]
    public class DisFromCenter
    {
        public float ToTop;
        public float ToRight;
        public float ToBottom;
        public float ToLeft;

        public DisFromCenter(float _To_Top,float _To_Right,float _To_Bottom,float _To_Left)
        {
            ToTop = _To_Top;
            ToRight = _To_Right;
            ToBottom = _To_Bottom;
            ToLeft = _To_Left;
        }        
    }
    #endregion
    
    #region Property
    protected Camera UICam
    {
        get
        {
            // If the scene has no NGUI UICamera, the field stays null and the search runs again on
            // the next access.
            if( _UICam == null )
            {
                UICamera uiCam = FindObjectOfType<UICamera>();
                if( uiCam != null )
                {
                    _UICam = uiCam.GetComponent<Camera>();
                }
            }
            
            return _UICam;
        }
    }

    /// <summary>
    /// 將自身Transform subjective做一個cache
    /// </summary>
    protected Transform SelfTransform
    {
        get
        {
            if( _SelfTransform == null )
            {
                _SelfTransform = this.transform;
            }
            
            return _SelfTransform;
        }
    }    
    #endregion

    #region Mono method
    protected virtual void Awake( )
    {
        if( HideOnAwake )
            SetActive(false);
        
    }
    #endregion

    #region Public method
    /// <summary>
    /// The tip is reparented next to the target, or beside a clipped panel above it; the target's
    /// world position is converted into the tip parent's space before the offset is added.
    /// </summary>
    public virtual void SetTarget(GameObject target)
    {
        // 指定自身位置的父物件的原目標物件的父物件
        SelfTransform.parent = target.transform.parent;

        //取得是否有UIPanel,如果有則跳出Panel,負責自身tweenAlpha可能會造成自身消失
        UIPanel pPanel = UIPanel.Find(target.transform);
        // Under an unclipped panel the tip stays a sibling of the target; only a clipping panel
        // lifts it one level, to the panel's parent.
        if( pPanel != null && pPanel.clipping != UIDrawCall.Clipping.None )
            SelfTransform.parent = pPanel.transform.parent;

        // 計算限制範圍
        CalcLimitPos();

        // 調整位置
        Vector3 targetLocalPos = SelfTransform.parent != null ? SelfTransform.parent.InverseTransformPoint( target.transform.position ) : target.transform.position;
        // Only x and y receive the offset; z keeps the target's depth in parent space. Example: a
        // target at (350, 0) with offset (100, 20) gives (450, 20) before the edge checks.
        Vector3 tempTarget = new Vector3(
            targetLocalPos.x + OffsetFromTarget.x,
            targetLocalPos.y + OffsetFromTarget.y,
            targetLocalPos.z
            );

        // 檢查是否有大於規定寬度
        if( tempTarget.x > LimitPos.ToRight && tempTarget.x < LimitPos.ToLeft )
        {
            // Both tests can hold only when ToLeft is greater than ToRight, meaning insets and
            // ratio offsets left no horizontal room; positioning still continues.
            Debug.LogError("左右邊都超出邊界，要試著把寬度大小縮小些");
        }

        // Example with ToRight 400, target x 350, offset 100 and border offset 10: the tip at 450
        // overflows. Mirror moves it to 350 - 100 = 250, and FitBorder moves it to 390. A zero or
        // negative offset means the target itself is past the edge, so the tip is clamped to 390
        // under either strategy.
        if( tempTarget.x > LimitPos.ToRight )
        {
            if( OffsetFromTarget.x > 0 )
            {
                switch(UIOverflowHandle)
                {
                    case OverflowHandle.Mirror:
                    {
                        tempTarget.x = targetLocalPos.x - OffsetFromTarget.x;
                        if(tempTarget.x > LimitPos.ToRight )
                            tempTarget.x = LimitPos.ToRight -Mathf.Abs(OffsetWhenHitBorder);
                            
                        break;
                    }
                    
                    case OverflowHandle.FitBorder:
                    {
                        tempTarget.x = LimitPos.ToRight -Mathf.Abs(OffsetWhenHitBorder);
                        break;
                    }
                }   
            }
            else
            {
                tempTarget.x = LimitPos.ToRight -Mathf.Abs(OffsetWhenHitBorder);
            }
        }

        // Runs after the right-edge test, so when the limits have crossed, a value clamped there
        // can be moved again here.
        if( tempTarget.x < LimitPos.ToLeft )
        {
            if( OffsetFromTarget.x < 0 )
            {
                switch( UIOverflowHandle )
                {
                    case OverflowHandle.Mirror:
                    {
                        tempTarget.x = targetLocalPos.x - OffsetFromTarget.x;
                        if(tempTarget.x < LimitPos.ToLeft)
                            tempTarget.x = LimitPos.ToLeft + Mathf.Abs(OffsetWhenHitBorder);

                        break;
                    }

                    case OverflowHandle.FitBorder:
                    {
                        tempTarget.x = LimitPos.ToLeft + Mathf.Abs(OffsetWhenHitBorder);
                        break;
                    }

                   }
            }
            else
            {
                tempTarget.x = LimitPos.ToLeft + Mathf.Abs(OffsetWhenHitBorder);
            }
        }
        
        // 檢查是否有大於規定寬度
        if( tempTarget.y > LimitPos.ToTop && tempTarget.y < LimitPos.ToBottom )
        {
            Debug.LogError("上下邊都超出邊界，要試著把高度大小縮小些");
        }

        // The vertical checks repeat the horizontal rules with ToTop and ToBottom, and run only
        // after x is settled.
        if(tempTarget.y > LimitPos.ToTop)
        {
            if( OffsetFromTarget.y > 0 )
            {
                switch(UIOverflowHandle)
                {
                    case OverflowHandle.Mirror:
                    {
                        tempTarget.y = targetLocalPos.y - OffsetFromTarget.y;
                        if(tempTarget.y > LimitPos.ToTop )
                            tempTarget.y = LimitPos.ToTop - Mathf.Abs(OffsetWhenHitBorder);

                        break;
                    }

                    case OverflowHandle.FitBorder:
                    {
                        tempTarget.y = LimitPos.ToTop - Mathf.Abs(OffsetWhenHitBorder);
                        break;
                    }
                 }
            }
            else
            {
                tempTarget.y = LimitPos.ToTop - Mathf.Abs(OffsetWhenHitBorder);
            }
        }

        if(tempTarget.y < LimitPos.ToBottom)
        {
            if( OffsetFromTarget.y < 0 )
            {
                switch(UIOverflowHandle)
                {
                    case OverflowHandle.Mirror:
                    {
                        tempTarget.y = targetLocalPos.y - OffsetFromTarget.y;
                        if(tempTarget.y < LimitPos.ToBottom)
                            tempTarget.y = LimitPos.ToBottom + Mathf.Abs(OffsetWhenHitBorder);
                        
                        break;                   
                    }

                    case OverflowHandle.FitBorder:
                    {
                        tempTarget.y = LimitPos.ToBottom + Mathf.Abs(OffsetWhenHitBorder);
                        break;
                    }
                }
            }
            else
            {
                tempTarget.y = LimitPos.ToBottom + Mathf.Abs(OffsetWhenHitBorder);
            }
        }

        SelfTransform.localPosition = tempTarget;

        // 把上層是UIGrid的過濾掉，當箭頭又需要要接到物件後方
        if( FilterUIGrid == true )
        {
            // Setting Transform.parent keeps the world position, so leaving the grid does not move
            // the tip on screen.
            UIGrid uiGrid = SelfTransform.parent.GetComponent<UIGrid>();
            if( uiGrid != null )
            {
                SelfTransform.parent = uiGrid.transform.parent;
            }
        }
    }

    /// <summary>
    /// Awake hides through this virtual method, so an override also changes the initial hide.
    /// </summary>
    public virtual void SetActive( bool active )
    {
        gameObject.SetActive( active );
    }
    #endregion

    #region protected method

    protected void CalcLimitPos( )
    {
        // A ratio with either component at zero counts as unset; this also keeps the divisions
        // below from dividing by zero.
        if( AssignScreenRatio.x == 0 || AssignScreenRatio.y == 0 )
            AssignScreenRatio = Vector2.zero;
        
        float largeRatioWidthOffsetHalf = 0;
        float largeRatioHeightOffsetHalf = 0;
        
        // Example with UILockHeight on a 1920x1080 screen and ratio (4, 3): 1080 / 3 * 4 = 1440,
        // so the width offset is 480. It is taken off the right limit and added to the left limit.
        // Without UILockHeight the same is done with the height.
        if( AssignScreenRatio != Vector2.zero )
        {
            if( UILockHeight == true )
                largeRatioWidthOffsetHalf = Mathf.Abs(Screen.width - Screen.height / AssignScreenRatio.y * AssignScreenRatio.x);
            else 
                largeRatioHeightOffsetHalf= Mathf.Abs(Screen.height - Screen.width /  AssignScreenRatio.x * AssignScreenRatio.y);
        }

        // 建立一個虛構的Transform,使用Camera相對的ViewPort座標系統轉換成物件內部本地座標
        Transform tempTransform = new GameObject("TempObj").transform;
        // Parented like the tip, so its localPosition expresses viewport corners in the tip
        // parent's space.
        tempTransform.parent = SelfTransform.parent;
        // Viewport (1, 1) is the upper-right corner; its local x yields the right limit and its
        // local y the top limit.
        tempTransform.position = UICam.ViewportToWorldPoint( new Vector3( 1 , 1 , 0 ) );
        float tempTop  = tempTransform.localPosition.x - largeRatioWidthOffsetHalf - BoardSize.ToRight;
        float tempRight = tempTransform.localPosition.y - largeRatioHeightOffsetHalf - BoardSize.ToTop;
        tempTransform.position = UICam.ViewportToWorldPoint( new Vector3( 0 , 0 , 0 ) );
        float tempLeft = tempTransform.localPosition.x + largeRatioWidthOffsetHalf + BoardSize.ToLeft;
        float tempBottom = tempTransform.localPosition.y + largeRatioHeightOffsetHalf + BoardSize.ToBottom;
        // Constructor order is top, right, bottom, left. The y-based tempRight therefore becomes
        // ToTop, and the x-based tempTop becomes ToRight.
        LimitPos = new DisFromCenter(tempRight,tempTop,tempBottom,tempLeft);


        // 不用虛構物件需要被清除掉
        if ( tempTransform != null )
        {
            // The helper object is created on every call and removed here in the same call.
            DestroyImmediate( tempTransform.gameObject );
        }
    }
    #endregion
}
