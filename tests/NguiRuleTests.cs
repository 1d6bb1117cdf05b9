using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// The rules the NGUI jobs rest on: scrolling, positions, show controllers, markup and their error paths.
public class NguiRuleTests : NguiWorld
{
    [Fact]
    public void ScrollHelpersMoveThePanelUnderItsClipWindowAndSpringToATarget()
    {
        var view = Obj("View");
        var panel = view.AddComponent<UIPanel>();
        panel.clipping = UIDrawCall.Clipping.SoftClip;
        panel.baseClipRegion = new Vector4(0, 0, 400, 300);
        var scroll = view.AddComponent<UIScrollView>();
        var item = Obj("Item", view.transform);

        // The view moves to -50 while the clip offset moves to +50. This keeps the content fixed
        // under the clip window.
        NGUIMethod.SetScrollViewToPos(scroll, -50, 0);
        Assert.Equal(new Vector3(-50, 0, 0), view.transform.localPosition);
        Assert.Equal(new Vector2(50, 0), panel.clipOffset);
        NGUIMethod.SlideScrollViewToPos(scroll, 265f, 0f);
        // The expected value equals (265 + 50) / 2650: the 315 units between the current -50 and
        // the target 265, over 2650.
        Assert.Equal(0.1f + 50f / 2650f, scroll.currentMomentum.x, 4);

        item.transform.localPosition = new Vector3(100, 0, 0);
        // An item at x 100 is brought under the window by moving the view to -100 within 2 s.
        NGUIMethod.SlideScrollToClickTarget(scroll, null, item.transform);
        Seconds(2f);
        Assert.Equal(-100f, view.transform.localPosition.x, 2);
    }

    [Fact]
    public void RootGivesTheUiSizeAndTheMethodsConvertPositionsAndColours()
    {
        Assert.Equal(1080, NGUIMethod.UIHeight);
        Assert.Equal(1920, NGUIMethod.UIWidth);
        Input.mousePosition = new Vector3(1440, 270, 0);
        // The UI origin is the screen centre (960, 540), so (1440, 270) maps to (480, -270).
        Assert.Equal(new Vector3(480, -270, 0), NGUIMethod.GetMouseUIPosition());
        var cam = Obj("World").AddComponent<Camera>();
        cam.orthographic = true;
        // A point straight ahead of an orthographic camera at the origin maps to the UI centre.
        Assert.Equal(new Vector3(0, 0, 0), NGUIMethod.WorldPositionToUIPosition(cam, new Vector3(0, 0, 5)));
        // 0.5 × 255 = 127.5, which rounds to 128, or hex 80, giving FF8000.
        Assert.Equal("[b][FF8000]hot[-][/b]", NGUIMethod.GetBoldColoredText("hot", new Color(1f, 0.5f, 0f)));
    }

    [Fact]
    public void ShowCtrllerWithNothingToAnimateAnswersAtOnceAndInstantShowsJump()
    {
        var done = new List<bool>();
        var ctrl = Scripted<NGUIUISetActiveShowCtrller>("Popup", c =>
        {
            c.gameObject.AddComponent<UIPanel>();
            c.CallSetActiveManually = c.CallSetDeactiveManually = true;
            c.OnActiveFade.ShowType = NGUIUIShowType.ByValue;
            c.OnActiveFade.To = 0.7f;
            c.OnActiveScale.ShowType = NGUIUIShowType.ByValue;
            c.OnActiveScale.To = new Vector3(2, 2, 2);
        });
        // The instant show jumps straight to the ByValue targets of alpha 0.7 and scale 2, and
        // reports true.
        ctrl.SetActive(true, true, done.Add);
        Assert.Equal(0.7f, ctrl.GetComponent<UIPanel>().alpha, 3);
        Assert.Equal(new Vector3(2, 2, 2), ctrl.transform.localScale);
        // The hide reports false within two frames, deactivates the object and leaves no
        // "[CopyObj]Popup" copy behind.
        ctrl.SetActive(false, false, done.Add);
        Player.Frames(2);
        Assert.Equal(new[] { true, false }, done);
        Assert.Null(GameObject.Find("[CopyObj]Popup"));
        Assert.False(ctrl.gameObject.activeSelf);
        ctrl.Clear();
    }

    [Fact]
    public void MarkupWithTooFewAtlasesOrImagesLogsAndKeepsGoing()
    {
        var doc = Obj("Doc");
        var reader = Scripted<SimulateReaderBase>("Reader", r =>
        {
            r.SpriteTemplate = Obj("Sprite", Prefabs.transform);
            r.SpriteTemplate.AddComponent<UISprite>();
            r.ActiveParent = doc.transform;
        });
        var log = new List<string>();
        Application.LogCallback handler = (text, trace, type) => { if (type == LogType.Error) log.Add(text); };
        Application.logMessageReceived += handler;
        // The reader has no atlases. The first image asks for atlas index 1 and the second for
        // index 0, so each logs an error ending with the count it needs, 2 and then 1.
        try { reader.ParseText("【BeginImage】【atlasindex=1】【width=40】【height=30】x【EndImage】【BeginImage】【atlasindex=0】【yoffset=20】y【EndImage】"); }
        finally { Application.logMessageReceived -= handler; }
        Assert.Equal(new[] { "Atlas數量不吻合需求量：2", "Atlas數量不吻合需求量：1" }, log);
        var sprites = doc.GetComponentsInChildren<UISprite>();
        // Both sprites are still created. The first keeps its markup width and height, and the
        // second is placed at y -15 from its yoffset.
        Assert.Equal(new Vector2(40, 30), new Vector2(sprites[0].width, sprites[0].height));
        Assert.Equal(-15f, sprites[1].transform.localPosition.y);
    }

    [Fact]
    public void CameraRatioHelperFitsItsCamerasAndWidget()
    {
        var cam = Obj("Cam").AddComponent<Camera>();
        var frame = Widget<UISprite>("Frame", null, 400, 100);
        var helper = Scripted<NGUICameraRatioHelper>("Ratio", h =>
        {
            h.Targets = new[] { cam };
            h.XSize = 0.5f;
            h.Ratio = new Vector2(4, 3);
            h.Pivot = new Vector2(0.25f, 0.5f);
            h.Weight = frame;
            h.WeightBaseOn = NGUICameraRatioHelper.RatioBase.WidthBase;
        });
        // Half of 1920 px is 960 px wide, and 4:3 makes it 720 px tall, which is 2/3 of 1080. The
        // x pivot of 0.25 less half the width gives x 0. The y pivot of 0.5 centres it, giving y =
        // 0.5 - 1/3.
        Assert.Equal(0f, cam.rect.x, 4);
        Assert.Equal(0.5f, cam.rect.width, 4);
        Assert.Equal(2f / 3f, cam.rect.height, 4);
        Assert.Equal(0.5f - 1f / 3f, cam.rect.y, 4);
        // The x pivot of 0.25 of 1920 is 480, which lies 480 left of centre. WidthBase keeps the
        // widget's width of 400 and sets its height to 400 × 3 / 4 = 300.
        Assert.Equal(new Vector3(-480, 0, 0), frame.transform.localPosition);
        Assert.Equal(300, frame.height);
    }

    [Fact]
    public void EnablingPlaysTheNamedClipAndTheLastFrameCanBeShown()
    {
        var go = Obj("Door", null, false);
        var ani = go.AddComponent<Animation>();
        var clip = new AnimationClip();
        clip.SetCurve("", typeof(Transform), "localPosition.y", new AnimationCurve(new Keyframe(0, 0, 2, 2), new Keyframe(1, 2, 2, 2)));
        ani.AddClip(clip, "Open");
        go.AddComponent<SimpleEnablePlayAni>().PlayName = "Open";
        // The object starts inactive, so activating it is what starts "Open".
        go.SetActive(true);
        Assert.True(ani.IsPlaying("Open"));
        Method.PlayLastFrameAnimation(ani, "Open");
        Player.Frame();
        // After one frame, the last frame of the clip puts y at its final key value, 2.
        Assert.Equal(2f, go.transform.localPosition.y, 3);
    }
}
