/*
 * Image entry that records whether an object carries a UISprite or a UITexture, along with its
 * sprite type, its sprite name and the index of its atlas or texture in the generator's shared
 * tables. On generation it replaces any earlier widget with a new one of the recorded kind, then
 * applies the common transform and widget settings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SimulateReaderImage : SimulateReaderValueBase
{
    /// <summary>
    /// -1 means no texture or atlas was recorded, so generation adds the widget without assigning
    /// one.
    /// </summary>
    public int                  ImageIndex = -1;
    public int                  AtlasIndex = -1;

    public JsonSimulateReaderDefine.ImageType Type;
    public UIBasicSprite.Type   UIType;
    public String               SpriteName;

    protected UISprite          SpriteUI;
    protected UITexture         TextureUI;

    #region 輸出結果

    /// <summary>
    /// Display 轉 Data
    /// </summary>
    public void UpdateUIToData(Transform targetObj, ref List<UIAtlas> atlases, ref List<Texture> images)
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

        this.SpriteUI = targetObj.GetComponent<UISprite>();

        if (this.SpriteUI != null)
        {
            this.Type       = JsonSimulateReaderDefine.ImageType.UISprite;
            this.UIType     = this.SpriteUI.type;

            if (this.SpriteUI.atlas != null)
            {
                // The tables hold no duplicates, so entries using the same atlas share an index:
                // the first distinct atlas gets 0 and the next one gets 1.
                if (!atlases.Contains(this.SpriteUI.atlas))
                {
                    atlases.Add(this.SpriteUI.atlas);
                }

                this.AtlasIndex = atlases.IndexOf(this.SpriteUI.atlas);
            }

            this.SpriteName = this.SpriteUI.spriteName;

            this.SpriteUI = null;
        }

        // UITexture is checked after UISprite, so an object carrying both is recorded as a texture
        // with the texture's UIType.
        this.TextureUI = targetObj.GetComponent<UITexture>();

        if (this.TextureUI != null)
        {
            this.Type       = JsonSimulateReaderDefine.ImageType.UITexture;
            this.UIType     = this.TextureUI.type;

            if (this.TextureUI.mainTexture != null)
            {
                if (!images.Contains(this.TextureUI.mainTexture))
                {
                    images.Add(this.TextureUI.mainTexture);
                }

                this.ImageIndex = images.IndexOf(this.TextureUI.mainTexture);
            }

            this.TextureUI = null;
        }
    }

    #endregion

    #region 顯示

    /// <summary>
    /// Data 轉 Display
    /// </summary>
    public override void UpdateUI(SimulateReaderData data)
    {
        // The widget from an earlier generation is destroyed first, so repeated calls leave only
        // one.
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
            case JsonSimulateReaderDefine.ImageType.UITexture: //Texture
            {
                this.CurrentWidget = this.TextureUI = this.UIObj.AddComponent<UITexture>();

                // The index is checked against the current table; with 3 images, an ImageIndex of
                // 3 or -1 leaves the texture unassigned and skips MakePixelPerfect.
                if (data.Images.Count > this.ImageIndex && this.ImageIndex != -1)
                {
                    TextureUI.type         = this.UIType;
                    TextureUI.mainTexture  = data.Images[this.ImageIndex];
                    TextureUI.MakePixelPerfect();
                }
            }
            break;

            case JsonSimulateReaderDefine.ImageType.UISprite: // Sprite
            {
                this.CurrentWidget = this.SpriteUI = this.UIObj.AddComponent<UISprite>();

                if (data.Atlases.Count > this.AtlasIndex && this.AtlasIndex != -1)
                {
                    SpriteUI.type      = this.UIType;
                    SpriteUI.atlas     = data.Atlases[this.AtlasIndex];
                    SpriteUI.spriteName = this.SpriteName;
                    SpriteUI.MakePixelPerfect();
                }
            }
            break;
        }
        
        // The base runs last, so a stored Width, Height, depth, pivot and color override the
        // pixel-perfect size.
        base.UpdateUI(data);
    }

    #endregion
}
