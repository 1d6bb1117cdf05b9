/*
 * Drives one element's visible parts from its M4ElementData, using either Unity UI (Text, Image)
 * or NGUI (UIPanel, UILabel, UITexture) as chosen by M4SceneManager.ins.useUgui. Init finds the
 * child components, sets up the text, image and collider data components, clears the "na"
 * placeholder text and then calls UpdateData. UpdateData applies text, then image, then collider,
 * so a collider sized by text or image sees the sizes just written. UpdateImage downloads the
 * element's image, stores it in the M4CorData returned by DataManager and runs UpdateData again.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using M4Editor.Components;

public class M4ElementInspector : MonoBehaviour
{
    public UIPanel Panel;
    public UILabel Label;
    public UITexture Texture;
    public Text text;
    public Image image;
    public BoxCollider Collider;

    /// <summary>
    /// Looks up M4ElementDataComponent on this GameObject the first time it is read and caches it
    /// in DataComponent. While none is found, the lookup repeats on every read and the result is
    /// null, so every caller checks for null.
    /// </summary>
    public M4ElementData _Data
    {
        get
        {
            if (DataComponent == null)
                DataComponent = (M4ElementDataComponent)gameObject.GetComponent<M4ElementDataComponent>();

            return (DataComponent == null ? null : DataComponent.Data);
        }
    }

    /// <summary>
    /// Cache for the data component; only the _Data getter fills it.
    /// </summary>
    protected M4Editor.Components.M4ElementDataComponent DataComponent;

    /// <summary>
    /// Must run before UpdateData because it fills the fields that the chosen branch of UpdateData
    /// reads. useUgui must hold the same value for both calls, since each branch only uses its own
    /// fields.
    /// </summary>
    public virtual void Init()
    {
        /// 創建 text / image 並放置交由開關來控制
        if (M4SceneManager.ins.useUgui)
        {
            text = Method.GetComponentInChildren<Text>(gameObject);
            image = Method.GetComponentInChildren<Image>(gameObject);
        }
        else
        {
            // NGUI path: the panel later carries the element's Depth, and the depth component is
            // set up only here.
            Panel = Method.GetComponentInChildren<UIPanel>(gameObject);
            Label = Method.GetComponentInChildren<UILabel>(gameObject);
            Texture = Method.GetComponentInChildren<UITexture>(gameObject);

            Method.SetupComponent<M4ElementDepthComponent>(gameObject);
        }
        // The collider is looked up the same way on both paths.
        Collider = Method.GetComponentInChildren<BoxCollider>(gameObject);

        Method.SetupComponent<M4ElementTextDataComponent>(gameObject);
        Method.SetupComponent<M4ElementImageDataComponent>(gameObject);
        Method.SetupComponent<M4ElementColDataComponent>(gameObject);

        // Reads the property once into a local, which hides the property for the rest of Init.
        M4ElementData _Data = this._Data;
        if (_Data != null)
        {
            // A non-button element whose text is the literal "na" has its text disabled and
            // emptied in the data itself. The UpdateData call below, and any later call, then hide
            // the text.
            if (!_Data.IsDefaultBtnType && _Data.text != null)
                if (_Data.text.text == "na")
                {
                    _Data.text.enable = false;
                    _Data.text.text = "";
                }
        }
        UpdateData();
    }

    public virtual void UpdateData()
    {
        M4ElementData _Data = this._Data;
        if (_Data != null)
        {
            // Default button types are left exactly as they are; none of the text, image or
            // collider settings below are applied.
            if (_Data.IsDefaultBtnType)
                return;

            // Unity UI branch. The else branch handles NGUI and also sets the panel depth.
            if (M4SceneManager.ins.useUgui)
            {
                #region - Text -
                if (_Data.text != null && text != null)
                {
                    // The text object is shown or hidden by the enable flag; its transform is set
                    // only when enabled.
                    text.gameObject.SetActive(_Data.text.enable);
                    if (_Data.text.enable)
                    {
                        // A zero scale_ratio is logged but still applied, which shrinks the text
                        // to scale zero.
                        if (_Data.text.scale_ratio == 0)
                            Debug.LogError(_Data.object_id + " 文字 scale_ratio = 0");

                        Method.SetTransform(text.transform,
                        new Vector3(_Data.text.offset.x, _Data.text.offset.y, 0),
                        Vector3.zero,
                        Vector3.one * _Data.text.scale_ratio);
                    }
                    // Unlike the NGUI branch, this branch writes the content, font size, line
                    // spacing, colour and alignment even when the text is disabled.
                    switch (_Data.text.reference)
                    {
                        case M4TextReference.text:
                            // Each "↓" in the display text becomes a line break, e.g. "A↓B" shows
                            // on two lines.
                            text.text = _Data.text.DisplayText.Replace("↓", "\n");
                            break;
                        case M4TextReference.value:
                            // Stays "No Value" when global_values is null, when no entry has this
                            // value_name, or when the matching entry's type is not text, digital
                            // or time.
                            text.text = "No Value";
                            // In value mode, the data's text field holds the name of a global
                            // value. The first entry whose value_name matches is used, and the
                            // break after the type switch ends the search there.
                            string value_name = _Data.text.text;
                            if (DataManager.ins.EditM4.global_values != null)
                                foreach (M4GlobalValueData item in DataManager.ins.EditM4.global_values)
                                    if (item.value_name == value_name)
                                    {
                                        switch (item.type)
                                        {
                                            case M4GlobalValueType.text:
                                            case M4GlobalValueType.digital:
                                                text.text = item.value;
                                                break;
                                            case M4GlobalValueType.time:
                                                // If item.value does not parse, TryParse leaves dt
                                                // at DateTime.MinValue, so a "HH:mm:ss" format shows
                                                // "0:0:0".
                                                DateTime dt = new DateTime();
                                                DateTime.TryParse(item.value, out dt);
                                                text.text = DateFormat(dt, item.format);
                                                break;
                                        }
                                        break;
                                    }
                            break;
                    }
                    // A font size of zero or less falls back to 20.
                    text.fontSize = _Data.text.font_size > 0 ? _Data.text.font_size : 20;
                    text.lineSpacing = _Data.text.line_spacing;
                    text.color = _Data.text.color_rgb;

                    // Each mapped alignment keeps the text vertically centred.
                    switch (_Data.text.alignment)
                    {
                        case M4TextAlignment.left:
                            text.alignment = TextAnchor.MiddleLeft;
                            break;
                        case M4TextAlignment.center:
                            text.alignment = TextAnchor.MiddleCenter;
                            break;
                        case M4TextAlignment.right:
                            text.alignment = TextAnchor.MiddleRight;
                            break;
                    }
                }
                #endregion
                #region - Image -
                if (_Data.image != null && image != null)
                {
                    image.gameObject.SetActive(_Data.image.enable);

                    if (_Data.image.enable)
                    {
                        if (_Data.image.scale_ratio == 0)
                            Debug.LogError(_Data.object_id + " 圖片 scale_ratio = 0");

                        // Sets the position from the offset with scale one for now. The real
                        // scale_ratio is applied at the end, but only when the cor data below is
                        // found; otherwise the image keeps scale one.
                        Method.SetTransform(image.transform,
                        new Vector3(_Data.image.offset.x, _Data.image.offset.y, 0),
                        Vector3.zero,
                        Vector3.one);

                        // Image textures come from the M4CorData named by cor_data_id. With no
                        // match nothing further happens, not even the colour.
                        M4CorData cor_data = DataManager.ins.EditM4.GetCorData(_Data.cor_data_id);
                        if (cor_data != null)
                        {
                            string FieldName = "";
                            // The second '/'-separated part names the field, or the whole id when
                            // there is no '/'. "set/icon" and "icon" both give "icon"; "a/b/c"
                            // gives "b".
                            string[] str_array = _Data.cor_data_id.Split('/');
                            FieldName = str_array.Length > 1 ? str_array[1] : str_array[0];

                            // A bracketed index selects one element of an array field; an empty
                            // result means a single texture field.
                            string arrayIndex = Method.GetBetweenString(FieldName, '[', ']');

                            try
                            {
                                Texture2D texture = null;
                                if (string.IsNullOrEmpty(arrayIndex))
                                {
                                    // Reads the texture by reflection from the M4CorData field
                                    // named FieldName plus "_png", e.g. "icon" reads icon_png.
                                    texture = (Texture2D)ReflectionMethod.GetFieldValue<M4CorData>(cor_data, FieldName + "_png");
                                }
                                else
                                {
                                    // Removes the bracketed part before the lookup, e.g.
                                    // "frames[2]" with index "2" reads frames_png and takes
                                    // element 2.
                                    int index = Method.ParseValueToInt(arrayIndex);
                                    FieldName = FieldName.Replace("[" + arrayIndex + "]", "");

                                    object value = ReflectionMethod.GetFieldValue<M4CorData>(cor_data, FieldName + "_png");
                                    if (value != null)
                                    {
                                        Texture2D[] _images = (Texture2D[])value;
                                        // Takes the element only when Method.CheckHasClassValue
                                        // accepts the array for index + 1. Otherwise texture stays
                                        // null and the error below is logged.
                                        if (Method.CheckHasClassValue(_images, index + 1))
                                            texture = _images[index];
                                    }
                                }
                                if (texture != null)
                                {
                                    // Builds a new Sprite covering the whole texture, with a
                                    // centred pivot, on every update. SetAllDirty marks the Image
                                    // for rebuild so the new sprite shows.
                                    Sprite sp = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                                    image.sprite = sp;
                                    image.SetAllDirty();
                                }
                                else
                                    Debug.LogError("尚未處理的gif : " + _Data.cor_data_id);
                            }
                            catch(Exception e)
                            {
                                // A field of the wrong type, such as a cast from a non-texture
                                // value, ends up here and is only logged; the colour and scale
                                // below still run.
                                Debug.LogError("Element : " + _Data.object_id + " 取得貼圖失敗");
                            }

                            image.color = _Data.image.color_rgb;
                            // Replaces the scale of one set above, so scale_ratio takes effect
                            // only on this path.
                            image.transform.localScale = Vector3.one * _Data.image.scale_ratio;
                        }
                    }
                }
                #endregion
                #region - Col -
                // The collider's GameObject is toggled by the col enable flag, and sizing only
                // runs when it is enabled.
                if (_Data.col != null && Collider != null)
                {
                    Collider.gameObject.SetActive(_Data.col.enable);

                    if (_Data.col.enable)
                    {
                        if (_Data.col.scale_ratio == 0)
                            Debug.LogError(_Data.object_id + " 碰撞器 scale_ratio = 0");

                        Method.SetTransform(Collider.transform,
                        new Vector3(_Data.col.offset.x, _Data.col.offset.y, 0),
                        Vector3.zero,
                        Vector3.one * _Data.col.scale_ratio);

                        // Chooses where the collider size comes from. Text and image sizes are the
                        // current RectTransform rect width and height, which the sections above
                        // have just updated, with a depth of 1.
                        switch (_Data.col.cor_size_target)
                        {
                            case ColCorSize.by_self_define:
                                Collider.size = _Data.col.size;
                                break;
                            case ColCorSize.by_text:
                                if (text != null)
                                    Collider.size = new Vector3(text.rectTransform.rect.width, text.rectTransform.rect.height, 1);
                                break;
                            case ColCorSize.by_image:
                                if (image != null)
                                    Collider.size = new Vector3(image.rectTransform.rect.width, image.rectTransform.rect.height, 1);
                                break;
                        }
                    }
                }
                #endregion
            }
            else
            {
                // Requires Init to have found a UIPanel. The element's Depth goes to the panel,
                // and the label is drawn at Depth + 1.
                Panel.depth = _Data.Depth;

                #region - Text -
                if (_Data.text != null && Label != null)
                {
                    Label.gameObject.SetActive(_Data.text.enable);
                    if (_Data.text.enable)
                    {
                        if (_Data.text.scale_ratio == 0)
                            Debug.LogError(_Data.object_id + " 文字 scale_ratio = 0");

                        Method.SetTransform(Label.transform,
                        new Vector3(_Data.text.offset.x, _Data.text.offset.y, 0),
                        Vector3.zero,
                        Vector3.one * _Data.text.scale_ratio);

                        // Here the content and every style setting are applied only while the text
                        // is enabled.
                        switch (_Data.text.reference)
                        {
                            case M4TextReference.text:
                                Label.text = _Data.text.DisplayText.Replace("↓", "\n");
                                break;
                            case M4TextReference.value:
                                // Uses the same global value lookup as the Unity UI branch, but
                                // the fallback text is "Unknow Value".
                                Label.text = "Unknow Value";
                                string value_name = _Data.text.text;
                                // As in the Unity UI path, the loop is skipped when
                                // global_values is null.
                                if (DataManager.ins.EditM4.global_values != null)
                                foreach (M4GlobalValueData item in DataManager.ins.EditM4.global_values)
                                    if (item.value_name == value_name)
                                    {
                                        switch (item.type)
                                        {
                                            case M4GlobalValueType.text:
                                            case M4GlobalValueType.digital:
                                                Label.text = item.value;
                                                break;
                                            case M4GlobalValueType.time:
                                                DateTime dt = new DateTime();
                                                DateTime.TryParse(item.value, out dt);
                                                Label.text = DateFormat(dt, item.format);
                                                break;
                                        }
                                        break;
                                    }
                                break;
                        }
                        Label.depth = _Data.Depth + 1;
                        Label.fontSize = _Data.text.font_size > 0 ? _Data.text.font_size : 20;
                        Label.maxLineCount = _Data.text.max_line;
                        // assign_range and spacing_offset are truncated to int, e.g. 12.8 becomes
                        // 12.
                        Label.overflowWidth = (int)_Data.text.assign_range.x;
                        Label.overflowHeight = (int)_Data.text.assign_range.y;
                        Label.color = _Data.text.color_rgb;
                        Label.alpha = _Data.text.alpha;
                        Label.spacingX = (int)_Data.text.spacing_offset.x;
                        Label.spacingY = (int)_Data.text.spacing_offset.y;

                        switch (_Data.text.alignment)
                        {
                            case M4TextAlignment.left:
                                Label.alignment = NGUIText.Alignment.Left;
                                break;
                            case M4TextAlignment.center:
                                Label.alignment = NGUIText.Alignment.Center;
                                break;
                            case M4TextAlignment.right:
                                Label.alignment = NGUIText.Alignment.Right;
                                break;
                        }
                    }
                }
                #endregion
                #region - Image -
                if (_Data.image != null && Texture != null)
                {
                    Texture.gameObject.SetActive(_Data.image.enable);
                    if (_Data.image.enable)
                    {
                        if (_Data.image.scale_ratio == 0)
                            Debug.LogError(_Data.object_id + " 圖片 scale_ratio = 0");

                        // As in the Unity UI branch, the scale starts at one and only becomes
                        // scale_ratio when the cor data is found.
                        Method.SetTransform(Texture.transform,
                        new Vector3(_Data.image.offset.x, _Data.image.offset.y, 0),
                        Vector3.zero,
                        Vector3.one);

                        // Takes the field name and optional array index from cor_data_id exactly
                        // as the Unity UI branch does.
                        M4CorData cor_data = DataManager.ins.EditM4.GetCorData(_Data.cor_data_id);
                        if (cor_data != null)
                        {
                            string FieldName = "";
                            string[] str_array = _Data.cor_data_id.Split('/');
                            FieldName = str_array.Length > 1 ? str_array[1] : str_array[0];

                            string arrayIndex = Method.GetBetweenString(FieldName, '[', ']');

                            try
                            {
                                Texture2D texture = null;
                                if (string.IsNullOrEmpty(arrayIndex))
                                {
                                    texture = (Texture2D)ReflectionMethod.GetFieldValue<M4CorData>(cor_data, FieldName + "_png");
                                }
                                else
                                {
                                    int index = Method.ParseValueToInt(arrayIndex);
                                    FieldName = FieldName.Replace("[" + arrayIndex + "]", "");

                                    object value = ReflectionMethod.GetFieldValue<M4CorData>(cor_data, FieldName + "_png");
                                    if (value != null)
                                    {
                                        Texture2D[] _images = (Texture2D[])value;
                                        if (Method.CheckHasClassValue<Texture2D>(_images, index + 1))
                                            texture = _images[index];
                                    }
                                }
                                if (texture != null)
                                {
                                    // MakePixelPerfect sizes the widget to the texture's own size;
                                    // the assign_size checks below run afterwards and override it.
                                    Texture.mainTexture = texture;
                                    Texture.MakePixelPerfect();
                                }
                                else
                                    Debug.LogError("尚未處理的gif : " + _Data.cor_data_id);
                            }
                            catch(Exception e)
                            {
                                Debug.LogError("Element : " + _Data.object_id + " 取得貼圖失敗");
                            }

                            // Each axis of assign_size replaces the size only when it is positive,
                            // e.g. a 256×128 texture with assign_size (200, 0) ends at 200×128.
                            if (_Data.image.assign_size.x > 0)
                                Texture.width = (int)_Data.image.assign_size.x;
                            if (_Data.image.assign_size.y > 0)
                                Texture.height = (int)_Data.image.assign_size.y;
                            Texture.color = _Data.image.color_rgb;
                            // Colour is set first and alpha second, so the data's alpha replaces
                            // the colour's own alpha.
                            Texture.alpha = _Data.image.alpha;
                            Texture.transform.localScale = Vector3.one * _Data.image.scale_ratio;
                            // Maps each flip type to the NGUI flip with the same meaning.
                            switch (_Data.image.flip)
                            {
                                case M4ElementImageFlipType.none:
                                    Texture.flip = UIBasicSprite.Flip.Nothing;
                                    break;
                                case M4ElementImageFlipType.both:
                                    Texture.flip = UIBasicSprite.Flip.Both;
                                    break;
                                case M4ElementImageFlipType.horizontally:
                                    Texture.flip = UIBasicSprite.Flip.Horizontally;
                                    break;
                                case M4ElementImageFlipType.vertically:
                                    Texture.flip = UIBasicSprite.Flip.Vertically;
                                    break;
                            }
                        }
                    }
                }
                #endregion
                #region - Col -
                if (_Data.col != null && Collider != null)
                {
                    Collider.gameObject.SetActive(_Data.col.enable);
                    if (_Data.col.enable)
                    {
                        if (_Data.col.scale_ratio == 0)
                            Debug.LogError(_Data.object_id + " 碰撞器 scale_ratio = 0");

                        Method.SetTransform(Collider.transform,
                        new Vector3(_Data.col.offset.x, _Data.col.offset.y, 0),
                        Vector3.zero,
                        Vector3.one * _Data.col.scale_ratio);
                        // Uses the same sizing rules, but text and image give the widget width and
                        // height, so by_image picks up the assign_size result from above.
                        switch (_Data.col.cor_size_target)
                        {
                            case ColCorSize.by_self_define:
                                Collider.size = _Data.col.size;
                                break;
                            case ColCorSize.by_text:
                                if (Label != null)
                                    Collider.size = new Vector3(Label.width, Label.height, 1);
                                break;
                            case ColCorSize.by_image:
                                if (Texture != null)
                                    Collider.size = new Vector3(Texture.width, Texture.height, 1);
                                break;
                        }
                    }
                }
                #endregion
            }
        }
    }

    /// <summary>
    /// Formats a date-time for display from a fixed set of format strings. The first five go to
    /// DateTime.ToString; the last three are built only from the time of day.
    /// </summary>
    string DateFormat(DateTime dateTime, string format)
    {
        string result = "";
        try
        {
            // A null format also falls to the default case.
            switch (format)
            {
                //fullDateTime
                case "yyyy/M/d HH:mm:ss":
                //fullDate
                case "yyyy/M/d":
                //shortDate
                case "M/d":
                //月 日 時 分
                case "M/d HH:mm":
                //月 日 時 分 秒
                case "M/d HH:mm:ss":
                    // Standard custom format, in which '/' and ':' print as the current culture's
                    // separators.
                    result = dateTime.ToString(format);
                    break;
                //時 分 秒
                case "HH:mm:ss":
                    // The time of day, e.g. 02:03:04 gives "2:3:4"; the date is dropped and fields
                    // are not zero-padded.
                    TimeSpan ts = new TimeSpan(dateTime.Hour, dateTime.Minute, dateTime.Second);
                    result = Math.Floor(ts.TotalHours) + ":" + ts.Minutes + ":" + ts.Seconds;
                    break;
                //分 秒
                case "mm:ss":
                    // Folds hours into minutes, e.g. 01:02:03 gives "62:3".
                    TimeSpan ts2 = new TimeSpan(dateTime.Hour, dateTime.Minute, dateTime.Second);
                    result = Math.Floor(ts2.TotalMinutes) + ":" + ts2.Seconds;
                    break;
                //秒
                case "ss":
                    // Whole seconds since midnight, e.g. 01:02:03 gives "3723".
                    TimeSpan ts3 = new TimeSpan(dateTime.Hour, dateTime.Minute, dateTime.Second);
                    result = Math.Floor(ts3.TotalSeconds).ToString();
                    break;
                // An unsupported format returns a message instead of a date and logs an error.
                default:
                    result = "Time format not support [" + format + "] .";
                    Debug.LogError("未支援的格式 : [" + format + "]");
                    break;
            }
        }
        catch
        {
            // Any exception thrown while formatting turns into this fixed text.
            result = "Time format error.";
        }

        return result;
    }

    /// <summary>
    /// Refreshes the element's image from image_url. The M4CorData from DataManager.UpdateImageData
    /// receives the downloaded texture as its only image_urls_png entry, and UpdateData then runs
    /// again.
    /// </summary>
    public void UpdateImage()
    {
        M4CorData image = DataManager.ins.UpdateImageData(_Data);
        if (image != null)
        {
            string imageUrl = this._Data.image.image_url;
            // A null cor data or an empty URL means no request is made.
            if (!string.IsNullOrEmpty(imageUrl))
            {
                // Builds the local save path from the file name and file type derived from the
                // URL.
                string localPath = DataDefine.GetLocalPath(DataDefine.GetFileNameByURL(imageUrl, DataDefine.GetFileTypeByURL(imageUrl)));
                // The callback ignores a null texture, leaving the existing textures and display
                // untouched.
                WWWMethod.NewRequest(imageUrl).SaveToPath(localPath).GetImage(delegate (Texture2D value) 
                {
                    if (value != null)
                    {
                        // Replaces the array rather than appending to it, leaving exactly one
                        // texture, which an element whose field name is image_urls picks up in
                        // UpdateData.
                        image.image_urls_png = new Texture2D[1];
                        image.image_urls_png[0] = value;
                        UpdateData();
                    }
                });
            }
        }
    }
}
