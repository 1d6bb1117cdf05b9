/*
 * Exercises two ways of building NGUI widgets under a parent transform. One is a reader that turns
 * bracketed markup blocks into labels, sprites and textures stacked down the page. The other is a
 * JSON reader that exports an existing widget tree and rebuilds it under another object. Atlases
 * and templates are placed under the inactive Prefabs holder from NguiWorld, so they exist like
 * assets but never run in the scene. The markup test parses, checks sizes and positions, parses
 * again to check reuse and wrapping, then clears. The JSON test builds a screen by hand, exports
 * it, regenerates it into another object and clicks the copy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// Markup and JSON to NGUI layout.
public class NguiLayoutTests : NguiWorld
{
    /// <summary>
    /// Target for button clicks; the controller in the JSON test is given the method name "Picked",
    /// so the method is reached by name and can stay private.
    /// </summary>
    class Receiver : MonoBehaviour
    {
        /// <summary>
        /// Keeps every name passed in, in call order, so a test can check both which messages
        /// arrived and how many.
        /// </summary>
        public readonly List<string> Got = new List<string>();
        void Picked(string name) => Got.Add(name);
    }

    /// <summary>
    /// Atlas holding one sprite of the given size; the reader scales from this size, so the 100 by
    /// 50 "icon" shown 300 wide is expected to be 150 high.
    /// </summary>
    UIAtlas Atlas(string name, string sprite, int w, int h)
    {
        var atlas = Obj(name, Prefabs.transform).AddComponent<UIAtlas>();
        atlas.spriteList.Add(new UISpriteData { name = sprite, width = w, height = h });
        return atlas;
    }

    /// <summary>
    /// The reader is built through Scripted, so its templates, atlases, images and parent are all
    /// set while the object is inactive. ActiveParent receives the parsed widgets, and index 0 of
    /// Atlases and Images is what the atlasindex and imageindex tags select.
    /// </summary>
    SimulateReaderBase Reader(Transform doc) => Scripted<SimulateReaderBase>("Reader", r =>
    {
        r.TextTemplate = Obj("Text", Prefabs.transform);
        r.TextTemplate.AddComponent<UILabel>();
        r.SpriteTemplate = Obj("Sprite", Prefabs.transform);
        r.SpriteTemplate.AddComponent<UISprite>();
        r.TextureTemplate = Obj("Texture", Prefabs.transform);
        r.TextureTemplate.AddComponent<UITexture>();
        r.Atlases = new[] { Atlas("Icons", "icon", 100, 50) };
        // The texture is 2000 by 500, four times wider than high; at the default width of 1000 it
        // is expected to be 250 high.
        r.Images = new[] { new Texture2D(2000, 500) };
        r.ActiveParent = doc;
    });

    [Fact]
    public void MarkupBecomesWidgetsLaidOutDownThePage()
    {
        var doc = Obj("Doc");
        var reader = Reader(doc.transform);
        // The third of the five blocks carries the skip tag, so only two labels result, and the
        // remaining blocks are laid out in document order.
        reader.ParseText(
            "【BeginText】【fontsize=20】【color=255,0,0】Title line【EndText】" +
            "【BeginImage】【atlasindex=0】【width=300】icon【EndImage】" +
            "【BeginText】【skip】not shown【EndText】" +
            "【BeginText】【height=60】【yoffset=-10】【align=center】【effect=outline,2,3】Body text【EndText】" +
            "【BeginImage】【imageindex=0】【depth=4】【EndImage】");

        var labels = doc.GetComponentsInChildren<UILabel>();
        var sprite = doc.GetComponentInChildren<UISprite>();
        var texture = doc.GetComponentInChildren<UITexture>();
        Assert.Equal(2, labels.Length);
        Assert.Equal("Title line", labels[0].text);
        Assert.Equal(20, labels[0].fontSize);
        Assert.Equal((Color)new Color32(255, 0, 0, 255), labels[0].color);
        // With no width tag the title fills the default field width of 1000, and its height
        // follows the font size of 20.
        Assert.Equal(new Vector2(1000, 20), new Vector2(labels[0].width, labels[0].height));
        Assert.Equal(0f, labels[0].transform.localPosition.y);

        Assert.Equal("icon", sprite.spriteName);
        Assert.Equal(new Vector2(300, 150), new Vector2(sprite.width, sprite.height));
        // Each block is placed below the one before it, so the vertical positions only fall: 0 for
        // the title, then -25, -190 and -255.
        Assert.Equal(-25f, sprite.transform.localPosition.y);

        Assert.Equal("Body text", labels[1].text);
        // A fixed height tag is expected to switch the label to clamped overflow, so text beyond
        // 60 units is cut off instead of growing the label.
        Assert.Equal(UILabel.Overflow.ClampContent, labels[1].overflowMethod);
        Assert.Equal(60, labels[1].height);
        Assert.Equal(NGUIText.Alignment.Center, labels[1].alignment);
        Assert.Equal(UILabel.Effect.Outline, labels[1].effectStyle);
        Assert.Equal(new Vector2(2, 3), labels[1].effectDistance);
        Assert.Equal(-190f, labels[1].transform.localPosition.y);

        // The image block gives no size, so the texture takes the full width of 1000 and keeps the
        // 4:1 ratio of its source.
        Assert.Equal(new Vector2(1000, 250), new Vector2(texture.width, texture.height));
        Assert.Equal(4, texture.depth);
        Assert.Equal(-255f, texture.transform.localPosition.y);
        Assert.Equal(UIWidget.Pivot.Top, texture.pivot);

        // A second parse replaces the previous layout: a label from the first parse is reused
        // instead of a new one being made, and the sprite is gone.
        reader.ParseText("【BeginText】A long line of text that wraps past the field width of three hundred【EndText】");
        var reused = doc.GetComponentInChildren<UILabel>();
        Assert.Single(doc.GetComponentsInChildren<UILabel>());
        Assert.Null(doc.GetComponentInChildren<UISprite>());
        Assert.Contains(reused, labels);
        // Narrowing the field to 300 makes the same sentence wrap; five rows of 32 units give the
        // expected height of 160.
        reader.FieldWidth = 300;
        reader.ParseText("【BeginText】A long line of text that wraps past the field width of three hundred【EndText】");
        Assert.Equal(5 * 32, doc.GetComponentInChildren<UILabel>().height);

        // Clear must remove every widget the reader made, including inactive ones, which
        // GetComponentsInChildren(true) would still find.
        reader.Clear();
        Assert.Empty(reader.GetComponentsInChildren<UIWidget>(true));
    }

    [Fact]
    public void UIGoesToJsonAndIsRebuiltFromIt()
    {
        // Receives the icon's click; its list is checked after clicking the rebuilt copy, not the
        // source.
        var receiver = Obj("Receiver").AddComponent<Receiver>();
        var atlas = Atlas("Icons", "star", 64, 64);
        var photo = new Texture2D(640, 480) { name = "photo" };
        var font = new Font("Serif");

        var screen = Obj("Screen");
        var panel = screen.AddComponent<UIPanel>();
        panel.depth = 3;
        panel.alpha = 0.8f;
        var bg = Widget<UITexture>("Bg", screen.transform);
        bg.mainTexture = photo;
        // MakePixelPerfect sizes the background to its 640 by 480 texture, and the copy must come
        // back at that size.
        bg.MakePixelPerfect();
        bg.depth = 1;
        var icon = Widget<UISprite>("Icon", screen.transform, 64, 64);
        icon.atlas = atlas;
        icon.spriteName = "star";
        icon.transform.localPosition = new Vector3(100, 50, 0);
        icon.transform.localEulerAngles = new Vector3(0, 0, 30);
        icon.pivot = UIWidget.Pivot.Left;
        icon.gameObject.AddComponent<BoxCollider>().size = new Vector3(64, 64, 0);
        // Because SendValueType is Name, the controller sends the clicked object's name to Picked
        // on the receiver.
        var btn = icon.gameObject.AddComponent<JsonSimulateReaderBtnCtrller>();
        btn.SendTarget = receiver.gameObject;
        btn.SendMethodName = "Picked";
        btn.SendValueType = SimulateReaderBtn.ValueType.Name;
        var caption = Widget<UILabel>("Caption", screen.transform, 300, 40);
        caption.text = "Hello";
        caption.fontSize = 24;
        caption.spacingX = 1;
        caption.spacingY = 2;
        caption.trueTypeFont = font;
        caption.alignment = NGUIText.Alignment.Right;
        caption.effectStyle = UILabel.Effect.Outline;
        caption.color = Color.green;
        // A plain object with no widget and scale 2, so the round trip must also carry nodes that
        // are not widgets, with their transforms.
        var group = Obj("Group", screen.transform);
        group.transform.localScale = new Vector3(2, 2, 1);
        Widget<UILabel>("Inner", group.transform).text = "inside";

        var source = Scripted<JsonSimulateReader>("Source", r => r.DataPanel = screen.transform);
        // UpdateUIToData reads the tree under DataPanel first; ParseDataToJson then writes
        // JsonString and fills Images, Atlases and Fonts with each asset that is used, once each.
        source.UpdateUIToData();
        source.ParseDataToJson();
        Assert.Contains("\"Caption\"", source.JsonString);
        Assert.Equal(new Texture[] { photo }, source.Images);
        Assert.Equal(new[] { atlas }, source.Atlases);
        Assert.Equal(new[] { font }, source.Fonts);

        var copy = Obj("Copy");
        // The target gets the same asset lists the source produced, since the JSON refers to
        // assets instead of holding them.
        var target = Scripted<JsonSimulateReader>("Target", r =>
        {
            r.DataPanel = copy.transform;
            r.Images = new List<Texture> { photo };
            r.Atlases = new List<UIAtlas> { atlas };
            r.Fonts = new List<Font> { font };
        });
        target.GenerateUI(source.JsonString);

        // GenerateUI gives DataPanel the exported root's name, so "Copy" becomes "Screen".
        Assert.Equal("Screen", copy.name);
        Assert.Equal(3, copy.GetComponent<UIPanel>().depth);
        Assert.Equal(0.8f, copy.GetComponent<UIPanel>().alpha, 3);
        var bg2 = copy.transform.Find("Bg").GetComponent<UITexture>();
        Assert.Same(photo, bg2.mainTexture);
        Assert.Equal(new Vector2(640, 480), new Vector2(bg2.width, bg2.height));
        var icon2 = copy.transform.Find("Icon").GetComponent<UISprite>();
        Assert.Same(atlas, icon2.atlas);
        Assert.Equal("star", icon2.spriteName);
        Assert.Equal(UIWidget.Pivot.Left, icon2.pivot);
        Assert.Equal(new Vector3(100, 50, 0), icon2.transform.localPosition);
        Assert.Equal(30f, icon2.transform.localEulerAngles.z, 3);
        Assert.Equal(new Vector3(64, 64, 0), icon2.GetComponent<BoxCollider>().size);
        var caption2 = copy.transform.Find("Caption").GetComponent<UILabel>();
        Assert.Equal("Hello", caption2.text);
        Assert.Equal(24, caption2.fontSize);
        Assert.Equal(2, caption2.spacingY);
        Assert.Same(font, caption2.trueTypeFont);
        Assert.Equal(NGUIText.Alignment.Right, caption2.alignment);
        Assert.Equal(UILabel.Effect.Outline, caption2.effectStyle);
        Assert.Equal(Color.green, caption2.color);
        Assert.Equal("inside", copy.transform.Find("Group/Inner").GetComponent<UILabel>().text);
        Assert.Equal(new Vector3(2, 2, 1), copy.transform.Find("Group").localScale);

        // A click on the rebuilt icon must reach the original receiver, which shows that the
        // button's target and method survived the JSON.
        UICamera.StandInClick(icon2.gameObject);
        Assert.Equal(new[] { "Icon" }, receiver.Got);

        // Clear removes the generated children and gives DataPanel its own name back.
        target.Clear();
        Assert.Equal("Copy", copy.name);
        Assert.Equal(0, copy.transform.childCount);
    }
}
