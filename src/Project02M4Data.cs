/*
 * Holds extra state on top of M4Data. M4InteractiveData keeps the event and interactive IDs, a
 * title, the tracking IDs and an optional runtime view image. M4Data_Extension carries one of
 * these along with a download-finished flag. Its Clear resets the flag and the interactive data
 * before clearing the base data.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

[Serializable]
public class M4InteractiveData
{
    /// <summary>
    /// C9B84BFB-F8CE9-408B9-932D8-F4C507A25FAA1
    /// </summary>
    public string trackID;
    
    public string interactive_title;
    public string EventID;
    public string InteractiveID;
    public string ViewImageScene;
    /// <summary>
    /// Not serialized; the texture exists only at runtime, and Clear destroys it.
    /// </summary>
    [NonSerialized]
    public Texture2D ViewImage;

    /// <summary>
    /// Joins the two IDs with an underscore, e.g. "E1" and "I2" give "E1_I2".
    /// </summary>
    public string SequenceKey => EventID + "_" + InteractiveID;
    public string ViewImageSavePath
    {
        get
        {
            // With no scene there is no photo path, and the scene manager is not asked.
            if (string.IsNullOrEmpty(ViewImageScene))
                return "";

            return M4SceneManager.ins.GetPhotoSavePath(EventID, InteractiveID, ViewImageScene);
        }
    }
    public List<string> AllTrackIDs = new List<string>();

    public void AddTrackID(string id)
    {
        // Null, empty and already listed IDs are ignored, so the list keeps insertion order
        // without duplicates.
        if (!string.IsNullOrEmpty(id) && !AllTrackIDs.Contains(id))
            AllTrackIDs.Add(id);
    }
    public void Clear()
    {
        trackID = null;
        EventID = null;
        ViewImageScene = null;
        InteractiveID = null;
        interactive_title = null;
        Method.ClearClassList(ref AllTrackIDs);

        if (ViewImage != null)
            GameObject.Destroy(ViewImage);
    }
    public override string ToString()
    {
        return Method.GetLogValueFormat("trackID", trackID, "interactive_title", interactive_title, "AllTrackIDs.Count", AllTrackIDs.Count);
    }
}
[Serializable]
public class M4Data_Extension : M4Data
{
    /// <summary>
    /// 表示是否完成下載圖檔，使用於 Project02 的測試案例等待全部圖檔下載完成才繼續執行測試
    /// </summary>
    public bool JudgeDownloadFinish = false;
    public M4InteractiveData InteractiveData = new M4InteractiveData();

    public void AddTrackID(string id)
    {
        InteractiveData.AddTrackID(id);
    }
    /// <summary>
    /// Null lists and null entries are skipped; each entry fixes its own strings.
    /// </summary>
    public void FixAllString()
    {
        /// 修正設定檔引用的字串，因為原本勾稽方式為 id ，而現在已使用檔名勾稽，
        /// 基於不重覆修改原始資料的前提下，使用額外的修正方式
        {
            default_scene_id = M4EditorManager.FixString(default_scene_id);
            
            if (global_values != null)
                for (int i = 0, imax = global_values.Count; i < imax; ++i)
                    if (global_values[i] != null) global_values[i].FixString();

            if (cor_data != null)
                for (int i = 0, imax = cor_data.Count; i < imax; ++i)
                    if (cor_data[i] != null) cor_data[i].FixString();
            
            if (scenes != null)
                for (int i = 0, imax = scenes.Count; i < imax; ++i)
                    if (scenes[i] != null) scenes[i].FixString();
        }
    }
    public override void JudgeDownloadData()
    {
        base.JudgeDownloadData();
        // The flag turns true only after the base check has returned.
        JudgeDownloadFinish = true;
    }
    public override void Clear()
    {
        JudgeDownloadFinish = false;
        InteractiveData.Clear();
        base.Clear();
    }
}
