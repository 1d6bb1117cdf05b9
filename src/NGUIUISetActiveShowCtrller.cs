/*
 * Plays show and hide effects (fade, move, scale) on an NGUI object when it is turned on or off,
 * and reports the end through an optional callback. SetActive is the entry point. It stops any
 * coroutines running under this instance's keys, clears the three done flags, and then either
 * snaps to the final state or starts one coroutine per effect plus one for the callback through
 * ExeMethod. Showing animates Target itself. Hiding, unless every hide effect is Disable, clones
 * Target, turns Target off on the next frame and animates the clone instead. The clone is turned
 * off once all three effects have marked themselves done. ExeDone slots 0, 1 and 2 belong to fade,
 * move and scale, and IsExeDone is what both the callback and the clone recycling wait on.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// NGUI Object物件 啟/停動畫功能切換器
/// </summary>
public class NGUIUISetActiveShowCtrller : MonoBehaviour
{
    /// <summary>
    /// While true, Awake and OnEnable return early and OnDisable does not call SetActive. SetActive
    /// holds it true only while the clone is created and placed.
    /// </summary>
    [HideInInspector]
    public bool LockMonoEvent;      //如使用此元件LockMonoEvent強制停止時, 請記得在 Awake() 以前將 LockMonoEvent bool值改為 false!
    /// <summary>
    /// When true, OnEnable does not call SetActive(true), so the caller has to start the show.
    /// </summary>
    public bool CallSetActiveManually;
    /// <summary>
    /// When true, OnDisable does not call SetActive(false), so the caller has to start the hide.
    /// </summary>
    public bool CallSetDeactiveManually;
    /// <summary>
    /// With it false, a hide that has no effects leaves Target on, and OnDisableObjFadeFinal sets
    /// Target active instead of inactive.
    /// </summary>
    public bool AutoSetTargetOff = true;
    /// <summary>
    /// ActiveCallBackOption==WaitAllDone 時，可自行決定在開啟插入時，會先回傳 True/ False
    /// DeactiveCallBackOption==WithAniStart 時，可自行決定在關閉插入時，會先回傳 True/ False
    /// </summary>
    public NGUIUIShowCallBackSetting ActiveCallBackOption;
    public NGUIUIShowCallBackSetting DeactiveCallBackOption;
    public GameObject Target;                                         //設定目標Object
    public Transform CopyToParent;                                  //【CopyToParent 如為 Null, 預設是Target.transform.parent】

    //開啟動畫相關設定
    public NGUIUIActiveShow_FadeActiveValue OnActiveFade;
    public NGUIUIActiveShow_MoveActiveValue OnActiveMove;
    public NGUIUIActiveShow_ScaleActiveValue OnActiveScale;

    //關閉動畫相關設定
    public NGUIUIActiveShow_FadeDeactiveValue OnDeactiveFade;                   //複製一個物件來關閉, 所以這裡面所有動畫, 啟用的時間點由 OnDeactiveFade, OnDeactiveMove, OnDeactiveScale 各自的 Delay決定
    public NGUIUIActiveShow_MoveDeactiveValue OnDeactiveMove;
    public NGUIUIActiveShow_ScaleDeactiveValue OnDeactiveScale;

    /// <summary>
    /// Replaced on every SetActive call and dropped by Clear, so only the callback passed with the
    /// latest call is invoked.
    /// </summary>
    protected System.Action<bool> DoneCallBack;

    /// <summary>
    /// Set by JudgeFadeTargetType once Target has a UIPanel or UIWidget. IsFadePanelType then picks
    /// Panel over Widget, and the copy fields follow the same choice.
    /// </summary>
    protected bool IsGetFadeTarget;
    protected bool IsFadePanelType;
    protected UIWidget Widget;
    /// <summary>
    /// Looked up once on the clone by GetCopyFadeTargetValue, checking the panel first to match
    /// Target's lookup order.
    /// </summary>
    protected UIWidget CopyWidget;
    protected UIPanel Panel;
    protected UIPanel CopyPanel;

    /// <summary>
    /// Handle returned by AnimationShowValueTool for the running scale effect. Every new scale run
    /// stops the previous one through it first, so two runs never both write the scale.
    /// </summary>
    protected int ScaleToolExeKey;
    /// <summary>
    /// Handle of the pending next-frame action that turns Target off during a hide. SetActive
    /// cancels it, so a show issued right after a hide is not undone a frame later.
    /// </summary>
    protected string TargetOffKey;
    protected string EKey;
    /// <summary>
    /// Done flags: index 0 is fade, 1 is move and 2 is scale. SetActive clears all three, and each
    /// effect's coroutine or final step sets only its own slot.
    /// </summary>
    protected bool[] ExeDone = new bool[3];
    /// <summary>
    /// Counts the set flags and is true only when all three are set. For example, fade and move
    /// done while scale still tweens gives 2, so it returns false.
    /// </summary>
    protected bool IsExeDone                //Animation 有沒有播放完成
    {
        get
        {
            int CntDone = 0;
            for (int Index = 0; Index < 3; Index++)
            {
                if (ExeDone[Index])
                {
                    CntDone++;
                }
            }

            return (CntDone >= 3);
        }
    }

    /// <summary>
    /// Finds the component whose alpha is faded, trying UIPanel before UIWidget. Once either is
    /// found the result is cached; with neither present the search repeats on every call.
    /// </summary>
    protected void JudgeFadeTargetType()
    {
        if (!IsGetFadeTarget)
        {
            Panel = Target.GetComponent<UIPanel>();
            if (Panel == null)
            {
                IsFadePanelType = false;
                Widget = Target.GetComponent<UIWidget>();
            }
            else
            {
                IsFadePanelType = true;
            }

            IsGetFadeTarget = (Panel != null || Widget != null);
        }
    }

    /// <summary>
    /// The same lookup for the clone, done once. Reading CopyTarget here creates the clone if it
    /// does not exist yet.
    /// </summary>
    protected void GetCopyFadeTargetValue()
    {
        if (CopyWidget == null && CopyPanel == null && CopyTarget != null)
        {
            CopyPanel = CopyTarget.GetComponent<UIPanel>();
            if (CopyPanel == null)
            {
                CopyWidget = CopyTarget.GetComponent<UIWidget>();
            }
        }
    }

    /// <summary>
    /// Reads or writes the alpha of Target's panel or widget. With neither component the getter
    /// returns 0 and the setter does nothing.
    /// </summary>
    protected float Alpha
    {
        get
        {
            JudgeFadeTargetType();
            if (IsGetFadeTarget)
            {
                if (IsFadePanelType)
                {
                    return Panel.alpha;
                }
                else
                {
                    return Widget.alpha;
                }
            }

            return 0;
        }
        set
        {
            JudgeFadeTargetType();
            if (IsGetFadeTarget)
            {
                if (IsFadePanelType)
                {
                    Panel.alpha = value;
                }
                else
                {
                    Widget.alpha = value;
                }
            }
        }
    }

    /// <summary>
    /// The same for the clone, except the panel-or-widget choice comes from Target's cached
    /// IsFadePanelType. It relies on JudgeFadeTargetType having found Target's component; before
    /// that it returns 0.
    /// </summary>
    protected float CopyAlpha
    {
        get
        {
            GetCopyFadeTargetValue();
            if (IsGetFadeTarget)
            {
                if (CopyPanel != null || CopyWidget != null)
                {
                    if (IsFadePanelType)
                    {
                        return CopyPanel.alpha;
                    }
                    else
                    {
                        return CopyWidget.alpha;
                    }
                }
            }

            return 0;
        }
        set
        {
            GetCopyFadeTargetValue();
            if (IsGetFadeTarget)
            {
                if (CopyPanel != null || CopyWidget != null)
                {
                    if (IsFadePanelType)
                    {
                        CopyPanel.alpha = value;
                    }
                    else
                    {
                        CopyWidget.alpha = value;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Per-instance prefix taken from GetInstanceID, so the suffixed keys below differ between
    /// controllers and one controller's Stop calls never touch another's coroutines.
    /// </summary>
    protected string ExeKey
    {
        get
        {
            if (string.IsNullOrEmpty(EKey))
            {
                EKey = this.GetInstanceID().ToString();
            }
            return EKey;
        }
    }

    /// <summary>
    /// One key per effect lets SetActive stop each coroutine it started before starting a new one
    /// under the same key.
    /// </summary>
    protected string ExeKey_Fade
    {
        get
        {
            return Method.CombineString(ExeKey, "_Fade");
        }
    }

    protected string ExeKey_Move
    {
        get
        {
            return Method.CombineString(ExeKey, "_Move");
        }
    }

    protected string ExeKey_Scale
    {
        get
        {
            return Method.CombineString(ExeKey, "_Scale");
        }
    }

    protected string ExeKey_CallBack
    {
        get
        {
            return Method.CombineString(ExeKey, "_CallBack");
        }
    }

    /// <summary>
    /// Unity reports a destroyed object as null, so after Clear destroys the clone, the next
    /// CopyTarget read builds a fresh one.
    /// </summary>
    protected GameObject _CTarget;
    /// <summary>
    /// Creates the clone on first read under CopyToParent, names it with a [CopyObj] prefix and
    /// passes it to Method.RemoveComponent for this controller type. Later reads return the same
    /// clone, so every hide reuses it.
    /// </summary>
    protected GameObject CopyTarget
    {
        get
        {
            if (_CTarget == null)
            {
                _CTarget = Method.GenerateObject(Target, CopyToParent);
                _CTarget.name = Method.CombineString("[CopyObj]", Target.name);

                Method.RemoveComponent<NGUIUISetActiveShowCtrller>(_CTarget);
            }

            return _CTarget;
        }
    }

    /// <summary>
    /// The state last requested through SetActive. It is set before any effect runs, so it does not
    /// tell whether the animation has finished.
    /// </summary>
    public bool IsActive
    {
        get;
        private set;
    }

    #region --- SetActive Section ---
    /// <summary>
    /// OnOBjectActive
    /// </summary>
    /// <param name="active">是否啟動</param>
    public void SetActive(bool active)
    {
        SetActive(active, false, null);
    }
    /// <summary>
    /// OnOBjectActive
    /// </summary>
    /// <param name="active">是否啟動</param>
    /// <param name="instant">是否立即執行(不經過渲染直接成為最終結果)</param>
    public void SetActive(bool active, bool instant = false, System.Action<bool> doneCallBack = null)
    {
        IsActive = active;
        DoneCallBack = doneCallBack;

        ExeMethod.Stop(ExeKey_Fade);
        ExeMethod.Stop(ExeKey_Move);
        ExeMethod.Stop(ExeKey_Scale);
        ExeMethod.Stop(ExeKey_CallBack);
        ExeMethod.StopDelayAction(TargetOffKey);

        NGUIMethod.RemoveTween(Target);

        Method.SetArrayBool(ExeDone, false);

        if (IsActive)
        {
            if (instant)
            {
                // An instant show applies each effect's end state and calls back with true in the
                // same frame.
                OnEnableObjFinal();
            }
            else
            {
                // Fade, move and scale run side by side; the callback coroutine waits on their
                // flags according to ActiveCallBackOption.
                ExeMethod.ExeByAssignKey(ExeKey_Fade, ShowEnableFade());
                ExeMethod.ExeByAssignKey(ExeKey_Move, ShowEnableMove());
                ExeMethod.ExeByAssignKey(ExeKey_Scale, ShowEnableScale());
                ExeMethod.ExeByAssignKey(ExeKey_CallBack, CallBackHandle(true, ActiveCallBackOption));
            }
        }
        else
        {
            if (instant)
            {
                // An instant hide runs the three final steps, which also set Target's active state
                // and turn the clone off.
                OnDisableObjFinal();
            }
            else
            {
                if (OnDeactiveMove.ShowType == NGUIUIShowType.Disable &&
                    OnDeactiveScale.ShowType == NGUIUIShowType.Disable &&
                    OnDeactiveFade.ShowType == NGUIUIShowType.Disable)
                {
                    // With every hide effect set to Disable no copy is made, the target is turned
                    // off at once unless AutoSetTargetOff is false, and the slots are marked done,
                    // so a WaitAllDone callback fires on its next frame.
                    Method.SetArrayBool(ExeDone, true);
                    if (AutoSetTargetOff) Target.SetActive(false);
                }
                else
                {
                    // Defaulting here makes the clone a sibling of Target unless another parent
                    // was set.
                    if (CopyToParent == null)
                    {
                        CopyToParent = Target.transform.parent;
                    }

                    LockMonoEvent = true;
                    // The clone takes Target's world placement and local scale, so it appears
                    // exactly where Target is before the hide effects move it.
                    CopyTarget.transform.parent = CopyToParent;
                    Method.MatchTargetWorldTransform(CopyTarget.transform, Target.transform);
                    CopyTarget.transform.localScale = Target.transform.localScale;
                    // A reused copy still holds the end alpha of the previous hide.
                    CopyAlpha = Alpha;
                    LockMonoEvent = false;

                    // The target is only turned off on the next frame, after the copy has been
                    // shown this frame, so the panel never blinks out between the two; a show
                    // before then cancels it.
                    TargetOffKey = ExeMethod.DelayActionNextFrame(() =>
                    {
                        Target.SetActive(false);
                    });

                    // The clone becomes visible this frame, while Target goes off only on the next
                    // one.
                    CopyTarget.SetActive(true);

                    ExeMethod.ExeByAssignKey(ExeKey_Move, ShowDisableMove());
                    ExeMethod.ExeByAssignKey(ExeKey_Scale, ShowDisableScale());
                    ExeMethod.ExeByAssignKey(ExeKey_Fade, ShowDisableFade());
                }

                // Started in both branches, so a hide with no effects still reports back.
                ExeMethod.ExeByAssignKey(ExeKey_CallBack, CallBackHandle(false, DeactiveCallBackOption));
            }
        }
    }

    /// <summary>
    /// Stops every effect and tween, forgets the callback and destroys the clone, leaving Target
    /// with whatever values it has at that moment.
    /// </summary>
    public void Clear()
    {
        DoneCallBack = null;

        ExeMethod.Stop(ExeKey_Fade);
        ExeMethod.Stop(ExeKey_Move);
        ExeMethod.Stop(ExeKey_Scale);
        ExeMethod.Stop(ExeKey_CallBack);

        NGUIMethod.RemoveTween(Target);

        Method.SetArrayBool(ExeDone, false);

        if (_CTarget != null)
        {
            Destroy(_CTarget);
        }
    }
    #endregion

    #region --- Fade Section ---
    /// <summary>
    /// Only ByValue tweens alpha. Any other type that is not Disable turns Target on and finishes
    /// at once, because WaitSec stays 0.
    /// </summary>
    protected IEnumerator ShowEnableFade()
    {
        if (OnActiveFade.ShowType == NGUIUIShowType.Disable)
        {
            // Without a fade the target is still turned on and a leftover copy hidden at once.
            OnEnableObjFadeFinal();
        }
        else                                                              //如果是要變化透明度的開啟方式
        {
            // Target is turned on before the tween, and a clone left over from a hide is hidden,
            // so only one of them is visible.
            Target.SetActive(true);
            if (_CTarget != null)
            {
                _CTarget.SetActive(false);
            }

            float WaitSec = 0;
            if (OnActiveFade.ShowType == NGUIUIShowType.ByValue)          //如果是使用設定數值方式
            {
                float FromValue = 0;
                // Starting from the clone's alpha lets a show that interrupts a hide continue from
                // where the fading clone had reached. For example, a hide fading to 0 that is
                // stopped at 0.4 makes the show tween from 0.4 to To.
                if (OnActiveFade.FromValueUseCurValue)
                {
                    if (_CTarget == null)                                 //如果沒有CopyTarget
                    {
                        FromValue = Alpha;
                    }
                    else                                                  //如果有CopyTarget, 從CopyTarget判斷
                    {
                        FromValue = CopyAlpha;
                    }
                }
                else
                {
                    FromValue = OnActiveFade.From;
                }

                JudgeFadeTargetType();
                if (IsGetFadeTarget)
                {
                    if (IsFadePanelType)
                    {
                        // Panels are faded through NGUILerp, which takes no easing settings;
                        // widgets use the tween with TweenType and TweenStyle.
                        NGUILerp.LerpPanelAlpha(Target, OnActiveFade.Duration, FromValue, OnActiveFade.To);
                    }
                    else
                    {
                        NGUIMethod.FadeGameObjectAlpha(Target, OnActiveFade.TweenType, OnActiveFade.TweenStyle, OnActiveFade.Duration, FromValue, OnActiveFade.To);
                    }
                }

                WaitSec = OnActiveFade.Duration;
            }

            if (WaitSec > 0)
            {
                // Waits out the tween so the final step snaps alpha only after it has run.
                yield return new WaitForSeconds(WaitSec);
            }

            OnEnableObjFadeFinal();
        }
    }

    /// <summary>
    /// After Delay, tweens the clone starting from Target's alpha, which SetActive has already
    /// copied onto the clone. Types other than ByValue skip the tween and finish right after Delay.
    /// </summary>
    protected IEnumerator ShowDisableFade()
    {
        if (OnDeactiveFade.ShowType == NGUIUIShowType.Disable)
        {
            ExeDone[0] = true;
        }
        else                                                    //如果是要變化透明度的開啟方式
        {
            float WaitSec = 0;
            if (OnDeactiveFade.Delay > 0)
            {
                yield return new WaitForSeconds(OnDeactiveFade.Delay);
            }

            if (OnDeactiveFade.ShowType == NGUIUIShowType.ByValue)        //如果是使用設定數值方式
            {
                // Reading Alpha also runs JudgeFadeTargetType, which sets the IsGetFadeTarget used
                // on the next line.
                float FromValue = Alpha;
                if (IsGetFadeTarget)
                {
                    if (IsFadePanelType)
                    {
                        NGUILerp.LerpPanelAlpha(CopyTarget, OnDeactiveFade.Duration, FromValue, OnDeactiveFade.To);
                    }
                    else
                    {
                        NGUIMethod.FadeGameObjectAlpha(CopyTarget, OnDeactiveFade.TweenType, OnDeactiveFade.TweenStyle, OnDeactiveFade.Duration, FromValue, OnDeactiveFade.To);
                    }
                }

                WaitSec = OnDeactiveFade.Duration;
            }

            if (WaitSec > 0)
            {
                yield return new WaitForSeconds(WaitSec);
            }

            OnDisableObjFadeFinal();
        }
    }

    /// <summary>
    /// Shared end step for the animated and the instant show. It removes the TweenAlpha left by the
    /// tween so it cannot change alpha further, then snaps alpha to To.
    /// </summary>
    protected void OnEnableObjFadeFinal()
    {
        Target.SetActive(true);
        if (_CTarget != null)
        {
            _CTarget.SetActive(false);
        }

        if (OnActiveFade.ShowType == NGUIUIShowType.ByValue)
        {
            Method.RemoveComponent<TweenAlpha>(Target);
            Alpha = OnActiveFade.To;
        }

        ExeDone[0] = true;
    }

    /// <summary>
    /// Snaps both Target and clone to To and sets Target active only when AutoSetTargetOff is
    /// false. It then tries to recycle the clone, which works only if move and scale are also done.
    /// </summary>
    protected void OnDisableObjFadeFinal()
    {
        if (OnDeactiveFade.ShowType == NGUIUIShowType.ByValue)
        {
            Method.RemoveComponent<TweenAlpha>(Target);
            Method.RemoveComponent<TweenAlpha>(CopyTarget);
            Alpha = OnDeactiveFade.To;
            CopyAlpha = OnDeactiveFade.To;
        }

        ExeDone[0] = true;

        Target.SetActive(!AutoSetTargetOff);

        RecycleCopy();
    }
    #endregion

    #region --- Move Section ---
    /// <summary>
    /// SetDefaultValueOnActive places Target at DefaultValue before the delay, so it waits there.
    /// ByValue tweens position, and ByAnimation plays Ani and waits for the clip's length.
    /// </summary>
    protected IEnumerator ShowEnableMove()
    {
        if (OnActiveMove.ShowType == NGUIUIShowType.Disable)
        {
            ExeDone[1] = true;
        }
        else                                                    //如果是要變化Move的開啟方式
        {
            if (OnActiveMove.SetDefaultValueOnActive)
            {
                Target.transform.localPosition = OnActiveMove.DefaultValue;
            }

            float WaitSec = 0;
            if (OnActiveMove.Delay > 0)
            {
                yield return new WaitForSeconds(OnActiveMove.Delay);
            }

            switch (OnActiveMove.ShowType)
            {
                case NGUIUIShowType.ByValue:                                //如果是使用設定數值方式
                    // With FromValueUseCurValue the tween starts from the position after the
                    // delay, which is DefaultValue when that is also set.
                    Vector3 FromValue = OnActiveMove.FromValueUseCurValue ? Target.transform.localPosition : OnActiveMove.From;
                    NGUIMethod.MoveGameObject(Target, OnActiveMove.TweenType, OnActiveMove.TweenStyle, OnActiveMove.Duration, FromValue, OnActiveMove.To);

                    WaitSec = OnActiveMove.Duration;
                    break;
                case NGUIUIShowType.ByAnimation:                            //如果是使用動畫方式
                    if (OnActiveMove.Ani != null)
                    {
                        OnActiveMove.Ani.Stop();
                        OnActiveMove.Ani.Play(OnActiveMove.AniName);
                    }

                    WaitSec = Method.GetAnimationClipLength(OnActiveMove.Ani, OnActiveMove.AniName);
                    break;
            }

            if (WaitSec > 0)
            {
                yield return new WaitForSeconds(WaitSec);
            }

            OnEnableObjMoveFinal();
        }
    }

    /// <summary>
    /// Move plays on the clone, starting from Target's local position. ByAnimation plays the
    /// clone's own Animation but waits for the clip length read from the configured Ani.
    /// </summary>
    protected IEnumerator ShowDisableMove()
    {
        if (OnDeactiveMove.ShowType == NGUIUIShowType.Disable)
        {
            ExeDone[1] = true;
        }
        else                                                    //如果是要變化Move的開啟方式
        {
            float WaitSec = 0;
            if (OnDeactiveMove.Delay > 0)
            {
                yield return new WaitForSeconds(OnDeactiveMove.Delay);
            }

            switch (OnDeactiveMove.ShowType)
            {
                case NGUIUIShowType.ByValue:                                //如果是使用設定數值方式
                    NGUIMethod.MoveGameObject(CopyTarget, OnDeactiveMove.TweenType, OnDeactiveMove.TweenStyle, OnDeactiveMove.Duration, Target.transform.localPosition, OnDeactiveMove.To);

                    WaitSec = OnDeactiveMove.Duration;
                    break;
                case NGUIUIShowType.ByAnimation:                            //如果是使用動畫方式
                    // GetCopyTargetAni caches the first Animation it finds, so later hides reuse
                    // that reference.
                    Animation CTargetAni = OnDeactiveMove.GetCopyTargetAni(CopyTarget);
                    if (CTargetAni != null)
                    {
                        CTargetAni.Stop();
                        CTargetAni.Play(OnDeactiveMove.AniName);
                    }

                    WaitSec = Method.GetAnimationClipLength(OnDeactiveMove.Ani, OnDeactiveMove.AniName);
                    break;
            }

            if (WaitSec > 0)
            {
                yield return new WaitForSeconds(WaitSec);
            }

            OnDisableObjMoveFinal();
        }
    }

    /// <summary>
    /// ByValue removes the leftover TweenPosition and sets To; ByAnimation jumps to the clip's last
    /// frame.
    /// </summary>
    protected void OnEnableObjMoveFinal()
    {
        switch (OnActiveMove.ShowType)
        {
            case NGUIUIShowType.ByValue:
                Method.RemoveComponent<TweenPosition>(Target);
                Target.transform.localPosition = OnActiveMove.To;
                break;
            case NGUIUIShowType.ByAnimation:
                Method.PlayLastFrameAnimation(OnActiveMove.Ani, OnActiveMove.AniName);
                break;
        }

        ExeDone[1] = true;
    }

    /// <summary>
    /// Target and clone both receive the end state, so they agree whichever one is shown next.
    /// </summary>
    protected void OnDisableObjMoveFinal()
    {
        switch (OnDeactiveMove.ShowType)
        {
            case NGUIUIShowType.ByValue:
                Method.RemoveComponent<TweenPosition>(Target);
                Method.RemoveComponent<TweenPosition>(CopyTarget);
                Target.transform.localPosition = OnDeactiveMove.To;
                CopyTarget.transform.localPosition = OnDeactiveMove.To;
                break;
            case NGUIUIShowType.ByAnimation:
                Method.PlayLastFrameAnimation(OnDeactiveMove.Ani, OnDeactiveMove.AniName);
                Method.PlayLastFrameAnimation(OnDeactiveMove.GetCopyTargetAni(CopyTarget), OnDeactiveMove.AniName);
                break;
        }

        ExeDone[1] = true;

        RecycleCopy();
    }
    #endregion

    #region --- Scale Section ---
    /// <summary>
    /// ByAniValueTool hands scaling to AnimationShowValueTool, which reports scale values through
    /// the callback over Duration. Any earlier run under ScaleToolExeKey is stopped first.
    /// </summary>
    protected IEnumerator ShowEnableScale()
    {
        if (OnActiveScale.ShowType == NGUIUIShowType.Disable)
        {
            ExeDone[2] = true;
        }
        else                                                    //如果是要變化Scale的開啟方式
        {
            if (OnActiveScale.SetDefaultValueOnActive)
            {
                Target.transform.localScale = OnActiveScale.DefaultValue;
            }

            float WaitSec = 0;
            if (OnActiveScale.Delay > 0)
            {
                yield return new WaitForSeconds(OnActiveScale.Delay);
            }

            switch (OnActiveScale.ShowType)
            {
                case NGUIUIShowType.ByValue:                        //如果是使用設定數值方式
                    Vector3 FromValue = OnActiveScale.FromValueUseCurValue ? Target.transform.localScale : OnActiveScale.From;
                    NGUIMethod.ScaleGameObject(Target, OnActiveScale.TweenType, OnActiveScale.TweenStyle, OnActiveScale.Duration, FromValue, OnActiveScale.To);

                    WaitSec = OnActiveScale.Duration;
                    break;
                case NGUIUIShowType.ByAnimation:                    //如果是使用動畫方式
                    if (OnActiveScale.Ani != null)
                    {
                        OnActiveScale.Ani.Stop();
                        OnActiveScale.Ani.Play(OnActiveScale.AniName);
                    }

                    WaitSec = Method.GetAnimationClipLength(OnActiveScale.Ani, OnActiveScale.AniName);
                    break;
                case NGUIUIShowType.ByAniValueTool:
                    AnimationShowValueTool.ins.StopTargetCoroutine(ScaleToolExeKey);
                    ScaleToolExeKey = AnimationShowValueTool.ins.ToGetScaleValue(OnActiveScale.EffectType, OnActiveScale.Duration, (Vector3 value) =>
                    {
                        Target.transform.localScale = value;
                    });

                    WaitSec = OnActiveScale.Duration;
                    break;
            }

            if (WaitSec > 0)
            {
                yield return new WaitForSeconds(WaitSec);
            }

            OnEnableObjScaleFinal();
        }
    }

    /// <summary>
    /// Scales the clone, starting from Target's local scale, after Delay.
    /// </summary>
    protected IEnumerator ShowDisableScale()
    {
        if (OnDeactiveScale.ShowType == NGUIUIShowType.Disable)
        {
            ExeDone[2] = true;
        }
        else                                                    //如果是要變化Scale的開啟方式
        {
            float WaitSec = 0;
            if (OnDeactiveScale.Delay > 0)
            {
                yield return new WaitForSeconds(OnDeactiveScale.Delay);
            }

            switch (OnDeactiveScale.ShowType)
            {
                case NGUIUIShowType.ByValue:                                //如果是使用設定數值方式
                    NGUIMethod.ScaleGameObject(CopyTarget, OnDeactiveScale.TweenType, OnDeactiveScale.TweenStyle, OnDeactiveScale.Duration, Target.transform.localScale, OnDeactiveScale.To);

                    WaitSec = OnDeactiveScale.Duration;
                    break;
                case NGUIUIShowType.ByAnimation:                            //如果是使用動畫方式
                    Animation CTargetAni = OnDeactiveScale.GetCopyTargetAni(CopyTarget);
                    if (CTargetAni != null)
                    {
                        CTargetAni.Stop();
                        CTargetAni.Play(OnDeactiveScale.AniName);
                    }

                    WaitSec = Method.GetAnimationClipLength(OnDeactiveScale.Ani, OnDeactiveScale.AniName);
                    break;
                case NGUIUIShowType.ByAniValueTool:
                    AnimationShowValueTool.ins.StopTargetCoroutine(ScaleToolExeKey);
                    ScaleToolExeKey = AnimationShowValueTool.ins.ToGetScaleValue(OnDeactiveScale.EffectType, OnDeactiveScale.Duration, (Vector3 value) =>
                    {
                        CopyTarget.transform.localScale = value;
                    });

                    WaitSec = OnDeactiveScale.Duration;
                    break;
            }

            if (WaitSec > 0)
            {
                yield return new WaitForSeconds(WaitSec);
            }

            OnDisableObjScaleFinal();
        }
    }

    /// <summary>
    /// For ByAniValueTool the end state comes from rerunning the effect with a duration of 0, not
    /// from setting a value directly.
    /// </summary>
    protected void OnEnableObjScaleFinal()
    {
        switch (OnActiveScale.ShowType)
        {
            case NGUIUIShowType.ByValue:
                Method.RemoveComponent<TweenScale>(Target);
                Target.transform.localScale = OnActiveScale.To;

                break;
            case NGUIUIShowType.ByAnimation:
                Method.PlayLastFrameAnimation(OnActiveScale.Ani, OnActiveScale.AniName);
                break;
            case NGUIUIShowType.ByAniValueTool:
                AnimationShowValueTool.ins.StopTargetCoroutine(ScaleToolExeKey);
                ScaleToolExeKey = AnimationShowValueTool.ins.ToGetScaleValue(OnActiveScale.EffectType, 0, (Vector3 value) =>
                {
                    Target.transform.localScale = value;
                });
                break;
        }

        ExeDone[2] = true;
    }

    /// <summary>
    /// Writes the end scale to both Target and clone, then tries to recycle the clone.
    /// </summary>
    protected void OnDisableObjScaleFinal()
    {
        switch (OnDeactiveScale.ShowType)
        {
            case NGUIUIShowType.ByValue:
                Method.RemoveComponent<TweenScale>(Target);
                Method.RemoveComponent<TweenScale>(CopyTarget);
                Target.transform.localScale = OnDeactiveScale.To;
                CopyTarget.transform.localScale = OnDeactiveScale.To;

                break;
            case NGUIUIShowType.ByAnimation:
                Method.PlayLastFrameAnimation(OnDeactiveScale.Ani, OnDeactiveScale.AniName);
                Method.PlayLastFrameAnimation(OnDeactiveScale.GetCopyTargetAni(CopyTarget), OnDeactiveScale.AniName);
                break;
            case NGUIUIShowType.ByAniValueTool:
                AnimationShowValueTool.ins.StopTargetCoroutine(ScaleToolExeKey);
                ScaleToolExeKey = AnimationShowValueTool.ins.ToGetScaleValue(OnDeactiveScale.EffectType, 0, (Vector3 value) =>
                {
                    Target.transform.localScale = value;
                    CopyTarget.transform.localScale = value;
                });
                break;
        }

        ExeDone[2] = true;

        RecycleCopy();
    }
    #endregion

    /// <summary>
    /// Waits for all three animations with WaitAllDone, or a fixed time with BySec; with any other
    /// option the callback runs right away.
    /// </summary>
    protected IEnumerator CallBackHandle(bool callBackBool, NGUIUIShowCallBackSetting setting)
    {
        if (setting.Option == NGUIUIShowCallBackOption.WaitAllDone)
        {
            // Polls once per frame, so the callback fires only after all three flags are set.
            while (!IsExeDone)
            {
                yield return null;
            }
        }
        else if (setting.Option == NGUIUIShowCallBackOption.BySec)
        {
            // BySec ignores the effects' progress. For example, a Duration of 0.5 calls back after
            // half a second even while a 1-second fade is still running.
            yield return new WaitForSeconds(setting.Duration);
        }

        if (DoneCallBack != null)
        {
            DoneCallBack(callBackBool);
        }
    }

    #region --- Mono Event ---
    /// <summary>
    /// Applies the end state of all three show effects and calls back with true. It can also be run
    /// from the component's context menu.
    /// </summary>
    [ContextMenu("EnableObjFinal")]
    protected virtual void OnEnableObjFinal()
    {
        OnEnableObjFadeFinal();
        OnEnableObjMoveFinal();
        OnEnableObjScaleFinal();

        if (DoneCallBack != null)
        {
            DoneCallBack(true);
        }
    }

    /// <summary>
    /// Fade runs last, so by the time its RecycleCopy runs all three flags are set and the clone is
    /// turned off.
    /// </summary>
    [ContextMenu("DisableObjFinal")]
    protected virtual void OnDisableObjFinal()
    {
        OnDisableObjMoveFinal();
        OnDisableObjScaleFinal();
        OnDisableObjFadeFinal();

        if (DoneCallBack != null)
        {
            DoneCallBack(false);
        }
    }

    /// <summary>
    /// Called from each hide final step, but only the last one to finish, when all three flags are
    /// set, turns the clone off. The clone is kept, not destroyed, so the next hide reuses it.
    /// </summary>
    private void RecycleCopy()
    {
        if (!IsExeDone)
            return;

        CopyTarget.SetActive(false);
    }

    [ContextMenu("設定自己為目標物件")]
    private void GetSelf()
    {
        Target = this.gameObject;
    }

    /// <summary>
    /// Target falls back to this object. Default alpha, position and scale are then applied once
    /// for each show effect that is not Disable.
    /// </summary>
    protected virtual void Awake()
    {
        if (LockMonoEvent)
            return;

        if (Target == null)
        {
            GetSelf();
        }

        if (OnActiveFade.SetDefaultValueOnAwake && OnActiveFade.ShowType != NGUIUIShowType.Disable)
        {
            Alpha = OnActiveFade.DefaultValue;
        }

        if (OnActiveMove.SetDefaultValueOnAwake && OnActiveMove.ShowType != NGUIUIShowType.Disable)
        {
            Target.transform.localPosition = OnActiveMove.DefaultValue;
        }

        if (OnActiveScale.SetDefaultValueOnAwake && OnActiveScale.ShowType != NGUIUIShowType.Disable)
        {
            Target.transform.localScale = OnActiveScale.DefaultValue;
        }
    }

    protected virtual void OnEnable()
    {
        if (LockMonoEvent)
            return;

        if (!CallSetActiveManually)
        {
            SetActive(true);
        }
    }

    /// <summary>
    /// Skipped while the application is quitting, so no hide and no clone is started then.
    /// </summary>
    protected virtual void OnDisable()
    {
        if (Method.IsApplicationQuit)
            return;

        if (LockMonoEvent)
            return;

        if (!CallSetDeactiveManually)
        {
            SetActive(false);
        }
    }
    #endregion
}
