/*
 * Turns pointer input on one object into lists of SendMessage notifications, each of which can
 * also play a sound. In UI mode, input arrives through the OnClick, OnDoubleClick, OnHover, OnDrag
 * and OnPress callbacks. In Unity mode, Update polls the left mouse button, raycasts from
 * DetectCamera and calls OnPress itself. OnPress, OnDrag and the delayed OnDurationPressReady
 * share IsDragEnabled and EnableOnDurationPressSend to decide which lists fire on release. Every
 * event goes through Send, which checks the enabled flag and BtnLock.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NGUITriggerNotifier : UIBtnLockBase
{
    /// <summary>
    /// One notification target. It calls SendMessage on SendTarget only when Enable is on and both
    /// a method name and a target are set, and SendType chooses the payload.
    /// </summary>
    [Serializable]
    public class SendField
    {
        public enum SendValueType
        {
            Nothing, SelfGameObj, SelfGameObjName, OtherGameObj, OnDragV2Delta
        }

        public bool Enable = true;
        public string SendMethodName;
        public SendValueType SendType = SendValueType.SelfGameObjName;
        public GameObject SendTarget;
        public GameObject OtherGameObj;
        public bool PlaySound;
        public string SoundName;
        public AudioClip Sound;

        public SendField()
        {
        }

        public SendField(GameObject sendTarget)
        {
            this.SendTarget = sendTarget;
        }

        public SendField(GameObject sendTarget, SendValueType sendType)
        {
            this.SendTarget = sendTarget;
            this.SendType = sendType;
        }

        public SendField(GameObject sendTarget, SendValueType sendType, string sendMethodName)
        {
            this.SendTarget = sendTarget;
            this.SendType = sendType;
            this.SendMethodName = sendMethodName;
        }

        /// <summary>
        /// script supplies the sender for the SelfGameObj payloads. values[0] is the Vector2 delta
        /// for the dragging list and the event name string for every other list.
        /// </summary>
        public void Send(MonoBehaviour script, params object[] values)
        {
            if (!Enable || string.IsNullOrEmpty(SendMethodName) || SendTarget == null) { return; }

            // Exceptions raised while dispatching are discarded, so the sound step below still
            // runs.
            try
            {
                switch (this.SendType)
                {
                case SendValueType.Nothing:
                    this.SendTarget.SendMessage(this.SendMethodName, SendMessageOptions.DontRequireReceiver);
                    break;
                case SendValueType.SelfGameObj:
                    this.SendTarget.SendMessage(this.SendMethodName, script.gameObject,
                        SendMessageOptions.DontRequireReceiver);
                    break;
                case SendValueType.SelfGameObjName:
                    this.SendTarget.SendMessage(this.SendMethodName, script.gameObject.name,
                        SendMessageOptions.DontRequireReceiver);
                    break;
                case SendValueType.OtherGameObj:
                    if (this.OtherGameObj == null)
                        Debug.LogError("OtherGameObj = null");
                    else
                        this.SendTarget.SendMessage(this.SendMethodName, this.OtherGameObj,
                            SendMessageOptions.DontRequireReceiver);
                    break;
                // values[0] is forwarded as it is, so on a non-drag list this sends the event name
                // string, not a delta.
                case SendValueType.OnDragV2Delta:
                    if (Method.CheckHasClassValue<object>(values, 1))
                    {
                        this.SendTarget.SendMessage(this.SendMethodName, values[0],
                            SendMessageOptions.DontRequireReceiver);
                    }
                    break;
                }
            }
            catch (Exception)
            {
            }

            // An assigned clip is played in preference to SoundName; with neither set, nothing
            // plays.
            if (this.PlaySound)
            {
                if (this.Sound != null)
                {
                    SoundPlayer.Play(this.Sound);
                }
                else if (!string.IsNullOrEmpty(this.SoundName))
                {
                    SoundPlayer.PlayDefaultAudio(this.SoundName);
                }
            }
        }
    }

    public enum DetectType
    {
        UI,
        Unity
    }

    public bool ShowDebug;

    public Camera DetectCamera;

    public DetectType Detect = DetectType.UI;
    public List<SendField> OnClickSend;
    public List<SendField> OnDoubleClickSend;

    public bool EnableDetectHoverEvent;
    public List<SendField> OnHoverInSend;
    public List<SendField> OnHoverOutSend;

    public bool EnableDetectDragEvent;
    public List<SendField> OnDragStartSend;
    public List<SendField> OnDraggingSend;
    public List<SendField> OnDragEndSend;

    /// <summary>
    /// Seconds a press must be held before OnDurationPressSend fires; zero or less turns off
    /// long-press handling.
    /// </summary>
    public float PressNotifyDuration;
    public List<SendField> OnPressDownSend;
    public List<SendField> OnPressUpSend;
    public List<SendField> OnDurationPressSend;
    public List<SendField> OnDurationPressUpSend;

    /// <summary>
    /// Set by the first OnDrag of a press and cleared at the end of every OnPress, so it marks a
    /// press that turned into a drag.
    /// </summary>
    protected bool IsDragEnabled;
    /// <summary>
    /// True once the long-press delay has elapsed for the current press, which changes what the
    /// release sends.
    /// </summary>
    protected bool EnableOnDurationPressSend;

    public void SetupDetectCamera(Camera detectCamera)
    {
        Detect = DetectType.Unity;
        DetectCamera = detectCamera;
    }

    public float DetectRange = 1000f;
    protected RaycastHit Hit;

    /// <summary>
    /// True only when the closest collider under the mouse within DetectRange is on this exact
    /// transform; a hit on a child or on something in front gives false.
    /// </summary>
    protected bool IsHited
    {
        get
        {
            if (DetectCamera == null)
            {
                Debug.LogWarning(gameObject.name + " : DetectCamera = null", this);
                return false;
            }

            if (Physics.Raycast(DetectCamera.ScreenPointToRay(Input.mousePosition), out Hit, DetectRange)
                && Hit.transform == transform)
            {
                return true;
            }

            return false;
        }
    }

    protected virtual void Update()
    {
        if (Detect == DetectType.Unity)
        {
            if (Input.GetMouseButtonDown(0) && IsHited) OnPress(true);
            if (Input.GetMouseButtonUp(0))
            {
                // The pending long-press timer is cancelled on any release. If the pointer has
                // left the object after a long press fired, the long press is still closed with
                // its up events.
                ExeMethod.StopDelayAction(OnDurationPressReady);
                if (IsHited) OnPress(false);
                else if (EnableOnDurationPressSend)
                {
                    EnableOnDurationPressSend = false;
                    Send(OnPressUpSend, true, "OnPressUp");
                    Send(OnDurationPressUpSend, "OnDurationPressUp");
                    AutoUnlock();
                }
            }
        }
    }

    protected virtual void OnClick()
    {
        if (Detect == DetectType.UI) Send(OnClickSend, "OnClick");
    }

    protected virtual void OnDoubleClick()
    {
        if (Detect == DetectType.UI) Send(OnDoubleClickSend, "OnDoubleClick");
    }

    protected virtual void OnHover(bool isOver)
    {
        if (!EnableDetectHoverEvent) { return; }

        if (Detect == DetectType.UI)
        {
            if (isOver) Send(OnHoverInSend, "OnHoverIn");
            else Send(OnHoverOutSend, "OnHoverOut");
        }
    }

    /// <summary>
    /// The first drag callback of a press only sends OnDragStart, so that first delta is never
    /// forwarded to OnDraggingSend.
    /// </summary>
    protected virtual void OnDrag(Vector2 delta)
    {
        if (!EnableDetectDragEvent) { return; }

        if (IsDragEnabled) Send(OnDraggingSend, delta);
        else
        {
            IsDragEnabled = true;
            Send(OnDragStartSend, "OnDragStart");
        }
    }

    /// <summary>
    /// Press-down and press-up pass ignoreLock as true, so they are sent even while BtnLock is set.
    /// </summary>
    protected virtual void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            Send(OnPressDownSend, true, "OnPressDown");
            if (PressNotifyDuration > 0)
            {
                // Stopping and restarting the timer keeps an earlier press's delay from firing
                // during this one.
                EnableOnDurationPressSend = false;
                ExeMethod.StopDelayAction(OnDurationPressReady);
                ExeMethod.DelayAction(PressNotifyDuration, OnDurationPressReady);
            }
        }
        else
        {
            // A release picks one outcome in this order: long press, drag end, click in Unity mode
            // (OnClick ignores that mode), or plain press-up. For example, holding for 2 s with
            // PressNotifyDuration 1 sends OnDurationPress at 1 s, then OnPressUp and
            // OnDurationPressUp on release, and no click.
            ExeMethod.StopDelayAction(OnDurationPressReady);
            if (EnableOnDurationPressSend)
            {
                EnableOnDurationPressSend = false;
                Send(OnPressUpSend, true, "OnPressUp");
                Send(OnDurationPressUpSend, "OnDurationPressUp");
                AutoUnlock();
            }
            else if (IsDragEnabled)
            {
                Send(OnPressUpSend, true, "OnPressUp");
                Send(OnDragEndSend, "OnDragEnd");
                AutoUnlock();
            }
            else if (Detect == DetectType.Unity)
                Send(OnClickSend, "OnClick");
            else
                Send(OnPressUpSend, true, "OnPressUp");
        }

        IsDragEnabled = false;
    }

    /// <summary>
    /// Runs when the delay scheduled in OnPress elapses, unless a release cancelled it first.
    /// </summary>
    protected virtual void OnDurationPressReady()
    {
        EnableOnDurationPressSend = true;
        Send(OnDurationPressSend, true, "OnDurationPress");
    }

    protected void Send(List<SendField> sendList, params object[] values)
    {
        Send(sendList, false, values);
    }

    /// <summary>
    /// ignoreLock lets press notifications pass while BtnLock is set; all other events are dropped
    /// while locked.
    /// </summary>
    protected void Send(List<SendField> sendList, bool ignoreLock, params object[] values)
    {
        if (!enabled || sendList == null || Method.IsApplicationQuit) { return; }
        if (!ignoreLock && BtnLock) { return; }

        // When ShowDebug is on, the first value is logged, which is normally the event name.
        if (ShowDebug && Method.CheckHasClassValue<object>(values, 1))
        {
            Debug.Log(Method.CombineString(gameObject.name, " : ", values[0], " Send"), this);
        }

        for (int s = 0, sMax = sendList.Count; s < sMax; s++)
        {
            // Null entries are skipped, so an empty slot does not stop the remaining targets.
            if (sendList[s] == null) continue;
            sendList[s].Send(this, values);
        }
    }

    protected virtual void Awake()
    {
        AutoUnlock();
    }
}
