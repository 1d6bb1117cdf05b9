using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// NGUI widgets show what they are given and answer their buttons.
public class NguiWidgetTests : NguiWorld
{
    /// <summary>
    /// Builds a message window whose display panel, labels and three button panels all exist before
    /// it wakes, with OK and Cancel under the OKCancel panel. Out parameters cannot be used inside
    /// a lambda, so the buttons are held in locals first and copied out after Scripted returns.
    /// </summary>
    MessageWindowBase MessageWindow(out UIButton ok, out UIButton cancel)
    {
        UIButton okButton = null, cancelButton = null;
        var window = Scripted<MessageWindowBase>("MessageWindow", w =>
        {
            w.DisplayPanel = Obj("Display", w.transform);
            w.Panel = w.DisplayPanel.AddComponent<UIPanel>();
            w.TitleObj = Obj("Title", w.DisplayPanel.transform);
            w.Label_Title = w.TitleObj.AddComponent<UILabel>();
            w.Label_TextInfo = Widget<UILabel>("Info", w.DisplayPanel.transform);
            w.Panel_OKOnly = Obj("OKOnly", w.DisplayPanel.transform);
            w.Panel_YesNo = Obj("YesNo", w.DisplayPanel.transform);
            w.Panel_OKCancel = Obj("OKCancel", w.DisplayPanel.transform);
            // Each button calls the window's BtnClick with its own object name, so "Btn_OK" and
            // "Btn_Cancel" are the values the window receives.
            okButton = Button("Btn_OK", w, w.Panel_OKCancel.transform);
            cancelButton = Button("Btn_Cancel", w, w.Panel_OKCancel.transform);
            w.Label_ConfirmText = new[] { okButton.gameObject.AddComponent<UILabel>() };
            w.Label_CancelText = new[] { cancelButton.gameObject.AddComponent<UILabel>() };
        });
        ok = okButton;
        cancel = cancelButton;
        return window;
    }

    [Fact]
    public void MessageWindowShowsItsTextAndAnswersOk()
    {
        var results = new List<bool>();
        var window = MessageWindow(out var ok, out var cancel);
        // A new window stays hidden until ShowMsg is called.
        Assert.False(window.IsEnable);

        window.ShowMsg(MsgShowType.FadeToFade, MsgBtnType.OKCancel, "Notice", "Saved.\nUpload now?", "Upload", "Later", results.Add);
        Assert.True(window.IsEnable);
        Assert.True(window.Panel_OKCancel.activeSelf);
        Assert.False(window.Panel_OKOnly.activeSelf || window.Panel_YesNo.activeSelf);
        Assert.Equal("Notice", window.Label_Title.text);
        Assert.Equal("Saved.\nUpload now?", window.Label_TextInfo.text);
        // The expected info width is 20 plus 8 per character of the longest line; "Upload now?"
        // has 11 characters, giving 108.
        Assert.Equal(20 + 11 * 8, window.Label_TextInfo.width);
        Assert.Equal("Upload", window.Label_ConfirmText[0].text);
        Assert.Equal("Later", window.Label_CancelText[0].text);
        // Once the 0.15 s fade-in has passed, the panel is fully opaque.
        Seconds(0.15f);
        Assert.Equal(1f, window.Panel.alpha);

        // OK and Cancel are clicked in the same frame, and only the first answer counts, so the
        // result list holds a single true.
        UICamera.StandInClick(ok.gameObject);
        UICamera.StandInClick(cancel.gameObject);
        Player.Frame();
        Assert.Equal(new[] { true }, results);
        // After the fade-out the window is disabled and transparent again.
        Seconds(0.2f);
        Assert.False(window.IsEnable);
        Assert.Equal(0f, window.Panel.alpha);

        // The short overload with an empty title hides the title object and shows only the OK
        // panel.
        window.ShowMsg(MsgBtnType.OKOnly, "", "Done", results.Add);
        Assert.False(window.TitleObj.activeSelf);
        Assert.True(window.Panel_OKOnly.activeSelf);
    }

    [Fact]
    public void MessageOpenedFromAnAnswerTakesItsOwnAnswer()
    {
        var results = new List<bool>();
        var window = MessageWindow(out var ok, out var cancel);
        // The answer to the first message asks a second question in the same window.
        window.ShowMsg(MsgShowType.FadeToFade, MsgBtnType.OKCancel, "", "Upload now?", "OK", "Later", r =>
        {
            // This callback runs while the window is still closing the first message, and it opens
            // the second message in the same window.
            results.Add(r);
            window.ShowMsg(MsgShowType.FadeToFade, MsgBtnType.OKCancel, "", "Again?", "OK", "No", results.Add);
        });
        Seconds(0.15f);

        // After OK and 0.3 s the window is still enabled with the second text, so the first
        // message's closing must not hide the second one.
        UICamera.StandInClick(ok.gameObject);
        Seconds(0.3f);
        Assert.True(window.IsEnable);
        Assert.Equal("Again?", window.Label_TextInfo.text);
        // Cancel answers the second message, so the callbacks arrive as true, then false.
        UICamera.StandInClick(cancel.gameObject);
        Seconds(0.3f);
        Assert.Equal(new[] { true, false }, results);
    }

    [Fact]
    public void LoadingShowsProgressOnItsLabelsBarsAndSprites()
    {
        UILabel percent = null;
        UISprite fill = null;
        UISlider bar = null;
        // Each list has one entry, so a single progress value is spread to a label, a sprite fill
        // and a slider.
        var loading = Scripted<NGUILoadingBase>("Loading", l =>
        {
            l.Panel = Obj("Panel", l.transform).AddComponent<UIPanel>();
            percent = Widget<UILabel>("Percent", l.Panel.transform);
            fill = Widget<UISprite>("Fill", l.Panel.transform);
            bar = Obj("Bar", l.Panel.transform).AddComponent<UISlider>();
            l.ProgressLabels = new List<UILabel> { percent };
            l.ProgressSpriteSliders = new List<UISprite> { fill };
            l.ProgressSliders = new List<UISlider> { bar };
            l.LoadingTextLabels = new List<UILabel> { Widget<UILabel>("Text", l.Panel.transform) };
            l.LoadingTypes = new[] { Obj("Circle", l.Panel.transform), Obj("Line", l.Panel.transform) };
        });
        loading.SetActive(true);
        // Index 1 shows the second loading object and keeps the first inactive.
        loading.SetLoadingType(1);
        // 0.456 appears as "45.6" on the label, a percentage with one decimal, and as 0.456 on
        // both the fill and the slider.
        loading.Progress = 0.456f;
        loading.SetLoadingText("Downloading");
        Assert.True(loading.Panel.gameObject.activeSelf);
        Assert.Equal("45.6", percent.text);
        Assert.Equal(0.456f, fill.fillAmount, 3);
        Assert.Equal(0.456f, bar.value, 3);
        Assert.Equal("Downloading", loading.LoadingTextLabels[0].text);
        Assert.False(loading.LoadingTypes[0].activeSelf);
        Assert.True(loading.LoadingTypes[1].activeSelf);
        // Values above 1 are clamped, so 3 shows as "100.0".
        loading.Progress = 3f;
        Assert.Equal("100.0", percent.text);
        // Hiding turns off both the panel and the selected loading object.
        loading.SetActive(false);
        Assert.False(loading.Panel.gameObject.activeSelf);
        Assert.False(loading.LoadingTypes[1].activeSelf);
    }

    [Fact]
    public void NumberLabelCountsUpWithItsScaleTweenAndSpriteDigitsFollow()
    {
        // HideAction SetZeroNum and a step of 0.1 s per number are set before Init, so the label
        // starts at "0".
        var counter = Scripted<UILabelNumAniUpdateBase>("Score", c =>
        {
            c.gameObject.AddComponent<UILabel>();
            c.HideAction = UILabelNumAniUpdateBase.HideActionType.SetZeroNum;
            c.IntervalDuration = 0.1f;
        });
        counter.Init();
        Assert.Equal("0", counter.Label.text);
        // Counting to 3 shows "1" after one frame while the scale tween enlarges the label. Steps
        // of 0.1 s reach "3" by 0.35 s, and the scale is back at 1 after another 0.2 s.
        counter.UpdateNumberToNumber(3);
        Player.Frame();
        Assert.Equal("1", counter.Label.text);
        Assert.InRange(counter.transform.localScale.x, 1.5f, 2f);
        Seconds(0.35f);
        Assert.Equal("3", counter.Label.text);
        Seconds(0.2f);
        Assert.Equal(1f, counter.transform.localScale.x, 3);

        var digits = Scripted<SpriteNumberUICtrller>("Digits", d =>
            d.sprite_Numbers = new[] { Widget<UISprite>("D0", d.transform), Widget<UISprite>("D1", d.transform), Widget<UISprite>("D2", d.transform), Widget<UISprite>("D3", d.transform) });
        // Digits are written least significant first, so 305 gives 5, 0 and 3 on the first three
        // sprites; the unused fourth sprite holds 0 but is disabled.
        digits.method_SetNumber(305);
        Assert.Equal(new[] { "Number_5", "Number_0", "Number_3", "Number_0" }, System.Array.ConvertAll(digits.sprite_Numbers, s => s.spriteName));
        Assert.Equal(new[] { true, true, true, false }, System.Array.ConvertAll(digits.sprite_Numbers, s => s.enabled));
        // A negative number disables every digit sprite.
        digits.method_SetNumber(-1);
        Assert.DoesNotContain(digits.sprite_Numbers, s => s.enabled);
    }

    [Fact]
    public void SpriteAnimationRunsThroughItsAtlasesAndCallsBack()
    {
        var receiver = Obj("Receiver").AddComponent<Receiver>();
        var anim = Scripted<MultiAtlasSpriteAnimation>("Explosion", a =>
        {
            a.gameObject.AddComponent<UISprite>();
            // Atlas A lists its sprites out of order and includes one without the prefix. Only
            // names starting with "boom_" are expected, in name order across both atlases, so the
            // frames run boom_1, boom_2, boom_3.
            a.Atlases = new[] { Atlas("A", ("boom_2", 20), ("boom_1", 10), ("other", 5)), Atlas("B", ("boom_3", 31)) };
            a.PrefixName = "boom_";
            // At 10 frames per second, each frame lasts 0.1 s.
            a.Framerate = 10;
        });
        var sprite = anim.GetComponent<UISprite>();
        // Done is called on the receiver by name once the last frame has played.
        anim.method_SetCallBack(receiver.gameObject, "Done");
        anim.method_PlayAnimation();
        Player.Frame();
        Assert.Equal("boom_1", sprite.spriteName);
        // The sprite takes the width from the current frame's sprite data, which is 10 for boom_1.
        Assert.Equal(10, sprite.width);
        Seconds(0.12f);
        Assert.Equal("boom_2", sprite.spriteName);
        Seconds(0.1f);
        Assert.Equal("boom_3", sprite.spriteName);
        Assert.Equal(32, sprite.width);
        // No callback is made while the last frame is still showing; it arrives within the next
        // 0.2 s.
        Assert.Empty(receiver.Got);
        Seconds(0.2f);
        Assert.Equal(new[] { "Done" }, receiver.Got);
    }

    [Fact]
    public void BackgroundCrossFadesToTheFilteredImagesInTurn()
    {
        var day1 = new Texture2D(4, 4) { name = "bg_day_1" };
        var day2 = new Texture2D(8, 8) { name = "bg_day_2" };
        var night = new Texture2D(2, 2) { name = "bg_night" };
        var tool = Scripted<BackgroundTool>("BackgroundTool", b =>
        {
            b.Panel = Obj("Panel", b.transform);
            b.UITexture_BGBack = Widget<UITexture>("Back", b.Panel.transform);
            b.UITexture_BGFront = Widget<UITexture>("Front", b.Panel.transform);
        });
        // The tool registers itself as BackgroundTool.ins when it wakes.
        Assert.Same(tool, BackgroundTool.ins);
        tool.method_SetImages(new List<Texture2D> { day1, night, day2 });
        // method_SetBG shows the image with the matching name on the front texture straight away.
        tool.method_SetBG("night");
        Assert.Same(night, tool.UITexture_BGFront.mainTexture);

        // Dynamic mode keeps only the images whose names contain "day", in list order: day1, then
        // day2. The first is put on the back texture, fades to the front over 0.5 s, and after 1 s
        // more day2 follows.
        tool.method_SetDynamicBG("day", 0.5f, 1f);
        Player.Frame();
        Assert.Same(day1, tool.UITexture_BGBack.mainTexture);
        Seconds(0.25f);
        // Halfway through the 0.5 s fade, the front texture is only partly opaque.
        Assert.InRange(tool.UITexture_BGFront.alpha, 0.2f, 0.8f);
        Seconds(0.35f);
        Assert.Same(day1, tool.UITexture_BGFront.mainTexture);
        Assert.Equal(1f, tool.UITexture_BGFront.alpha);
        Seconds(1f);
        Assert.Same(day2, tool.UITexture_BGFront.mainTexture);
        tool.SetActive(false);
        Assert.False(tool.Panel.activeSelf);
    }

    [Fact]
    public void TipFollowsItsTargetAndMirrorsAtTheBorder()
    {
        var panel = Obj("Panel");
        var target = Widget<UISprite>("Target", panel.transform);
        var tip = Scripted<TipUIExample>("Tip", t =>
        {
            t.gameObject.AddComponent<UISprite>();
            t.OffsetFromTarget = new Vector2(100, 50);
            t.AssignTarget = target.gameObject;
        });
        // The camera matches the 1080-high root: it is orthographic with a half-height of 540 and
        // looks at the panel from z -100.
        var cam = Object.FindObjectOfType<UICamera>().cachedCamera;
        cam.orthographic = true;
        cam.orthographicSize = 540;
        cam.transform.position = new Vector3(0, 0, -100);
        // TipUIExample is expected to hide its own object on waking, so it is shown again by hand.
        Assert.True(tip.gameObject.activeSelf == false);
        tip.gameObject.SetActive(true);
        Player.Frame();
        // Once shown, the tip moves under its target's parent and sits at the target's position
        // plus the (100, 50) offset.
        Assert.Same(panel.transform, tip.transform.parent);
        Assert.Equal(new Vector3(100, 50, 0), tip.transform.localPosition);
        // At x 900 the offset would push the tip past the right border, so the offset is mirrored:
        // 900 - 100 = 800.
        target.transform.localPosition = new Vector3(900, 0, 0);
        Player.Frame();
        Assert.Equal(800f, tip.transform.localPosition.x);
    }

    [Fact]
    public void EndlessTextPlaysElementsFromItsPoolAndFreesThem()
    {
        // The element template carries an Animation with a one-second clip named
        // "Alpha_BattleText" that drives the controller's Alpha from 1 to 0.
        var tool = Scripted<AnimationShowValueTool>("AnimationShowValueTool", t =>
        {
            var element = Obj("ValueElement", Prefabs.transform);
            var ani = element.AddComponent<Animation>();
            element.AddComponent<AnimationShowValueCtrller>().Player = ani;
            var clip = new AnimationClip();
            clip.SetCurve("", typeof(AnimationShowValueCtrller), "Alpha", new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0)));
            ani.AddClip(clip, "Alpha_BattleText");
            t.ElementTemplateObj = element;
        });
        var prefab = Obj("Popup", Prefabs.transform);
        var el = prefab.AddComponent<EndlessTextElementBase>();
        el.Label_Text = Widget<UILabel>("Text", prefab.transform);
        // DefaultCount 2 creates two popup elements as children at start.
        var endless = Scripted<EndlessTextUIBase>("Endless", e => { e.Prefab_ShowObj = prefab; e.DefaultCount = 2; });
        Assert.Equal(2, endless.transform.childCount);

        endless.method_SetText("+15", Color.yellow);
        // method_SetText stores the text and color for the next show, and ShowMoveUpText starts
        // the first free element with them; without a size argument the font size is 28.
        endless.method_ShowMoveUpText(EndlessTextUIBase.ShowType.Normal, 0.5f, 0f, 80f);
        var first = endless.transform.GetChild(0).GetComponent<EndlessTextElementBase>();
        Assert.True(first.IsPlaying);
        Assert.Equal("+15", first.Label_Text.text);
        Assert.Equal(28, first.Label_Text.fontSize);
        Seconds(0.2f);
        Assert.InRange(first.Label_Text.alpha, 0.5f, 1f);
        // The overload with size 20 is expected to fill the second element, because the first is
        // still playing.
        endless.method_SetText("+3", Color.white, 20);
        Assert.Equal("+3", endless.transform.GetChild(1).GetComponent<EndlessTextElementBase>().Label_Text.text);
        // By 0.8 s in total the first element has finished and is freed, inactive again.
        Seconds(0.6f);
        Assert.False(first.IsPlaying);
        Assert.False(first.gameObject.activeSelf);
    }

    /// <summary>
    /// Atlas with the given sprites, each 16 high with its own width, kept in spriteList in the
    /// order they are passed.
    /// </summary>
    UIAtlas Atlas(string name, params (string sprite, int width)[] sprites)
    {
        var atlas = Obj(name, Prefabs.transform).AddComponent<UIAtlas>();
        foreach (var (sprite, width) in sprites) atlas.spriteList.Add(new UISpriteData { name = sprite, width = width, height = 16 });
        return atlas;
    }

    /// <summary>
    /// Target for the animation callback, which reaches Done by its method name.
    /// </summary>
    class Receiver : MonoBehaviour
    {
        public readonly List<string> Got = new List<string>();
        void Done() => Got.Add("Done");
    }
}
