/*
 * Holds the interactive being edited (EditM4) and a dictionary of module packages keyed by track
 * ID (M3Data), and moves that data between editor form and saved JSON form. Decode turns loaded or
 * server data into editor form: it rotates target transforms and event command vectors by a fixed
 * 90-degree X rotation and doubles the positions of some module types. Encode reverses those
 * steps, trims unused cor_data and pulls in audio and image asset entries, and Save writes the
 * encoded JSON after rewriting asset hosts. Init and SetM4Data fill EditM4, AddM3Data fills
 * M3Data, and _StartDownload waits for every M3Data entry before starting the batch download.
 * OnDownloadResourcesComplete then builds the views and starts the repeating auto-save, which
 * Clear cancels; scene helpers edit EditM4's scene lists in place, and a list of recently edited
 * interactives is kept in client storage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using NodeCanvas.Framework;
using FrostweepGames.MicrophonePro;
using System.IO;
using Battlehub.RTHandles;
using System.Linq;

/// <summary>
/// Uses members reached through DataDownloadBase, including InvokeRepeating and CancelInvoke for
/// auto-save and the download callback fields set in _StartDownload.
/// </summary>
public class DataManager : DataDownloadBase
{
    /// <summary>
    /// Backing field for ins; filled on the first read of ins and reused afterwards.
    /// </summary>
    static DataManager gins;
    /// <summary>
    /// Shared access point used by the other managers; it calls Method.GetInstance only while the
    /// cached field is null.
    /// </summary>
    public static DataManager ins
    {
        get
        {
            if (gins == null)
                gins = Method.GetInstance<DataManager>(true);
            return gins;
        }
    }


    /// <summary>
    /// ImportFixDataRotation controls the matrixAngleFix step in Decode, and ExportFixDataRotation
    /// controls the inverse step in Encode. Each flag also gates the move and rotate command
    /// conversion, so turning only one of them off leaves positions rotated by 90 degrees after a
    /// load and save cycle.
    /// </summary>
    [Header("是否修正90度旋轉")]
    public bool ImportFixDataRotation = true;
    public bool ExportFixDataRotation = true;
    public List<String> NotAllowChars = new List<string>();
    /// <summary>
    /// In-memory list of recently edited interactives, newest first. GetRecentSequence fills it
    /// from ClientData under SequenceKey, and UpdateRecentSequence writes it back under the same
    /// key.
    /// </summary>
    public List<M4InteractiveData> RecentSequence = new List<M4InteractiveData>();
    String SequenceKey = "RecentSequenceKey";

    /// <summary>
    /// AutoSaveMaxCount is the range passed to Method.LoopRange for auto-save slot numbers and to
    /// the slot name formatter. AutoSaveIntervalDuration is the InvokeRepeating period in seconds,
    /// 180 by default.
    /// </summary>
    public int AutoSaveMaxCount = 50;
    //每三分鐘存檔
    public float AutoSaveIntervalDuration = 60 * 3;

    /// <summary>
    /// Folder under M4EditorManager's FolderFrontPath that GetSaveFilePath puts every save file in.
    /// </summary>
    public String SaveFolderName = "SaveFiles";
    /// <summary>
    /// Rotation of 90 degrees about X with no translation and unit scale. Decode applies it and
    /// Encode applies its inverse, so a point stored as (0,1,0) becomes (0,0,1) in the editor and
    /// goes back to (0,1,0) on save.
    /// </summary>
    Matrix4x4 matrixAngleFix = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(90, 0, 0), Vector3.one);

    [Space]
    public KeyValueM4Data M3Data;//從api取得的spp設定檔
    /// <summary>
    /// SetM4Data replaces this with a new object (the result of Decode), and Clear sets it to null,
    /// so other code should read it through this field rather than hold on to a reference.
    /// </summary>
    public M4Data_Extension EditM4;//編輯中的bsp
    /// <summary>
    /// Holds the last result of Encode from Save, or of Decode from LoadFromFile.
    /// </summary>
    public M4Data_Extension TempM4;
    /// <summary>
    /// Set by SetM4Data and reset by Init and Clear; while it is true, further SetM4Data calls are
    /// ignored.
    /// </summary>
    public bool GetM4DataFinish { get; set; }
    /// <summary>
    /// The scene in EditM4 whose id matches M4SceneManager's current scene id.
    /// </summary>
    public M4SceneData CurrentScene
    {
        get { return EditM4.GetSceneData(M4SceneManager.ins.CurSceneID); }
    }

    /// <summary>
    /// ClientData key for the last auto-save slot number, kept across sessions.
    /// </summary>
    String AutoSaveIndexKey = "AutoSaveIndexKey";

    #region API
    Battlehub.RTEditor.RuntimeEditor _RE;
    /// <summary>
    /// Found with FindObjectOfType on first use and cached in _RE. A later read searches again only
    /// while the field compares equal to null, which in Unity also covers a destroyed object.
    /// </summary>
    Battlehub.RTEditor.RuntimeEditor _REditor
    {
        get {
            if (_RE == null)
                _RE = FindObjectOfType<Battlehub.RTEditor.RuntimeEditor>(); 
            return _RE;
        }
    }

    /// <summary>
    /// Pairs of text replacements that Save applies after the host rewriting. Entry i of
    /// ReplaceString is replaced by entry i of ReplaceToString, and ReplaceString entries with no
    /// partner are skipped.
    /// </summary>
    public string[] ReplaceString;
    public string[] ReplaceToString;
    #endregion

    /// <summary>
    /// Reads the stored list only while the in-memory list is empty. Once the list is filled,
    /// changes go through UpdateRecentSequence and the stored copy is not read again.
    /// </summary>
    public List<M4InteractiveData> GetRecentSequence()
    {
        if (RecentSequence.Count == 0)
        {
            if (ClientData.HasSavedData(SequenceKey))
                RecentSequence = ClientData.Load<List<M4InteractiveData>>(SequenceKey);
        }
        return RecentSequence;
    }
    /// <summary>
    /// Moves the interactive described by data to the front of the recent list and saves the whole
    /// list. A null data does nothing.
    /// </summary>
    void UpdateRecentSequence(M4Data_Extension data)
    {
        if (data != null)
        {
            //更新View的場景編號
            if (data.scenes != null)
            {
                // Records the id of the first scene that has a screenshot as the view image scene.
                // Scenes without one are passed over, and if no scene has one the old value stays.
                for (int i = 0, length = data.scenes.Count; i < length; i++)
                {
                    if (data.scenes[i]!=null && data.scenes[i].ScreenshotImage != null)
                    {
                        data.InteractiveData.ViewImageScene = data.scenes[i].scene_id;
                        break;
                    }
                }
            }
            if (data.InteractiveData != null)
            {
                // Only the first entry with the same SequenceKey is removed before the new one is
                // inserted at index 0, so saving an interactive again moves it to the front
                // instead of adding a second copy. Example: keys [B, A, C] and saving A give [A,
                // B, C].
                for (int i = 0, length = RecentSequence.Count; i < length; i++)
                {
                    if (RecentSequence[i]!=null && RecentSequence[i].SequenceKey == data.InteractiveData.SequenceKey)
                    {
                        RecentSequence.RemoveAt(i);
                        break;
                    }
                }
                RecentSequence.Insert(0, data.InteractiveData);
                // The whole list is written on every call, so storage matches memory after each
                // update.
                ClientData.Save(SequenceKey, RecentSequence);
            }
        }
    }

    /// <summary>
    /// Builds FolderFrontPath/SaveFolderName/saveName.txt. saveName is a bare name without folder
    /// or extension, which is how LoadFromFile and AutoSave pass it.
    /// </summary>
    public string GetSaveFilePath(string saveName)
    {
        return M4EditorManager.ins.FolderFrontPath + "/" + SaveFolderName + "/" + saveName + ".txt";
    }
    /// <summary>
    /// Encodes data and serializes it, rewrites asset hosts and applies the configured
    /// replacements. It writes the text to path when one is given and returns the text with line
    /// feeds removed. Encode also changes data itself (its cor_data list, default_scene_id and
    /// strings) and moves it to the front of the recent list, so every auto-save does this to
    /// EditM4.
    /// </summary>
    public string Save(M4Data_Extension data, string path)
    {
        TempM4 = Encode(data);
        string Json = ClassJsonParser.ConvertClassToJson(TempM4);

        // isCdn is set from the UI by CdnSet. When it is true, asset URLs in both S3 path style
        // and bucket-subdomain style are rewritten to the CDN host, with the bucket as the first
        // path segment. When it is false, CDN URLs are turned back into S3 path style, so
        // switching the toggle and saving again converts the file in either direction.
        if (TempM4.isCdn)
        {
            Json = Json.Replace("s3-ap-southeast-1.amazonaws.com/marqplus-uploadpics", "cdn.pelbetec.com.tw/marqplus-uploadpics");
            Json = Json.Replace("s3-ap-southeast-1.amazonaws.com/marqplus-media", "cdn.pelbetec.com.tw/marqplus-media");
            Json = Json.Replace("s3-ap-southeast-1.amazonaws.com/marqplus-keyframevideo", "cdn.pelbetec.com.tw/marqplus-keyframevideo");
            Json = Json.Replace("s3-ap-southeast-1.amazonaws.com/marqplus-m4-assets", "cdn.pelbetec.com.tw/marqplus-m4-assets");
            Json = Json.Replace("s3-ap-southeast-1.amazonaws.com/marqplus-map", "cdn.pelbetec.com.tw/marqplus-map");
            Json = Json.Replace("s3-ap-southeast-1.amazonaws.com/marqplus-model360", "cdn.pelbetec.com.tw/marqplus-model360");
            Json = Json.Replace("s3-ap-southeast-1.amazonaws.com/marqplus-m4", "cdn.pelbetec.com.tw/marqplus-m4");
            Json = Json.Replace("s3-ap-southeast-1.amazonaws.com/marqplus-model3d", "cdn.pelbetec.com.tw/marqplus-model3d");
            Json = Json.Replace("s3-ap-southeast-1.amazonaws.com/marqplus-target", "cdn.pelbetec.com.tw/marqplus-target");

            Json = Json.Replace("marqplus-uploadpics.s3-ap-southeast-1.amazonaws.com", "cdn.pelbetec.com.tw/marqplus-uploadpics");
            Json = Json.Replace("marqplus-media.s3-ap-southeast-1.amazonaws.com", "cdn.pelbetec.com.tw/marqplus-media");
            Json = Json.Replace("marqplus-keyframevideo.s3-ap-southeast-1.amazonaws.com", "cdn.pelbetec.com.tw/marqplus-keyframevideo");
            Json = Json.Replace("marqplus-m4-assets.s3-ap-southeast-1.amazonaws.com", "cdn.pelbetec.com.tw/marqplus-m4-assets");
            Json = Json.Replace("marqplus-map.s3-ap-southeast-1.amazonaws.com", "cdn.pelbetec.com.tw/marqplus-map");
            Json = Json.Replace("marqplus-model360.s3-ap-southeast-1.amazonaws.com", "cdn.pelbetec.com.tw/marqplus-model360");
            Json = Json.Replace("marqplus-model3d.s3-ap-southeast-1.amazonaws.com", "cdn.pelbetec.com.tw/marqplus-model3d");
            Json = Json.Replace("marqplus-target.s3-ap-southeast-1.amazonaws.com", "cdn.pelbetec.com.tw/marqplus-target");
        }
        else
        {
            Json = Json.Replace("cdn.pelbetec.com.tw/marqplus-uploadpics", "s3-ap-southeast-1.amazonaws.com/marqplus-uploadpics");
            Json = Json.Replace("cdn.pelbetec.com.tw/marqplus-media", "s3-ap-southeast-1.amazonaws.com/marqplus-media");
            Json = Json.Replace("cdn.pelbetec.com.tw/marqplus-keyframevideo", "s3-ap-southeast-1.amazonaws.com/marqplus-keyframevideo");
            Json = Json.Replace("cdn.pelbetec.com.tw/marqplus-m4-assets", "s3-ap-southeast-1.amazonaws.com/marqplus-m4-assets");
            Json = Json.Replace("cdn.pelbetec.com.tw/marqplus-map", "s3-ap-southeast-1.amazonaws.com/marqplus-map");
            Json = Json.Replace("cdn.pelbetec.com.tw/marqplus-model360", "s3-ap-southeast-1.amazonaws.com/marqplus-model360");
            Json = Json.Replace("cdn.pelbetec.com.tw/marqplus-m4", "s3-ap-southeast-1.amazonaws.com/marqplus-m4");
            Json = Json.Replace("cdn.pelbetec.com.tw/marqplus-model3d", "s3-ap-southeast-1.amazonaws.com/marqplus-model3d");
            Json = Json.Replace("cdn.pelbetec.com.tw/marqplus-target", "s3-ap-southeast-1.amazonaws.com/marqplus-target");
        }

        // Runs after the host rewrite, so ReplaceString patterns are matched against text that has
        // already been rewritten. Each pattern that is found is logged with the index of its first
        // match before it is replaced.
        for (int i = 0, length = ReplaceString.Length; i < length; i++)
        {
            if (ReplaceToString.Length > i)
            {
                if (Json.Contains(ReplaceString[i]))
                {
                    Debug.LogWarning(Json.IndexOf(ReplaceString[i]) + ">>>>>>>>>>> 有壞掉處 : " + ReplaceString[i]);
                }
                Json = Json.Replace(ReplaceString[i], ReplaceToString[i]);
            }
        }

        // The file is written only when path is non-empty. A failure inside SaveTextFile is caught
        // and ignored, and the JSON is still returned.
        if (!String.IsNullOrEmpty(path))
        {
            try
            {
                TextFileTool.ins.SaveTextFile(Json, path);
            }
            catch
            {
            }
        }
        // Line feeds are removed only from the returned text, after the file write, so the file
        // keeps its line breaks.
        Json = Json.Replace("\n", "");
        return Json;
    }

    /// <summary>
    /// Loads a save file by bare name, asks the user to confirm, then closes the current editor and
    /// reopens the interactive whose ids are stored in the file. An empty fileName does nothing,
    /// and text that cannot be read or parsed shows a failure message.
    /// </summary>
    public void LoadFromFile(String fileName)
    {
        if (!String.IsNullOrEmpty(fileName))
        {
            String data = TextFileTool.ins.GetTextFileInfo(GetSaveFilePath(fileName));
            if (String.IsNullOrEmpty(data))
            {
                M4EditorManager.ins.ShowMessage("讀取檔案失敗", "確定");
                return;
            }
            M4Data_Extension m4data = new M4Data_Extension();
            if (ClassJsonParser.ParseText<M4Data_Extension>(data, ref m4data))
            {
                // Nothing changes until the user confirms. The decoded copy goes to
                // SaveAndCloseEditor, and only when that callback runs is the interactive
                // reopened, using the event id, interactive id and title from the parsed file.
                M4EditorManager.ins.ShowMessage("將覆蓋原本編輯檔案，確定繼續?", "確定", () => {
                    TempM4 = Decode(m4data);
                    M4EditorManager.ins.SaveAndCloseEditor(TempM4, () => {
                        M4EditorManager.ins.ShowMessage("檔案讀取中");
                        M4EditorManager.ins.OpenInteractive(m4data.InteractiveData.EventID, m4data.InteractiveData.InteractiveID, m4data.InteractiveData.interactive_title);
                    });
                }, "取消");
            }
            else
            {
                M4EditorManager.ins.ShowMessage("讀取檔案失敗", "確定");
            }
        }
    }
    /// <summary>
    /// Called by InvokeRepeating from OnDownloadResourcesComplete. It reads the last slot number (0
    /// if none is stored), advances it by one through Method.LoopRange with 0 and AutoSaveMaxCount,
    /// and stores it before saving. EditM4 is then saved to AutoSave_ plus the slot name from
    /// Method.GetNumberIndexNameRule, so a slot number that comes round again overwrites its
    /// earlier file.
    /// </summary>
    void AutoSave()
    {
        int i = 0;
        if (ClientData.HasSavedData(AutoSaveIndexKey))
        {
            i = ClientData.LoadStruct<int>(AutoSaveIndexKey);
        }
        i = Method.LoopRange(i + 1, 0, AutoSaveMaxCount);
        ClientData.Save(AutoSaveIndexKey, i);
        Save(EditM4, GetSaveFilePath("AutoSave_" + Method.GetNumberIndexNameRule(i, AutoSaveMaxCount)));
    }

    /// <summary>
    /// Turns editor data into export form. It first drops cor_data entries that no frame, module,
    /// element or navigation image points at, and sets default_scene_id to the first scene. It then
    /// works on a fresh object filled by a JSON round trip: it rotates target transforms and event
    /// vectors back with the inverse of matrixAngleFix, halves position and pivot for the scaled
    /// module types, and adds audio and image entries again. Audio assets that only commands refer
    /// to are dropped by the first filter and brought back from M3Data by UpdateAudioData.
    /// </summary>
    M4Data_Extension Encode(M4Data_Extension data)
    {
        List<M4CorData> _list = new List<M4CorData>();
        // The filter runs on the passed object, so EditM4 also loses its unused entries when it is
        // saved.
        if (data.cor_data != null)
        {
            foreach (M4CorData cor in data.cor_data)
            {
                if (IsCorDataUsed(data, cor))
                    _list.Add(cor);
            }
            data.cor_data = _list;
        }

        // The first scene becomes the default scene. When Method.CheckHasClassValue rejects the
        // list, a message reports whether it is null or how many scenes it holds, and the export
        // carries on.
        if (Method.CheckHasClassValue(data.scenes))
        {
            data.default_scene_id = data.scenes[0].scene_id;
        }
        else if (data.scenes == null)
        {
            M4EditorManager.ins.ShowMessage("data.scenes = Null", "確定");
        }
        else
        {
            M4EditorManager.ins.ShowMessage("data.scenes.Count = " + data.scenes.Count, "確定");
        }

        data.FixAllString();
        M4Data_Extension m4data  = new M4Data_Extension();
        // All later edits go to m4data, which is parsed from data's JSON, so the object passed in
        // keeps its editor-space transforms.
        ClassJsonParser.ParseText(ClassJsonParser.ConvertClassToJson(data), ref m4data);


        if(m4data.scenes!=null)
        {
            for (int i = 0, length = m4data.scenes.Count; i < length; i++)
            {
                if(m4data.scenes[i] != null)
                {
                    // Each non-null scene without a frame gets an empty M4FrameData, so
                    // UpdateAudioData and the exported JSON have one to work with.
                    if (m4data.scenes[i].frame == null)
                        m4data.scenes[i].frame = new M4FrameData();
                    UpdateAudioData(m4data, m4data.scenes[i].frame);

                    if(m4data.scenes[i].modules != null)
                    {
                        for (int j = 0, jLength = m4data.scenes[i].modules.Count; j < jLength; j++)
                        {
                            if(m4data.scenes[i].modules[j]!=null)
                            {
                                if (ExportFixDataRotation)
                                {
                                    if (m4data.scenes[i].modules[j].transform_settings != null)
                                    {
                                        // Inverse of the Decode step. The position is rotated by
                                        // -90 degrees about X, and the rotation is pre-multiplied
                                        // by the inverse rotation and stored as Euler angles,
                                        // which Unity reports in the range 0 to 360. Example:
                                        // (0,0,1) becomes (0,1,0).
                                        m4data.scenes[i].modules[j].transform_settings.position_on_target = matrixAngleFix.inverse.MultiplyPoint(m4data.scenes[i].modules[j].transform_settings.position_on_target);
                                        Quaternion q2 = (matrixAngleFix.inverse.rotation * Quaternion.Euler(m4data.scenes[i].modules[j].transform_settings.rotation_on_target));
                                        m4data.scenes[i].modules[j].transform_settings.rotation_on_target = q2.eulerAngles;
                                    }
                                    if (m4data.scenes[i].modules[j].events != null)
                                    {
                                        EventEncode(m4data.scenes[i].modules[j].events);
                                    }
                                }
                                
                                // These module types are stored at half the editor scale. Decode
                                // doubles position and pivot, so halving them here restores the
                                // stored values. Example: an editor position of (2,0,4) is saved
                                // as (1,0,2).
                                switch (m4data.scenes[i].modules[j].type)
                                {
                                    case M4ModuleType.vuforia_image_loader:
                                    case M4ModuleType.vuforia_object_loader:
                                    case M4ModuleType.mirror_reflection:
                                    case M4ModuleType.portal_environment:
                                    case M4ModuleType.space_transform_reflection:
                                    case M4ModuleType.model_360:
                                    case M4ModuleType.hdrp_mirror_reflection:
                                    case M4ModuleType.geo_map:
                                        if (m4data.scenes[i].modules[j].transform_settings != null)
                                        {
                                            m4data.scenes[i].modules[j].transform_settings.position /= 2;
                                            m4data.scenes[i].modules[j].transform_settings.pivot /= 2;
                                        }
                                        break;
                                }

                                UpdateAudioData(m4data, m4data.scenes[i].modules[j]);
                            }
                            
                        }
                    }
                    if (m4data.scenes[i].elements != null)
                    {
                        for (int j = 0, jLength = m4data.scenes[i].elements.Count; j < jLength; j++)
                        {
                            if (ExportFixDataRotation)
                            {
                                if (m4data.scenes[i].elements[j].transform_settings != null)
                                {
                                    m4data.scenes[i].elements[j].transform_settings.position_on_target = matrixAngleFix.inverse.MultiplyPoint(m4data.scenes[i].elements[j].transform_settings.position_on_target);
                                    Quaternion q2 = (matrixAngleFix.inverse.rotation * Quaternion.Euler(m4data.scenes[i].elements[j].transform_settings.rotation_on_target));
                                    m4data.scenes[i].elements[j].transform_settings.rotation_on_target = q2.eulerAngles;
                                }
                                if (m4data.scenes[i].elements[j].events != null)
                                {
                                    EventEncode(m4data.scenes[i].elements[j].events);
                                }
                            }
                            // Elements get both audio and image asset entries, and UpdateImageData
                            // also rewrites the element's cor_data_id to point at the image entry.
                            UpdateAudioData(m4data, m4data.scenes[i].elements[j]);
                            UpdateImageData(m4data, m4data.scenes[i].elements[j]);
                        }
                    }
                }
            }
        }

        // The encoded copy, not data, is the object added to the recent list, after its view image
        // scene is updated.
        UpdateRecentSequence(m4data);
        return m4data;
    }
    /// <summary>
    /// Converts move_object and rotate_object command vectors from editor space to export space.
    /// values[1] is always converted, and values[0] only when it is non-empty; both hold x,y,z
    /// text. A command with exactly five values whose fifth is "false" is left as it is, and any
    /// other command needs at least two values.
    /// </summary>
    void EventEncode(List<M4EventData> eventDatas)
    {
        foreach(M4EventData d in eventDatas)
        {
            if (d.commands!=null)
                foreach(M4CommandData c in d.commands)
                {
                    float x, y, z;
                    switch (c.cmd)
                    {
                        case M4CmdType.move_object:
                            if(c.values.Count != 5 || c.values[4] != "false")
                            {
                                // Text that does not split into exactly three parts becomes the
                                // zero vector, and a part that fails to parse becomes 0. So
                                // "1,abc,2" is read as (1,0,2) and written back converted.
                                string[] s = c.values[1].Split(',');

                                x = y= z= 0;
                                if (s.Length == 3)
                                {
                                    float.TryParse( s[0],out x);
                                    float.TryParse(s[1], out y);
                                    float.TryParse(s[2], out z);
                                }
                                Vector3 v = new Vector3(x, y, z);
                                v = matrixAngleFix.inverse.MultiplyPoint(v);
                                c.values[1] = v.x + "," + v.y + "," + v.z;

                                if (c.values[0]!=null && c.values[0]!="")
                                {
                                    s = c.values[0].Split(',');

                                    x = y = z = 0;
                                    if (s.Length == 3)
                                    {
                                        float.TryParse(s[0], out x);
                                        float.TryParse(s[1], out y);
                                        float.TryParse(s[2], out z);
                                    }
                                    v = new Vector3(x, y, z);
                                    v = matrixAngleFix.inverse.MultiplyPoint(v);
                                    c.values[0] = v.x + "," + v.y + "," + v.z;
                                }
                            }
                            break;
                        case M4CmdType.rotate_object:
                            if (c.values.Count != 5 || c.values[4] != "false")
                            {
                                string[] s = c.values[1].Split(',');

                                x = y = z = 0;
                                if (s.Length == 3)
                                {
                                    float.TryParse(s[0], out x);
                                    float.TryParse(s[1], out y);
                                    float.TryParse(s[2], out z);
                                }
                                // Rotations are composed with the inverse rotation and written
                                // back as Euler angles in the range 0 to 360. Example: "0,0,0" is
                                // exported as "270,0,0".
                                Vector3 v = (matrixAngleFix.inverse.rotation * Quaternion.Euler(x,y,z)).eulerAngles;
                                c.values[1] = v.x + "," + v.y + "," + v.z;

                                if (c.values[0] != null && c.values[0] != "")
                                {
                                    s = c.values[0].Split(',');

                                    x = y = z = 0;
                                    if (s.Length == 3)
                                    {
                                        float.TryParse(s[0], out x);
                                        float.TryParse(s[1], out y);
                                        float.TryParse(s[2], out z);
                                    }
                                    v = (matrixAngleFix.inverse.rotation * Quaternion.Euler(x, y, z)).eulerAngles;
                                    c.values[0] = v.x + "," + v.y + "," + v.z;
                                }
                            }
                            break;
                    }
                }
        }
    }
    /// <summary>
    /// Turns saved or server data into editor form on a new object filled by a JSON round trip.
    /// When ImportFixDataRotation is set, it applies matrixAngleFix to target transforms and event
    /// vectors. It also doubles position and pivot for the scaled module types and adds audio and
    /// image asset entries. Each step mirrors one in Encode, so a change on one side needs the
    /// opposite change on the other.
    /// </summary>
    M4Data_Extension Decode(M4Data_Extension data)
    {
        M4Data_Extension m4data = new M4Data_Extension();
        ClassJsonParser.ParseText(ClassJsonParser.ConvertClassToJson(data), ref m4data);
        if (m4data.scenes != null)
        {
            for (int i = 0, length = m4data.scenes.Count; i < length; i++)
            {
                if (m4data.scenes[i] != null)
                {
                    if (m4data.scenes[i].frame == null)
                        m4data.scenes[i].frame = new M4FrameData();

                    UpdateAudioData(m4data, m4data.scenes[i].frame);
                    if (m4data.scenes[i].modules != null)
                    {
                        for (int j = 0, jLength = m4data.scenes[i].modules.Count; j < jLength; j++)
                        {
                            if (m4data.scenes[i].modules[j] != null)
                            {
                                if (ImportFixDataRotation)
                                {
                                    if (m4data.scenes[i].modules[j].transform_settings != null)
                                    {
                                        // Rotates the target position by +90 degrees about X, so a
                                        // stored (0,1,0) becomes (0,0,1). The rotation is
                                        // pre-multiplied by the same rotation.
                                        m4data.scenes[i].modules[j].transform_settings.position_on_target = matrixAngleFix.MultiplyPoint(m4data.scenes[i].modules[j].transform_settings.position_on_target);
                                        Quaternion q2 = matrixAngleFix.rotation * Quaternion.Euler(m4data.scenes[i].modules[j].transform_settings.rotation_on_target);
                                        m4data.scenes[i].modules[j].transform_settings.rotation_on_target = q2.eulerAngles;
                                    }
                                    if (m4data.scenes[i].modules[j].events != null)
                                    {
                                        EventDecode(m4data.scenes[i].modules[j].events);
                                    }
                                }
                                
                                // Uses the same type list as Encode. A type in one list but not
                                // the other would change scale on every load and save cycle.
                                switch (m4data.scenes[i].modules[j].type)
                                {
                                    case M4ModuleType.vuforia_image_loader:
                                    case M4ModuleType.vuforia_object_loader:
                                    case M4ModuleType.mirror_reflection:
                                    case M4ModuleType.portal_environment:
                                    case M4ModuleType.space_transform_reflection:
                                    case M4ModuleType.model_360:
                                    case M4ModuleType.hdrp_mirror_reflection:
                                    case M4ModuleType.geo_map:
                                        if (m4data.scenes[i].modules[j].transform_settings != null)
                                        {
                                            //保留原本的方式但是以方便編輯為主
                                            m4data.scenes[i].modules[j].transform_settings.position *= 2;
                                            m4data.scenes[i].modules[j].transform_settings.pivot *= 2;
                                        }
                                        break;
                                }

                                UpdateAudioData(m4data, m4data.scenes[i].modules[j]);
                            }
                        }
                    }
                    if (m4data.scenes[i].elements != null)
                    {
                        for (int j = 0, jLength = m4data.scenes[i].elements.Count; j < jLength; j++)
                        {
                            if (m4data.scenes[i].elements[j] != null)
                            {
                                if (ImportFixDataRotation)
                                {
                                    if (m4data.scenes[i].elements[j].transform_settings != null)
                                    {
                                        m4data.scenes[i].elements[j].transform_settings.position_on_target = matrixAngleFix.MultiplyPoint(m4data.scenes[i].elements[j].transform_settings.position_on_target);
                                        Quaternion q2 = matrixAngleFix.rotation * Quaternion.Euler(m4data.scenes[i].elements[j].transform_settings.rotation_on_target);
                                        m4data.scenes[i].elements[j].transform_settings.rotation_on_target = q2.eulerAngles;
                                    }
                                    if (m4data.scenes[i].elements[j].events != null)
                                    {
                                        EventDecode(m4data.scenes[i].elements[j].events);
                                    }
                                }
                                UpdateAudioData(m4data, m4data.scenes[i].elements[j]);
                                UpdateImageData(m4data, m4data.scenes[i].elements[j]);
                            }
                        }
                    }
                }
            }
        }
        return m4data;
    }
    /// <summary>
    /// Mirror of EventEncode using matrixAngleFix itself, with the same five-value skip rule and
    /// parsing rules. Example: a move target of "0,1,0" becomes "0,0,1".
    /// </summary>
    void EventDecode(List<M4EventData> eventDatas)
    {
        foreach (M4EventData d in eventDatas)
        {
            if (d.commands != null)
                foreach (M4CommandData c in d.commands)
                {
                    float x, y, z;
                    switch (c.cmd)
                    {
                        case M4CmdType.move_object:
                            if (c.values.Count != 5 || c.values[4] != "false")
                            {
                                string[] s = c.values[1].Split(',');

                                x = y = z = 0;
                                if (s.Length == 3)
                                {
                                    float.TryParse(s[0], out x);
                                    float.TryParse(s[1], out y);
                                    float.TryParse(s[2], out z);
                                }
                                Vector3 v = new Vector3(x, y, z);
                                v =matrixAngleFix.MultiplyPoint(v);
                                c.values[1] = v.x + "," + v.y + "," + v.z; 

                                if (c.values[0] != null && c.values[0] != "")
                                {
                                    s = c.values[0].Split(',');

                                    x = y = z = 0;
                                    if (s.Length == 3)
                                    {
                                        float.TryParse(s[0], out x);
                                        float.TryParse(s[1], out y);
                                        float.TryParse(s[2], out z);
                                    }
                                    v = new Vector3(x, y, z);
                                    v = matrixAngleFix.MultiplyPoint(v);
                                    c.values[0] = v.x + "," + v.y + "," + v.z;
                                }
                            }
                            break;
                        case M4CmdType.rotate_object:
                            if (c.values.Count != 5 || c.values[4] != "false")
                            {
                                string[] s = c.values[1].Split(',');

                                x = y = z = 0;
                                if (s.Length == 3)
                                {
                                    float.TryParse(s[0], out x);
                                    float.TryParse(s[1], out y);
                                    float.TryParse(s[2], out z);
                                }
                                Vector3 v = (matrixAngleFix.rotation * Quaternion.Euler(x,y,z)).eulerAngles;
                                c.values[1] = v.x + "," + v.y + "," + v.z;

                                if (c.values[0] != null && c.values[0] != "")
                                {
                                    s = c.values[0].Split(',');

                                    x = y = z = 0;
                                    if (s.Length == 3)
                                    {
                                        float.TryParse(s[0], out x);
                                        float.TryParse(s[1], out y);
                                        float.TryParse(s[2], out z);
                                    }
                                    v = (matrixAngleFix.rotation * Quaternion.Euler(x, y, z)).eulerAngles;
                                    c.values[0] = v.x + "," + v.y + "," + v.z;
                                }
                            }
                            break;
                    }
                }
        }
    }

    /// <summary>
    /// Searches every M3Data package in dictionary order and returns the first cor entry whose
    /// data_id matches exactly, or null when none matches.
    /// </summary>
    M4CorData GetCorDataFromM3(string corDataID)
    {
        foreach(M4Data_Extension d  in M3Data.Values)
        {
            if(d.cor_data!=null)
                for(int i=0,length= d.cor_data.Count;i<length;i++)
                {
                    if(d.cor_data[i]!=null)
                    {
                        if(d.cor_data[i].data_id==corDataID)
                        {
                            return d.cor_data[i];
                        }
                    }
                }
        }
        return null;
    }
    /// <summary>
    /// True when any frame, module, element or navigation image cor_data_id refers to cor_data.
    /// Scene object references are compared on the part before the first '/', so
    /// "bgm01/bgm_urls[0]" matches data_id "bgm01". Navigation images must match the whole id, and
    /// a null or empty data_id is never counted as used.
    /// </summary>
    bool IsCorDataUsed(M4Data_Extension data, M4CorData cor_data)
    {
        if (cor_data.data_id == null || cor_data.data_id == "")
            return false;

        // A null scenes list uses nothing; each of its entries is read without a null check.
        if (data.scenes != null)
        foreach(M4SceneData s in data.scenes)
        {
            if (s.frame != null && s.frame.cor_data_id != null)
            {
                if (s.frame.cor_data_id.Split('/')[0] == cor_data.data_id)
                    return true;
            }
            if (s.modules != null)
                foreach (M4ModuleData m in s.modules)
                {
                    if (m.cor_data_id != null)
                    {
                        if (m.cor_data_id.Split('/')[0] == cor_data.data_id)
                            return true;
                    }
                }
            if(s.elements!=null)
                foreach (M4ElementData e in s.elements)
                {
                    if (e.cor_data_id != null)
                    {
                        if (e.cor_data_id.Split('/')[0] == cor_data.data_id)
                            return true;
                    }
                }
        }
        if(data.naviImageDatas!=null)
        {
            foreach(M4NaviImageData n in data.naviImageDatas)
            {
                if(n.cor_data_id== cor_data.data_id)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// For each play_bgm, loop_bgm, play_audio or play_paused_audio command on objData, takes the
    /// asset id before the first '/' in values[0], finds that entry in M3Data, and makes sure both
    /// data and EditM4 carry it. If data already has the entry, only its bgm_urls and sound_urls
    /// are refreshed from M3Data; otherwise the M3Data entry itself is added. A command whose id is
    /// not in M3Data leaves data untouched.
    /// </summary>
    void UpdateAudioData(M4Data_Extension data, M4ObjectData objData)
    {
        if (objData != null)
        {
            if (objData.events != null)
            {
                for (int i = 0, length = objData.events.Count; i < length; i++)
                {
                    if (objData.events[i] != null)
                    {
                        if (objData.events[i].commands != null)
                        {
                            for (int j = 0, jLength = objData.events[i].commands.Count; j < jLength; j++)
                            {
                                if (objData.events[i].commands[j] != null)
                                {
                                    switch (objData.events[i].commands[j].cmd)
                                    {
                                        case M4CmdType.play_bgm:
                                        case M4CmdType.loop_bgm:
                                        case M4CmdType.play_audio:
                                        case M4CmdType.play_paused_audio:
                                            // Method.CheckHasClassValue with 1 decides whether
                                            // values[0] is read. values[0] has the form built by
                                            // GetBGMCorList and GetSoundCorList, such as
                                            // "bgm01/bgm_urls[0]".
                                            if (Method.CheckHasClassValue(objData.events[i].commands[j].values, 1))
                                            {
                                                M4CorData cor = GetCorDataFromM3(objData.events[i].commands[j].values[0].Split('/')[0]);
                                                if (cor != null)
                                                {
                                                    if (data.cor_data == null)
                                                        data.cor_data = new List<M4CorData>();
                                                    // index is then used as the position of the existing
                                                    // entry in data.cor_data, so the update is made in
                                                    // place.
                                                    int index = 0;
                                                    if (data.GetCorData(cor.data_id, ref index) != null)
                                                    {
                                                        data.cor_data[index].bgm_urls = cor.bgm_urls;
                                                        data.cor_data[index].sound_urls = cor.sound_urls;
                                                        if (EditM4 != null)
                                                            EditM4.AddorUpdateCorData(data.cor_data[index]);
                                                        data.AddorUpdateCorData(data.cor_data[index]);
                                                    }
                                                    else
                                                    {
                                                        if (EditM4 != null)
                                                            EditM4.AddorUpdateCorData(cor);
                                                        data.AddorUpdateCorData(cor);
                                                    }
                                                }
                                            }
                                            break;
                                    }
                                }

                            }
                        }
                    }
                }
            }
        }
    }
    //element create
    public M4CorData UpdateImageData(M4ElementData data)
    {
       // Passes EditM4 as the data to update, so the element's image entry goes into the editing
       // data.
       return UpdateImageData(EditM4, data);
    }
    //Use In import
    public M4CorData UpdateImageData(M4Data_Extension m4Data, M4ElementData data)
    {
        // Builds or reuses an image cor entry for the element's image_url and points the element
        // at that entry. The entry id comes from the file name: an image_url ending in
        // /photos/cat.png gives "M4_Element_cat" and the cor_data_id
        // "M4_Element_cat/image_urls[0]". The existing entry is looked up in EditM4 even when
        // m4Data is another object, and the result is added to both. A null element, a null image
        // or an empty URL returns null and changes nothing.
        M4CorData cordata = null;
        if (data != null && data.image != null)
        {
            string imageURL = data.image.image_url;
            if (!String.IsNullOrEmpty(imageURL))
            {
                string data_id = "M4_Element_" + Path.GetFileNameWithoutExtension(imageURL);
                cordata = EditM4.GetCorData(data_id);
                if (cordata == null)
                {
                    cordata = new M4CorData();
                    cordata.download_on_start = true;
                    cordata.data_id = data_id;
                }
                if (cordata.image_urls == null)
                    cordata.image_urls = new List<string>();
                // URLs whose file names match share one entry; a second, different URL is appended
                // to its image_urls instead of creating a new entry.
                if (!cordata.image_urls.Contains(imageURL))
                    cordata.image_urls.Add(imageURL);

                data.cor_data_id = cordata.data_id + "/image_urls[0]";

                if (EditM4 != null)
                    EditM4.AddorUpdateCorData(cordata);
                if (m4Data != null)
                    m4Data.AddorUpdateCorData(cordata);
            }
        }
        return cordata;
    }
    /// <summary>
    /// Returns a text report of the files the encoded data needs and their sizes in the local
    /// download folder. Encode runs first, so this call has the same side effects on data and on
    /// the recent list as Save. A pc_url is counted only when android_url is also set, while every
    /// other URL list adds each of its non-empty entries.
    /// </summary>
    public string CorDataInfo(M4Data_Extension data)
    {
        M4Data_Extension newData = Encode(data);
        List<string> downloadFileName = new List<string>();
        foreach (M4CorData cor in newData.cor_data ?? new List<M4CorData>())
        {
            if (cor.android_url != null && cor.android_url != "" && cor.pc_url != null && cor.pc_url != "")
                downloadFileName.Add(Path.GetFileName(cor.pc_url));
            if (cor.video_url != null && cor.video_url != "")
                downloadFileName.Add(Path.GetFileName(cor.video_url));
            if (cor.image_urls != null)
            {
                foreach (string url in cor.image_urls)
                {
                    if (url != null && url != "")
                        downloadFileName.Add(Path.GetFileName(url));
                }
            }
            if (cor.photo_frame_urls != null)
            {
                foreach (string url in cor.photo_frame_urls)
                {
                    if (url != null && url != "")
                        downloadFileName.Add(Path.GetFileName(url));
                }
            }
            if (cor.tryout_image_urls != null)
            {
                foreach (string url in cor.tryout_image_urls)
                {
                    if (url != null && url != "")
                        downloadFileName.Add(Path.GetFileName(url));
                }
            }
            if (cor.bgm_urls != null)
            {
                foreach (string url in cor.bgm_urls)
                {
                    if (url != null && url != "")
                        downloadFileName.Add(Path.GetFileName(url));
                }
            }
            if (cor.sound_urls != null)
            {
                foreach (string url in cor.sound_urls)
                {
                    if (url != null && url != "")
                        downloadFileName.Add(Path.GetFileName(url));
                }
            }
        }

        // Sizes are the byte count divided by 1024 twice and shown with three decimals, so a
        // 3,145,728 byte file shows 3.000 MB. A missing file is listed as not found, logged, and
        // left out of the total. A file name that appears twice is listed and counted twice.
        string path = Path.Combine(Application.persistentDataPath, "download");
        decimal FileSize = 0M;
        string text = "";
        foreach (string s in downloadFileName)
        {
            text += s + "......";
            string filepath = Path.Combine(path, s);
            if (File.Exists(filepath))
            {
                decimal unit = Convert.ToDecimal(new FileInfo(filepath).Length);
                unit /= 1024;
                unit /= 1024;
                text += unit.ToString("f3") + " MB" + Environment.NewLine;
                FileSize += unit;
            }
            else
            {
                text += "not find." + Environment.NewLine;
                Debug.LogError("File :" + filepath + " not find.");
            }
        }
        text += "Total......" + FileSize.ToString("f3") + " MB";

        return text;
    }




    #region Method

    /// <summary>
    /// Starts a new editing session. It empties or creates EditM4, fills its InteractiveData with
    /// the given title and the event and interactive ids chosen in the account, and records it in
    /// the recent list. GetM4DataFinish is reset so the next SetM4Data call is accepted.
    /// </summary>
    public void Init(string interactiveTitle)
    {
        GetM4DataFinish = false;
        if (EditM4 != null)
        {
            // This calls M4Data_Extension's Clear on the data object, not DataManager.Clear.
            EditM4.Clear();
        }
        if (EditM4 == null)
            EditM4 = new M4Data_Extension();
        if (EditM4.InteractiveData == null)
            EditM4.InteractiveData = new M4InteractiveData();
        EditM4.InteractiveData.interactive_title = interactiveTitle;
        EditM4.InteractiveData.EventID = M4Editor.Account.UserChooseActivity.EventID.ToString();
        EditM4.InteractiveData.InteractiveID = M4Editor.Account.UserChooseInteractive.interactive_id.ToString();
        UpdateRecentSequence(EditM4);
    }

    /// <summary>
    /// Ends a session: stops auto-save, records EditM4 in the recent list, destroys every scene's
    /// objects, drops EditM4 and all M3Data, and clears the project view. EditM4 must not be null
    /// here because its scenes are read; Init creates a new one afterwards.
    /// </summary>
    public override void Clear()
    {
        base.Clear();
        CancelInvoke("AutoSave");
        UpdateRecentSequence(EditM4);
        if (EditM4.scenes != null)
        {
            for (int i = 0, length = EditM4.scenes.Count; i < length; i++)
            {
                DeleteAllSceneObjs(EditM4.scenes[i]);
            }
        }
        EditM4 = null;
        GetM4DataFinish = false;
        M3Data.Clear();
        M4ProjectViewManager.ins.Clear();
    }
    /// <summary>
    /// Accepts the first server data after Init or Clear and ignores later calls until the flag is
    /// reset. The data is copied into EditM4 and decoded into a new object, which replaces EditM4.
    /// Each M3Data package's first cor entry is then matched by id against EditM4's entries, and
    /// its platform and video URLs are copied over; only index 0 of each package is compared.
    /// Finally the download needs are worked out and the undecoded server data is written to a
    /// fixed-name save file.
    /// </summary>
    public void SetM4Data(M4Data_Extension data)
    {
        if (!GetM4DataFinish)
        {
            GetM4DataFinish =true;
            Method.CopyClass(data, ref EditM4);
            EditM4 = Decode(EditM4);
            //Update Decode CorData To EditM4
            if (EditM4.cor_data != null)
            {
                foreach (M4Data_Extension d in M3Data.Values)//foreach modules
                {
                    if (d.cor_data != null)
                    {
                        foreach (M4CorData c in EditM4.cor_data)
                        {
                            if (c.data_id == d.cor_data[0].data_id)//module data id = editdata data id
                            {
                                c.android_url = d.cor_data[0].android_url;
                                c.ios_url = d.cor_data[0].ios_url;
                                c.pc_url = d.cor_data[0].pc_url;
                                c.video_url = d.cor_data[0].video_url;
                            }
                        }
                    }
                }
            }
            EditM4.JudgeDownloadData();
            // Writes data as it was received, before decoding, so this file holds the server form
            // of the interactive.
            TextFileTool.ins.SaveTextFile(ClassJsonParser.ConvertClassToJson(data), GetSaveFilePath("從Server取得到的M4"));
        }
    }

    /// <summary>
    /// Called when resources are ready. One second later it builds the project view from EditM4 and
    /// every M3Data package and sets up the scene manager, and after two more seconds it generates
    /// the scenes. Auto-save is cancelled before InvokeRepeating so a repeated call does not start
    /// a second timer. The first auto-save runs at once, then every AutoSaveIntervalDuration
    /// seconds.
    /// </summary>
    public void OnDownloadResourcesComplete()
    {
        M4EditorManager.ins.ClearSceneObjIDData();
        M4EditorManager.ins.ShowMessage("載入場景中");
        //vuforia ios 修正程序
        ExeMethod.DelayAction(1f, () => {
            M4ProjectViewManager.ins.Init();
            M4ProjectViewManager.ins.GenerateViewObjFromM4(EditM4);
            foreach (KeyValuePair<string, M4Data_Extension> d in M3Data)
            {
                M4ProjectViewManager.ins.GenerateViewObjFromM3(d.Value);
            }
            M4SceneManager.ins.Init();
            M4SceneManager.ins.SetEngine();
            M4SceneManager.ins.SetViewActive(true);
            ExeMethod.DelayAction(2f, () => {
                M4SceneManager.ins.GenerateM4Scenes();
                CancelInvoke("AutoSave");
                InvokeRepeating("AutoSave", 0f, AutoSaveIntervalDuration);
            });
        });
    }
    #region Scene
    /// <summary>
    /// Collects the GameObjects of the current scene's frame, modules and elements, in that order.
    /// A frame of type m4_scene_frame is left out, and an entry without a SceneObj is logged and
    /// skipped. Returns an empty list when there is no current scene.
    /// </summary>
    public List<GameObject> GetAllSceneObjs()
    {
        List<GameObject> obj = new List<GameObject>();
        M4SceneData scene = CurrentScene;
        if(scene != null)
        {
            if(scene.frame!=null && scene.frame.type != M4FrameType.m4_scene_frame)
            {
                if(scene.frame.SceneObj ==null)
                {
                    Debug.LogError(scene.frame.type + " Frame 沒有場景物件" + scene.frame.object_id);
                }
                else
                    obj.Add(scene.frame.SceneObj);
            }
            if(scene.modules!=null)
            {
                for (int i = 0, length = scene.modules.Count; i < length; i++)
                {
                    if(scene.modules[i]!=null)
                    {
                        if(scene.modules[i].SceneObj ==null)
                        {
                            Debug.LogError(scene.modules[i].type + " Module 沒有場景物件 : " + scene.modules[i].object_id);
                        }
                        else
                            obj.Add(scene.modules[i].SceneObj);
                    }
                }
            }
            
            if (scene.elements != null)
            {
                for (int i = 0, length = scene.elements.Count; i < length; i++)
                {
                    if (scene.elements[i] != null)
                    {
                        if (scene.elements[i].SceneObj == null)
                        {
                            Debug.LogError("Element 沒有場景物件 : " + scene.elements[i].object_id);
                        }
                        else
                            obj.Add(scene.elements[i].SceneObj);
                    }
                }
            }
        }
        return obj;
    }
    /// <summary>
    /// Looks up the scene in EditM4 by id; an unknown id gives null and the call does nothing.
    /// </summary>
    public void ClearSceneObj(String sceneID, String objID, Boolean deleteSceneObj = true)
    {
        ClearSceneObj(EditM4.GetSceneData(sceneID), objID, deleteSceneObj);
    }
    /// <summary>
    /// Removes objID's data entry from the scene, after first removing, depth first, every frame,
    /// module or element whose parent_object is objID. Removing a frame that is not m4_scene_frame
    /// sets scene.frame to null and also removes the elements named after M4PFDefaultBtnType
    /// values. Otherwise the first module with that id is removed, or, if no module matches, the
    /// first element.
    /// </summary>
    public void ClearSceneObj(M4SceneData scene, String objID, Boolean deleteSceneObj = true)
    {
        if (scene != null)
        {
            List<string> stack = new List<string>();
            if (scene.frame != null && scene.frame.type != M4FrameType.m4_scene_frame && scene.frame.transform_settings != null && scene.frame.transform_settings.parent_object == objID)
                stack.Add(scene.frame.object_id);

            if (scene.modules != null)
            {
                for(int i=0,length= scene.modules.Count;i<length;i++)
                {
                    if (scene.modules[i]!=null && scene.modules[i].transform_settings != null && scene.modules[i].transform_settings.parent_object == objID)
                        stack.Add(scene.modules[i].object_id);
                }
            }
            if (scene.elements != null)
            {
                for(int i=0,length= scene.elements.Count;i< length;i++)
                {
                    if (scene.elements[i] != null && scene.elements[i].transform_settings != null && scene.elements[i].transform_settings.parent_object == objID)
                        stack.Add(scene.elements[i].object_id);
                }
            }

            // Each pass takes the first queued id and then drops it, so the queue is worked
            // through once in the order it was collected. Each child's own children are cleared by
            // the recursive call before the child is removed.
            for (int i=0,length= stack.Count;i<length;i++)
            {
                ClearSceneObj(scene, stack[0], true);
                stack.RemoveAt(0);
            }
            //強制table清空
            if (scene.frame != null && scene.frame.type != M4FrameType.m4_scene_frame && scene.frame.object_id == objID)
            {
                scene.frame = null;

                List<string> tempStr = new List<string>();
                for (int i = 0, length = Method.GetEnumCount<M4PFDefaultBtnType>(); i < length; i++)
                {
                    M4PFDefaultBtnType t = Method.IntToEnum<M4PFDefaultBtnType>(i);
                    tempStr.Add(t.ToString());
                }
                if (scene.elements != null)
                {
                    int deleteCount = 0;
                    // deleteCount shifts the index after each removal so no element is skipped.
                    // Example: [A, Btn1, Btn2, B] where Btn1 and Btn2 are button names. i=1
                    // removes Btn1, i=2 reads index 1 and removes Btn2, and i=3 reads index 1 and
                    // keeps B, leaving [A, B].
                    for (int i = 0, length = scene.elements.Count; i < length; i++)
                    {
                        if (scene.elements[i - deleteCount] != null && tempStr.Contains(scene.elements[i - deleteCount].object_id))
                        {
                            scene.elements.RemoveAt(i - deleteCount);
                            deleteCount++;
                        }
                    }
                }
                return;
            }

            if (scene.modules != null)
            {
                for (int i = 0, length = scene.modules.Count; i < length; i++)
                {
                    if (scene.modules[i] != null && scene.modules[i].object_id == objID)
                    {
                        scene.modules.RemoveAt(i);
                        return;
                    }
                }
            }

            if (scene.elements != null)
            {
                for(int i=0,length= scene.elements.Count;i<length;i++)
                {
                    if (scene.elements[i] != null && scene.elements[i].object_id==objID)
                    {
                        scene.elements.RemoveAt(i);
                        return;
                    }
                }
            }
        }
    }
    public void DeleteAllSceneObjs(String sceneID)
    {
        M4SceneData scene = EditM4.GetSceneData(sceneID);
        DeleteAllSceneObjs(scene);
    }
    /// <summary>
    /// Destroys the GameObjects of the scene's frame (unless it is m4_scene_frame), modules and
    /// elements through M4EditorManager.DeleteObject. The data lists are left as they are, which is
    /// why DeleteScene removes the scene afterwards.
    /// </summary>
    public void DeleteAllSceneObjs(M4SceneData scene)
    {
        if (scene != null)
        {
            if (scene.frame != null && scene.frame.type != M4FrameType.m4_scene_frame && scene.frame.SceneObj != null)
            {
                M4EditorManager.ins.DeleteObject(scene.frame.SceneObj);
            }
            if (scene.modules != null)
            {
                for (int i = 0, length = scene.modules.Count; i < length; i++)
                {
                    if (scene.modules[i] != null && scene.modules[i].SceneObj != null)
                    {
                        M4EditorManager.ins.DeleteObject(scene.modules[i].SceneObj);
                    }
                }
            }
            if (scene.elements != null)
            {
                for (int i = 0, length = scene.elements.Count; i < length; i++)
                {
                    if (scene.elements[i] != null && scene.elements[i].SceneObj != null)
                    {
                        M4EditorManager.ins.DeleteObject(scene.elements[i].SceneObj);
                    }
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// 取得目標物件動畫片段名稱清單
    /// </summary>
    /// <param name="targetObj"></param>
    /// <returns></returns>
    public List<String> GetTargetObjAniList(GameObject targetObj)
    {
        return Method.GetAnimationNameList(targetObj);
    }

    /// <summary>
    /// 取得全域變數清單
    /// </summary>
    /// <returns></returns>
    public List<String> GetGlobalValueNameList()
    {
        // Names are kept in first-seen order; null entries, empty names and repeats are skipped.
        List<String> list = new List<string>();

        if(EditM4!=null && EditM4.global_values!=null)
        {
            for(int i=0,length= EditM4.global_values.Count; i<length;i++)
            {
                if(EditM4.global_values[i] != null && !String.IsNullOrEmpty(EditM4.global_values[i].value_name) && list.Contains(EditM4.global_values[i].value_name)==false)
                {
                    list.Add(EditM4.global_values[i].value_name);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// 取得場景編號清單
    /// </summary>
    /// <returns></returns>
    public List<String> GetSceneNameList()
    {
        // Same rules as the global value list: first-seen order, no empty ids and no duplicates.
        List<String> list = new List<string>();

        if (EditM4 != null && EditM4.scenes != null)
        {
            for (int i = 0, length = EditM4.scenes.Count; i < length; i++)
            {
                if (EditM4.scenes[i] != null && !String.IsNullOrEmpty(EditM4.scenes[i].scene_id) && list.Contains(EditM4.scenes[i].scene_id) == false)
                {
                    list.Add(EditM4.scenes[i].scene_id);
                }
            }
        }
        return list;
    }
    /// <summary>
    /// 取得背景音樂素材清單
    /// </summary>
    /// <returns></returns>
    public List<String> GetBGMCorList()
    {
        // Builds one reference for each non-empty BGM URL in every M3Data package, in the form
        // id/bgm_urls[j], which UpdateAudioData later splits at '/'. Sorting uses
        // string.CompareTo, which compares text, so "a/bgm_urls[10]" comes before "a/bgm_urls[2]".
        List<String> list = new List<string>();

        foreach (M4Data_Extension m in M3Data.Values)
        {
            if (m.cor_data != null)
            {
                for (int i = 0, length = m.cor_data.Count; i < length; i++)
                {
                    if (m.cor_data[i] != null && m.cor_data[i].bgm_urls != null)
                    {
                        for (int j = 0, jLength = m.cor_data[i].bgm_urls.Count; j < jLength; j++)
                        {
                            if (!String.IsNullOrEmpty(m.cor_data[i].bgm_urls[j]))
                            {
                                list.Add(m.cor_data[i].data_id + "/bgm_urls[" + j + "]");
                            }
                        }
                    }
                }
            }
        }
        list.Sort((A, B)=> { return A.CompareTo(B); });
        return list;
    }

    /// <summary>
    /// 取得影片素材清單
    /// </summary>
    /// <returns></returns>
    public List<String> GetVideoCorList()
    {
        // Collects the ids of entries that have a video_url, first from every M3Data package and
        // then from EditM4. The list is neither sorted nor deduplicated, so an id present in both
        // appears twice.
        List<String> list = new List<string>();

        foreach (M4Data_Extension m in M3Data.Values)
        {
            if (m.cor_data != null)
            {
                for (int i = 0, length = m.cor_data.Count; i < length; i++)
                {
                    if (m.cor_data[i] != null && !String.IsNullOrEmpty(m.cor_data[i].video_url))
                    {
                        list.Add(m.cor_data[i].data_id);
                    }
                }
            }
        }
        if (EditM4.cor_data != null)
        for(int i =0,length= EditM4.cor_data.Count; i< length;i++)
        {
            if(EditM4.cor_data[i]!=null && !String.IsNullOrEmpty(EditM4.cor_data[i].video_url))
            {
                list.Add(EditM4.cor_data[i].data_id);
            }
        }
        return list;
    }

    /// <summary>
    /// 取得音效素材清單
    /// </summary>
    /// <returns></returns>
    public List<String> GetSoundCorList()
    {
        // Same as GetBGMCorList but over sound_urls, producing id/sound_urls[j] references sorted
        // by string comparison.
        List<String> list = new List<string>();

        foreach (M4Data_Extension m in M3Data.Values)
        {
            if (m.cor_data != null)
            {
                for (int i = 0, length = m.cor_data.Count; i < length; i++)
                {
                    if (m.cor_data[i] != null && m.cor_data[i].sound_urls != null)
                    {
                        for (int j = 0, jLength = m.cor_data[i].sound_urls.Count; j < jLength; j++)
                        {
                            if (!String.IsNullOrEmpty(m.cor_data[i].sound_urls[j]))
                            {
                                list.Add(m.cor_data[i].data_id + "/sound_urls[" + j + "]");
                            }
                        }
                    }
                }
            }
        }
        list.Sort((A, B) => { return A.CompareTo(B); });
        return list;
    }

    /// <summary>
    /// 取得背景音樂處理完的MP3檔清單
    /// </summary>
    /// <returns></returns>
    public List<AudioClip> GetBGMList()
    {
        // Gathers the processed BGM clips from every M3Data package, skipping null slots and clips
        // already listed.
        List<AudioClip> list = new List<AudioClip>();

        foreach (M4Data_Extension m in M3Data.Values)
        {
            if (m.cor_data != null)
            {
                for (int i = 0, length = m.cor_data.Count; i < length; i++)
                {
                    if (m.cor_data[i] != null)
                    {
                        for (int j = 0, jLength = m.cor_data[i].bgm_urls_mp3.Length; j < jLength; j++)
                        {
                            if (m.cor_data[i].bgm_urls_mp3[j] != null && !list.Contains(m.cor_data[i].bgm_urls_mp3[j]))
                            {
                                list.Add(m.cor_data[i].bgm_urls_mp3[j]);
                            }
                        }
                    }
                }
            }
        }
        return list;
    }

    /// <summary>
    /// 取得音效處理完的MP3檔清單
    /// </summary>
    /// <returns></returns>
    public List<AudioClip> GetSoundList()
    {
        // Same as GetBGMList but over sound_urls_mp3; packages without cor_data are skipped.
        List<AudioClip> list = new List<AudioClip>();

        foreach (M4Data_Extension m in M3Data.Values)
        {
            if (m.cor_data == null)
                continue;
            for (int i = 0, length = m.cor_data.Count; i < length; i++)
            {
                if (m.cor_data[i] != null)
                {
                    for (int j = 0, jLength = m.cor_data[i].sound_urls_mp3.Length; j < jLength; j++)
                    {
                        if (m.cor_data[i].sound_urls_mp3[j] != null && !list.Contains(m.cor_data[i].sound_urls_mp3[j]))
                        {
                            list.Add(m.cor_data[i].sound_urls_mp3[j]);
                        }
                    }
                }
            }
        }
        return list;
    }

    /// <summary>
    /// 取得module詳細的M3資訊
    /// </summary>
    /// <param name="trackID"></param>
    /// <returns></returns>
    public M4Data_Extension GetM3ModuleM4Data(string trackID)
    {
        // Returns null for an empty or unknown trackID.
        if (!String.IsNullOrEmpty(trackID))
        {
            if(M3Data.ContainsKey(trackID))
            {
                return M3Data[trackID];
            }
        }

        return null;
    }
    /// <summary>
    /// Makes sure corData is stored and the scene exists, creating and appending it if needed, then
    /// sets the scene's frame. A null data removes the frame; otherwise data itself becomes the
    /// frame object.
    /// </summary>
    public M4FrameData NewOrUpdateFrameObjData(string sceneID, M4FrameData data, M4CorData corData)
    {
        NewOrUpdateCorData(corData);
        M4SceneData sc = AddScene(sceneID);

        if (sc != null)
        {
            if (data == null)
            {
                sc.frame.SceneObj = null;
                sc.frame = null;
            }
            else
            {
                if(sc.frame == null)
                    sc.frame =new M4FrameData();
                sc.frame.object_id = data.object_id;
                sc.frame = data;
            }
            return sc.frame;
        }
        return null;
    }
    /// <summary>
    /// Replaces the first module with the same object_id as data, or appends data if none matches;
    /// the scene is created first if it is missing. data must not be null, because its object_id is
    /// read.
    /// </summary>
    public M4ModuleData NewOrUpdateModuleObjData(string sceneID, M4ModuleData data, M4CorData corData)
    {
        NewOrUpdateCorData(corData);
        M4SceneData sc = AddScene(sceneID);
        if (sc != null)
        {
            if (sc.modules == null)
                sc.modules = new List<M4ModuleData>();

            //Update
            for (int i = 0, length = sc.modules.Count; i < length; i++)
            {
                if (sc.modules[i] != null && sc.modules[i].object_id == data.object_id)
                {
                    sc.modules[i] = data;
                    return sc.modules[i];
                }
            }
            sc.modules.Add(data);
            return data;
        }
        return null;
    }
    /// <summary>
    /// Same as the module version but for elements: it replaces the first element with the same
    /// object_id, or else appends data.
    /// </summary>
    public M4ElementData NewOrUpdateElementObjData(string sceneID, M4ElementData data, M4CorData corData)
    {
        NewOrUpdateCorData(corData);
        M4SceneData sc = AddScene(sceneID);
        if (sc != null)
        {
            if (sc.elements == null)
                sc.elements = new List<M4ElementData>();

            //Update
            for (int i = 0, length = sc.elements.Count; i < length; i++)
            {
                if (sc.elements[i] != null && sc.elements[i].object_id == data.object_id)
                {
                    sc.elements[i] = data;
                    return sc.elements[i];
                }
            }
            sc.elements.Add(data);
            return data;
        }
        return null;
    }
    /// <summary>
    /// Stores data in EditM4's cor list under its data_id. Any entry with that id is removed first,
    /// so AddorUpdateCorData finds no existing entry and the passed object is the one kept. A null
    /// data does nothing.
    /// </summary>
    public void NewOrUpdateCorData(M4CorData data)
    {
        if (data != null)
        {
            if (EditM4.cor_data == null)
                EditM4.cor_data = new List<M4CorData>();
            M4CorData cor = EditM4.GetCorData(data.data_id);
            if (cor != null)
            {
                EditM4.cor_data.Remove(cor);
            }
            EditM4.AddorUpdateCorData(data);
        }
    }

    /// <summary>
    /// Adds, or returns, the scene with M4EditorManager's default scene id.
    /// </summary>
    public M4SceneData AddScene()
    {
        return AddScene(M4EditorManager.ins.GetDefaultSceneID());
    }
    /// <summary>
    /// Returns the existing scene when the id is already in EditM4, without moving it. Only a new
    /// scene is placed at toIndex, where -1 appends.
    /// </summary>
    public M4SceneData AddScene(string sceneID, int toIndex=-1)
    {
        M4SceneData scene = EditM4.GetSceneData(sceneID);
        if (scene == null)
        {
            scene = new M4SceneData();
            scene.scene_id = sceneID;
            AddScene(scene, toIndex);
        }
        return scene;
    }
    /// <summary>
    /// toIndex -1 appends; any other value goes to List.Insert, which throws when it is negative or
    /// past the end of the list.
    /// </summary>
    public void AddScene(M4SceneData data, int toIndex = -1)
    {
        if (EditM4.scenes == null)
            EditM4.scenes = new List<M4SceneData>();
        if (toIndex == -1)
            EditM4.scenes.Add(data);
        else
            EditM4.scenes.Insert(toIndex, data);
    }
    /// <summary>
    /// Copies a scene by serializing it and parsing the text back, gives the copy an id from
    /// GetCopySceneID and inserts it at toIndex. The copy's objects keep their object ids; only
    /// scene_id changes. An unknown sceneID shows a failure message.
    /// </summary>
    public void DuplicateScene(String sceneID, Int32 toIndex)
    {
        M4SceneData intend = EditM4.GetSceneData(sceneID);
        if (intend != null)
        {
            M4SceneData newData = new M4SceneData();
            ClassJsonParser.ParseText(ClassJsonParser.ConvertClassToJson(intend), ref newData);
            newData.scene_id = M4EditorManager.ins.GetCopySceneID(intend.scene_id);
            InsertScene(newData, toIndex);
        }
        else
            M4EditorManager.ins.ShowMessage("複製場景失敗", "確定");
    }
    /// <summary>
    /// Unlike AddScene, any negative toIndex appends, and a null data is replaced by an empty scene
    /// with the default id.
    /// </summary>
    public void InsertScene(M4SceneData data, Int32 toIndex)
    {
        if (data==null)
        {
            data = new M4SceneData();
            data.scene_id = M4EditorManager.ins.GetDefaultSceneID();
        }

        if (EditM4.scenes == null)
            EditM4.scenes = new List<M4SceneData>();
        if (toIndex >= 0)
            EditM4.scenes.Insert(toIndex, data);
        else
            EditM4.scenes.Add(data);
    }
    /// <summary>
    /// Moves a scene by removing it and inserting it again, so to is an index in the list after the
    /// removal. Example: [A, B, C, D] with from 0 and to 2 gives [B, C, A, D].
    /// </summary>
    public void SortScene(Int32 from, Int32 to)
    {
        if (from == to)
            return;
        M4SceneData tempData = EditM4.scenes[from];
        EditM4.scenes.RemoveAt(from);
        EditM4.scenes.Insert(to, tempData);
    }



    /// <summary>
    /// Destroys the scene's GameObjects before removing its data; an unknown id does nothing.
    /// </summary>
    public void DeleteScene(String sceneID)
    {
        M4SceneData intend = EditM4.GetSceneData(sceneID);
        if (intend != null)
        {
            DeleteAllSceneObjs(sceneID);
            EditM4.scenes.Remove(intend);
        }
    }

    /// <summary>
    /// 取得目前場景的某個物件基礎資訊
    /// </summary>
    /// <param name="objID"></param>
    /// <returns></returns>
    public M4ObjectData GetCurSceneObjBase(string objID)
    {
        return GetSceneObjBase(M4SceneManager.ins.CurSceneID, objID);
    }
    /// <summary>
    /// 取得指定場景的某個物件基礎資訊
    /// </summary>
    /// <param name="sceneID"></param>
    /// <param name="objID"></param>
    /// <returns></returns>
    public M4ObjectData GetSceneObjBase(string sceneID, string objID)
    {
        // Checks the frame first, then modules, then elements, and returns the first object with
        // the id. Unlike GetAllSceneObjs, a frame of type m4_scene_frame can match.
        M4SceneData sc = EditM4.GetSceneData(sceneID);
        if (sc != null)
        {
            if (sc.frame != null && sc.frame.object_id == objID)
                return sc.frame;
            if (sc.modules != null)
            {
                for (int i = 0, length = sc.modules.Count; i < length; i++)
                {
                    if (sc.modules[i] != null && sc.modules[i].object_id == objID)
                        return sc.modules[i];
                }
            }
            if (sc.elements != null)
            {
                for (int i = 0, length = sc.elements.Count; i < length; i++)
                {
                    if (sc.elements[i] != null && sc.elements[i].object_id == objID)
                        return sc.elements[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 加入新的M3Data讓場景編輯時可選用Module
    /// </summary>
    /// <param name="data"></param>
    public void AddM3Data(string trackID, M4Data data, string interactive_title="")
    {
        // Copies data into a new M4Data_Extension tagged with trackID and title, and stores it
        // under trackID, replacing any earlier package with the same id. Download needs are worked
        // out only after FixM3AndroidPathToPCPath calls back, which can wait for a server reply.
        if(data == null)
        {
            Debug.LogError(trackID + " M4Data = null");
            return;
        }
        M4Data_Extension m4Data = new M4Data_Extension();
        Method.CopyClass(data, ref m4Data);
        m4Data.InteractiveData.trackID = trackID;
        m4Data.InteractiveData.interactive_title = interactive_title;
        if (M3Data.ContainsKey(trackID))
        {
            M3Data[trackID] = m4Data;
        }
        else
        {
            M3Data.Add(trackID, m4Data);
        }

        //如果沒有pc path需要找平台
        FixM3AndroidPathToPCPath(M3Data[trackID], () => {
            M3Data[trackID].JudgeDownloadData();
        });
    }
    /// <summary>
    /// Waits one second, then records the start time and the callback. If anything is queued for
    /// download, it polls once a second until every M3Data package reports JudgeDownloadFinish,
    /// then registers for progress and starts the batch download. With nothing queued it completes
    /// at once, and with no M3Data packages the polling loop ends on its first pass.
    /// </summary>
    protected override IEnumerator _StartDownload(System.Action onAllDownloadCompleteCallBack)
    {
        yield return new WaitForSeconds(1f);
        TimeCounter = Time.time;
        OnAllDownloadCompleteCallBack = onAllDownloadCompleteCallBack;
        if (BatchDownloadTool.ins.WantToDownloadCount > 0)
        {
            var ws = new WaitForSeconds(1f);
            while (true)
            {
                bool finish = true;
                foreach (M4Data_Extension d in M3Data.Values)
                {
                    if (!d.JudgeDownloadFinish)
                    {
                        finish = false;
                        break;
                    }
                }
                if (finish)
                {
                    break;
                }
                yield return ws;
            }
            BatchDownloadTool.ins.RegisterProgressCallBack(this);
            BatchDownloadTool.ins.StartDownload();
        }
        else
        {
            OnAllDownloadComplete();
        }
    }


    /// <summary>
    /// If any cor entry has an android_url but no pc_url, asks the server for the package's asset
    /// path using its trackID. It turns each platform folder name into "pc", adds a fixed storage
    /// base in front, and sets the result as pc_url on every non-null cor entry, not only the one
    /// that lacked it. Example: the segment "bundles/android/x" becomes "bundles/pc/x".
    /// doneCallBack runs in every case: at once when nothing is missing or trackID is empty,
    /// otherwise after the reply, even a reply with no path.
    /// </summary>
    void FixM3AndroidPathToPCPath(M4Data_Extension data, Action doneCallBack)
    {
        bool isNotFoundPCUrl = false;
        string trackId = "";
        if (data != null)
        {
            if (data.InteractiveData != null)
            {
                trackId = data.InteractiveData.trackID;
            }
            if (data.cor_data != null)
            {
                for (int i = 0, length = data.cor_data.Count; i < length; i++)
                {
                    if (data.cor_data[i] != null && !String.IsNullOrEmpty(data.cor_data[i].android_url) && String.IsNullOrEmpty(data.cor_data[i].pc_url))
                    {
                        isNotFoundPCUrl = true;
                        break;
                    }
                }
            }
        }
        if (isNotFoundPCUrl)
        {
            if (!String.IsNullOrEmpty(trackId))
            {
                ServerConnector.ins.GetPCAssetbundleS3Path(trackId, (PCAssetbundleS3PathData value) => {
                    string oriPath = value.OriPathString;
                    if (!String.IsNullOrEmpty(oriPath))
                    {
                        string fixPath = "https://s3-ap-southeast-1.amazonaws.com/m4editor-resource.lantalio.com/" + oriPath.Replace("ios", "pc").Replace("android", "pc").Replace("iOS", "pc").Replace("Android", "pc");
                        for (int i = 0, length = data.cor_data.Count; i < length; i++)
                        {
                            if (data.cor_data[i] != null)
                            {
                                data.cor_data[i].pc_url = fixPath;
                            }
                        }
                    }
                    doneCallBack();
                });
            }
            else
            {
                Debug.LogWarning("trackID = null");
                doneCallBack();
            }
        }
        else
        {
            doneCallBack();
        }
    }

    /// <summary>
    /// Sets the flag that Save reads to choose which way asset hosts are rewritten.
    /// </summary>
    public void CdnSet(Toggle toggle)
    {
        EditM4.isCdn = toggle.isOn;
    }

    #endregion
}
