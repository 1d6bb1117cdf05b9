/*
 * Holds the serializable M4 content tree. M4Data owns lists of global values, downloadable
 * cor_data entries, scenes and navigation images, and each scene in turn owns a frame, modules and
 * elements. Lookups walk these lists in order and return the first non-null match, or null when a
 * list or the key is null or empty. M4Data.JudgeDownloadData passes each cor_data entry flagged
 * download_on_start to that entry's own JudgeDownloadData. That method requests the entry's
 * platform bundle, video, images and audio through DataManager.ins, at most once until Clear
 * resets it. Clear methods cascade down the tree, destroying loaded assets and dropping
 * references.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

#region 【 Data 】

/// <summary>
/// Root of the content. Any of its lists may be null, so every lookup below checks for null before
/// iterating.
/// </summary>
[System.Serializable]
public class M4Data : APIResponseDataBase
{
    public string default_scene_id;
    public List<M4GlobalValueData> global_values;
    public List<M4CorData> cor_data;
    public List<M4SceneData> scenes;
    public List<M4NaviImageData> naviImageDatas;
    public M4AREngine arEngine;
    public bool isCdn;
    /// <summary> 檢查並直接進行下載 </summary>
    public virtual void JudgeDownloadData()
    {
        // Entries without download_on_start stay unloaded here. The label passed on is built from
        // "cor_data[", the index and "]" (index 2 gives the parts "cor_data[", 2, "]") and becomes
        // part of each file key that the entry requests.
        if (Method.CheckHasClassValue(cor_data))
        {
            int imax = cor_data.Count;
            for (int i = 0; i < imax; ++i)
            {
                if (cor_data[i] != null && cor_data[i].download_on_start)
                {
                    cor_data[i].JudgeDownloadData(Method.CombineString("cor_data[", i, "]"));
                }
            }
        }
    }

    /// <summary> 取得 M4GlobalValueData </summary>
    public M4GlobalValueData GetGlobalValueData(string valueName)
    {
        // Compares value_name with ordinal string equality, so matching is case-sensitive and the
        // first match in list order wins.
        if (global_values != null && !string.IsNullOrEmpty(valueName))
        {
            int imax = global_values.Count;
            for (int i = 0; i < imax; ++i)
            {
                if (global_values[i] != null)
                {
                    if (global_values[i].value_name == valueName)
                    {
                        return global_values[i];
                    }
                }
            }
        }
        return null;
    }

    /// <summary> 新增或更新資料 </summary>
    public void AddorUpdateCorData(M4CorData data)
    {
        // Creates the list lazily, so adding works even after Clear has nulled it.
        if (cor_data == null) { cor_data = new List<M4CorData>(); }
        if (!string.IsNullOrEmpty(data.data_id))
        {
            // Only the text before the first '/' is used as the key: "map/01" and "map" both
            // become "map", and an id without '/' is kept whole.
            string targetDataID = data.data_id.Split('/')[0];
            bool isFound = false;
            int imax = cor_data.Count;
            for (int i = 0; i < imax; ++i)
            {
                // An existing entry is overwritten field by field rather than replaced, so
                // references other code holds to it stay valid. Its list fields now point to the
                // same List instances as data. Loaded assets and IsAlreadyDownloaded on that entry
                // are left unchanged, so a download already made is not repeated.
                if (cor_data[i] != null && cor_data[i].data_id == targetDataID)
                {
                    cor_data[i].data_id = targetDataID;
                    cor_data[i].download_on_start = data.download_on_start;
                    cor_data[i].android_url = data.android_url;
                    cor_data[i].ios_url = data.ios_url;
                    cor_data[i].pc_url = data.pc_url;
                    cor_data[i].video_url = data.video_url;
                    cor_data[i].image_urls = data.image_urls;
                    cor_data[i].photo_frame_urls = data.photo_frame_urls;
                    cor_data[i].tryout_image_urls = data.tryout_image_urls;
                    cor_data[i].bgm_urls = data.bgm_urls;
                    cor_data[i].sound_urls = data.sound_urls;
                    isFound = true;
                    break;
                }
            }
            // New entries are stored under the trimmed key, so GetCorData, which trims the same
            // way, finds them.
            if (!isFound) { data.data_id = targetDataID; cor_data.Add(data); }
        }
        else
        {
            // With a null or empty data_id nothing is added or updated; only the error is logged.
            Debug.LogError("ADD CorData Failure : data_id = null");
        }
    }

    /// <summary> 取得指定資料 </summary>
    public M4CorData GetCorData(string dataID)
    {
        if (cor_data != null && !string.IsNullOrEmpty(dataID))
        {
            // Same trimming as AddorUpdateCorData, so "map/01" finds the entry stored as "map".
            string targetDataID = dataID.Split('/')[0];
            int imax = cor_data.Count;
            for (int i = 0; i < imax; ++i)
            {
                if (cor_data[i] != null && cor_data[i].data_id == targetDataID)
                {
                    return cor_data[i];
                }
            }
        }
        return null;
    }

    /// <summary> 取得指定資料 </summary>
    public M4CorData GetCorData(string dataID, ref int index)
    {
        // Same search as the overload above, but it also writes the found position to index. When
        // nothing matches, index keeps the caller's value, so the null return is the only reliable
        // miss signal.
        if (cor_data != null && !string.IsNullOrEmpty(dataID))
        {
            string targetDataID = dataID.Split('/')[0];
            int imax = cor_data.Count;
            for (int i = 0; i < imax; ++i)
            {
                if (cor_data[i] != null && cor_data[i].data_id == targetDataID)
                {
                    index = i;
                    return cor_data[i];
                }
            }
        }
        return null;
    }

    /// <summary> 取得指定場景 </summary>
    public M4SceneData GetSceneData(string sceneID)
    {
        if (scenes != null && !string.IsNullOrEmpty(sceneID))
        {
            int imax = scenes.Count;
            for (int i = 0; i < imax; ++i)
            {
                if (scenes[i] != null && scenes[i].scene_id == sceneID)
                {
                    return scenes[i];
                }
            }
        }
        return null;
    }

    /// <summary> 取得指定事件資料 </summary>
    public M4EventData GetEventData(string eventID)
    {
        // Asks each scene in list order and returns the first event found, so an id present in two
        // scenes resolves to the earlier scene.
        if (!string.IsNullOrEmpty(eventID))
        {
            if (scenes != null)
            {
                M4EventData eventData = null;
                int imax = scenes.Count;
                for (int i = 0; i < imax; ++i)
                {
                    if (scenes[i] != null)
                    {
                        eventData = scenes[i].GetEventData(eventID);
                        if (eventData != null)
                        {
                            return eventData;
                        }
                    }
                }
            }
        }
        return null;
    }

    /// <summary> 取得GPS導航以影像定位的影像物件資料 </summary>
    public M4NaviImageData GetImageData(string imageName)
    {
        // Matches imageName exactly; the first entry with that name wins.
        if (!string.IsNullOrEmpty(imageName) && naviImageDatas != null)
        {
            int imax = naviImageDatas.Count;
            for (int i = 0; i < imax; ++i)
            {
                if (naviImageDatas[i] != null && naviImageDatas[i].imageName == imageName)
                {
                    return naviImageDatas[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Clears the items of each child list, then drops the lists and default_scene_id. Afterwards
    /// every lookup returns null until data is added again.
    /// </summary>
    public override void Clear()
    {
        Method.ClearClassIFList(ref scenes);
        Method.ClearClassIFList(ref cor_data);
        Method.ClearClassIFList(ref global_values);
        Method.ClearClassIFList(ref naviImageDatas);
        scenes = null;
        cor_data = null;
        global_values = null;
        default_scene_id = null;
        naviImageDatas = null;
    }
}

/// <summary> GPS導航以影像定位的影像物件資料 </summary>
[System.Serializable]
public class M4NaviImageData : IClearStruct
{
    public string cor_data_id;
    public string imageName;
    public float imageWidth;
    public Vector3 fix_position;
    public Vector3 fix_rotation;

    /// <summary>
    /// Only the strings are reset; imageWidth and the fix vectors keep their values.
    /// </summary>
    public void Clear()
    {
        cor_data_id = null;
        imageName = null;
    }
}

/// <summary> GlobalValueData 格式資料 </summary>
[System.Serializable]
public class M4GlobalValueData : IClearStruct
{
    public string value_name;
    public string value;
    public M4GlobalValueType type;
    public string format;

    /// <summary> 整頓字串不合法內容 </summary>
    public void FixString()
    {
        value_name = M4EditorManager.FixString(value_name);
        value = M4EditorManager.FixString(value);
    }

    /// <summary>
    /// Parsed from the string on every read; nothing is cached, so a change to value shows up
    /// immediately.
    /// </summary>
    public int IntValue { get { return Method.ParseValueToInt(value); } }

    public void Clear()
    {
        value = null;
        value_name = null;
        format = null;
    }
}

/// <summary> CorData 格式資料 </summary>
[System.Serializable]
public class M4CorData : DataDonwloadBase
{
    public string data_id;
    /// <summary>
    /// Defaults to true when the object is constructed, so such entries are fetched by
    /// M4Data.JudgeDownloadData.
    /// </summary>
    public bool download_on_start = true;

    public string android_url;
    public string ios_url;
    public string pc_url;

    public string video_url;
    public List<string> image_urls;
    public List<string> photo_frame_urls;
    public List<string> tryout_image_urls;
    public List<string> bgm_urls;
    public List<string> sound_urls;

    public WWW android_url_assetbundle;
    public WWW ios_url_assetbundle;
    public WWW pc_url_assetbundle;
    public Texture2D[] image_urls_png;
    public Texture2D[] photo_frame_urls_png;
    public Texture2D[] tryout_image_urls_png;
    public AudioClip[] bgm_urls_mp3;
    public AudioClip[] sound_urls_mp3;

    public GameObject ModelPrefab;

    public string 註解 { get; set; }

    public bool IsAlreadyDownloaded { get; set; }
    /// <summary>
    /// Returns the bundle for AppDefine.Platform. Any platform other than iOS and android falls
    /// through to the pc bundle, matching the choice made in JudgeDownloadData.
    /// </summary>
    public WWW ModelBundle
    {
        get
        {
            switch (AppDefine.Platform)
            {
                case AppPlatform.iOS:
                    return ios_url_assetbundle;
                case AppPlatform.android:
                    return android_url_assetbundle;
                default:
                case AppPlatform.pc:
                    return pc_url_assetbundle;
            }
        }
    }

    /// <summary> 整頓字串不合法內容 </summary>
    public void FixString()
    {
        data_id = M4EditorManager.FixString(data_id);
        android_url = M4EditorManager.FixString(android_url);
        ios_url = M4EditorManager.FixString(ios_url);
        pc_url = M4EditorManager.FixString(pc_url);
        video_url = M4EditorManager.FixString(video_url);
        M4EditorManager.FixString(ref image_urls);
        M4EditorManager.FixString(ref photo_frame_urls);
        M4EditorManager.FixString(ref tryout_image_urls);
        M4EditorManager.FixString(ref bgm_urls);
        M4EditorManager.FixString(ref sound_urls);
    }

    /// <summary> 檢查並直接進行下載 </summary>
    public void JudgeDownloadData(string hierarchy)
    {
        // The flag is set before any request starts, so a second call issues no duplicate
        // downloads; only Clear sets it back to false.
        if (IsAlreadyDownloaded) { return; }
        IsAlreadyDownloaded = true;
        // Exactly one of the three bundle urls is requested, chosen by platform with pc as the
        // fallback.
        switch (AppDefine.Platform)
        {
            case AppPlatform.iOS: DataManager.ins.Download(DataDefine.GetFileKey(hierarchy, "ios_url", AppFileType.assetbundle), ios_url, AppFileType.assetbundle, OnDownloadComplete); break;
            case AppPlatform.android: DataManager.ins.Download(DataDefine.GetFileKey(hierarchy, "android_url", AppFileType.assetbundle), android_url, AppFileType.assetbundle, OnDownloadComplete); break;
            default:
            case AppPlatform.pc: DataManager.ins.Download(DataDefine.GetFileKey(hierarchy, "pc_url", AppFileType.assetbundle), pc_url, AppFileType.assetbundle, OnDownloadComplete); break;
        }
        // The video request is made whether or not video_url is set.
        DataManager.ins.Download(DataDefine.GetFileKey(hierarchy, "video_url", AppFileType.mp4), video_url, AppFileType.mp4, OnDownloadComplete);
        // Each list item gets its own key, built from hierarchy, the field name, the file type and
        // the item index, so image_urls[0] and image_urls[1] map to separate files. Null lists are
        // skipped, and OnDownloadComplete receives every result.
        if (image_urls != null) { for (int i = 0, imax = image_urls.Count; i < imax; ++i) { DataManager.ins.Download(DataDefine.GetFileKey(hierarchy, "image_urls", AppFileType.png, i), image_urls[i], AppFileType.png, OnDownloadComplete); } }
        if (photo_frame_urls != null) { for (int i = 0, imax = photo_frame_urls.Count; i < imax; ++i) { DataManager.ins.Download(DataDefine.GetFileKey(hierarchy, "photo_frame_urls", AppFileType.png, i), photo_frame_urls[i], AppFileType.png, OnDownloadComplete); } }
        if (tryout_image_urls != null) { for (int i = 0, imax = tryout_image_urls.Count; i < imax; ++i) { DataManager.ins.Download(DataDefine.GetFileKey(hierarchy, "tryout_image_urls", AppFileType.png, i), tryout_image_urls[i], AppFileType.png, OnDownloadComplete); } }
        if (bgm_urls != null) { for (int i = 0, imax = bgm_urls.Count; i < imax; ++i) { DataManager.ins.Download(DataDefine.GetFileKey(hierarchy, "bgm_urls", AppFileType.mp3, i), bgm_urls[i], AppFileType.mp3, OnDownloadComplete); } }
        if (sound_urls != null) { for (int i = 0, imax = sound_urls.Count; i < imax; ++i) { DataManager.ins.Download(DataDefine.GetFileKey(hierarchy, "sound_urls", AppFileType.mp3, i), sound_urls[i], AppFileType.mp3, OnDownloadComplete); } }
    }

    public override void Clear()
    {
        // Resetting the flag lets JudgeDownloadData fetch this entry again once new urls are set.
        IsAlreadyDownloaded = false;
        Method.ClearClassList(ref image_urls);
        Method.ClearClassList(ref photo_frame_urls);
        Method.ClearClassList(ref tryout_image_urls);
        Method.ClearClassList(ref bgm_urls);
        Method.ClearClassList(ref sound_urls);
        // Releases whichever platform bundles were loaded before the references are nulled below.
        Method.ClearWWWAssetbundle(ref pc_url_assetbundle);
        Method.ClearWWWAssetbundle(ref ios_url_assetbundle);
        Method.ClearWWWAssetbundle(ref android_url_assetbundle);
        //該處理方式不會記憶體洩漏
        Method.DestroyArrayEngineObject(ref image_urls_png, false);
        Method.DestroyArrayEngineObject(ref photo_frame_urls_png, false);
        Method.DestroyArrayEngineObject(ref tryout_image_urls_png, false);
        Method.DestroyArrayEngineObject(ref bgm_urls_mp3, false);
        Method.DestroyArrayEngineObject(ref sound_urls_mp3, false);
        // Every url and loaded-asset array is nulled; ModelPrefab is left as it is.
        data_id = null;
        pc_url = null;
        ios_url = null;
        bgm_urls = null;
        video_url = null;
        sound_urls = null;
        image_urls = null;
        android_url = null;
        photo_frame_urls = null;
        tryout_image_urls = null;
        bgm_urls_mp3 = null;
        image_urls_png = null;
        sound_urls_mp3 = null;
        photo_frame_urls_png = null;
        tryout_image_urls_png = null;
    }
}

/// <summary> SceneData 格式資料 </summary>
[System.Serializable]
public class M4SceneData : IClearStruct
{
    public string scene_id;
    public M4FrameData frame;
    public List<M4ModuleData> modules;
    public List<M4ElementData> elements;

    Sprite _Sprite; //記憶體回收：此為程式碼內部自動取得圖片來源後所產生出來的Sprite
    [SerializeField] Texture2D _Image; //後台直接輸入或在編輯工具中自動生成的截圖，記憶體回收：此變數可以不理會，M4EditorTool將自行截圖覆蓋；但如果是拿來測試所使用的資料，這裡的物件因 使用者手動輸入 所以會造成記憶體洩漏
    public Texture2D ScreenshotImage
    {
        get
        {
            return _Image;
        }
        // Setting the texture also rebuilds the sprite from it, so ScreenshotSprite follows the
        // texture last assigned through this property.
        set
        {
            _Image = value;
            _Sprite = Method.ConvertTextureToSprite(_Image);
        }
    }
    public Sprite ScreenshotSprite { get { return _Sprite; } }

    /// <summary> 整頓字串不合法內容 </summary>
    public void FixString()
    {
        scene_id = M4EditorManager.FixString(scene_id);
        if (frame != null) { frame.FixString(); }
        // Null modules and elements are skipped rather than failing the whole pass.
        if (modules != null) { for (int i = 0, imax = modules.Count; i < imax; ++i) { if (modules[i] != null) { modules[i].FixString(); } } }
        if (elements != null) { for (int i = 0, imax = elements.Count; i < imax; ++i) { if (elements[i] != null) { elements[i].FixString(); } } }
    }

    /// <summary> 取得Element項目 </summary>
    public M4ElementData GetElementData(string objectID)
    {
        if (elements != null)
        {
            int imax = elements.Count;
            for (int i = 0; i < imax; ++i)
            {
                // An element with a null or empty object_id never matches, so passing null or ""
                // returns null.
                if (elements[i] != null && !string.IsNullOrEmpty(elements[i].object_id) && elements[i].object_id == objectID)
                {
                    return elements[i];
                }
            }
        }
        return null;
    }

    /// <summary> 取得指定事件資料 </summary>
    public M4EventData GetEventData(string eventID)
    {
        // Searches the frame first, then modules, then elements, and returns the first hit, so an
        // id used in two places resolves in that order.
        if (!string.IsNullOrEmpty(eventID))
        {
            M4EventData eventData = null;
            if (frame != null)
            {
                eventData = frame.GetEventData(eventID);
                if (eventData != null) { return eventData; }
            }
            if (modules != null)
            {
                int imax = modules.Count;
                for (int i = 0; i < imax; ++i)
                {
                    if (modules[i] != null)
                    {
                        eventData = modules[i].GetEventData(eventID);
                        if (eventData != null) { return eventData; } //只讀取一筆資料(<=物件很多)
                    }
                }
            }
            if (elements != null)
            {
                int imax = elements.Count;
                for (int i = 0; i < imax; ++i)
                {
                    if (elements[i] != null)
                    {
                        eventData = elements[i].GetEventData(eventID);
                        if (eventData != null) { return eventData; } //只讀取一筆資料(<=物件很多)
                    }
                }
            }
        }
        return null;
    }

    /// <summary> 取得預設路徑內的M4ElementData [ M4PFDefaultBtnType.....] </summary>
    public M4ElementData GetDefaultFrameBtnElementData(M4PFDefaultBtnType btnType)
    {
        if (elements != null)
        {
            // Matches by substring of the enum name, so an object_id such as "btn_" followed by
            // that name also matches. The first such element in list order wins; after
            // SortElementDataDepth, that is the one with the lowest z.
            string findStr = btnType.ToString();
            int imax = elements.Count;
            for (int i = 0; i < imax; ++i)
            {
                if (elements[i] != null && !string.IsNullOrEmpty(elements[i].object_id) && elements[i].object_id.Contains(findStr))
                {
                    return elements[i];
                }
            }
        }
        return null;
    }

    /// <summary> 依照Z軸結果排序物件陣列 </summary>
    public void SortElementDataDepth()
    {
        if (elements != null)
        {
            // Replaces the list with a new one in ascending z order; OrderBy is stable, so equal z
            // values keep their relative order. For example, z values 3, 1, 2 become 1, 2, 3,
            // giving 2D layer objects depths 0, 1, 2, or 5, 6, 7 when set_as_ui. Elements that are
            // not 2D layer objects keep their position but get no Depth.
            elements = elements.OrderBy(x => x.transform_settings.position.z).ToList();
            for (int i = 0, imax = elements.Count; i < imax; ++i)
            {
                if (elements[i].Is2DLayerObj)
                {
                    if (elements[i].transform_settings.set_as_ui)
                    {
                        elements[i].Depth = i + 5;
                    }
                    else
                    {
                        elements[i].Depth = i;
                    }
                }
            }
        }
    }

    public void Clear()
    {
        if (frame != null) { frame.Clear(); }
        Method.ClearClassIFList(ref modules);
        Method.ClearClassIFList(ref elements);
        frame = null;
        modules = null;
        elements = null;
        scene_id = null;
        // Destroys the screenshot texture and its generated sprite along with the rest of the
        // tree.
        if (_Image != null) { GameObject.Destroy(_Image); }
        if (_Sprite != null) { GameObject.Destroy(_Sprite); }
    }
}

/// <summary> FrameData 格式資料 </summary>
[System.Serializable]
public class M4FrameData : M4ObjectData
{
    public M4FrameType type;
    public M4TryoutMode tryout_mode;
    public int gif_repeat_times;
    /// <summary>
    /// Adds nothing beyond M4ObjectData's clearing; type, tryout_mode and gif_repeat_times keep
    /// their values.
    /// </summary>
    public override void Clear()
    {
        base.Clear();
    }
}

/// <summary> ModuleSettingData 格式資料 </summary>
[System.Serializable]
public class M4ModuleSettingData : IClearStruct
{
    //影像模組
    public int video_repeat_time;
    public bool video_btn_control = true; //播放鈕常駐
    public bool video_auto_scale = true; //影像高度固定

    //關鍵幀
    public M4KeyFrameVer keyframe_ver;
    public float keyframe_sensitive;
    public float keyframe_cutoff;
    public Color32 keyframe_rgb;

    //模型模組
    public float model_scale_min;
    public float model_scale_max;
    public bool model_allow_drag;
    public bool model_allow_rotate;
    public M4ModelRotationType model_rotation_type;
    public bool model_allow_scale = true;

    //360影像
    public float video360_rotate;

    //動態最佳化
    public M4Slam360VideoType slam360_type;

    //攝影機
    public float field_of_view = 60f;

    /// <summary>
    /// Releases nothing; M4ModuleData.Clear calls it and then drops the reference.
    /// </summary>
    public void Clear()
    {

    }
}

/// <summary> ModuleData 格式資料 </summary>
[System.Serializable]
public class M4ModuleData : M4ObjectData
{
    //基本設定
    public M4ModuleType type;
    public M4ModuleSettingData module_settings;

    public override void Clear()
    {
        base.Clear();
        // module_settings may be absent, hence the null check before clearing.
        if (module_settings != null) { module_settings.Clear(); }
        module_settings = null;
    }
}

/// <summary> 物件設定模式基底 </summary>
[System.Serializable]
public class M4ElementSettingDataBase : IClearStruct
{
    public bool enable;
    /// <summary>
    /// A ratio of 1 with a zero offset leaves the element unscaled and unshifted.
    /// </summary>
    public float scale_ratio = 1;
    public Vector2 offset;
    /// <summary>
    /// No-op hooks that subclasses override to sanitize strings or release their own data.
    /// </summary>
    public virtual void FixString() { }
    public virtual void Clear() { }
}

#endregion
