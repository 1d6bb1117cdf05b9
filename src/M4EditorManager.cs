/*
 * Acts as the scene-wide hub of the runtime M4 editor, reached through a lazily found singleton.
 * It shows modal popups while raising a shared static lock, starts loading an interactive from its
 * event and interactive IDs, saves the edited data to a local file, and posts the resulting JSON
 * once per track ID before optionally tearing the editor down. It also hands out unique display
 * names for scenes and objects by recording the indices already issued per base name in two
 * dictionaries. Those records stay filled until ClearSceneObjIDData or ClearObjIDData is called.
 * The load-file, global-value, navi-image and size dialogs are built from serialized prefabs and
 * shown inside the popup window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Battlehub.UIControls;
using Battlehub.RTCommon;
using Battlehub.RTSaveLoad;
using UnityEngine.Networking;
using Battlehub.RTEditor;
using Battlehub.RTHandles;
using Battlehub.Utils;

public class M4EditorManager : MonoBehaviour
{
    /// <summary>
    /// Cached instance behind ins. It is refetched through Method.GetInstance when still unset or
    /// when the cached component was destroyed, since Unity's == null is true for destroyed
    /// objects.
    /// </summary>
    static M4EditorManager gins;
    public static M4EditorManager ins
    {
        get
        {
            if (gins == null)
            {
                gins = Method.GetInstance<M4EditorManager>(true);
            }
            return gins;
        }
    }

    #region Version
    public string version
    {
        get
        {
            // Returns the application version set in the player settings.
            return Application.version;
        }
    }
    #endregion

    #region DefaultStrings
    /// <summary>
    /// Lazily built string form of NowAllowChar, created on the first read of NowAllowString.
    /// </summary>
    static string NAString;
    static char NowAllowChar = '"';
    public static string NowAllowString
    {
        get
        {
            if (string.IsNullOrEmpty(NAString))
            {
                NAString = NowAllowChar.ToString();
            }
            return NAString;
        }
    }


    /// <summary>
    /// Strips every double-quote character. A null or empty input returns "" rather than null, so
    /// `say "hi"` becomes `say hi` and null becomes "".
    /// </summary>
    public static string FixString(string oriString)
    {
        if (string.IsNullOrEmpty(oriString))
        {
            return "";
        }
        return oriString.Replace(NowAllowString, "");
    }
    /// <summary>
    /// Rewrites the list in place through the single-string overload. A null list is left alone,
    /// and null entries become "".
    /// </summary>
    public static void FixString(ref List<string> oriString)
    {
        if (oriString != null)
        {
            for (int i = 0, imax = oriString.Count; i < imax; i++)
            {
                oriString[i] = FixString(oriString[i]);
            }
        }
    }
    #endregion

    #region MSG
    /// <summary>
    /// Static flag raised whenever a popup from this class opens. It is lowered only by one of that
    /// popup's button actions or by HideMessage.
    /// </summary>
    public static bool CopyPasteLock = false;
    /// <summary>
    /// Shows a popup with no buttons, which leaves the lock raised until HideMessage runs. The
    /// upload coroutine uses this as its progress display. Any open popup is hidden first so only
    /// one shows.
    /// </summary>
    public void ShowMessage(string message)
    {
        CopyPasteLock = true;
        PopupWindow.Hide();
        PopupWindow.Show("", message, null, null, null, null, null, null, 300);
    }
    public void ShowMessage(string message, string ok)
    {
        ShowMessage(message, ok, null);
    }
    public void ShowMessage(string message, string ok, Action okCallBack)
    {
        ShowMessage(message, ok, okCallBack, null, null, null, null);
    }
    public void ShowMessage(string message, string ok, Action okCallBack, string cancel)
    {
        ShowMessage(message, ok, okCallBack, cancel, null, null, null);
    }
    /// <summary>
    /// Each of the three button actions lowers the lock before running its optional callback, so a
    /// callback that opens another ShowMessage raises the lock again.
    /// </summary>
    public void ShowMessage(string message, string ok, Action okCallBack, string cancel, Action cancelCallBack, string other, Action otherCallBack)
    {
        CopyPasteLock = true;
        PopupWindow.Hide();
        PopupWindow.Show("", message, ok, new PopupWindowAction((args) => {
            CopyPasteLock = false;
            if(okCallBack != null)
            {
                okCallBack();
            }
        }), cancel, new PopupWindowAction((args2) => {
            CopyPasteLock = false;
            if(cancelCallBack != null)
            {
                cancelCallBack();
            }
        }), other, new PopupWindowAction((args) => {
            CopyPasteLock = false;
            if(otherCallBack != null)
            {
                otherCallBack();
            }
        }), 400);
    }
    public void HideMessage()
    {
        CopyPasteLock = false;
        PopupWindow.Hide();
    }
    #endregion

    #region Open & Close
    public M4Editor.SelectInteractionWindow SelectInteractiveUI;

    /// <summary>
    /// Cached RuntimeEditor found in the scene on first use. The search repeats on every access
    /// while none exists.
    /// </summary>
    Battlehub.RTEditor.RuntimeEditor _RE;
    Battlehub.RTEditor.RuntimeEditor _REditor
    {
        get
        {
            if (_RE == null)
            {
                _RE = FindObjectOfType<Battlehub.RTEditor.RuntimeEditor>();
            }
            return _RE;
        }
    }

    /// <summary>
    /// 資料夾上層路徑
    /// </summary>
    string FFPath;
    /// <summary>
    /// 資料夾上層路徑
    /// </summary>
    public string FolderFrontPath
    {
        get
        {
            if (string.IsNullOrEmpty(FFPath))
            {
                // Removes "/" followed by the segment returned by Method.GetLastCharString from
                // the data path. Replace drops every occurrence of that text, not only the
                // trailing one. The result is cached after the first non-empty computation.
                FFPath = Application.dataPath.Replace("/" + Method.GetLastCharString(Application.dataPath, '/'), ""); ;
            }
            return FFPath;
        }
    }

    /// <summary>
    /// 開啟互動
    /// </summary>
    public void OpenInteractive(string eventID, string interactiveID, string interactiveTitle)
    {
        // Text IDs are converted with Method.ParseValueToInt and then handled by the integer
        // overload.
        OpenInteractive(
            Method.ParseValueToInt(eventID), 
            Method.ParseValueToInt(interactiveID), 
            interactiveTitle
            );
    }
    /// <summary>
    /// 開啟互動
    /// </summary>
    public void OpenInteractive(int eventID, int interactiveID, string interactiveTitle)
    {
        // New account selection objects take the IDs below, so the chooser's own list entries
        // keep theirs.
        M4Editor.Account.UserChooseActivity = new M4Editor.Account.EventInfo();
        M4Editor.Account.UserChooseInteractive = new UserActivityDatas.Interactive();
        M4Editor.Account.UserChooseActivity.EventID = eventID;
        M4Editor.Account.UserChooseInteractive.interactive_id = interactiveID;
        // DataManager is initialised with the title before the request goes out. The server reply
        // is handed to ModuleDataDownload.OnGetInteractiveData.
        DataManager.ins.Init(interactiveTitle);
        ServerConnector.ins.GetAllModuleResource(eventID, interactiveID
            , new Action<GetAllModuleResourceData>(ModuleDataDownload.ins.OnGetInteractiveData)
            );
    }

    /// <summary>
    /// 存檔並上傳到伺服器
    /// </summary>
    [ContextMenu("SaveAndUploadToServer")]
    public void SaveAndUploadToServer()
    {
        SaveAndUploadToServer(null);
    }
    /// <summary>
    /// 存檔並上傳到伺服器
    /// </summary>
    public void SaveAndUploadToServer(Action doneCallBack)
    {
        // Saves the data currently being edited. ExeMethod.Exe runs the coroutine.
        ExeMethod.Exe(_SaveAndUploadToServer(DataManager.ins.EditM4, doneCallBack));
    }
    /// <summary>
    /// 存檔並上傳到伺服器
    /// </summary>
    public void SaveAndUploadToServer(M4Data_Extension data, Action doneCallBack)
    {
        ExeMethod.Exe(_SaveAndUploadToServer(data, doneCallBack));
    }
    /// <summary>
    /// 存檔並上傳到伺服器
    /// </summary>
    IEnumerator _SaveAndUploadToServer(M4Data_Extension data, Action doneCallBack = null)
    {
        // Waiting one frame lets the caller return before any popup or file work starts.
        yield return null;
        // The track count is read before saving, so null data or null InteractiveData throws here.
        int uploadCount = data.InteractiveData.AllTrackIDs.Count;
        ShowMessage("儲存程序啟動中");
        // The local save to a fixed file name happens even when there are no track IDs. Its
        // returned string is the JSON posted for every track.
        string uploadInfo = DataManager.ins.Save(data, DataManager.ins.GetSaveFilePath("最後上傳的檔案"));
        if (uploadCount == 0)
        {
            // With zero tracks the popup gets an OK button, but doneCallBack runs at once without
            // waiting for it to be pressed.
            ShowMessage("TrackID Count = 0", "確定");
            if(doneCallBack != null)
            {
                doneCallBack();
            }
            yield break;
        }
        ShowMessage("儲存處理中 (0/" + uploadCount + ")");
        for (int i = 0; i < uploadCount; i++)
        {
            var id = data.InteractiveData.AllTrackIDs[i];
            WWWForm form = new WWWForm();
            form.AddField("track_id", id);
            form.AddField("m4_json", uploadInfo);
            // Sends one POST per track ID, each carrying the same m4_json. The using block
            // disposes each request before the next one is built.
            using (UnityWebRequest www = UnityWebRequest.Post("http://api.service.example/track_m4/insert", form))
            {
                ShowMessage("儲存處理中 (" + (i + 1) + "/" + uploadCount + ")");
                yield return www.SendWebRequest();
                // A failed request ends the coroutine. Remaining tracks are not sent, doneCallBack
                // is never called, and the lock stays raised until the error popup's button is
                // pressed.
                if (www.isNetworkError || www.isHttpError)
                {
                    Debug.LogError(www.error);
                    ShowMessage("儲存失敗 : " + id, "確定");
                    yield break;
                }
                else
                {
                    Debug.Log("m4_json upload complete!");
                }
            }
        }
        // Reached only when every upload succeeded. Hiding the progress popup lowers the lock
        // before the callback runs.
        HideMessage();
        if (doneCallBack != null)
        {
            doneCallBack();
        }
    }

    /// <summary>
    /// 關閉編輯器
    /// </summary>
    public void CloseEditor()
    {
        // Yes saves and then clears the editor, Cancel only closes the popup, and No clears
        // without saving. This popup does not raise CopyPasteLock.
        PopupWindow.Show("", "在結束編輯前，是否儲存場景？", "是", new PopupWindowAction((yes) => {
            SaveAndCloseEditor(DataManager.ins.EditM4, null);
        }), "取消", new PopupWindowAction((cancel) => {

        }), "否", new PopupWindowAction((no) => {
            ClearEditor();
        }), 400);
    }
    /// <summary>
    /// 存檔並關閉編輯器
    /// </summary>
    public void SaveAndCloseEditor(M4Data_Extension data, Action doneCallBack = null)
    {
        // ClearEditor runs only through the upload's done callback. That callback fires after all
        // uploads succeed or when there are no track IDs, so a failed upload leaves the editor
        // open.
        SaveAndUploadToServer(data, () => {
            ClearEditor();
            if (doneCallBack != null)
            {
                doneCallBack();
            }
        });
    }
    /// <summary>
    /// 清除編輯器
    /// </summary>
    void ClearEditor()
    {
        // Turns the runtime editor off, then empties the scene objects, the edited data and the
        // displayed navi images. Finally it flags the interaction selection window as opened.
        RuntimeEditor.Instance.IsOn = false;
        M4SceneManager.ins.Clear();
        DataManager.ins.Clear();
        M4Editor.DisplayNaviImage.Clear();
        M4Editor.SelectInteractionWindow.IsOpened = true;
    }

    #endregion

    #region Update Data
    [ContextMenu("UpdateData")]
    public void UpdateData()
    {
        M4SceneManager.ins.UpdateData();
    }
    #endregion

    #region Set Default

    /// <summary>
    /// Replaces all four sub-objects with fresh instances, discarding any earlier content. It then
    /// sets every scale ratio to 1 and both transform scales to Vector3.one so a new element starts
    /// unscaled.
    /// </summary>
    public void SetDefaultElementDataValue(ref M4ElementData data)
    {
        data.text = new M4ElementTextData();
        data.image = new M4ElementImageData();
        data.col = new M4ElementColData();
        data.transform_settings = new M4TransformSettingData();
        data.text.scale_ratio = 1;
        data.image.scale_ratio = 1;
        data.col.scale_ratio = 1;
        data.transform_settings.scale = Vector3.one;
        data.transform_settings.scale_on_target = Vector3.one;
    }
    #endregion

    #region Scene Operate

    /// <summary>
    /// A null object is ignored. Otherwise the selection is cleared on the next frame and the
    /// object is selected on the frame after that, so it goes through a real deselect and reselect
    /// even if it was already selected.
    /// </summary>
    public void ReselectObj(UnityEngine.Object obj)
    {
        if (obj != null)
        {
            ExeMethod.DelayActionNextFrame(
            () => {
                RuntimeSelection.Select(null, null);
                ExeMethod.DelayActionNextFrame(
                    () =>
                    {
                        List<UnityEngine.Object> selectObjInList = new List<UnityEngine.Object>();
                        selectObjInList.Add(obj);
                        RuntimeSelection.Select(obj, selectObjInList.ToArray());
                        selectObjInList.Remove(obj);
                        obj = null;
                        selectObjInList = null;
                    }
                    );
            }
            );
        }
    }

    /// <summary>
    /// Sets the name on both the GameObject and its ExposeToEditor component when one exists. A
    /// null or destroyed target is ignored.
    /// </summary>
    public void SetName(GameObject target, string name)
    {
        if (target)
        {
            target.name = name;
            ExposeToEditor editor = target.GetComponent<ExposeToEditor>();
            if (editor)
            {
                editor.SetName(name);
            }
        }
    }

    /// <summary>
    /// For each base scene ID, the copy indices already issued. Issued indices are never removed
    /// here, so numbering only moves upward until ClearSceneObjIDData runs.
    /// </summary>
    Dictionary<string, List<int>> SceneIndexDic = new Dictionary<string, List<int>>();
    /// <summary>
    /// Starts from the smallest index not yet issued for oriID, then keeps bumping it while any
    /// scene in EditM4 already uses that name. For example, with 0 issued and a scene named "A
    /// (複製1)", oriID "A" tries 1, collides, and returns "A (複製2)", recording 2.
    /// </summary>
    public string GetCopySceneID(string oriID)
    {
        int index = 0;
        if (!SceneIndexDic.ContainsKey(oriID))
        {
            SceneIndexDic.Add(oriID, new List<int>());
        }
        while (SceneIndexDic[oriID].Contains(index)) { index++; }
        M4Data_Extension data = DataManager.ins.EditM4;
        string newName = oriID + " (複製" + index + ")";
        if (data != null)
        {
            if (data.scenes != null)
            {
                bool exit = false;
                // After each bump the scan restarts from the first scene, because the new name
                // could match a scene checked earlier. The loop ends when a full pass finds no
                // match or the list is empty.
                while (!exit)
                {
                    int count = data.scenes.Count;
                    if (count == 0) { exit = true; }
                    for (int i = 0, imax = count; i < imax; i++)
                    {
                        if (data.scenes[i] != null
                            && !string.IsNullOrEmpty(data.scenes[i].scene_id)
                            && data.scenes[i].scene_id == newName)
                        {
                            index++;
                            newName = oriID + " (複製" + index + ")";
                            break;
                        }
                        else if (i == count - 1)
                        {
                            exit = true;
                        }
                    }
                }
            }
        }

        // The final index is recorded even when it skipped past names taken by existing scenes, so
        // the next call starts above it.
        SceneIndexDic[oriID].Add(index);
        return oriID + " (複製" + index + ")";
    }
    /// <summary>
    /// Follows the same search as GetCopySceneID under the fixed key "scene", producing names such
    /// as "新場景 (0)". With no edited data, the first unissued index is used directly.
    /// </summary>
    public string GetDefaultSceneID()
    {
        int index = 0;
        string keyName = "scene";
        if (!SceneIndexDic.ContainsKey(keyName))
        {
            SceneIndexDic.Add(keyName, new List<int>());
        }
        while (SceneIndexDic[keyName].Contains(index)) { index++; }
        M4Data_Extension data = DataManager.ins.EditM4;
        var newName = GetSceneName(index);
        if (data != null)
        {
            if (data.scenes != null)
            {
                bool exit = false;
                while (!exit)
                {
                    int count = data.scenes.Count;
                    if (count == 0)
                    {
                        exit = true;
                        newName = GetSceneName(index);
                    }
                    else
                    {
                        for (int i = 0, imax = count; i < imax; i++)
                        {
                            if (data.scenes[i] != null
                                        && !string.IsNullOrEmpty(data.scenes[i].scene_id)
                                        && data.scenes[i].scene_id == newName)
                            {
                                index++;
                                newName = GetSceneName(index);
                                break;
                            }
                            else if (i == count - 1)
                            {
                                exit = true;
                            }
                        }
                    }

                }
            }
        }
        SceneIndexDic[keyName].Add(index);
        return GetSceneName(index);
    }
    string GetSceneName(int index)
    {
        return "新場景 (" + index + ")";
    }
    /// <summary>
    /// Frame types get fixed labels with no number, so several frames of one type share a name.
    /// Types not listed return "".
    /// </summary>
    public string GetDefaultFrameObjID(M4FrameType type)
    {
        switch (type)
        {
            case M4FrameType.normal_frame:
                return "框組件 (通用)";
            case M4FrameType.photoframe:
                return "框組件 (拍照框)";
            case M4FrameType.tryout:
                return "框組件 (試穿試戴)";
            case M4FrameType.xray:
                return "框組件 (X-Ray)";
        }
        return "";
    }
    /// <summary>
    /// Module types that share a base name also share one counter in IndexDic: video, videoplayback
    /// and slamvideo all count under "影片". Types not listed return "" without touching the
    /// counters.
    /// </summary>
    public string GetDefaultModuleObjID(M4ModuleType type)
    {
        switch (type)
        {
            case M4ModuleType.model3d:
                return GetObjID("3D模型");
            case M4ModuleType.video:
            case M4ModuleType.videoplayback:
                return GetObjID("影片");
            case M4ModuleType.slamvideo:
                return GetObjID("影片");
            case M4ModuleType.keyframevideo:
                return GetObjID("去背影片");
            case M4ModuleType.slamkeyframevideo:
                return GetObjID("去背影片");
            case M4ModuleType.vr360video:
                return GetObjID("VR 360");
            case M4ModuleType.slam360video:
                return GetObjID("VR 360");
        }
        return "";
    }
    /// <summary>
    /// Removes the object through the runtime editor and then destroys it. A null or destroyed
    /// object is ignored.
    /// </summary>
    public void DeleteObject(GameObject obj)
    {
        if (obj != null)
        {
            _REditor.Delete(obj);
            Destroy(obj);
        }
    }
    public string GetElementObjID()
    {
        return GetObjID("元件");
    }
    /// <summary>
    /// For each base name, the object indices already issued by GetObjID.
    /// </summary>
    Dictionary<string, List<int>> IndexDic = new Dictionary<string, List<int>>();
    /// <summary>
    /// Takes the smallest unissued index and records it before checking the scene. If an active
    /// GameObject already has that name, it recurses to the next index. For example, with nothing
    /// issued and "元件 (0)" present, 0 is burned and "元件 (1)" is returned. GameObject.Find sees only
    /// active objects, so an inactive object with the same name is not detected.
    /// </summary>
    public string GetObjID(string freeKey)
    {
        int index = 0;
        if (!IndexDic.ContainsKey(freeKey))
        {
            IndexDic.Add(freeKey, new List<int>());
        }
        while (IndexDic[freeKey].Contains(index)) { index++; }
        IndexDic[freeKey].Add(index);
        string newName = freeKey + " (" + index + ")";

        if (GameObject.Find(newName) != null)
        {
            return GetObjID(freeKey);
        }

        return newName;
    }
    public void ClearSceneObjIDData()
    {
        // The dictionary is passed by ref, so the helper may empty it or replace it.
        Method.ClearC2CDictionary(ref SceneIndexDic);
    }
    public void ClearObjIDData()
    {
        Method.ClearC2CDictionary(ref IndexDic);
    }
    #endregion

    #region Edit

    /// <summary>
    /// 開啟讀取檔案資訊
    /// </summary>
    public void OpenLoadDialog()
    {
        // Raises the lock and creates a fresh text editor from the LoadDialog prefab with an empty
        // value. OK loads the file named by the text typed into it.
        CopyPasteLock = true;
        M4Editor.StringPropertyEditor.StringEditor editor = Instantiate(LoadDialog);
        editor.Init("", "檔案名稱");
        PopupWindow.Show("讀取檔案 (在SaveFiles資料夾裡的檔案，不加副檔名)", editor.transform, "確定", new PopupWindowAction((args) => {
            CopyPasteLock = false;
            DataManager.ins.LoadFromFile(editor.DataValue);
        }), "取消", new PopupWindowAction((args) => {
            CopyPasteLock = false;
        }), null, null, 530);
    }
    [SerializeField] M4Editor.StringPropertyEditor.StringEditor LoadDialog;
    /// <summary>
    /// 開啟定義變數
    /// </summary>
    public void OpenNewGlobalValueDialog()
    {
        CopyPasteLock = true;
        // The dialog receives the very list stored in EditM4, created first if missing, so every
        // edit lands directly in the edited data.
        M4Editor.GlobalValueDialog editor = Instantiate(GlobalValueDialog);
        if(DataManager.ins.EditM4.global_values == null)
        {
            DataManager.ins.EditM4.global_values = new List<M4GlobalValueData>();
        }
        editor.globalValueDataList = DataManager.ins.EditM4.global_values;
        editor.Init();
        PopupWindow.Show("定義變數", editor.transform, "新增變數", new PopupWindowAction((args) => {
            editor.AddGlobalValue();
            // Setting Cancel on the add button's arguments keeps the popup open, so several
            // variables can be added in one session.
            args.Cancel = true;
        }), "結束編輯", new PopupWindowAction((args) => {
            // On finishing, the event window and inspector are reloaded, and each element
            // inspector in the current scene refreshes so changed variables show up. The lock is
            // lowered last.
            EventWindow.Reload();
            var invoke = RuntimeEditorApplication.GetWindow(RuntimeWindowType.Inspector) as Battlehub.RTEditor.InspectorWindow;
            invoke.Reload();
            if (DataManager.ins.CurrentScene.elements!=null)
            {
                foreach (var element in DataManager.ins.CurrentScene.elements)
                {
                    element.SceneObj.GetComponent<M4ElementInspector>().UpdateData();
                }
            }
            CopyPasteLock = false;
        }), null, null, 840);
    }
    [SerializeField] M4Editor.GlobalValueDialog GlobalValueDialog;
    [SerializeField] M4Editor.MsgDialog msgDialog;
    /// <summary>
    /// 開啟檔案大小評估
    /// </summary>
    public void OpenFileSizeInfoDialog()
    {
        // Displays the report text from DataManager.CorDataInfo for the edited data. This dialog
        // does not raise the lock.
        M4Editor.MsgDialog editor = Instantiate(msgDialog);
        editor.Text = DataManager.ins.CorDataInfo(DataManager.ins.EditM4);
        PopupWindow.Show("檔案大小評估", editor.transform, "確定", null, null, null, null, null, 530);
    }
    [SerializeField] M4Editor.NaviDataDialog NaviDataDialog;
    /// <summary>
    /// 開啟辨識圖列表
    /// </summary>
    public void OpenNaviDataDialog()
    {
        CopyPasteLock = true;
        M4Editor.NaviDataDialog editor = Instantiate(NaviDataDialog);
        if(DataManager.ins.EditM4.naviImageDatas == null)
        {
            DataManager.ins.EditM4.naviImageDatas = new List<M4NaviImageData>();
        }
        // Like the global value dialog, the editor works on the list held by EditM4, which is
        // created first if missing.
        editor.imageDatas = DataManager.ins.EditM4.naviImageDatas;
        editor.Init();
        PopupWindow.Show("Navi Image Tracking", editor.transform, "新增辨識圖", new PopupWindowAction((args) => {
            editor.AddImageData();
            args.Cancel = true;
        }), "結束編輯", new PopupWindowAction((args) => {
            // The displayed navi images are refreshed only when the edited data targets AR
            // Foundation. The lock is lowered either way.
            if(DataManager.ins.EditM4.arEngine == M4AREngine.AR_Foundation)
            {
                M4Editor.DisplayNaviImage.UpdateImage();
            }
            CopyPasteLock = false;
        }), null, null, 800);
    }
    #endregion

}
