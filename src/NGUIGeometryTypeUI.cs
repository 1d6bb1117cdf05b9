/*
 * Arranges objects as the faces of a regular polygon around GenerateCenter and turns the center
 * about Y, so the face at a chosen index points to the front. Init must run first: it places the
 * objects and sets PerAngle, Sign and GenerateCenter, which the CurFloatIndex setter uses. Update
 * turns mouse drags into a fractional index. A release or RotateToIndex settles it on a whole
 * index through a lerp. Whenever the rounded index changes, the setter updates which objects are
 * active and notifies the registered IGeometryTypeUI callbacks.
 */
using System.Collections.Generic;
using UnityEngine;

public class NGUIGeometryTypeUI : MonoBehaviour
{
    #region 可調整參數
    public bool AllowDrag = true;//允許拖拉
    public float ChangePageDragMaxDuration = 0.3f;//開始拖曳後若超過時間則代表拖很久了，講短話來說就是有拖動
    public bool RightSideBase = true;//物體置於右側還是左側
    public bool AutoAlignCenterToScreen = true;//是否要自動對齊螢幕中心
    public bool OnlyDisplay3 = true;//只顯示3個物件(更省效能)
    public bool LockDragWhenRotate = false;//當物體旋轉時關閉拖曳功能
    public bool ChangePageWhenDrag = false;//在UI拖曳至一半時自動割至下一頁
    public int Edge = 3;//顯示的幾何形邊數
    public float AngleFix = 180f;//角度修飾因子
    public float MinDragRange = 30f;//最小拖曳距離
    public int CurIndex = 0;
    public int DefaultIndex = 0;//展開的同時最一開始看到的圖片頁碼
    public int ScreenWidth = 0;//為連結用的圖片寬
    public int ScreenHeight = 0;//為連結用的圖片高
    public float RotateDuration;
    public Transform GenerateCenter;//產生的所有物體都當成此物件的子物件
    public AnimationCurve AniCurve = new AnimationCurve(new Keyframe[] { new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f) });
    #endregion
    public List<GameObject> Objects = new List<GameObject>();//依次生成的物件清單
    public List<GameObject> DisplayObjs = new List<GameObject>();//此清單為了改善效能所衍生，當開啟/關閉時只操作有用到的物件即可
    public bool LimitIndex = false;//限制使用者不得拉到小於MinIndex/超過MaxIndex的頁面
    public int MinIndex = 0;
    public int MaxIndex = 0;
    /// <summary>
    /// 滑動方向的返回事件或做某些動作
    /// </summary>
    protected List<IGeometryTypeUI> CallBacks = new List<IGeometryTypeUI>();

    #region 暫時的值
    /// <summary>
    /// Becomes true only after the pointer moves more than MinDragRange from the press point, and
    /// false again on release.
    /// </summary>
    protected bool EnableDrag;
    /// <summary>
    /// Stays true for ChangePageDragMaxDuration after a press; a release within that time counts as
    /// a quick flick.
    /// </summary>
    protected bool ExeDragChangePage;
    protected bool RotateDragLocked;//旋轉中已鎖住拖曳
    protected bool OriAllowDrag;//旋轉前的AllowDrag
    protected int Sign;
    protected int TempIndex;
    protected float Delta;
    protected float PerAngle;
    protected float OriFloatIndex;
    protected string LerpKey;
    protected string CountTimeKey;
    protected Vector3 StartPos;
    #endregion

    [SerializeField]
    protected float _FloatIndex = 0f;//浮點數的CurIndex
    public virtual float CurFloatIndex
    {
        get
        {
            return _FloatIndex;
        }
        set
        {
            _FloatIndex = value;
            // Rounding picks the page. Fractional values during a drag or lerp only turn the
            // center, and the update below runs only when the rounded index changes, e.g. 1.4 to
            // 1.6 goes from 1 to 2. Mathf.RoundToInt sends .5 to the even number.
            TempIndex = Mathf.RoundToInt(_FloatIndex);
            // Object i sits at -Sign * PerAngle * i, so turning the center by Sign * PerAngle *
            // index brings it to the front; e.g. Edge 4, index 1 and Sign 1 turn the center to 90
            // degrees and object 1 from -90 to 0.
            GenerateCenter.localEulerAngles = Vector3.up * PerAngle * _FloatIndex * Sign;//排列所有圖片
            if (CurIndex != TempIndex)//防止一直運作setting　messageSys
            {
                CurIndex = TempIndex;
                Method.ClearClassList(ref DisplayObjs);
                if (OnlyDisplay3)
                {
                    // The previous, current and next pages are wrapped by GetObjIndex, so with 3
                    // objects and CurIndex 0 the shown indexes are 2, 0 and 1; every other object
                    // is deactivated.
                    List<int> displayIndexs = new List<int>();
                    //經測試，不知道為什麼getobjIndex(CurIndex)會出現不在認知的圖片，奇怪
                    displayIndexs.Add(GetObjIndex(CurIndex - 1));
                    DisplayObjs.Add(Objects[displayIndexs[0]]);
                    displayIndexs.Add(GetObjIndex(CurIndex));
                    DisplayObjs.Add(Objects[displayIndexs[1]]);
                    displayIndexs.Add(GetObjIndex(CurIndex + 1));
                    DisplayObjs.Add(Objects[displayIndexs[2]]);
                    for (int i = 0, imax = Objects.Count; i < imax; i++)
                    {
                        if (Objects[i] != null)
                        {
                            if (displayIndexs.Contains(i))
                            {
                                Objects[i].SetActive(true);
                            }
                            else
                            {
                                Objects[i].SetActive(false);
                            }
                        }
                    }
                }
                else
                {
                    Method.CopyListToList(Objects, ref DisplayObjs);
                    Method.SetObjectsActive(true, DisplayObjs);
                }

                for (int i = 0, imax = CallBacks.Count; i < imax; i++)
                {
                    if (CallBacks[i] != null)
                    {
                        CallBacks[i].OnChangeUIIndex(CurIndex, DisplayObjs, this);
                    }
                }
            }
        }
    }

    #region 滑動判斷
    public virtual bool OnDragStart
    {
        get
        {
            return Input.GetMouseButtonDown(0);
        }
    }
    public virtual bool OnDragging
    {
        get
        {
            return Input.GetMouseButton(0);
        }
    }
    public virtual bool OnDragEnd
    {
        get
        {
            return Input.GetMouseButtonUp(0);
        }
    }
    #endregion

    /// <summary>
    /// 套用參數
    /// </summary>
    public void Init()
    {
        // At least 3 sides are needed; with fewer, Init stops before placing anything.
        if (Edge < 3)
        {
            Debug.LogError("不支援3邊以下的幾何形狀");
            return;
        }

        if (ScreenWidth <= 0 && ScreenHeight <= 0)
        {
            Debug.LogError("要設置寬/高其中一個預設參數");
        }
        else if (ScreenWidth <= 0)
        {
            // When only the height is given, the width follows the screen aspect, e.g. height 1080
            // on a 1920x1080 screen gives 1920.
            ScreenWidth = (int)(ScreenHeight * (float)Screen.width / (float)Screen.height);
        }

        if (GenerateCenter == null)
        {
            GenerateCenter = transform;
        }

        EnableDrag = false;
        Method.SetObjectsActive(false, Objects);
        GenerateCenter.localEulerAngles = Vector3.zero;//一般狀況下都會設置會0，方便計算
        PerAngle = 360f / Edge;//圖片與圖片之間的角度(假設圖示有3張)
        Sign = (RightSideBase) ? 1 : -1;
        //根據物體寬 / 2 / tan(輻角 / 2 * PI / 180) 計算距離。
        float distance = (0.5f * ScreenWidth) / Mathf.Tan(PerAngle * 0.5f * Mathf.Deg2Rad);
        // For example, Edge 4 and width 800 give PerAngle 90 and a distance of 400 / tan 45° =
        // 400, so faces of that width form the polygon's sides.
        GameObject obj = null;
        for (int i = 0; i < Edge; i++)
        {
            // An existing entry at this position is reused and renamed; otherwise a new child
            // named by its index is made under GenerateCenter and appended.
            if (Method.CheckHasClassValue(Objects, (i + 1)))
            {
                if (Objects[i] != null)
                {
                    obj = Objects[i];
                    obj.name = i.ToString();
                }
            }
            else
            {
                obj = Method.GenerateObject(i.ToString(), GenerateCenter);
                Method.MatchParentLayer(obj, GenerateCenter);
                Objects.Add(obj);
            }
            if (obj != null)
            {
                //決定位置與圓法想法負數或正數有關
                //要先給角度，將方向轉到圓心
                obj.transform.localEulerAngles = Vector3.up * (PerAngle * i * -Sign + AngleFix);
                // The direction is taken while the object is turned by the extra AngleFix, then
                // that turn is undone. With AngleFix 180 and nothing rotated above, object 0 lands
                // at local z = -distance.
                obj.transform.localPosition = obj.transform.TransformDirection(Vector3.forward * distance);
                //在移回去(感覺Local/world沒影響)
                obj.transform.localEulerAngles = Vector3.up * (PerAngle * i * -Sign);
                obj.SetActive(true);
            }
        }
        if (AutoAlignCenterToScreen)
        {
            // With AngleFix 180, object 0 sits at z = -distance in the center's space, so this
            // shift puts it on the origin of the center's parent.
            GenerateCenter.localPosition = Vector3.forward * distance;
        }

        // Set one above DefaultIndex so the CurFloatIndex setter sees a change when the rotation
        // below lands on DefaultIndex, and updates the active objects and callbacks.
        CurIndex = DefaultIndex + 1;
        //當設定完後，就旋轉到最前面的Index(Objects[DefaultIndex])
        RotateToIndex(DefaultIndex, true);
    }

    [ContextMenu("Clear")]
    /// <summary>
    /// 清理(清理過後，Handler會隨之消失)
    /// </summary>
    public virtual void Clear()
    {
        Method.DestroyListEngineObject(ref Objects, false, true);
        Method.ClearClassList(ref DisplayObjs);
    }

    /// <summary>
    /// 註冊當Index改變時的回呼(透過實現IGeometryTypeUI達成)
    /// </summary>
    public void RegisterOnChangeIndexCallBack(IGeometryTypeUI inf)
    {
        if (!CallBacks.Contains(inf))
        {
            CallBacks.Add(inf);
        }
    }

    /// <summary>
    /// 取消註冊當Index改變時的回呼
    /// </summary>
    public void UnregisterOnChangeIndexCallBack(IGeometryTypeUI inf)
    {
        if (CallBacks.Contains(inf))
        {
            CallBacks.Remove(inf);
        }
    }

    /// <summary>
    /// 頁面移動到指定的按鈕(toIndex的位置)上方
    /// </summary>
    public void RotateToIndex(int toIndex, bool instant = false)
    {
        if (LimitIndex)
        {
            // With LimitIndex, targets outside MinIndex..MaxIndex are clamped, e.g. 7 with
            // MaxIndex 5 rotates to 5.
            toIndex = Mathf.Clamp(toIndex, MinIndex, MaxIndex);
        }
        // A zero or negative RotateDuration, or instant, jumps straight to the target and reports
        // OnRotateEnd at once.
        if (RotateDuration <= 0 || instant)
        {
            CurFloatIndex = toIndex;
            for (int i = 0, imax = CallBacks.Count; i < imax; i++)
            {
                if (CallBacks[i] != null)
                {
                    CallBacks[i].OnRotateEnd();
                }
            }
        }
        else
        {
            if (Method.IsRuntime)
            {
                // If an earlier rotation has already locked dragging, AllowDrag is false now, so
                // the value saved before that lock is restored at the end instead.
                bool oriBool = RotateDragLocked ? OriAllowDrag : AllowDrag;
                if (LockDragWhenRotate)
                {
                    OriAllowDrag = oriBool;
                    RotateDragLocked = true;
                    AllowDrag = false;
                }

                // The returned key is kept in LerpKey and passed back on the next call.
                LerpKey = ExeMethod.LerpValueAndStopLast(LerpKey, RotateDuration, CurFloatIndex, toIndex, AniCurve,
                    (value) =>
                    {
                        CurFloatIndex = value;
                    },
                    () =>
                    {
                        AllowDrag = oriBool;
                        RotateDragLocked = false;
                        for (int i = 0, imax = CallBacks.Count; i < imax; i++)
                        {
                            if (CallBacks[i] != null)
                            {
                                CallBacks[i].OnRotateEnd();
                            }
                        }
                    });
            }
        }
    }

    public void DragUpdate()
    {
        if (AllowDrag)
        {
            if (OnDragStart)
            {
                ExeDragChangePage = true;
                ExeMethod.StopCountTime(CountTimeKey);
                // The timer restarts on every press; when it runs out, the drag no longer counts
                // as a quick flick.
                CountTimeKey = ExeMethod.CountTime(ChangePageDragMaxDuration, () =>
                {
                    ExeDragChangePage = false;
                });
                StartPos = NGUIMethod.GetMouseUIPosition();
            }
            if (OnDragging)
            {
                if (EnableDrag)
                {
                    // Horizontal movement is measured against the UI width: dragging left by half
                    // of NGUIMethod.UIWidth gives Delta 0.5, half a page forward.
                    Delta = -(NGUIMethod.GetMouseUIPosition() - StartPos).x / NGUIMethod.UIWidth;
                    CurFloatIndex = OriFloatIndex + Delta;
                }
                else
                {
                    Delta = 0;
                    // Rotation follows the pointer only after it has moved more than MinDragRange.
                    // The start point is then reset, so the face does not jump by that threshold.
                    if (Mathf.Abs((NGUIMethod.GetMouseUIPosition() - StartPos).x) > Mathf.Abs(MinDragRange))
                    {
                        EnableDrag = true;
                        StartPos = NGUIMethod.GetMouseUIPosition();
                        StopAllCoroutines();
                        OriFloatIndex = CurFloatIndex;
                        for (int i = 0, imax = CallBacks.Count; i < imax; i++)
                        {
                            if (CallBacks[i] != null)
                            {
                                CallBacks[i].OnDragStart();
                            }
                        }
                    }
                }
            }
            if (OnDragEnd)
            {
                if (EnableDrag)
                {
                    ExeMethod.StopCountTime(CountTimeKey);
                    int toIndex = CurIndex;
                    // A quick flick shorter than half a page still changes page: from index 2,
                    // Delta 0.3 rounds back to 2 and becomes 3, while -0.3 becomes 1. Slower drags
                    // settle on the rounded index.
                    if (ChangePageWhenDrag && ExeDragChangePage && Mathf.Abs(Delta) < 0.5f)
                    {
                        if (Delta > 0)
                        {
                            toIndex++;
                        }
                        else if (Delta < 0)
                        {
                            toIndex--;
                        }
                    }
                    EnableDrag = false;
                    RotateToIndex(toIndex);
                    for (int i = 0, imax = CallBacks.Count; i < imax; i++)
                    {
                        if (CallBacks[i] != null)
                        {
                            CallBacks[i].OnDragEnd();
                        }
                    }
                }
            }
        }
    }

    //取得 List 的 Index 值
    public int GetObjIndex(int index)
    {
        //範圍(長度)
        int n = Objects.Count;
        //確認是不是在範圍內
        int idx = index % n;
        //如果有負數，加上 Count
        if (idx < 0) idx += n;
        // % keeps the sign of index, so negatives are shifted into range; e.g. with 3 objects, -1
        // becomes 2 and 4 becomes 1.
        return idx;
    }

    protected void Update()
    {
        // Drag input is polled every frame from the mouse button state.
        DragUpdate();
    }
}
