using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// Clicks, presses and drags reach their targets; groups stay exclusive; pages and states change.
public class NguiInputTests : NguiWorld
{
    /// <summary>
    /// Each private method is named in a notify field of a component under test. The
    /// IGeometryTypeUI members record page changes, rotation ends and drag starts and ends.
    /// </summary>
    class Log : MonoBehaviour, IGeometryTypeUI
    {
        public readonly List<string> Got = new List<string>();
        void ToggleOn(GroupToggleBtnBase b) => Got.Add("on " + b.name);
        void ToggleOff(GroupToggleBtnBase b) => Got.Add("off " + b.name);
        void Picked(SelectButtonBase b) => Got.Add("pick " + b.name);
        void Note(GameObject go) => Got.Add("note " + go.name);
        void Long(GameObject go) => Got.Add("long " + go.name);
        void Named(string name) => Got.Add(name);
        void Dragging(Vector2 d) => Got.Add("drag " + d.x);
        /// <summary>
        /// Logs the page index and how many objects are on display, not how many faces exist.
        /// </summary>
        public void OnChangeUIIndex(int index, List<GameObject> displayObjs, NGUIGeometryTypeUI script) => Got.Add("page " + index + " of " + displayObjs.Count);
        public void OnRotateEnd() => Got.Add("rotated");
        public void OnDragStart() => Got.Add("drag start");
        public void OnDragEnd() => Got.Add("drag end");
    }

    Log NewLog() => Obj("Log").AddComponent<Log>();

    GroupToggleBtnBase Toggle(string name, Log log) => Scripted<GroupToggleBtnBase>(name, b =>
    {
        b.Group = 7;
        b.NotifyTargets = new[] { log.gameObject };
        b.NotifyOnMethod = "ToggleOn";
        b.NotifyOffMethod = "ToggleOff";
        b.UseChangeSpriteName = true;
        b.IgnoreHoverState = false;
        b.SpriteName_Normal = "normal";
        b.SpriteName_Hover = "hover";
        b.SpriteName_Press = "press";
        b.BtnBGs.Add(b.gameObject.AddComponent<UISprite>());
        b.gameObject.AddComponent<BoxCollider>();
    });

    [Fact]
    public void ToggleGroupStaysExclusiveAndSelectButtonsFollowTheirMode()
    {
        var log = NewLog();
        var b1 = Toggle("Btn_01", log);
        var b2 = Toggle("Btn_02", log);
        var b3 = Toggle("Btn_03", log);
        // Clicking b2 reports "off Btn_01" before "on Btn_02". A second click on the toggled b2
        // reports nothing.
        UICamera.StandInClick(b1.gameObject);
        UICamera.StandInClick(b2.gameObject);
        UICamera.StandInClick(b2.gameObject);
        Assert.Equal(new[] { false, true, false }, new[] { b1.IsToggled, b2.IsToggled, b3.IsToggled });
        Assert.Equal(new[] { "on Btn_01", "off Btn_01", "on Btn_02" }, log.Got);
        // The pointer is still over b2 after the click, so it shows the hover sprite. Clearing the
        // hover reveals "press" for the toggled button and "normal" for the others.
        Assert.Equal("hover", b2.BtnBGs[0].spriteName);
        UICamera.StandInHover(null);
        Assert.Equal("press", b2.BtnBGs[0].spriteName);
        Assert.Equal("normal", b1.BtnBGs[0].spriteName);

        var example = Obj("Example").AddComponent<GroupToggleBtnExample>();
        // After the example's init button is clicked and two frames run, the group's toggled
        // button moves from b2 to b3.
        UICamera.StandInClick(Button("Btn_Init", example).gameObject);
        Player.Frames(2);
        Assert.True(b3.IsToggled);
        Assert.False(b2.IsToggled);

        var commander = Scripted<SelectButtonCommander>("Commander", c =>
        {
            // The template lives under Prefabs. The commander copies it into its grid of four per
            // line.
            var template = Obj("Choice", Prefabs.transform);
            var sb = template.AddComponent<SelectButtonBase>();
            sb.Sprite = template.AddComponent<UISprite>();
            sb.SpriteName_Normal = "off";
            sb.SpriteName_Press = "on";
            sb.SpriteName_Hover = "over";
            c.ButtonTemplate = template;
            c.Grid = c.gameObject.AddComponent<UIGrid>();
            c.Grid.maxPerLine = 4;
            c.NotifyTarget = log.gameObject;
            c.NotifyMethod_Select = "Picked";
        });
        var tester = Obj("Tester").AddComponent<TestCode_SBC>();
        tester.Script = commander;
        // Alpha1 on the test script builds eight buttons, read after the key is released.
        Player.PressKey(KeyCode.Alpha1);
        Player.Frame();
        Player.ReleaseKey(KeyCode.Alpha1);
        Player.Frame();
        var buttons = commander.AllButtons;
        Assert.Equal(8, buttons.Count);
        // Index 5 with four per line sits at column 1, row 1. With UIGrid's default 200 by 200
        // cells, that is (200, -200).
        Assert.Equal(new Vector3(200, -200, 0), buttons[5].transform.localPosition);

        // In this mode, clicking button 2 after button 0 replaces the selection rather than adding
        // to it.
        UICamera.StandInClick(buttons[0].gameObject);
        UICamera.StandInClick(buttons[2].gameObject);
        Assert.Equal(new[] { buttons[2] }, commander.SelectedButtons);
        Assert.Equal("over", buttons[2].Sprite.spriteName);
        UICamera.StandInHover(null);
        Assert.Equal("on", buttons[2].Sprite.spriteName);
        Assert.Equal("off", buttons[0].Sprite.spriteName);
        // Copies are named after the template with their index, so button 2 reports as Choice_2.
        Assert.Equal("pick Choice_2", log.Got[log.Got.Count - 1]);

        // After Alpha3, a click adds to the selection: buttons 2 and 5 stay selected together.
        Player.PressKey(KeyCode.Alpha3);
        Player.Frame();
        UICamera.StandInClick(buttons[5].gameObject);
        Assert.Equal(new[] { buttons[2], buttons[5] }, commander.SelectedButtons);
        // PressedButton holds a button only while it is held down.
        UICamera.StandInPress(buttons[1].gameObject, true);
        Assert.Same(buttons[1], commander.PressedButton);
        UICamera.StandInPress(buttons[1].gameObject, false);
        Assert.Null(commander.PressedButton);
        // Switching to Radio leaves a single selection: buttons[1], the button pressed last.
        commander.SetSelectType(SelectButtonCommander.SelectType.Radio);
        Assert.Equal(new[] { buttons[1] }, commander.SelectedButtons);
    }

    [Fact]
    public void SelectButtonsUnderACommanderRegisterThemselvesInStart()
    {
        var commander = Obj("Group").AddComponent<SelectButtonCommander>();
        var a = Scripted<SelectButtonBase>("A", b => b.AutoRegister = true, commander.transform);
        var b = Scripted<SelectButtonBase>("B", x => x.AutoRegister = true, commander.transform);
        // The buttons join the commander in Start, so a frame must pass before the clicks.
        // Clicking a and then b leaves only b toggled.
        Player.Frame();
        UICamera.StandInClick(a.gameObject);
        UICamera.StandInClick(b.gameObject);
        Assert.Equal((false, true), (a.IsToggled, b.IsToggled));
    }

    [Fact]
    public void TriggerNotifierIgnoresItsFirstMomentAndALongPressCancelsTheClick()
    {
        var log = NewLog();
        var trigger = Scripted<TriggerEventNotifier>("Trigger", t =>
        {
            t.Targets.Add(log.gameObject);
            t.NotifyMethod_Click = "Note";
            t.NotifyMethod_DurationOnPress = "Long";
            t.PressNotifyDuration = 0.5f;
        });
        // The first click, made at time zero, is dropped. The same click 0.15 s later is reported.
        UICamera.StandInClick(trigger.gameObject);
        Assert.Empty(log.Got);
        Seconds(0.15f);
        UICamera.StandInClick(trigger.gameObject);
        Assert.Equal(new[] { "note Trigger" }, log.Got);

        // A 0.3 s press is shorter than the 0.5 s PressNotifyDuration, so releasing it counts as a
        // click. Waiting afterwards brings no long-press report.
        UICamera.StandInPress(trigger.gameObject, true);
        Seconds(0.3f);
        UICamera.StandInPress(trigger.gameObject, false);
        Assert.Equal(new[] { "note Trigger", "note Trigger" }, log.Got);
        Seconds(0.6f);
        Assert.Equal(2, log.Got.Count);

        // A 0.6 s press passes the 0.5 s threshold. It reports "long" and no click, which leaves
        // three entries.
        UICamera.StandInPress(trigger.gameObject, true);
        Seconds(0.6f);
        UICamera.StandInPress(trigger.gameObject, false);
        Player.Frame();
        Assert.Equal("long Trigger", log.Got[2]);
        Assert.Equal(3, log.Got.Count);
    }

    [Fact]
    public void NguiNotifierSendsDragsLongPressesAndDropsClicksWhileLocked()
    {
        var log = NewLog();
        // Builds a send entry aimed at the Log. The default value type sends the handle's own
        // name.
        NGUITriggerNotifier.SendField To(string method, NGUITriggerNotifier.SendField.SendValueType type = NGUITriggerNotifier.SendField.SendValueType.SelfGameObjName) =>
            new NGUITriggerNotifier.SendField(log.gameObject, type, method);
        var handle = Scripted<NGUITriggerNotifier>("Handle", n =>
        {
            n.EnableDetectDragEvent = true;
            n.PressNotifyDuration = 0.5f;
            n.OnClickSend.Add(To("Named"));
            n.OnDragStartSend.Add(To("Named"));
            n.OnDraggingSend.Add(To("Dragging", NGUITriggerNotifier.SendField.SendValueType.OnDragV2Delta));
            n.OnDragEndSend.Add(To("Named"));
            n.OnDurationPressSend.Add(To("Long", NGUITriggerNotifier.SendField.SendValueType.SelfGameObj));
        });
        // The first click at time zero is dropped. After 0.25 s the click sends "Handle".
        UICamera.StandInClick(handle.gameObject);
        Assert.Empty(log.Got);
        Seconds(0.25f);
        UICamera.StandInClick(handle.gameObject);
        // The first drag of 10 sends only the drag-start name. The second drag sends its delta, 7.
        // Releasing the press sends the drag-end name.
        UICamera.StandInDrag(handle.gameObject, new Vector2(10, 0));
        UICamera.StandInDrag(handle.gameObject, new Vector2(7, 0));
        UICamera.StandInPress(handle.gameObject, false);
        Assert.Equal(new[] { "Handle", "Handle", "drag 7", "Handle" }, log.Got);

        Seconds(0.25f);
        // After another 0.25 s, a 0.6 s press passes the 0.5 s duration. SelfGameObj passes the
        // object, which Long logs by name.
        UICamera.StandInPress(handle.gameObject, true);
        Seconds(0.6f);
        Assert.Equal("long Handle", log.Got[4]);
    }

    [Fact]
    public void GeometryPagesTurnByCallAndByMouseDrag()
    {
        var log = NewLog();
        var geo = Scripted<NGUIGeometryTypeUI>("Pages", g =>
        {
            // Four faces set 90° apart; page n sits at n × 90° about y.
            g.Edge = 4;
            g.ScreenHeight = 1080;
            g.RotateDuration = 0.3f;
        });
        geo.RegisterOnChangeIndexCallBack(log);
        // Init reports page 0 with three objects on display. The fourth face, index 2, sits
        // opposite page 0 and is inactive.
        geo.Init();
        Assert.Equal(new[] { "page 0 of 3", "rotated" }, log.Got);
        Assert.Equal(4, geo.Objects.Count);
        Assert.False(geo.Objects[2].activeSelf);

        // Rotating from 0 to 2 reports page 1 on the way, then page 2, then "rotated", and ends at
        // 180°.
        geo.RotateToIndex(2);
        Seconds(0.35f);
        Assert.Equal(new[] { "page 1 of 3", "page 2 of 3", "rotated" }, log.Got.GetRange(2, 3));
        Assert.Equal(180f, geo.GenerateCenter.localEulerAngles.y, 2);

        log.Got.Clear();
        // From x 1400 the drag covers 1152 px, which is 0.6 of a 1920 px wide page. That moves the
        // index from 2 to 2.6.
        PressAndDragTo(1400 - 1152);
        Assert.Equal(2.6f, geo.CurFloatIndex, 3);
        Player.ReleaseKey(KeyCode.Mouse0);
        Player.Frame();
        Seconds(0.35f);
        // On release, 2.6 settles on page 3, which is 270° about y. Here "drag end" comes before
        // "rotated", because the rotation takes 0.3 s.
        Assert.Equal(new[] { "drag start", "page 3 of 3", "drag end", "rotated" }, log.Got);
        Assert.Equal(270f, geo.GenerateCenter.localEulerAngles.y, 2);
    }

    // A mouse press at x 1500 that moves to 1400, then to x, a frame each.
    static void PressAndDragTo(float x)
    {
        // Every step takes a frame so that the press, the start of the drag and the drag to x are
        // each seen on a separate frame.
        Input.mousePosition = new Vector3(1500, 500, 0);
        Player.PressKey(KeyCode.Mouse0);
        Player.Frame();
        Input.mousePosition = new Vector3(1400, 500, 0);
        Player.Frame();
        Input.mousePosition = new Vector3(x, 500, 0);
        Player.Frame();
    }

    [Fact]
    public void QuickShortDragFlipsAPageAndReportsIt()
    {
        var log = NewLog();
        var geo = Scripted<NGUIGeometryTypeUI>("Pages", g =>
        {
            g.Edge = 4;
            g.ScreenHeight = 1080;
            g.ChangePageWhenDrag = true;
            // With a zero duration the turn finishes inside the release frame, so "rotated" is
            // reported before "drag end".
            g.RotateDuration = 0;
        });
        geo.RegisterOnChangeIndexCallBack(log);
        geo.Init();
        log.Got.Clear();

        // A fifth of a page, released at once, flips to the next page.
        PressAndDragTo(1400 - 384);
        Player.ReleaseKey(KeyCode.Mouse0);
        Player.Frame();
        Assert.Equal(1, geo.CurIndex);
        Assert.Equal(new[] { "drag start", "page 1 of 3", "rotated", "drag end" }, log.Got);
    }

    [Fact]
    public void ModelIsDraggedAfterALongPressAndTurnedByAMouseSwipe()
    {
        var model = Obj("Model");
        // Init moves the model's child under a YRotate node, which is where part is found below.
        Obj("Part", model.transform).AddComponent<BoxCollider>();
        var ctrl = Scripted<NGUIModelTransformCtrller>("Ctrl", c => { c.EffectObj = model; c.OnMovePressDuration = 0.3f; });
        ctrl.Init();
        var part = model.transform.Find("YRotate/Part").gameObject;

        Input.mousePosition = new Vector3(960, 540, 0);
        Player.PressKey(KeyCode.Mouse0);
        // Both the mouse button and the UICamera press are held. Past the 0.3 s
        // OnMovePressDuration, the state becomes Drag and the model grows to about 1.1 scale.
        UICamera.StandInPress(part, true);
        Seconds(0.45f);
        Assert.Equal(NGUIModelTransformCtrller.State.Drag, ctrl.CurrentState);
        Assert.InRange(model.transform.localScale.x, 1.09f, 1.11f);
        Input.mousePosition = new Vector3(1440, 540, 0);
        Player.Frame();
        // Moving 480 px right is a quarter of the 1920 px width. Scaled by 2 units per 1080 px of
        // height across 1920 px, that gives about 0.889 units.
        Assert.Equal(480f / 1920f * (2f / 1080f * 1920f), model.transform.localPosition.x, 3);
        Player.ReleaseKey(KeyCode.Mouse0);
        UICamera.StandInPress(part, false);
        Seconds(0.3f);
        // Releasing returns the state to Idle, and the scale eases back to 1 within 0.3 s.
        Assert.Equal(NGUIModelTransformCtrller.State.Idle, ctrl.CurrentState);
        Assert.Equal(1f, model.transform.localScale.x, 3);

        // Holding only the mouse button, with no UICamera press on the model, and moving the
        // pointer puts the controller in Rotate. A further swipe left turns the model to 90° about
        // y.
        Player.PressKey(KeyCode.Mouse0);
        Player.Frame();
        Input.mousePosition = new Vector3(960, 540, 0);
        Player.Frame();
        Assert.Equal(NGUIModelTransformCtrller.State.Rotate, ctrl.CurrentState);
        Input.mousePosition = new Vector3(480, 540, 0);
        Player.Frame();
        Assert.Equal(90f, model.transform.localEulerAngles.y, 2);
        Player.ReleaseKey(KeyCode.Mouse0);
        Seconds(0.3f);
        Assert.Equal(NGUIModelTransformCtrller.State.Idle, ctrl.CurrentState);
    }

    [Fact]
    public void PanelStatesSwitchTheirObjectsAndDepthsOnTheTestKeys()
    {
        // Each state gets a panel at the given depth and an onboard popup panel at an offset of 2,
        // so the title popup lands at 10 + 2 = 12.
        PanelStateBase State(string name, int depth)
        {
            return Scripted<PanelStateBase>(name, p =>
            {
                p.gameObject.AddComponent<UIPanel>().depth = depth;
                p.OnBoardPanels.Add(new PanelDepthValue { Panel = Obj("Popup", p.transform).AddComponent<UIPanel>(), Offset = 2 });
            });
        }
        var title = State("Panel_Title", 10);
        var menu = State("Panel_MainMenu", 20);
        var hud = Obj("HUD");
        var banner = Obj("Banner");
        menu.HideObjectsWhenActive.Add(banner);
        var states = Scripted<PanelStatePattenBase>("States", s =>
        {
            s.PanelState = new List<PanelStateBase> { title, menu };
            s.OtherPanel = new List<GameObject> { hud };
            // Each list covers the states in order and then the other panels: title, menu, hud.
            // State 0 shows title and hud; state 1 shows only menu.
            s.CorrOC = new List<PanelStatePattenBase.OC>
            {
                new PanelStatePattenBase.OC { List = new List<bool> { true, false, true } },
                new PanelStatePattenBase.OC { List = new List<bool> { false, true, false } },
            };
        });
        // Both state objects start inactive until a key picks a state.
        Assert.False(title.gameObject.activeSelf || menu.gameObject.activeSelf);
        Obj("Tester").AddComponent<PSTestCode>().Script = states;

        Player.PressKey(KeyCode.Alpha1);
        Player.Frame();
        Assert.True(title.gameObject.activeSelf && hud.activeSelf);
        Assert.False(menu.gameObject.activeSelf);
        Assert.Equal(12, title.OnBoardPanels[0].Panel.depth);
        // MaxDepth follows the highest onboard panel, 12, not the base depth 10.
        Assert.Equal(12, title.MaxDepth);

        Player.PressKey(KeyCode.Alpha2);
        Player.Frame();
        Assert.True(menu.gameObject.activeSelf);
        Assert.False(title.gameObject.activeSelf || hud.activeSelf);
        // A banner listed in HideObjectsWhenActive stays hidden while the menu is active.
        Assert.True(menu.IsInit);
        Assert.False(banner.activeSelf);
        // The state is named without its "Panel_" prefix. The checks run with no frame in between,
        // so ending the state hides the menu and restores the banner at once.
        states.StartCoroutine(states.EndPanelState("MainMenu"));
        Assert.False(menu.gameObject.activeSelf);
        Assert.True(banner.activeSelf);

        Player.ReleaseKey(KeyCode.Alpha2);
        Player.Frame();
        // Alpha2 is released and pressed again to bring the menu back, which hides the banner
        // again.
        Player.PressKey(KeyCode.Alpha2);
        Player.Frame();
        Assert.True(menu.gameObject.activeSelf);
        Assert.False(banner.activeSelf);
    }
}
