/*
 * Text entry that captures a UILabel's text, font size, spacing, alignment, effect and dynamic
 * font index. On generation it replaces any earlier label with a new one carrying those settings,
 * then the common transform and widget settings are applied.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SimulateReaderText : SimulateReaderValueBase
{
    /// <summary>
    /// Index into the generator's Fonts table; -1 means the label had no true type font, so none is
    /// assigned on generation.
    /// </summary>
    public int                      DynamicFontIndex = -1;
    public int                      FontSize = 16;
    public String                   Info;
    public Vector2                  Spacing;
    public JsonSimulateReaderDefine.TextType Type;

    public NGUIText.Alignment   Align;
    public UILabel.Effect       Effect;
    public Vector2              EffectSize;
    public Color32              EffectColor = new Color32(0, 0, 0, 255);

    protected UILabel           LabelUI;

    #region 輸出結果

    /// <summary>
    /// Display 轉 Data
    /// </summary>
    public void UpdateUIToData(Transform targetObj, ref List<Font> fonts)
    {
        if (this.Disable)
        {
            return;
        }

        if (targetObj == null)
        {
            return;
        }

        this.UpdateUIToData(targetObj);

        this.LabelUI          = targetObj.GetComponent<UILabel>();

        if (this.LabelUI != null)
        {
            this.Type        = JsonSimulateReaderDefine.TextType.UILabel;
            this.Info        = this.LabelUI.text;
            this.FontSize    = this.LabelUI.fontSize;
            // Spacing is stored as floats and rounded to integers on generation, so 2.6 would
            // become 3.
            this.Spacing     = new Vector2(this.LabelUI.spacingX, this.LabelUI.spacingY);
            this.Align       = this.LabelUI.alignment;
            this.Effect      = this.LabelUI.effectStyle;
            this.EffectSize  = this.LabelUI.effectDistance;
            this.EffectColor = this.LabelUI.effectColor;

            if (this.LabelUI.trueTypeFont != null)
            {
                // The font table holds no duplicates, so labels sharing a font share one index.
                if (!fonts.Contains(this.LabelUI.trueTypeFont))
                {
                    fonts.Add(this.LabelUI.trueTypeFont);
                }

                this.DynamicFontIndex = fonts.IndexOf(this.LabelUI.trueTypeFont);
            }

            // The reference is dropped after capture, and UpdateUI sets it again to the label it
            // creates.
            this.LabelUI = null;
        }
    }

    #endregion

    #region 顯示

    /// <summary>
    /// Data 轉 Display
    /// </summary>
    public override void UpdateUI(SimulateReaderData data)
    {
        if (this.CurrentWidget != null)
        {
            UnityEngine.Object.DestroyImmediate(this.CurrentWidget);
        }

        if (this.UIObj == null)
        {
            return;
        }

        switch (this.Type)
        {
            case JsonSimulateReaderDefine.TextType.UILabel: // Label
            {
                this.CurrentWidget = this.LabelUI = this.UIObj.AddComponent<UILabel>();

                // An out-of-range index, such as 2 when there are only 2 fonts, leaves the label's
                // default font in place while the other fields are still applied.
                if (data.Fonts.Count > this.DynamicFontIndex && this.DynamicFontIndex != -1)
                {
                    this.LabelUI.trueTypeFont = data.Fonts[this.DynamicFontIndex];
                }

                this.LabelUI.text        = this.Info;
                this.LabelUI.fontSize    = this.FontSize;
                this.LabelUI.spacingX    = Mathf.RoundToInt(this.Spacing.x);
                this.LabelUI.spacingY    = Mathf.RoundToInt(this.Spacing.y);
                this.LabelUI.alignment   = this.Align;
                this.LabelUI.effectStyle = this.Effect;
                this.LabelUI.effectDistance = this.EffectSize;
                this.LabelUI.effectColor    = this.EffectColor;
            }
            break;
        }

        // The base then applies size, depth, pivot, color and transform to the new label.
        base.UpdateUI(data);
    }

    #endregion
}
