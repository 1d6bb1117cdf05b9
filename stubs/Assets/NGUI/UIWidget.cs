// Replacement of the NGUI library, written for this project's build from its callers: widgets hold their values; nothing renders.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

/// Base of widgets and panels: something with an alpha and a cached transform.
public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
    public Transform cachedTransform => transform;
    public GameObject cachedGameObject => gameObject;
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth;

    public Color color { get => mColor; set => mColor = value; }
    public override float alpha { get => mColor.a; set => mColor.a = value; }
    public Pivot pivot { get => mPivot; set => mPivot = value; }
    public virtual int width { get => mWidth; set => mWidth = value; }
    public virtual int height { get => mHeight; set => mHeight = value; }
    public int depth { get => mDepth; set => mDepth = value; }
    public virtual Texture mainTexture { get => null; set { } }

    /// Snaps the position to whole units and the scale to one, as NGUI does; the subclasses then take their native size.
    public virtual void MakePixelPerfect()
    {
        var t = cachedTransform;
        var p = t.localPosition;
        t.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
        var s = t.localScale;
        t.localScale = new Vector3(Mathf.Sign(s.x), Mathf.Sign(s.y), 1f);
    }
}

public abstract class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
    public enum Flip { Nothing, Horizontally, Vertically, Both }

    [SerializeField] protected Type mType = Type.Simple;
    [SerializeField] protected Flip mFlip = Flip.Nothing;
    [SerializeField] protected float mFillAmount = 1f;

    public virtual Type type { get => mType; set => mType = value; }
    public Flip flip { get => mFlip; set => mFlip = value; }
    public float fillAmount { get => mFillAmount; set => mFillAmount = Mathf.Clamp01(value); }
}

/// One sprite of an atlas: its name and pixel rectangle.
[System.Serializable]
public class UISpriteData
{
    public string name = "Sprite";
    public int x, y, width, height;
    public int paddingLeft, paddingRight, paddingTop, paddingBottom;
}

/// A sprite sheet: the named rectangles of its texture. A scene's atlas is built in code here.
public class UIAtlas : MonoBehaviour
{
    [SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();
    public Texture texture;

    public List<UISpriteData> spriteList { get => mSprites; set => mSprites = value ?? new List<UISpriteData>(); }
    public UISpriteData GetSprite(string name) => string.IsNullOrEmpty(name) ? null : mSprites.Find(s => s != null && s.name == name);
}

public class UISprite : UIBasicSprite
{
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName = "";

    public UIAtlas atlas { get => mAtlas; set => mAtlas = value; }
    public string spriteName { get => mSpriteName; set => mSpriteName = value ?? ""; }
    public UISpriteData GetAtlasSprite() => mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
    public override Texture mainTexture { get => mAtlas != null ? mAtlas.texture : null; set { } }

    /// The widget takes its sprite's size (with padding), rounded up to even numbers as NGUI does.
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        var sp = GetAtlasSprite();
        if (sp == null || (type != Type.Simple && type != Type.Filled)) return;
        int w = sp.width + sp.paddingLeft + sp.paddingRight, h = sp.height + sp.paddingTop + sp.paddingBottom;
        if ((w & 1) == 1) ++w;
        if ((h & 1) == 1) ++h;
        width = w;
        height = h;
    }
}

public class UITexture : UIBasicSprite
{
    [SerializeField] Texture mTexture;

    public override Texture mainTexture { get => mTexture; set => mTexture = value; }

    /// The widget takes its texture's size.
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mTexture == null || type == Type.Tiled) return;
        width = mTexture.width;
        height = mTexture.height;
    }
}

/// A text widget. Nothing renders, so its printed size is measured with the engine stand-in's rule (half the font
/// size per character, a full one for wide scripts) and a resizing label takes that size.
public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline, Outline8 }
    public enum Overflow { ShrinkContent, ClampContent, ResizeHeight, ResizeFreely }

    [SerializeField] string mText = "";
    [SerializeField] int mFontSize = 16;
    [SerializeField] int mSpacingX, mSpacingY;
    [SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
    [SerializeField] int mMaxLineCount, mOverflowWidth, mOverflowHeight;
    public Font trueTypeFont;
    public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;
    public Effect effectStyle = Effect.None;
    public Vector2 effectDistance = Vector2.one;
    public Color effectColor = Color.black;

    public string text { get => mText; set { mText = value ?? ""; ProcessText(); } }
    public int fontSize { get => mFontSize; set { mFontSize = value; ProcessText(); } }
    public int spacingX { get => mSpacingX; set { mSpacingX = value; ProcessText(); } }
    public int spacingY { get => mSpacingY; set { mSpacingY = value; ProcessText(); } }
    public Overflow overflowMethod { get => mOverflow; set { mOverflow = value; ProcessText(); } }
    public int maxLineCount { get => mMaxLineCount; set { mMaxLineCount = value; ProcessText(); } }
    public int overflowWidth { get => mOverflowWidth; set { mOverflowWidth = value; ProcessText(); } }
    public int overflowHeight { get => mOverflowHeight; set { mOverflowHeight = value; ProcessText(); } }
    public override int width { get => mWidth; set { mWidth = value; ProcessText(); } }
    public override int height { get => mHeight; set { if (mOverflow != Overflow.ResizeHeight && mOverflow != Overflow.ResizeFreely) mHeight = value; } }

    /// The text broken into the lines it prints on, and the size they take.
    public string processedText { get; private set; } = "";
    public Vector2 printedSize { get; private set; }

    void ProcessText()
    {
        bool free = mOverflow == Overflow.ResizeFreely;
        int wrapWidth = free ? (mOverflowWidth > 0 ? mOverflowWidth : int.MaxValue) : mWidth;
        var lines = NGUIText.WrapText(NGUIText.StripSymbols(mText), mFontSize, mSpacingX, wrapWidth, mMaxLineCount);
        processedText = string.Join("\n", lines);
        float w = 0;
        foreach (var l in lines) w = Mathf.Max(w, NGUIText.LineWidth(l, mFontSize, mSpacingX));
        float h = lines.Count == 0 ? 0 : lines.Count * (mFontSize + mSpacingY) - mSpacingY;
        printedSize = new Vector2(w, h);
        if (free) mWidth = Mathf.Max(2, Mathf.CeilToInt(w));
        if (free || mOverflow == Overflow.ResizeHeight)
        {
            int ht = Mathf.Max(2, Mathf.CeilToInt(h));
            mHeight = free && mOverflowHeight > 0 ? Mathf.Min(ht, mOverflowHeight) : ht;
        }
    }
}

/// NGUI's text helpers: alignment, colour codes, and the measuring rule the labels use.
public static class NGUIText
{
    public enum Alignment { Automatic, Left, Center, Right, Justified }

    /// "RRGGBB" of a colour, as written between brackets in a label's text.
    public static string EncodeColor24(Color c)
    {
        int Byte(float v) => Mathf.Clamp(Mathf.RoundToInt(v * 255f), 0, 255);
        return Byte(c.r).ToString("X2") + Byte(c.g).ToString("X2") + Byte(c.b).ToString("X2");
    }

    static readonly Regex symbols = new Regex(@"\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|/?[bius]|/?sub|/?sup|/?c|/?url(?:=[^\]]*)?)\]");

    /// The text without its colour and style codes.
    public static string StripSymbols(string text) => string.IsNullOrEmpty(text) ? "" : symbols.Replace(text, "");

    public static float LineWidth(string line, int fontSize, int spacingX)
    {
        if (string.IsNullOrEmpty(line)) return 0;
        float w = new GUIStyle { fontSize = fontSize }.CalcSize(new GUIContent(line)).x;
        return w + (line.Length - 1) * spacingX;
    }

    /// Breaks the text at its newlines and, past maxWidth, at the last space (or any character of a word that alone is
    /// too wide); maxLines above 0 drops the lines after it.
    public static List<string> WrapText(string text, int fontSize, int spacingX, int maxWidth, int maxLines)
    {
        var lines = new List<string>();
        if (string.IsNullOrEmpty(text)) return lines;
        foreach (var para in text.Split('\n'))
        {
            var line = new StringBuilder();
            int lastSpace = -1;
            foreach (char c in para)
            {
                line.Append(c);
                if (c == ' ') lastSpace = line.Length - 1;
                if (line.Length > 1 && LineWidth(line.ToString(), fontSize, spacingX) > maxWidth)
                {
                    int cut = lastSpace > 0 ? lastSpace : line.Length - 1;
                    lines.Add(line.ToString(0, cut).TrimEnd());
                    string rest = line.ToString(cut, line.Length - cut).TrimStart();
                    line.Clear().Append(rest);
                    lastSpace = rest.LastIndexOf(' ');
                }
            }
            lines.Add(line.ToString());
        }
        if (maxLines > 0 && lines.Count > maxLines) lines.RemoveRange(maxLines, lines.Count - maxLines);
        return lines;
    }
}
