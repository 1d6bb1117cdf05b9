/*
 * Serializable data for one element: optional text, image and collider settings, each a
 * M4ElementSettingDataBase subclass, held together by M4ElementData. FixString and Clear run the
 * base-class step first and then pass down to whichever parts are non-null; M4ElementData.Clear
 * then drops the part references.
 */
using UnityEngine;
using System;


[Serializable]
public partial class M4ElementTextData : M4ElementSettingDataBase
{
    public int font_size = 20;

    public Color32 color_rgb = new Color32(255, 255, 255, 255);
    public float alpha = 1;
    public M4TextReference reference;
    public string text;
    public int max_line;
    public float line_spacing = 1;
    public Vector2 assign_range;

    public Vector2 spacing_offset;
    public M4TextAlignment alignment;

    public string DisplayText
    {
        get
        {
            // Each '↓' in text becomes Environment.NewLine; null or empty text gives "" rather
            // than null.
            return string.IsNullOrEmpty(text) ? "" : text.Replace("↓", Environment.NewLine);
        }
    }

    public override void FixString()
    {
        base.FixString();
        text = M4EditorManager.FixString(text);
    }

    public override void Clear()
    {
        base.Clear();
        // After Clear, text is null, so DisplayText returns "".
        text = null;
    }
}

[Serializable]
public partial class M4ElementImageData : M4ElementSettingDataBase
{
    public Color32 color_rgb = new Color32(255, 255, 255, 255);
    public float alpha = 1;
    [HideInInspector] public string image_url;
    public int gif_repeat_times;
    public Vector2 assign_size;
    public M4ElementImageFlipType flip;

    public override void FixString()
    {
        base.FixString();
        image_url = M4EditorManager.FixString(image_url);
    }

    public override void Clear()
    {
        base.Clear();
    }
}

[Serializable]
public partial class M4ElementColData : M4ElementSettingDataBase
{
    public ColCorSize cor_size_target;
    public string model_obj_name;
    public Vector3 size = Vector3.one;


    public override void FixString()
    {
        base.FixString();
        model_obj_name = M4EditorManager.FixString(model_obj_name);
    }

    public override void Clear()
    {
        base.Clear();
    }
}

[Serializable]
public partial class M4ElementData : M4ObjectData
{
    public M4ElementTextData text;
    public M4ElementImageData image;
    public M4ElementColData col;
    public int Depth;

    /// <summary>
    /// 這個物件是否為 2D 物件
    /// </summary>
    public bool Is2DLayerObj
    {
        get
        {
            // Only text or image can make this true; a collider part alone counts as not 2D, and a
            // part whose enable is false is ignored.
            if (text != null && text.enable) return true;
            if (image != null && image.enable) return true;
            return false;
        }
    }

    public override void FixString()
    {
        base.FixString();
        if (text != null) text.FixString();
        if (image != null) image.FixString();
        if (col != null) col.FixString();
    }

    public override void Clear()
    {
        // base.Clear runs first and destroys SceneObj; then each part clears itself before its
        // reference is set to null.
        base.Clear();
        if (col != null) col.Clear();
        if (text != null) text.Clear();
        if (image != null) image.Clear();

        col = null;
        text = null;
        image = null;
    }
}
