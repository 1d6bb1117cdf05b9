using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// The rules the NGUI jobs rest on: input relaying, layouts, scrolling, text measuring, and their error paths.
public class NguiRuleTests : NguiWorld
{
    class Probe : MonoBehaviour
    {
        public readonly List<string> Got = new List<string>();
        void OnHover(bool over) => Got.Add("hover " + over);
        void OnPress(bool down) => Got.Add("press " + down + " " + (UICamera.currentTouch != null && UICamera.currentTouch.pressed == gameObject));
        void OnSelect(bool selected) => Got.Add("select " + selected);
        void OnClick() => Got.Add("click " + UICamera.currentTouchID);
        void OnDoubleClick() => Got.Add("double");
        void OnDragStart() => Got.Add("drag start");
        void OnDrag(Vector2 d) => Got.Add("drag " + d.x);
        void OnDragEnd() => Got.Add("drag end");
        void OnDrop(GameObject go) => Got.Add("drop " + go.name);
        void BtnClick(string name) => Got.Add("button " + name);
        void Boom() => throw new System.InvalidOperationException("boom");
    }

    [Fact]
    public void CameraSendsNguiMessagesInOrderAndHonoursTheThresholds()
    {
        var a = Obj("A").AddComponent<Probe>();
        var b = Obj("B").AddComponent<Probe>();
        UICamera.StandInClick(a.gameObject);
        Assert.Equal(new[] { "hover True", "press True True", "select True", "press False True", "click -1" }, a.Got);
        Assert.Null(UICamera.currentTouch);
        Assert.Equal(a.transform.position, UICamera.lastWorldPosition);

        a.Got.Clear();
        UICamera.StandInClick(a.gameObject);
        Assert.Contains("double", a.Got);

        a.Got.Clear();
        Seconds(0.5f);
        UICamera.StandInDrag(a.gameObject, new Vector2(3, 0));
        UICamera.StandInDrag(b.gameObject, new Vector2(3, 0));
        UICamera.StandInPress(b.gameObject, false);
        Assert.Equal(new[] { "press True True", "drag start", "drag 3", "drag end", "press False True" }, a.Got);
        Assert.Equal(new[] { "drop A" }, b.Got.FindAll(s => s.StartsWith("drop")));
        Assert.DoesNotContain(a.Got, s => s.StartsWith("click"));

        b.gameObject.SetActive(false);
        b.Got.Clear();
        UICamera.StandInClick(b.gameObject);
        Assert.Empty(b.Got);
        Assert.Contains("select False", a.Got);
    }

    [Fact]
    public void ListenerAndGenericHandlerGetTheMessagesAndDisabledButtonsDoNotClick()
    {
        var probe = Obj("Probe").AddComponent<Probe>();
        var target = Obj("Target");
        var got = new List<string>();
        var listener = UIEventListener.Get(target);
        Assert.Same(listener, UIEventListener.Get(target));
        listener.onClick += go => got.Add("click " + go.name);
        listener.onPress += (go, down) => got.Add("press " + down);
        listener.onDrag += (go, d) => got.Add("drag " + d.y);
        UICamera.genericEventHandler = probe.gameObject;
        UICamera.StandInClick(target);
        UICamera.StandInDrag(target, new Vector2(0, 9));
        UICamera.StandInPress(target, false);
        Assert.Equal(new[] { "press True", "press False", "click Target", "press True", "drag 9", "press False", "click Target" }, got);
        Assert.Contains("click -1", probe.Got);
        UICamera.genericEventHandler = null;

        var button = Button("Btn_Go", probe);
        UICamera.StandInClick(button.gameObject);
        button.isEnabled = false;
        UICamera.StandInClick(button.gameObject);
        Assert.Single(probe.Got.FindAll(s => s == "button Btn_Go"));
    }

    [Fact]
    public void EventDelegateFailureIsLoggedAndTheRestStillRun()
    {
        var probe = Obj("Probe").AddComponent<Probe>();
        var list = new List<EventDelegate> { new EventDelegate(probe, "Boom"), new EventDelegate(probe, "OnDragEnd") };
        EventDelegate.Execute(list);
        Assert.Equal(new[] { "drag end" }, probe.Got);
        Assert.False(EventDelegate.IsValid(new List<EventDelegate> { new EventDelegate() }));
        Assert.True(EventDelegate.Remove(list, new EventDelegate(probe, "Boom")));
        Assert.Single(list);
    }

    [Fact]
    public void GridAndTableLayTheirChildrenOut()
    {
        var grid = Obj("Grid").AddComponent<UIGrid>();
        grid.cellWidth = 100;
        grid.cellHeight = 50;
        grid.maxPerLine = 2;
        for (int i = 0; i < 5; i++) Obj("Cell" + i, grid.transform);
        grid.transform.GetChild(1).gameObject.SetActive(false);
        grid.Reposition();
        Assert.Equal(new Vector3(100, 0, 0), grid.transform.GetChild(2).localPosition);
        Assert.Equal(new Vector3(0, -50, 0), grid.transform.GetChild(3).localPosition);
        grid.pivot = UIWidget.Pivot.Center;
        grid.Reposition();
        Assert.Equal(new Vector3(-50, 25, 0), grid.transform.GetChild(0).localPosition);

        var table = Obj("Table").AddComponent<UITable>();
        table.columns = 2;
        table.padding = new Vector2(5, 5);
        Widget<UISprite>("Wide", table.transform, 200, 40).pivot = UIWidget.Pivot.TopLeft;
        Widget<UISprite>("Tall", table.transform, 50, 100);
        Widget<UISprite>("Small", table.transform, 20, 20);
        table.Reposition();
        Assert.Equal(new Vector3(5, -5, 0), table.transform.GetChild(0).localPosition);
        Assert.Equal(new Vector3(200 + 10 + 5 + 25, -5 - 50, 0), table.transform.GetChild(1).localPosition);
        Assert.Equal(new Vector3(5 + 10, -(100 + 10) - 5 - 10, 0), table.transform.GetChild(2).localPosition);
    }

    [Fact]
    public void ScrollViewSlidesSpringsAndCentresWithTheClipWindowHeldInPlace()
    {
        var view = Obj("View");
        var panel = view.AddComponent<UIPanel>();
        panel.clipping = UIDrawCall.Clipping.SoftClip;
        panel.baseClipRegion = new Vector4(0, 0, 400, 300);
        var scroll = view.AddComponent<UIScrollView>();
        var center = Obj("Items", view.transform).AddComponent<UICenterOnChild>();
        var item = Obj("Item", center.transform);
        item.transform.localPosition = new Vector3(300, 40, 0);

        NGUIMethod.SetScrollViewToPos(scroll, -50, 0);
        Assert.Equal(new Vector2(50, 0), panel.clipOffset);

        NGUIMethod.SlideScrollViewToPos(scroll, 265f, 0f);
        Seconds(2f);
        Assert.InRange(view.transform.localPosition.x, -50f + 0.5f, -50f + 1f);
        Assert.Equal(-view.transform.localPosition.x, panel.clipOffset.x, 3);
        Assert.Equal(Vector3.zero, scroll.currentMomentum);

        NGUIMethod.SlideScrollToClickTarget(scroll, center, item.transform);
        Seconds(2f);
        Assert.Equal(-300f, view.transform.localPosition.x, 2);
        Assert.Equal(0f, view.transform.localPosition.y, 2);
        Assert.Same(item, center.centeredObject);
        Assert.Equal(300f, panel.finalClipRegion.x, 2);

        Object.Destroy(center);
        Player.Frame();
        bool sprung = false;
        item.transform.localPosition = new Vector3(100, 0, 0);
        NGUIMethod.SlideScrollToClickTarget(scroll, null, item.transform);
        view.GetComponent<SpringPanel>().onFinished = () => sprung = true;
        Seconds(2f);
        Assert.Equal(-100f, view.transform.localPosition.x, 2);
        Assert.True(sprung);
    }

    [Fact]
    public void RootGivesTheUiSizeAndTheMethodsConvertPositionsAndColours()
    {
        Assert.Equal(1080, NGUIMethod.UIHeight);
        Assert.Equal(1920, NGUIMethod.UIWidth);
        Input.mousePosition = new Vector3(1440, 270, 0);
        Assert.Equal(new Vector3(480, -270, 0), NGUIMethod.GetMouseUIPosition());
        var cam = Obj("World").AddComponent<Camera>();
        cam.orthographic = true;
        Assert.Equal(new Vector3(0, 0, 0), NGUIMethod.WorldPositionToUIPosition(cam, new Vector3(0, 0, 5)));
        Assert.Equal("[b][FF8000]hot[-][/b]", NGUIMethod.GetBoldColoredText("hot", new Color(1f, 0.5f, 0f)));
        Root.scalingStyle = UIRoot.Scaling.Flexible;
        Root.maximumHeight = 900;
        Assert.Equal(900, Root.activeHeight);
    }

    [Fact]
    public void LabelsMeasureTheirTextWithoutStyleCodes()
    {
        var label = Widget<UILabel>("Label", null, 200, 10);
        label.fontSize = 20;
        label.overflowMethod = UILabel.Overflow.ResizeFreely;
        label.text = "[ff0000]Red[-] and [b]bold[/b]";
        Assert.Equal("Red and bold", label.processedText);
        Assert.Equal(12 * 10, label.width);
        Assert.Equal(20, label.height);
        label.overflowWidth = 60;
        Assert.Equal("Red\nand\nbold", label.processedText);
        Assert.Equal(60, label.height);
        label.maxLineCount = 2;
        label.spacingY = 4;
        Assert.Equal(44, label.height);
        label.overflowMethod = UILabel.Overflow.ShrinkContent;
        label.height = 30;
        Assert.Equal(30, label.height);
        Assert.Equal("漢字", NGUIText.StripSymbols("[00ff00ff]漢字[-]"));
        Assert.Equal(40f, NGUIText.LineWidth("漢字", 20, 0));
    }

    [Fact]
    public void WidgetsTakeTheirNativeSizeAndSlidersStepAndNotify()
    {
        var atlas = Obj("Atlas", Prefabs.transform).AddComponent<UIAtlas>();
        atlas.spriteList.Add(new UISpriteData { name = "odd", width = 31, height = 15, paddingLeft = 2 });
        var sprite = Widget<UISprite>("Sprite");
        sprite.atlas = atlas;
        sprite.spriteName = "odd";
        sprite.transform.localPosition = new Vector3(1.4f, 2.6f, 0);
        sprite.transform.localScale = new Vector3(-3, 2, 1);
        sprite.MakePixelPerfect();
        Assert.Equal(new Vector2(34, 16), new Vector2(sprite.width, sprite.height));
        Assert.Equal(new Vector3(1, 3, 0), sprite.transform.localPosition);
        Assert.Equal(new Vector3(-1, 1, 1), sprite.transform.localScale);
        sprite.spriteName = "missing";
        sprite.MakePixelPerfect();
        Assert.Equal(34, sprite.width);
        sprite.fillAmount = 2f;
        Assert.Equal(1f, sprite.fillAmount);

        var slider = Obj("Slider").AddComponent<UISlider>();
        var fg = Widget<UISprite>("Fg", slider.transform);
        fg.type = UIBasicSprite.Type.Filled;
        slider.foregroundWidget = fg;
        slider.numberOfSteps = 5;
        int changes = 0;
        EventDelegate.Add(slider.onChange, () => changes++);
        slider.value = 0.6f;
        Assert.Equal(0.5f, slider.value);
        Assert.Equal(0.5f, fg.fillAmount);
        slider.value = 0.55f;
        Assert.Equal(1, changes);
        slider.value = 0.9f;
        Assert.Equal(2, changes);
        Assert.Equal(1f, slider.value);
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
        ctrl.SetActive(true, true, done.Add);
        Assert.Equal(0.7f, ctrl.GetComponent<UIPanel>().alpha, 3);
        Assert.Equal(new Vector3(2, 2, 2), ctrl.transform.localScale);
        ctrl.SetActive(false, false, done.Add);
        Player.Frames(2);
        Assert.Equal(new[] { true, false }, done);
        Assert.Null(GameObject.Find("[CopyObj]Popup"));
        Assert.True(ctrl.gameObject.activeSelf);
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
        try { reader.ParseText("【BeginImage】【atlasindex=1】【width=40】【height=30】x【EndImage】【BeginImage】【atlasindex=0】【yoffset=20】y【EndImage】"); }
        finally { Application.logMessageReceived -= handler; }
        Assert.Equal(new[] { "Atlas數量不吻合需求量：2", "Atlas數量不吻合需求量：1" }, log);
        var sprites = doc.GetComponentsInChildren<UISprite>();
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
        Assert.Equal(0f, cam.rect.x, 4);
        Assert.Equal(0.5f, cam.rect.width, 4);
        Assert.Equal(2f / 3f, cam.rect.height, 4);
        Assert.Equal(0.5f - 1f / 3f, cam.rect.y, 4);
        Assert.Equal(new Vector3(-480, 0, 0), frame.transform.localPosition);
        Assert.Equal(300, frame.height);
    }

    [Fact]
    public void EnablingPlaysTheNamedClipAndCurvesDriveTheObject()
    {
        var go = Obj("Door", null, false);
        var ani = go.AddComponent<Animation>();
        var clip = new AnimationClip();
        clip.SetCurve("", typeof(Transform), "localPosition.y", new AnimationCurve(new Keyframe(0, 0, 2, 2), new Keyframe(1, 2, 2, 2)));
        ani.AddClip(clip, "Open");
        go.AddComponent<SimpleEnablePlayAni>().PlayName = "Open";
        go.SetActive(true);
        Assert.True(ani.IsPlaying("Open"));
        Seconds(0.5f);
        Assert.InRange(go.transform.localPosition.y, 0.9f, 1.1f);
        Seconds(0.6f);
        Assert.False(ani.isPlaying);
        Assert.Equal(2f, go.transform.localPosition.y, 3);
        go.transform.localPosition = Vector3.zero;
        Method.PlayLastFrameAnimation(ani, "Open");
        Player.Frame();
        Assert.Equal(2f, go.transform.localPosition.y, 3);
    }
}
