/*
 * Tests for NGUI show/hide controllers, tweens, value lerps and the pooled animation value tool,
 * each driven in a scripted scene by stepping the clock. Each test builds its objects through the
 * base helpers, calls the component under test and then checks positions, alphas, scales or texts
 * at chosen moments. The tolerance ranges leave room for frame steps around each tween's exact
 * midpoint.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// NGUI show/hide and tweens.
public class NguiShowTests : NguiWorld
{
    [Fact]
    public void ShowCtrllerFadesAndMovesInThenFadesACopyOut()
    {
        var done = new List<bool>();
        // Show fade runs alpha from 0 to 1 over 0.5 s, linearly. Show move runs from y = -100 and
        // ends at zero. Hide fade runs to 0 over 0.4 s. Both controller calls are manual, so the
        // test calls SetActive itself.
        var ctrl = Scripted<NGUIUISetActiveShowCtrller>("Window", c =>
        {
            c.gameObject.AddComponent<UISprite>();
            c.CallSetActiveManually = c.CallSetDeactiveManually = true;
            c.OnActiveFade.ShowType = NGUIUIShowType.ByValue;
            c.OnActiveFade.SetDefaultValueOnAwake = true;
            c.OnActiveFade.DefaultValue = 0f;
            c.OnActiveFade.From = 0f;
            c.OnActiveFade.To = 1f;
            c.OnActiveFade.Duration = 0.5f;
            c.OnActiveFade.TweenType = UITweener.Method.Linear;
            c.OnActiveMove.ShowType = NGUIUIShowType.ByValue;
            c.OnActiveMove.FromValueUseCurValue = false;
            c.OnActiveMove.From = new Vector3(0, -100, 0);
            c.OnActiveMove.Duration = 0.5f;
            c.OnActiveMove.TweenType = UITweener.Method.Linear;
            c.OnDeactiveFade.ShowType = NGUIUIShowType.ByValue;
            c.OnDeactiveFade.To = 0f;
            c.OnDeactiveFade.Duration = 0.4f;
        });
        var window = ctrl.GetComponent<UISprite>();

        // The callback gets true once the show finishes, and false once the hide finishes; done
        // records that order.
        ctrl.SetActive(true, false, done.Add);
        // At 0.25 s of a 0.5 s linear tween, alpha is about 0.5 and y about -50; the ranges allow
        // for frame slack.
        Seconds(0.25f);
        Assert.InRange(window.alpha, 0.3f, 0.7f);
        Assert.InRange(window.transform.localPosition.y, -70f, -30f);
        Assert.Empty(done);
        // A total of 0.65 s passes the 0.5 s duration, so both tweens have settled on their end
        // values.
        Seconds(0.4f);
        Assert.Equal(1f, window.alpha);
        Assert.Equal(Vector3.zero, window.transform.localPosition);
        Assert.Equal(new[] { true }, done);

        // Hiding turns the real window off and fades a copy found by its "[CopyObj]" name in its
        // place.
        ctrl.SetActive(false, false, done.Add);
        var copy = GameObject.Find("[CopyObj]Window");
        Assert.NotNull(copy);
        // At 0.1 s into the 0.4 s fade from 1, the copy's alpha is about 0.75. By 0.5 s in total
        // it is at 0 and the copy is off.
        Seconds(0.1f);
        Assert.False(window.gameObject.activeSelf);
        Assert.True(copy.activeSelf);
        Assert.InRange(copy.GetComponent<UISprite>().alpha, 0.5f, 0.95f);
        Seconds(0.4f);
        Assert.False(copy.activeSelf);
        Assert.Equal(0f, copy.GetComponent<UISprite>().alpha);
        Assert.Equal(new[] { true, false }, done);
    }

    [Fact]
    public void ShowCtrllerFadesOnItsFirstShowWithoutADefaultOrCurrentValue()
    {
        // Only To is set, with no default-on-awake value and no From, yet the first show still
        // fades in and is midway at 0.25 s.
        var ctrl = Scripted<NGUIUISetActiveShowCtrller>("Window", c =>
        {
            c.gameObject.AddComponent<UISprite>();
            c.CallSetActiveManually = true;
            c.OnActiveFade.ShowType = NGUIUIShowType.ByValue;
            c.OnActiveFade.To = 1f;
            c.OnActiveFade.Duration = 0.5f;
            c.OnActiveFade.TweenType = UITweener.Method.Linear;
        });
        ctrl.SetActive(true);
        Seconds(0.25f);
        Assert.InRange(ctrl.GetComponent<UISprite>().alpha, 0.3f, 0.7f);
    }

    [Fact]
    public void ShowCtrllerHidesAgainFromTheTargetsAlphaAndAShowInTheSameFrameKeepsItOn()
    {
        // The hide fade waits 0.2 s before its 0.2 s run to 0, so it lasts 0.4 s in all.
        var ctrl = Scripted<NGUIUISetActiveShowCtrller>("Window", c =>
        {
            c.gameObject.AddComponent<UISprite>();
            c.CallSetActiveManually = c.CallSetDeactiveManually = true;
            c.OnActiveFade.ShowType = NGUIUIShowType.ByValue;
            c.OnActiveFade.To = 1f;
            c.OnActiveFade.Duration = 0.2f;
            c.OnDeactiveFade.ShowType = NGUIUIShowType.ByValue;
            c.OnDeactiveFade.To = 0f;
            c.OnDeactiveFade.Delay = 0.2f;
            c.OnDeactiveFade.Duration = 0.2f;
        });
        // A hide before any show, then 0.5 s for it to finish, puts the window into its hidden
        // state first.
        ctrl.SetActive(false);
        Seconds(0.5f);
        // Show and hide in the same frame: after 0.1 s the hide is still in its 0.2 s delay, so
        // the copy keeps the target's alpha of 1.
        ctrl.SetActive(true, true);
        ctrl.SetActive(false);
        Seconds(0.1f);
        var copy = GameObject.Find("[CopyObj]Window");
        Assert.False(ctrl.gameObject.activeSelf);
        Assert.True(copy.activeSelf);
        Assert.Equal(1f, copy.GetComponent<UISprite>().alpha);

        // After 0.4 s the earlier copy's fade is done. Then show, hide, show in one frame must
        // leave the target on and the copy off.
        Seconds(0.4f);
        ctrl.SetActive(true, true);
        ctrl.SetActive(false);
        ctrl.SetActive(true);
        Seconds(0.1f);
        Assert.True(ctrl.gameObject.activeSelf);
        Assert.False(copy.activeSelf);
    }

    [Fact]
    public void ShowCtrllerWithoutEffectsTurnsTheTargetOffAndOnAgain()
    {
        // No show or hide effects are set, so SetActive switches activeSelf at once, with no clock
        // step needed.
        var ctrl = Scripted<NGUIUISetActiveShowCtrller>("Tip", c => c.CallSetActiveManually = c.CallSetDeactiveManually = true);
        ctrl.SetActive(false);
        Assert.False(ctrl.gameObject.activeSelf);
        ctrl.SetActive(true);
        Assert.True(ctrl.gameObject.activeSelf);
    }

    [Fact]
    public void ReusedTweenRestartsFromNewValuesAndRemoveTweenStopsIt()
    {
        var go = Obj("Box");
        // A linear scale from 0 to 2 over 1 s; after 1.1 s it has settled at 2.
        var first = NGUIMethod.ScaleGameObject(go, UITweener.Method.Linear, 1f, Vector3.zero, new Vector3(2, 2, 2));
        Seconds(1.1f);
        // Calling again on the same object returns the same tween. The scale stays at 2 until time
        // moves.
        var second = NGUIMethod.ScaleGameObject(go, 1f, new Vector3(4, 4, 4));
        Assert.Same(first, second);
        Assert.Equal(2f, go.transform.localScale.x);
        // With timeScale at 0, 30 frames bring no progress, so the tween runs on scaled time.
        Time.timeScale = 0f;
        Player.Frames(30);
        Time.timeScale = 1f;
        Assert.Equal(2f, go.transform.localScale.x);
        // Half of the 1 s tween from 2 to 4 gives about 3.
        Seconds(0.5f);
        Assert.InRange(go.transform.localScale.x, 2.9f, 3.1f);
        // After RemoveTween and one frame, the scale no longer changes and the TweenScale
        // component is gone.
        NGUIMethod.RemoveTween(go);
        Player.Frame();
        float held = go.transform.localScale.x;
        Seconds(0.5f);
        Assert.Equal(held, go.transform.localScale.x);
        Assert.Null(go.GetComponent<TweenScale>());
    }

    [Fact]
    public void ShowCtrllerAlphaFadesOutThenSwitchesTheObjectOff()
    {
        // Shows from alpha 0 to 1 over 0.2 s. Hides from the current alpha to 0 over 0.2 s.
        var alpha = Scripted<UIShowCtrller_Alpha>("Tip", c =>
        {
            c.gameObject.AddComponent<UILabel>();
            c.OnActiveShow.Enable = c.OnDeactiveShow.Enable = true;
            c.OnActiveShow.FromAlpha = 0f;
            c.OnActiveShow.ToAlpha = 1f;
            c.OnActiveShow.Duration = 0.2f;
            c.OnDeactiveShow.FromUseCurrentValue = true;
            c.OnDeactiveShow.ToAlpha = 0f;
            c.OnDeactiveShow.Duration = 0.2f;
        });
        var label = alpha.GetComponent<UILabel>();
        alpha.SetActive(true);
        Seconds(0.3f);
        Assert.Equal(1f, label.alpha);
        // The object stays active while the hide fade runs and is switched off only after it ends,
        // here checked at 0.3 s.
        alpha.SetActive(false);
        Assert.True(alpha.gameObject.activeSelf);
        Seconds(0.3f);
        Assert.False(alpha.gameObject.activeSelf);
        Assert.InRange(label.alpha, 0f, 0.1f);
    }

    [Fact]
    public void LerpsWriteLabelSliderAndPanelAndStopByTarget()
    {
        var label = Widget<UILabel>("Count");
        var slider = Obj("Bar").AddComponent<UISlider>();
        var panel = Obj("Panel").AddComponent<UIPanel>();
        bool labelDone = false;
        // The label counts from 0 to 10 over 1 s and is printed with one decimal. The callback
        // fires at the end.
        NGUILerp.LerpLabelNumber(label, 1f, 0f, 10f, 1, () => labelDone = true);
        NGUILerp.LerpSliderValue(slider, 1f, 0f, 2f);
        NGUILerp.LerpPanelAlpha(panel, 1f, 1f, 0f);
        Seconds(0.5f);
        Assert.InRange(float.Parse(label.text), 4f, 6f);
        Assert.InRange(slider.value, 0.4f, 0.6f);
        // Stop returns true while a lerp on the panel is running, and freezes its alpha where it
        // is. For null it returns false.
        Assert.True(NGUILerp.Stop(panel));
        float held = panel.alpha;
        // At 1.1 s both the label and the slider have finished. The label reads "10.0", the slider
        // ends at 1 and the stopped panel has not moved.
        Seconds(0.6f);
        Assert.Equal("10.0", label.text);
        Assert.True(labelDone);
        Assert.Equal(1f, slider.value);
        Assert.Equal(held, panel.alpha);
        Assert.False(NGUILerp.Stop((UIPanel)null));

        // Under a culture with a comma decimal separator the text must still read "2.50", so the
        // label formatting must ignore the current culture. The finally block restores the culture
        // for later tests.
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        try
        {
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            NGUILerp.LerpLabelNumber(label, 0.1f, 0f, 2.5f, 2);
            Seconds(0.2f);
            Assert.Equal("2.50", label.text);
        }
        finally
        {
            System.Globalization.CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void AnimationShowValueToolPlaysThePooledClipAndGivesItsValues()
    {
        // The tool's ins refers to this instance, and it uses the template below as the element it
        // plays clips on.
        var tool = Scripted<AnimationShowValueTool>("AnimationShowValueTool", t => t.ElementTemplateObj = ValueTemplate());
        var target = Obj("Popup");
        // The PopUp clip rises in a straight line to 1.2 and is played over 0.5 s, so at 0.25 s
        // the scale is about 0.6 and at 0.6 s it is exactly 1.2.
        AnimationShowValueTool.ins.ToGetScaleValue(AniShowValueDefine.ScaleType.PopUp, 0.5f, v => target.transform.localScale = v);
        Seconds(0.25f);
        Assert.InRange(target.transform.localScale.x, 0.3f, 0.7f);
        Seconds(0.35f);
        Assert.Equal(1.2f, target.transform.localScale.x, 3);
        var values = new List<float>();
        // The BattleText curve starts at 0 and reaches 1 halfway through. The first value given is
        // therefore 0, and later values pass 0.9.
        AnimationShowValueTool.ins.ToGetAlphaValue(AniShowValueDefine.AlphaType.BattleText, 0.5f, 0f, values.Add);
        Seconds(0.7f);
        Assert.Equal(0f, values[0]);
        Assert.Contains(values, v => v > 0.9f);
        Assert.Same(tool, AnimationShowValueTool.ins);
    }

    [Fact]
    public void PositionAndScaleCtrllersMoveInAndOutAndValueDrivenAlphaFollows()
    {
        // The drawer moves in from x = -300 to 0 and out from its current x back to -300, each
        // over 0.2 s. AutoStopDuration is 0.3 s.
        var move = Scripted<UIShowCtrller_Position>("Drawer", c =>
        {
            c.OnActiveShow.Enable = c.OnDeactiveShow.Enable = true;
            c.OnActiveShow.FromPosition = new Vector3(-300, 0, 0);
            c.OnActiveShow.Duration = 0.2f;
            c.OnDeactiveShow.FromUseCurrentValue = true;
            c.OnDeactiveShow.ToPosition = new Vector3(-300, 0, 0);
            c.OnDeactiveShow.Duration = 0.2f;
            c.AutoStopDuration = 0.3f;
        });
        // With AutoExeOnEnable set, the badge scales toward 2 on its own when enabled, without a
        // SetActive call.
        var scale = Scripted<UIShowCtrller_Scale>("Badge", c =>
        {
            c.AutoExeOnEnable = true;
            c.OnActiveShow.Enable = true;
            c.OnActiveShow.ToScale = new Vector3(2, 2, 2);
            c.OnActiveShow.Duration = 0.2f;
        });
        move.SetActive(true);
        // At 0.1 s the drawer is about halfway, near x = -150.
        Seconds(0.1f);
        Assert.InRange(move.transform.localPosition.x, -200f, -100f);
        Assert.InRange(scale.transform.localScale.x, 0.5f, 1.5f);
        // By 0.35 s both tweens have ended. After AutoStopDuration the drawer's TweenPosition
        // component has been removed.
        Seconds(0.25f);
        Assert.Equal(0f, move.transform.localPosition.x);
        Assert.Equal(2f, scale.transform.localScale.x);
        Assert.Null(move.GetComponent<TweenPosition>());
        // Hiding moves the drawer out and turns it off once done; x stays within 50 of -300.
        move.SetActive(false);
        Seconds(0.3f);
        Assert.False(move.gameObject.activeSelf);
        Assert.InRange(move.transform.localPosition.x, -300f, -250f);

        var fade = Scripted<UIAnimateWithValue>("Fade", a =>
        {
            a.Target = a.gameObject.AddComponent<UISprite>();
            a.AssignType = UIAnimateWithValue.ValueAssignType.Alpha;
        });
        // A Value of 0.25 reaches the sprite's alpha only after a frame, not within the setter.
        fade.Value = 0.25f;
        Player.Frame();
        Assert.Equal(0.25f, fade.Target.alpha);

        // A separate tool instance lets the handler's on-enable PopUp scale run over 0.3 s; by 0.4
        // s it has settled at 1.2.
        Scripted<AnimationShowValueTool>("AnimationShowValueTool", t => t.ElementTemplateObj = ValueTemplate());
        var pop = Obj("Pop");
        var handler = Scripted<AniShowUIObjHandler>("Handler", h =>
        {
            h.OnEnableScaleSetting.Execute = true;
            h.OnEnableScaleSetting.Target = pop.transform;
            h.OnEnableScaleSetting.ScaleType = AniShowValueDefine.ScaleType.PopUp;
            h.OnEnableScaleSetting.ShowDuration = 0.3f;
        });
        Seconds(0.4f);
        Assert.Equal(1.2f, pop.transform.localScale.x, 3);
    }

    /// The pooled element of AnimationShowValueTool, as its prefab holds it: an Animation with one clip per effect.
    GameObject ValueTemplate()
    {
        // The element lives under Prefabs. Its AnimationShowValueCtrller plays through the
        // Animation added next to it.
        var go = Obj("ValueElement", Prefabs.transform);
        go.AddComponent<AnimationShowValueCtrller>().Player = go.AddComponent<Animation>();
        var ani = go.GetComponent<Animation>();
        var scale = new AnimationClip();
        // Each key's tangent, 1.2, equals the slope from (0, 0) to (1, 1.2), so the scale curve is
        // a straight line: 0.6 at its midpoint.
        foreach (var axis in new[] { "x", "y", "z" })
            scale.SetCurve("", typeof(Transform), "m_LocalScale." + axis, new AnimationCurve(new Keyframe(0, 0, 1.2f, 1.2f), new Keyframe(1, 1.2f, 1.2f, 1.2f)));
        ani.AddClip(scale, "Scale_PopUp");
        var alpha = new AnimationClip();
        // Alpha rises with slope 2 from 0 to 1 by the half mark, then stays flat at 1; the clip
        // names match the effect types the tests request.
        alpha.SetCurve("", typeof(AnimationShowValueCtrller), "Alpha", new AnimationCurve(new Keyframe(0, 0, 2, 2), new Keyframe(0.5f, 1, 0, 0), new Keyframe(1, 1, 0, 0)));
        ani.AddClip(alpha, "Alpha_BattleText");
        return go;
    }
}
