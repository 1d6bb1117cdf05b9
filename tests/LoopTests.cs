using System;
using System.Collections;
using System.Collections.Generic;
using CurveExtended;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// Coroutines and value tweens, the callback bus and notifications, FadeTool and CurveUtil.
public class LoopTests : StandInWorld
{
    /// <summary>
    /// Holds callback entries in the order they fire. xUnit builds a new instance for each test, so
    /// each test starts with this list empty.
    /// </summary>
    readonly List<string> log = new List<string>();

    [Fact]
    public void CallbacksFireAtLoopTimeAndStoppedKeyFiresNothing()
    {
        // -1 lies outside the 0 to 10 range that the lerp reports.
        float lerped = -1;
        ExeMethod.DelayAction(1f, () => log.Add("delay@" + Tenths()));
        // The returned string is the key that Stop takes. Stopping it at 0.25 s, before its 0.5 s
        // delay ends, keeps "stopped" out of the log.
        string stopped = ExeMethod.DelayAction(0.5f, () => log.Add("stopped"));
        ExeMethod.LerpValue(2f, 0f, 10f, v => lerped = v, () => log.Add("lerp done@" + Tenths()));
        Player.RunFor(0.25f);
        Assert.True(ExeMethod.Stop(stopped));
        Player.RunFor(0.75f);
        // At 1.0 s the 2 s lerp from 0 to 10 is halfway, so the value is about 5. The range allows
        // for frame steps.
        Assert.InRange(lerped, 4.8f, 5.2f);
        Player.RunFor(1.5f);
        // Tenths stamps 1.0 s as 10 and 2.0 s as 20. So the delay fired at its 1 s mark and the
        // lerp's completion at its 2 s end, in that order.
        Assert.Equal(new[] { "delay@10", "lerp done@20" }, log);
        Assert.Equal(10f, lerped);
        // A key that was already stopped gives false on a second Stop.
        Assert.False(ExeMethod.Stop(stopped));
    }

    [Fact]
    public void SequencesRunStepsInOrderWithWaitsAndStopSeqDropsTheRest()
    {
        int first = 0, second = 0;
        // The steps run a at 0 s, then a 1 s wait, then Step b at 1.0 s. Step c waits for b's 0.1
        // s yield, so it stamps as 11. A coroutine step is therefore finished before the next step
        // starts.
        ExeMethod.NewSeq(i => first = i).SeqExe(() => log.Add("a@" + Tenths())).Wait(1f)
            .SeqExe(Step("b")).SeqExe(() => log.Add("c@" + Tenths()));
        // This sequence is stopped by the id it reported before the loop runs, so "never" must not
        // appear.
        ExeMethod.NewSeq(i => second = i, 0.5f).SeqExe(() => log.Add("never"));
        ExeMethod.StopSeq(second);
        Player.RunFor(2f);
        // Sequence ids from consecutive NewSeq calls differ by one.
        Assert.Equal(first + 1, second);
        Assert.Equal(new[] { "a@0", "b@10", "c@11" }, log);
    }

    [Fact]
    public void TwoSequencesAtOnceEachKeepItsOwnStep()
    {
        ExeMethod.NewSeq(Step("c")).SeqExe(() => log.Add("after c@" + Tenths()));
        // A second sequence with no steps, started while the first is active, must not disturb the
        // first sequence's step. After c's 0.1 s wait, "after c" still runs at 1.
        ExeMethod.NewSeq(3f);
        Player.RunFor(4f);
        Assert.Equal(new[] { "c@0", "after c@1" }, log);
    }

    /// <summary>
    /// The cast truncates, so 1.05 s gives 10 and 0.99 s gives 9.
    /// </summary>
    static int Tenths() => (int)(Time.time * 10);

    IEnumerator Step(string name)
    {
        log.Add(name + "@" + Tenths());
        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// CountTime and DelayActiveObject are stopped by the end action or the target object they were
    /// started with. ExeByAssignKey hands back a different key when the requested one is in use.
    /// </summary>
    [Fact]
    public void CountsKeysStopsAndRealTime()
    {
        var times = new List<float>();
        Action end = () => log.Add("end");
        // StopCountTime is keyed by this end delegate, so the same Action instance must be passed
        // to both calls.
        ExeMethod.CountTime(0.05f, null, end);
        Assert.True(ExeMethod.StopCountTime(end));
        ExeMethod.CountTime(0.05f, times.Add, () => log.Add("count"));
        var go = new GameObject("target");
        ExeMethod.DelayActiveObject(go, false, 0.2f);
        Assert.True(ExeMethod.StopDelayActiveObject(go));
        ExeMethod.DelayActiveObject(go, false, 0.2f);
        string key = ExeMethod.ExeByAssignKey("k", Step("k"));
        // The key "k" is taken, so a new key comes back. Both coroutines still run, as "k@0" and
        // "k2@0" in the log show.
        Assert.NotEqual("k", ExeMethod.ExeByAssignKey("k", Step("k2")));
        Assert.Equal("", ExeMethod.Exe(null));
        Player.RunFor(0.3f);
        Assert.Equal((0f, 1 / 60f, 0.05f), (times[0], times[1], times[^1]));
        Assert.False(go.activeSelf);
        Assert.Equal("k", key);

        // With timeScale at 0, the scaled DelayAction never fires within 10 frames. The RealTime
        // delay and curve lerp still finish, so "scaled" is missing from the log.
        Time.timeScale = 0;
        ExeMethod.DelayAction(0.1f, () => log.Add("scaled"));
        ExeMethod.DelayActionRealTime(0.1f, () => log.Add("real"));
        ExeMethod.LerpValueRealTime(0.1f, 0, 1, new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)), v => { }, () => log.Add("curve"));
        Player.Frames(10);
        Assert.Equal(new[] { "k@0", "k2@0", "count", "real", "curve" }, log);

        Time.timeScale = 1;
        int laps = 0;
        Action lap = null;
        // lap restarts CountTime from inside its own end callback. Three laps of 0.05 s fit well
        // inside 0.5 s, so restarting from the end callback must work.
        lap = () => { if (++laps < 3) ExeMethod.CountTime(0.05f, null, lap); };
        ExeMethod.CountTime(0.05f, null, lap);
        Player.RunFor(0.5f);
        Assert.Equal(3, laps);
    }

    class Listener : INotification
    {
        public readonly List<string> got = new List<string>();
        /// <summary>
        /// Joins the action, the data and the sender's ToString() so one string records all three.
        /// </summary>
        public void OnNotifiaction(object sender, string action, object data) => got.Add(action + ":" + data + ":" + sender);
    }

    [Fact]
    public void RegisteredListenersGetTheDataUnregisteredDoNot()
    {
        var ints = new List<int>();
        Action<int> keep = ints.Add, drop = i => ints.Add(-i);
        CallBackTool.ins.RegisterIntCallBack(Mode.Score, keep);
        // The enum value and the string "Score" address the same key. Unregistering drop through
        // Mode.Score removes the handler that was registered with "Score", so 5 reaches only keep.
        CallBackTool.ins.RegisterIntCallBack("Score", drop);
        CallBackTool.ins.UnregisterIntCallBack(Mode.Score, drop);
        CallBackTool.ins.DoIntCallBack("Score", 5);

        var a = new Listener();
        var b = new Listener();
        NotificationTool.ins.Register("open", a);
        NotificationTool.ins.Register("open", b);
        NotificationTool.ins.Unregister("open", b);
        NotificationTool.ins.SendData(this, "open", 42);
        Assert.Equal(new[] { 5 }, ints);
        Assert.Equal(new[] { "open:42:" + this }, a.got);
        Assert.Empty(b.got);
    }

    /// <summary>
    /// Its member name matches the string key "Score" used in the test above.
    /// </summary>
    enum Mode { Score }

    [Fact]
    public void CallbackBusKeysTypesAndWholeKeyRemoval()
    {
        // Adding a CallBackTool component makes it the instance that ins returns.
        var bus = new GameObject("bus").AddComponent<CallBackTool>();
        Assert.Same(bus, CallBackTool.ins);
        Action plain = () => log.Add("plain");
        bus.RegisterCallBack("k", plain);
        // Registering the same delegate twice still logs "plain" once.
        bus.RegisterCallBack("k", plain);
        bus.RegisterFloatCallBack("k", f => log.Add("f" + f));
        bus.RegisterStringCallBack("k", s => log.Add("s" + s));
        bus.DoCallBack("k");
        bus.DoFloatCallBack("k", 0.5f);
        bus.DoStringCallBack("k", "x");
        // An int call on a key that has only plain, float and string handlers logs nothing and
        // does not throw.
        bus.DoIntCallBack("k", 1);
        // Removal by key alone drops every handler of that type for "k". The later calls on "k"
        // and on an unknown key add nothing to the log.
        bus.UnregisterCallBack("k");
        bus.UnregisterFloatCallBack("k");
        bus.DoCallBack("k");
        bus.DoFloatCallBack("k", 1f);
        bus.DoCallBack("unknown");

        var hub = new GameObject("hub").AddComponent<NotificationTool>();
        Assert.Same(hub, NotificationTool.ins);
        var l = new Listener();
        hub.Register("x", l);
        hub.Register("x", l);
        // No sender is passed, so the sender part of the entry is empty. l was registered twice
        // and gets "x:1:" twice, unlike RegisterCallBack, which kept one copy.
        hub.SendData("x", 1);
        hub.Unregister("x", l);
        hub.Unregister("x", l);
        hub.SendData("x", 2);
        hub.SendData("y", 3);
        Assert.Equal(new[] { "plain", "f0.5", "sx" }, log);
        Assert.Equal(new[] { "x:1:", "x:1:" }, l.got);
    }

    [Fact]
    public void AHandlerMayUnregisterItselfDuringACall()
    {
        Action a = null, b = () => log.Add("b");
        // a removes itself while the bus is calling handlers. b must still run in that same call,
        // and only b runs in the second call.
        a = () => { log.Add("a"); CallBackTool.ins.UnregisterCallBack("k", a); };
        CallBackTool.ins.RegisterCallBack("k", a);
        CallBackTool.ins.RegisterCallBack("k", b);
        CallBackTool.ins.DoCallBack("k");
        CallBackTool.ins.DoCallBack("k");
        Assert.Equal(new[] { "a", "b", "b" }, log);
    }

    [Fact]
    public void FadeToolFadesOverItsDurationOnTheLoop()
    {
        // FillColor leaves the fade fully covered, which is what FadeIn starts from.
        FadeTool.FillColor(Color.red);
        Assert.True(FadeTool.IsFilled);
        FadeTool.FadeIn(1f);
        Player.RunFor(0.5f);
        // Halfway through the 1 s fade the alpha is about 0.5.
        Assert.InRange(FadeTool.Alpha, 0.45f, 0.55f);
        Player.RunFor(0.6f);
        Assert.Equal(0f, FadeTool.Alpha);
        Assert.Equal(FadeTool.FadeState.idle, FadeTool.CurrentFadeState);
        FadeTool.FadeIn(1f);
        // A FadeIn when the fade is already clear leaves the state idle.
        Assert.Equal(FadeTool.FadeState.idle, FadeTool.CurrentFadeState);
        FadeTool.FadeOut(0.5f);
        Player.RunFor(0.6f);
        Assert.True(FadeTool.IsFilled);
        // Repeated fades reuse one FadeTool object rather than adding more.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<FadeTool>());
    }

    [Fact]
    public void CurveUtilGivesLinearAndSteppedKeys()
    {
        // Keys are (0,0), (1,2), (2,0) and (3,5). Key 2 has a linear in tangent and a stepped out
        // tangent.
        var curve = new AnimationCurve(KeyframeUtil.GetNew(0, 0, TangentMode.Linear), KeyframeUtil.GetNew(1, 2, TangentMode.Linear),
            KeyframeUtil.GetNew(2, 0, TangentMode.Linear, TangentMode.Stepped), KeyframeUtil.GetNew(3, 5, TangentMode.Smooth));
        curve.UpdateAllLinearTangents();
        // With linear tangents, 0.5 lies halfway between 0 and 2, and 1.5 lies halfway between 2
        // and 0, so both evaluate to 1.
        Assert.Equal(1f, curve.Evaluate(0.5f), 4);
        Assert.Equal(1f, curve.Evaluate(1.5f), 4);
        // The stepped out tangent of key 2 holds its value 0 until key 3.
        Assert.Equal(0f, curve.Evaluate(2.5f));
        // Index 0 reads the in tangent mode and index 1 reads the out tangent mode.
        Assert.Equal((TangentMode.Linear, TangentMode.Stepped), (KeyframeUtil.GetKeyTangentMode(curve[2], 0), KeyframeUtil.GetKeyTangentMode(curve[2], 1)));
        Assert.Equal(1, curve[2].tangentMode & 1);
        // The slope from (2,0) to (3,5) is 5.
        Assert.Equal(5f, curve[3].inTangent);
        // Index 9 lies past the four keys. The test only requires that this call returns without
        // throwing.
        CurveExtension.UpdateTangentsFromMode(curve, 9);
    }
}
