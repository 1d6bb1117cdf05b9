/*
 * Turns pointer, press, hover and enable/disable events on this object into notifications, each
 * named by one of the NotifyMethod_ strings and passed to SendNotify. Detect chooses whether
 * Unity's OnMouseUp, the UI-style handlers (OnClick, OnPress, OnHover and the rest) or both feed
 * Send. Send drops everything while FirstTimeIgnore or DontTrigger is set or the component is
 * disabled. A press held for PressNotifyDuration raises DurationOnPress and, by default, sets
 * CancelClickEvent so the click after the release is swallowed. The release clears that flag again
 * one frame later.
 */
using UnityEngine;
using TABLE;

/// <summary>
/// 触发事件通知器
/// </summary>
public class TriggerEventNotifier : SampleNotifyBase {

    /// <summary>
    /// 使用哪種方式偵測觸發事件
    /// </summary>
    public enum DetectType {
        /// <summary>
        /// As value 0, UI is what Detect holds when it has not been set otherwise.
        /// </summary>
        UI=0,
        Unity,
        Both
    }
    public DetectType Detect;

    #region OnTrigger methods
    //===================================================================
    // 以下內容是通知時要送的方法名稱, 也隱含 Unity/NGUI 不同延展方案實作
    //
    public string NotifyMethod_Click;
    public string NotifyMethod_DoubleClick;
    public string NotifyMethod_HoverIn;
    public string NotifyMethod_HoverOut;
    public string NotifyMethod_PressDown;
    public string NotifyMethod_PressUp;
    public string NotifyMethod_Enable;
    public string NotifyMethod_Disable;
    public string NotifyMethod_DurationOnPress;
    #endregion OnTrigger methods

    /// <summary>
    /// 可以設定 ColliderStateOnPress 來決定是否要在 DurationOnPress 的延展功能
    /// </summary>
    public float PressNotifyDuration;

    /// <summary>
    /// 避免點擊事件發送, 好比說 DurationOnPress 事件已經發出, 不讓 click 事件流到遊戲中
    /// </summary>
    protected bool CancelClickEvent;

    /// <summary>
    /// 使用 ui 處理點擊事件時, boxcollider 也要設定, 做為 target
    /// </summary>
    public BoxCollider Col;

    /// <summary>
    /// 避免物件也都消滅掉了, 還不停觸發事件
    /// </summary>
    protected bool DontTrigger = false;

    /// <summary>
    /// 進入拖曳中狀態鎖定, 放手後才解鎖
    /// </summary>
    protected bool DragLock = false;

    /// <summary>
    /// Looks up a BoxCollider on this object only when Col is unassigned; if none is found the call
    /// does nothing.
    /// </summary>
    public virtual void SetColliderEnable(bool tf)
    {
        if (Col == null)
        {
            Col = GetComponent<BoxCollider>();
        }

        if (Col != null)
        {
            Col.enabled = tf;
        }
    } 
    //碰撞器統一的 ui 觸發畫法, 若是用不同的方法, 可能要另外去拉出來單獨處理

    protected virtual void OnMouseUp()
    {
        // Only the Unity path uses this handler, and it does not consult CancelClickEvent, so only
        // clicks arriving through OnClick are swallowed after a long press.
        if (Detect == DetectType.Unity || Detect == DetectType.Both)
        {
            Send(TriggerType.Click);
        }
    }

     protected virtual void OnClick()
    {
        // A long press set this flag; the click that arrives with the release is consumed and the
        // flag reset, so only one click is dropped.
        if (CancelClickEvent)
        {
            CancelClickEvent = false;
            return;
        }

        if (Detect == DetectType.UI || Detect == DetectType.Both)
        {
            Send(TriggerType.Click);
        }
    }

    protected virtual void OnDoubleClick()
    {
        if (Detect == DetectType.UI || Detect == DetectType.Both)
        {
            Send(TriggerType.DoubleClick);
        }
    }

    protected virtual void OnHover(bool isOver)
    {
        if (Detect == DetectType.UI || Detect == DetectType.Both)
        {
            if (isOver)
            {
                Send(TriggerType.HoverIn);
            }
            else
            {
                Send(TriggerType.HoverOut);
            }
        }
    }

    //拖曳狀態時造成一些按壓狀態不宜觸發事件, 所以設置 DragLock, 並且不做停止 DelayAction 的處理 (會在碰到 OnPress 再清除)
    protected virtual void OnDrag(Vector2 delta)
    {
        // Stays set until the release branch of OnPress clears it; until then
        // OnPressedDurationReady will not send.
        DragLock = true;
    }

    //OnPress 狀態下, 也不考慮 click 事件, 可以外部再做
    protected virtual void OnPress(bool isPressed)
    {
        if (Detect == DetectType.UI || Detect == DetectType.Both)
        {
            if (isPressed)
            {
                Send(TriggerType.PressDown);

                //NGUI 但彡旁訂 onpress 事件後再做事情
                if (PressNotifyDuration > 0 && !string.IsNullOrEmpty(NotifyMethod_DurationOnPress))
                {
                    // Example: with PressNotifyDuration 1.0, holding for 1.5 s sends PressDown at
                    // 0, DurationOnPress at 1.0 and PressUp at 1.5. Releasing at 0.6 instead stops
                    // the pending call, so no DurationOnPress is sent.
                    ExeMethod.DelayAction(PressNotifyDuration, OnPressedDurationReady);
                }
            }
            else
            {
                //放開後注销
                DragLock = false;

                Send(TriggerType.PressUp);

                if (PressNotifyDuration > 0 && !string.IsNullOrEmpty(NotifyMethod_DurationOnPress))
                {
                    ExeMethod.StopDelayAction(OnPressedDurationReady);
                }

                //下個畫面更新後把 CancelClickEvent 再度設定關閉
                ExeMethod.DelayAction(Time.deltaTime, () =>
                {
                    // Clearing after one frame's delay lets the click that follows this release
                    // still see the flag, while a later click is not blocked by a leftover value.
                    CancelClickEvent = false;
                });
            }
        }
    }

    protected virtual void OnPressedDurationReady()
    {
        // Set before the DragLock check, so a long press during a drag still suppresses the click
        // even though no DurationOnPress goes out.
        if (CancelClickEventWhenDurationOnPressEventSent)
        {
            CancelClickEvent = true;
        }

        //本身還在拖曳狀態的話, 就不發出了
        if (DragLock)
        {
            return;
        }

        Send(TriggerType.DurationOnPress);
    }

    protected enum TriggerType
    { 
        Click,
        HoverIn,
        HoverOut,
        PressDown,
        PressUp,
        DoubleClick,
        Enable,
        Disable,
        DurationOnPress
    }
    /// <summary>
    /// FirstTimeIgnore starts true and stays so until AbleToUse runs, so an Enable sent from
    /// OnEnable right after Awake is dropped.
    /// </summary>
    protected virtual void Send(TriggerType type)
    {
        //要物件啟用有一瞬間, onenable 會被觸發, 然後一瞬間就被鎖定, 可能可以透過這來關鎖?
        if (FirstTimeIgnore || DontTrigger || !enabled)
        {
            return;
        }

        string notifyMethod = "";

        // Every TriggerType member has a case, so the default is reached only for a value outside
        // the enum, and the empty string is then passed on.
        switch (type)
        {
            case TriggerType.Click:
                notifyMethod = NotifyMethod_Click;
                break;
            case TriggerType.DoubleClick:
                notifyMethod = NotifyMethod_DoubleClick;
                break;
            case TriggerType.HoverIn:
                notifyMethod = NotifyMethod_HoverIn;
                break;
            case TriggerType.HoverOut:
                notifyMethod = NotifyMethod_HoverOut;
                break;
            case TriggerType.PressDown:
                notifyMethod = NotifyMethod_PressDown;
                break;
            case TriggerType.PressUp:
                notifyMethod = NotifyMethod_PressUp;
                break;
            case TriggerType.Enable:
                notifyMethod = NotifyMethod_Enable;
                break;
            case TriggerType.Disable:
                notifyMethod = NotifyMethod_Disable;
                break;
            case TriggerType.DurationOnPress:
                notifyMethod = NotifyMethod_DurationOnPress;
                break;
            default:
                break;
        }

        SendNotify(notifyMethod);
    }

    //程式結束, 會關閉顯示物件時, 不要去觸發
    protected virtual void OnApplicationQuit()
    {
        // Together with the Method.IsApplicationQuit check in OnDisable, this keeps objects torn
        // down at quit from sending notifications.
        DontTrigger = true;
    }

    protected virtual void OnEnable()
    {
        //要物件啟用有一瞬間, onenable 會被觸發, 然後一瞬間就被鎖定, 可能可以透過這來關鎖?
        if (Detect == DetectType.UI || Detect == DetectType.Both)
        {
            Send(TriggerType.Enable);
        }
    }

    protected virtual void OnDisable()
    { 
        // When this reports quitting, Disable is not sent at all.
        if (Method.IsApplicationQuit)
        {
            //程式結束, 會關閉顯示物件時, 不要去觸發
            return;
        }

        if (Detect == DetectType.UI || Detect == DetectType.Both)
        {
            Send(TriggerType.Disable);
        }
    }

    //第一幀的被觸發是不作用的 (flow 這方法是無效的)
    protected virtual void Awake()
    {
        // Invoke finds the method by its name string, so renaming AbleToUse leaves FirstTimeIgnore
        // true and Send drops every event unless something else clears it.
        Invoke("AbleToUse", 0.1f);
    }
    //是否第一幀忽略
    public bool FirstTimeIgnore = true;

    protected virtual void AbleToUse()
    { 
        // From here on, only DontTrigger and the enabled state still gate Send.
        FirstTimeIgnore=false;
    }

    //當 ColliderStateOnPress 設定開啟時, 有可能動作不會是 button, 而是 dragscrollcenter
    //有這種情況有時候也會想開啟, 但又不想連 click 事件一起做觸發
    public bool CancelClickEventWhenDurationOnPressEventSent = true;
}
