/*
 * Drives the scene side of an M4 editing session in a runtime editor: it turns the frame, modules
 * and elements of a scene in the edited M4 data into live GameObjects, keeps the scene list view
 * and the per-scene screenshots in step, and adds, deletes, duplicates and switches scenes.
 * Loading goes through LoadScene, which first captures and saves a screenshot of the scene being
 * left, tears down that scene's objects and frame, and builds a fresh frame. It then spawns each
 * module and element through SpawnSceneObjOnParent, which registers the object with DataManager
 * under an object id checked against existing object names and parents it under _3DPanel. Editor
 * events arrive as named notifications registered in Awake and handled in OnNotifiaction.
 * CurSceneID, the frame controller SceneFrameCtrller and the records in DataManager are shared by
 * all these paths. Most changes end in UpdateData, which rebuilds the scene list and sets the 2D
 * and 3D object visibility for the current view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Battlehub.RTCommon;
using Battlehub.RTEditor;
using M4Editor;
using M4Editor.Components;

public class M4SceneManager : M4SceneManagerBase, INotification
{
    /// <summary>
    /// Backing field for ins; it is filled on the first read of ins and reused after that.
    /// </summary>
    private static M4SceneManager gins;
    public static M4SceneManager ins
    {
        get
        {
            if (gins == null)
            {
                // Looked up only while the cached reference is null, so a destroyed instance
                // compares equal to null under Unity rules and is looked up again.
                gins = Method.GetInstance<M4SceneManager>(true);
            }
            return gins;
        }
    }


    /// <summary>
    /// Not serialized, so it resets to true on every run. When false, GetSceneScreenshot skips the
    /// capture and runs its callback at once, so scene loads and list refreshes still happen.
    /// </summary>
    [NonSerialized]
    public bool EnableGetSceneScreenshot = true;
    public Color32 CameraBGColor = new Color32(128, 128, 128, 255);
    public GameViewRatio GameViewDisplayRatio;
    /// <summary>
    /// UpdateData shows this list only in the OnLostTarget view and hides it in OnTarget and On360.
    /// </summary>
    public List<GameObject> DisplayOn2DObjs = new List<GameObject>();
    /// <summary>
    /// UpdateData shows this list only in the OnTarget view and hides it in OnLostTarget and On360.
    /// </summary>
    public List<GameObject> DisplayOn3DObjs = new List<GameObject>();
    /// <summary>
    /// Toggled as a group by SetViewActive.
    /// </summary>
    public List<GameObject> DisplayOnSceneActive = new List<GameObject>();
    /// <summary>
    /// Parent for the instantiated frame prefab in LoadScene.
    /// </summary>
    public Transform _2DPanel;
    /// <summary>
    /// Parent that SpawnSceneObjOnParent moves spawned modules and elements under, through
    /// Method.SetTransform.
    /// </summary>
    public Transform _3DPanel;
    public Transform _HidePanel;

    [Header("NGUI")]
    public GameObject FramePrefab; //畫面外框


    [Header("UGUI")]
    public GameObject M4FramePrefab; //畫面外框
    /// <summary>
    /// Frame component of the frame instance that LoadScene creates for the current scene. It is
    /// replaced on every scene load, and SetupFrame and the default buttons work through it.
    /// </summary>
    public M4FrameDataComponent SceneFrameCtrller { get; private set; }


    /// <summary>
    /// Folder segment placed between FolderFrontPath and the event id in GetPhotoSavePath.
    /// </summary>
    public string SaveFolderName = "SceneImage";

    // 暫存Spawn中物件
    public GameObject SpawnObj { get; set; }

    public GameObject SelectedObj
    {
        get
        {
            // Reads the runtime editor's current selection and gives its first object, or null
            // when CheckHasClassValue(1) rejects the array.
            GameObject[] gameObjects = RuntimeSelection.gameObjects;
            if (gameObjects.CheckHasClassValue(1) == false)
            {
                return null;
            }
            return gameObjects[0];
        }
    }

    // 加在每個場景裡面的 ScreenShot 主要是要拍攝場景的 RenderTexture 然後將畫面設定為當前場景的截圖
    public Camera ScreenshotCam;

    //ratio 選擇相關
    public Dropdown RatioDropdown;

    /// <summary>
    /// Chooses between the UGUI prefab and pool templates (those named with the "M4" prefix) and
    /// the NGUI ones, in LoadScene and SpawnSceneObjOnParent.
    /// </summary>
    public bool useUgui;

    protected override void Awake()
    {
        // The base class sets itself up first; after that, each of the nine action names below is
        // routed to OnNotifiaction with its sender and data.
        base.Awake();

        NotificationTool.ins.Register("OnSpawnComplete", this);
        NotificationTool.ins.Register("OnDragSpawnComplete", this);
        NotificationTool.ins.Register("OnSwitchView", this);
        NotificationTool.ins.Register("OnRecordStateChange", this);
        NotificationTool.ins.Register("OnSceneNameChange", this);
        NotificationTool.ins.Register("OnDestroyObj", this);
        NotificationTool.ins.Register("OnItemDoubleClick", this);
        NotificationTool.ins.Register("OnEnableObj", this);
        NotificationTool.ins.Register("OnDisableObj", this);
    }
    public void Init()
    {



    }

    /// <summary>
    /// Cached in _GenerateM4Scenes after a lookup by the object name "Editor Camera"; the lookup is
    /// skipped once the field is set.
    /// </summary>
    Camera EditorCamera;
    public void SetEngine()
    {
        // Binds the enum editor to the arEngine member of the edited M4 data, found by reflection
        // and labelled "Engine", with OnEngineSwitch as its change callback.
        selectEngineEditor.Init(DataManager.ins.EditM4, typeof(M4Data).GetMember("arEngine")[0], "Engine", null, OnEngineSwitch);
    }
    /// <summary>
    /// Runs after the engine changes. For every scene that has modules, it rewrites the three slam
    /// video types to their plain counterparts whenever the engine is not AR_Foundation.
    /// </summary>
    void OnEngineSwitch()
    {
        foreach (var scene in DataManager.ins.EditM4.scenes)
        {
            if (scene.modules != null)
            {
                foreach (var module in scene.modules)
                {
                    // On AR_Foundation nothing is rewritten, so modules already converted stay in
                    // their plain types after switching back.
                    if (DataManager.ins.EditM4.arEngine != M4AREngine.AR_Foundation)
                    {
                        switch (module.type)
                        {
                            case M4ModuleType.slamvideo:
                                module.type = M4ModuleType.videoplayback;
                                break;
                            case M4ModuleType.slamkeyframevideo:
                                module.type = M4ModuleType.keyframevideo;
                                break;
                            case M4ModuleType.slam360video:
                                module.type = M4ModuleType.vr360video;
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }

    }

    [SerializeField]
    private EnumEditor selectEngineEditor;

    public void SetViewActive(bool active)
    {

        // Shows or hides every object in DisplayOnSceneActive together.
        Method.SetObjectsActive(active, DisplayOnSceneActive);
    }



    /// <summary>
    /// Stops every coroutine on this behaviour first, so a repeated call restarts the load instead
    /// of running two loads side by side.
    /// </summary>
    public void GenerateM4Scenes()
    {
        StopAllCoroutines();
        StartCoroutine(_GenerateM4Scenes());
    }

    /// <summary>
    /// Coroutine behind GenerateM4Scenes. It restores each scene's saved screenshot from disk one
    /// at a time, then loads the default scene and hides the progress message.
    /// </summary>
    IEnumerator _GenerateM4Scenes()
    {

        if (EditorCamera == null)
        {
            EditorCamera = Method.FindObjectComponent<Camera>("Editor Camera");
        }

        if (EditorCamera != null)
        {
            // Clears bit 24 of the culling mask, so objects on layer 24 are not drawn by the
            // editor camera; the other layers keep their settings.
            EditorCamera.cullingMask &= ~(1 << 24);
        }

        // 檢查所有場景指定的截圖是否已經在快取中
        if (_EditData.scenes != null)
        {
            // Scenes are handled strictly one after another: the loop yields frame by frame until
            // the image callback for the current scene has fired, and only then advances i.
            int i = 0;
            int max = _EditData.scenes.Count;
            while (i < max)
            {
                if (_EditData.scenes[i] != null)
                {
                    // Copy of i captured by the callback, so the callback writes to the scene of
                    // this pass even though i is incremented later.
                    var _i = i;
                    var view = WWWMethod.NewRequest(GetPhotoSavePath(_EditData.scenes[i].scene_id));
                    bool waitForImage = true;
                    if (view.GetImage((value) =>
                    {
                        // A null image leaves any screenshot already on the scene untouched, but
                        // it still releases the wait.
                        if (value != null)
                        {
                            _EditData.scenes[_i].ScreenshotImage = value;
                        }
                        waitForImage = false;
                    }).HasError)
                    {
                        Debug.LogWarning("沒有場景截圖 : " + _EditData.scenes[i].scene_id);
                        waitForImage = false;
                    }
                    while (waitForImage)
                    {
                        yield return null;
                    }
                }
                ++i;

            }

        }

        // One extra frame passes between the last image and the scene load.
        yield return null;

        string sceneName = null;
        // The default_scene_id is used when it is set, otherwise the first scene. With no scenes,
        // sceneName stays null and LoadScene creates a new scene.
        if (_EditData.scenes != null && _EditData.scenes.Count > 0)
        {
            if (string.IsNullOrEmpty(_EditData.default_scene_id))
            {
                sceneName = _EditData.scenes[0].scene_id;
            }
            else
            {
                sceneName = _EditData.default_scene_id;
            }
        }

        LoadScene(sceneName);

        DisplayNaviImage.Init();

        M4EditorManager.ins.HideMessage();
    }

    /// <summary>
    /// Loads a scene by its position in the list. An index at or past the scene count does nothing.
    /// </summary>
    public void LoadScene(int sceneIndex)
    {
        if (_EditData.scenes != null && _EditData.scenes.Count > sceneIndex)
        {
            LoadScene(_EditData.scenes[sceneIndex].scene_id);
        }
    }


    /// <summary>
    /// Switches the editor to the scene with this id, or to a new scene when the id is null or
    /// empty or names no scene. The screenshot is taken before anything else, while CurSceneID
    /// still names the scene being left; the rest of the work runs in its callback.
    /// </summary>
    public void LoadScene(string sceneID = null)
    {
        GetSceneScreenshot(delegate
        {
            // The old scene's object ids and scene objects are cleared before the new frame and
            // objects are built, so old names do not collide with the ids checked in
            // CheckSceneObjSameName.
            _Manager.ClearObjIDData();
            DataManager.ins.DeleteAllSceneObjs(CurSceneID);
            if (SceneFrameCtrller != null)
            {
                // Each scene load builds its own frame instance, so the previous one is deleted
                // through the editor manager.
                M4EditorManager.ins.DeleteObject(SceneFrameCtrller.gameObject);
            }
            if (useUgui)
            {
                SceneFrameCtrller = GameObject.Instantiate(M4FramePrefab, _2DPanel).GetComponent<M4FrameDataComponent>();
            }
            else
            {
                SceneFrameCtrller = GameObject.Instantiate(FramePrefab, _2DPanel).GetComponent<M4FrameDataComponent>();
            }

            // Instantiate appends "(Clone)" to the name, so it is removed before the name is shown
            // in the editor.
            M4EditorManager.ins.SetName(SceneFrameCtrller.gameObject, SceneFrameCtrller.gameObject.name.Replace("(Clone)", ""));
            // The frame stays out of the hierarchy until SetupFrame turns it back on a frame
            // later.
            SceneFrameCtrller.SetDisplayOnHierachy(false);

            if (string.IsNullOrEmpty(sceneID))
            {
                CurSceneID = AddNewScene();
            }
            else
            {
                CurSceneID = sceneID;
                var scene = _EditData.GetSceneData(CurSceneID);
                if (scene != null)
                {
                    if (scene.frame != null)
                    {
                        // The frame is applied before the elements, because default-button
                        // elements below are matched against buttons on SceneFrameCtrller that
                        // SetupFrame has just bound.
                        SetupFrame(scene.frame);
                    }

                    if (scene.modules != null)
                    {
                        for (int i = 0, max = scene.modules.Count; i < max; ++i)
                        {
                            var module = scene.modules[i];
                            // Only these eight video and 3D model types are spawned; any other
                            // module type is logged as unsupported and gets no object.
                            switch (module.type)
                            {
                                case M4ModuleType.video:
                                case M4ModuleType.videoplayback:
                                case M4ModuleType.slamvideo:
                                case M4ModuleType.model3d:
                                case M4ModuleType.keyframevideo:
                                case M4ModuleType.slamkeyframevideo:
                                case M4ModuleType.vr360video:
                                case M4ModuleType.slam360video:

                                    var moduleData = GenerateSelectableObject();
                                    var component = Method.GetComponent<M4ModuleDataComponent>(moduleData);
                                    // Modules loaded here take the track id of the edited data, so
                                    // SpawnSceneObjOnParent resolves them back to _EditData unless
                                    // DataManager holds other data under that track id.
                                    component.TrackID = _EditData.InteractiveData.trackID;

                                    component.CorData = _EditData.GetCorData(module.cor_data_id);

                                    component.Data = module;

                                    SpawnSceneObjOnParent(moduleData);
                                    break;
                                default:
                                    Debug.LogError("目前編輯器不支援該類型模組：" + scene.modules[i].type);
                                    break;
                            }

                        }
                    }

                    if (scene.elements != null)
                    {
                        for (int i = 0, max = scene.elements.Count; i < max; ++i)
                        {
                            var element = scene.elements[i];

                            // Default buttons already exist on the frame, so their saved data is
                            // attached to the matching button instead of a new object being made.
                            // A missing button is skipped without a message.
                            if (element.IsDefaultBtnType)
                            {
                                var btn = SceneFrameCtrller.GetDefaultBtnObj(element.object_id);
                                if (btn != null)
                                {
                                    var dataComponent = btn.GetComponent<M4ElementDataComponent>();
                                    if (dataComponent != null)
                                    {
                                        dataComponent.Data = element;
                                    }
                                    else
                                    {
                                        Debug.LogWarning(element.object_id + " M4ElementDataComponent = null");
                                    }
                                }
                            }
                            else
                            {

                                GenerateElementObj(_EditData.GetCorData(element.cor_data_id), element);
                            }


                        }
                    }

                    // The screenshot and list refresh wait one frame, so the newly spawned objects
                    // appear in the capture.
                    ExeMethod.DelayActionNextFrame(delegate
                    {
                        GetSceneScreenshot(UpdateData);
                    });
                }
                else
                {
                    // An id that names no scene falls back to a fresh scene, as an empty id does.
                    CurSceneID = AddNewScene();
                }
            }
        });
    }

    /// <summary>
    /// Returns objName when no active GameObject carries that name. Otherwise it asks
    /// _Manager.GetObjID for a replacement, so a spawned object does not take the name of one
    /// already in the scene.
    /// </summary>
    string CheckSceneObjSameName(string objName)
    {
        string checkName = objName;
        if (GameObject.Find(objName) != null)
        {
            checkName = _Manager.GetObjID(objName);
        }

        return checkName;
    }

    /// <summary>
    /// Creates a selectable object, attaches the element data and its cor data, and hands it to
    /// SpawnSceneObjOnParent for naming, registration and placement.
    /// </summary>
    void GenerateElementObj(M4CorData corData, M4ElementData data)
    {
        var elementObj = GenerateSelectableObject();
        var component = Method.GetComponent<M4ElementDataComponent>(elementObj);

        component.CorData = corData;

        component.Data = data;
        SpawnSceneObjOnParent(elementObj);
    }


    /// <summary>
    /// Receives the notifications registered in Awake. Each action reads its own data type and
    /// ignores data of any other type; unlisted actions do nothing. Every call is logged first with
    /// its action, sender and data.
    /// </summary>
    public void OnNotifiaction(object sender, string action, object data)
    {
        Debug.LogError(Method.GetLogValueFormat("action", action, "sender", sender, "data", data));
        switch (action)
        {
            case "OnDestroyObj":
                {
                    var objData = data as GameObject;
                    if (objData != null)
                    {
                        var component = objData.GetComponent<M4ObjectDataBase>();
                        if (component != null)
                        {
                            if (component.ObjectData != null)
                            {
                                // Only objects with an M4ObjectDataBase component and object data
                                // drop their record from the current scene.
                                DataManager.ins.ClearSceneObj(CurSceneID, component.ObjectData.object_id);
                            }
                        }
                    }
                }
                break;
            case "OnEnableObj":
                {
                    var obj = data as GameObject;
                    if (obj != null)
                    {
                        // Objects without an UpdateData method are skipped silently because of
                        // DontRequireReceiver.
                        obj.SendMessage("UpdateData", SendMessageOptions.DontRequireReceiver);
                    }
                }
                break;
            case "OnDisableObj":
                break;
            case "OnSceneNameChange":
                {
                    var sceneNames = data as List<string>;
                    // Expects a list of the old and new scene names, in that order. If the current
                    // scene was renamed, CurSceneID follows it before the screenshot is retaken,
                    // so the image is saved under the new name.
                    if (sceneNames.CheckHasClassValue(2))
                    {
                        string oldSceneName = sceneNames[0];
                        string newSceneName = sceneNames[1];
                        SceneReplaceName.ReplaceName(oldSceneName, newSceneName);

                        if (CurSceneID == oldSceneName)
                        {
                            CurSceneID = newSceneName;
                        }

                        GetSceneScreenshot(UpdateData);
                    }
                }
                break;
            case "OnRecordStateChange":
                {
                    // The sender must be the frame object itself. True data reapplies the frame,
                    // and false data only hides the frame from the hierarchy.
                    var senderDevice = sender as GameObject;
                    if (senderDevice != null)
                    {
                        var frame = senderDevice.GetComponent<M4FrameDataComponent>();
                        if (frame != null)
                        {
                            if (Method.ParseValueToBool(data))
                            {
                                SetupFrame(frame, senderDevice);
                            }
                            else
                            {
                                SceneFrameCtrller.SetDisplayOnHierachy(false);
                            }
                        }
                    }
                }
                break;
            case "OnSwitchView":
                {
                    UpdateData();
                }
                break;
            case "OnSpawnComplete":
                {
                    // A finished spawn is kept only when the pointer is over the Hierarchy or
                    // Scene view. Otherwise nothing is spawned or refreshed.
                    if (RuntimeEditorApplication.IsPointerOverWindow(RuntimeWindowType.Hierarchy) ||
                       RuntimeEditorApplication.IsPointerOverWindow(RuntimeWindowType.SceneView))
                    {
                        var spawnSelectObj = data as GameObject;
                        if (spawnSelectObj != null)
                        {
                            SpawnSceneObjOnParent(spawnSelectObj, true);
                            UpdateData();
                        }
                    }
                }
                break;
            case "OnDragSpawnComplete":
                {
                    var dragObj = data as GameObject;
                    if (dragObj != null)
                    {
                        var spawnObj = dragObj;

                        //是否移到 SceneView
                        if (RuntimeEditorApplication.IsPointerOverWindow(RuntimeWindowType.SceneView))
                        {
                            Debug.LogWarning("Spawn OK : " + spawnObj);
                            if (spawnObj != null)
                            {
                                SpawnSceneObjOnParent(spawnObj, true);
                                UpdateData();
                            }
                        }
                        else
                        {
                            Debug.LogWarning("Cancel Spawn : " + spawnObj);
                        }
                    }
                    SpawnObj = null;
                }
                break;
            case "OnItemDoubleClick":
                {
                    var gameObject = data as GameObject;
                    if (gameObject != null)
                    {
                        Debug.LogWarning("OnItemDoubleClick : " + gameObject);
                    }
                }
                break;
        }

    }

    /// <summary>
    /// Turns a prepared object into a live scene object according to its data components: a frame
    /// component goes through SetupFrame, a module or an element gets an id, a DataManager record,
    /// a parent under _3DPanel and a display template. An object that also carries M3Data copies in
    /// the elements of matching scenes. Null input is logged and ignored.
    /// </summary>
    void SpawnSceneObjOnParent(GameObject parentObj, bool reselectObj = false)
    {
        if (parentObj == null)
        {
            Debug.LogError("parentObj = null");
            return;
        }
        var device = parentObj.GetComponent<M4FrameDataComponent>();
        var module = parentObj.GetComponent<M4ModuleDataComponent>();
        var element = parentObj.GetComponent<M4ElementDataComponent>();
        if (device != null)
        {
            SetupFrame(device, parentObj);
        }
        if (module != null)
        {
            // Modules keep the data set of their own track id when DataManager has one, and
            // otherwise fall back to the edited data; cor data for model loading is read from that
            // set.
            var rtEditM4 = DataManager.ins.GetM3ModuleM4Data(module.TrackID);
            if (rtEditM4 == null)
            {
                rtEditM4 = _EditData;
            }
            if (rtEditM4 != null)
            {
                string moduleObjID = module.Data.object_id;
                // The id is taken in this order: the saved id, a default for the module type when
                // that is empty, then the replacement from CheckSceneObjSameName. The result is
                // written back into the module data before the record lookup.
                if (string.IsNullOrEmpty(moduleObjID))
                {

                    moduleObjID = _Manager.GetDefaultModuleObjID(module.Data.type);
                }

                moduleObjID = CheckSceneObjSameName(moduleObjID);

                module.Data.object_id = moduleObjID;


                _Manager.SetName(parentObj, moduleObjID);

                var objData = DataManager.ins.GetSceneObjBase(CurSceneID, module.Data.object_id);
                // An existing record for this id is reused and only re-linked to the new object; a
                // new one is made only when none exists.
                if (objData == null)
                {
                    objData = DataManager.ins.NewOrUpdateModuleObjData(CurSceneID, module.Data, module.CorData);
                }
                DataManager.ins.NewOrUpdateCorData(module.CorData);
                objData.SceneObj = parentObj;

                Method.SetTransform(parentObj, _3DPanel, true);

                var setting = Method.GetComponent<M4TransformSettingComponent>(parentObj);
                M4CorData data;
                switch (module.Data.type)
                {
                    case M4ModuleType.model3d:
                        // 3D models get a child named "Pivot" that holds the model. It is turned
                        // 180 degrees about the y axis after the model is created.
                        setting.PivotObj = Method.GenerateObject("Pivot", parentObj.transform);
                        data = rtEditM4.GetCorData(module.Data.cor_data_id);
                        if (data != null)
                        {
                            if (data.ModelBundle == null)
                            {
                                //找出是否有其他檔案已經下載過這個Bundle的cor_data_id
                                foreach (var m4 in DataManager.ins.M3Data.Values)
                                {
                                    var m4CorData = m4.GetCorData(module.Data.cor_data_id);
                                    if (m4CorData != null)
                                    {
                                        data = m4CorData;
                                    }
                                }
                            }

                            if (data.ModelPrefab != null)
                            {
                                // A ready prefab is used directly; otherwise the bundle is loaded,
                                // and any error string is shown in a message box with one confirm
                                // button.
                                GenerateModel(setting.PivotObj, data.ModelPrefab);
                            }
                            else
                            {
                                GenerateModel(setting.PivotObj, data.ModelBundle, delegate (string eString)
                                {
                                    M4EditorManager.ins.ShowMessage(eString, "確定"
                                        , delegate
                                        {
                                        });
                                });
                            }

                            setting.PivotObj.transform.localEulerAngles = Vector3.up * 180;
                        }
                        break;
                    case M4ModuleType.video:
                    case M4ModuleType.videoplayback:
                    case M4ModuleType.slamvideo:
                        {
                            if (useUgui)
                            {
                                // Video modules take a pooled template under the module object,
                                // and the template's first child becomes the pivot that transform
                                // settings act on.
                                var obj = GetPoolGameObj("M4VideoTemplate", parentObj.transform);
                                setting.PivotObj = obj.transform.GetChild(0).gameObject;
                            }
                            else
                            {
                                var obj = GetPoolGameObj("VideoTemplate", parentObj.transform);
                                setting.PivotObj = obj.transform.GetChild(0).gameObject;
                            }
                            Method.GetComponent<M4ModuleInspector_video>(parentObj).Init();
                            var settingVedio = Method.GetComponent<M4ModuleSettingVideoComponent>(parentObj);

                        }
                        break;
                    case M4ModuleType.keyframevideo:
                    case M4ModuleType.slamkeyframevideo:
                        {
                            if (useUgui)
                            {
                                var obj = GetPoolGameObj("M4VideoTemplate", parentObj.transform);
                                setting.PivotObj = obj.transform.GetChild(0).gameObject;
                            }
                            else
                            {
                                var obj = GetPoolGameObj("VideoTemplate", parentObj.transform);
                                setting.PivotObj = obj.transform.GetChild(0).gameObject;
                            }
                            Method.GetComponent<M4ModuleInspector_video>(parentObj).Init();
                            var settingKeyframeVedio = Method.GetComponent<M4ModuleSettingKeyframeVideoComponent>(parentObj);

                        }
                        break;
                    case M4ModuleType.vr360video:
                    case M4ModuleType.slam360video:
                        {
                            var obj = GetPoolGameObj("360VideoTemplate", parentObj.transform);
                            setting.PivotObj = obj.transform.GetChild(0).gameObject;
                            var mediaPlayer = obj.GetComponent<MediaPlayerCtrl>();
                            // The 360 player reads the video from the local download folder, using
                            // the file name from video_url, so the file has to be downloaded
                            // before this point.
                            mediaPlayer.m_strFileName = "file://" + Application.persistentDataPath + "/download/" + Path.GetFileName(parentObj.GetComponent<M4ObjectDataBase>().CorData.video_url);
                            mediaPlayer.Play();
                            var settingVRVedio = Method.GetComponent<M4ModuleSetting360VideoComponent>(parentObj);

                        }
                        break;
                    default:
                        break;
                }


                // The module object is activated only after its template and pivot are in place.
                module.SetActive(true);
            }
        }
        if (element != null)
        {
            if (_EditData != null)
            {
                // Default-button elements belong to the frame and get no object of their own here;
                // only other elements follow the same id, record and template steps as modules.
                if (!element.Data.IsDefaultBtnType)
                {
                    string elementObjID = element.Data.object_id;
                    if (string.IsNullOrEmpty(elementObjID))
                    {
                        elementObjID = _Manager.GetElementObjID();
                    }
                    elementObjID = CheckSceneObjSameName(elementObjID);

                    element.Data.object_id = elementObjID;

                    _Manager.SetName(parentObj, elementObjID);

                    var objData = DataManager.ins.GetSceneObjBase(CurSceneID, element.Data.object_id);
                    if (objData == null)
                    {
                        objData = DataManager.ins.NewOrUpdateElementObjData(CurSceneID, element.Data, element.CorData);
                    }
                    objData.SceneObj = parentObj;

                    Method.SetTransform(parentObj, _3DPanel, true);

                    var setting = Method.GetComponent<M4TransformSettingComponent>(parentObj);

                    if (useUgui)
                    {
                        setting.PivotObj = GetPoolGameObj("M4ElementTemplate", parentObj.transform);
                    }
                    else
                    {
                        setting.PivotObj = GetPoolGameObj("ElementTemplate", parentObj.transform);
                    }
                    Method.GetComponent<M4ElementInspector>(parentObj).Init();

                    element.SetActive(true);
                }
            }
        }

        // Applies when the spawned object carries M3Data together with a frame or module
        // component; matching scenes of that data then have their elements copied into the current
        // scene.
        var parentScene = parentObj.GetComponent<M3Data>();
        if (parentScene != null)
        {
            if (device != null || module != null)
            {

                if (parentScene.Data != null)
                {
                    if (parentScene.Data.scenes != null)
                    {
                        for (int i = 0, max = parentScene.Data.scenes.Count; i < max; ++i)
                        {
                            var scene = parentScene.Data.scenes[i];
                            if (scene != null)
                            {
                                if (device != null)
                                {
                                    // A frame object only matches scenes whose frame has the same
                                    // type and whose frame object id is contained in the object's
                                    // ObjectID.
                                    if (scene.frame == null || scene.frame.type != device.FrameType || !device.ObjectID.Contains(scene.frame.object_id))
                                    {
                                        continue;
                                    }
                                }
                                if (module != null)
                                {
                                    if (scene.modules != null)
                                    {
                                        bool canContinue = false;
                                        // The scene is skipped as soon as any of its modules has
                                        // another type or an object id not contained in ObjectID.
                                        // A scene with an empty module list passes, and one with a
                                        // null list is skipped.
                                        for (int j = 0, max2 = scene.modules.Count; j < max2; ++j)
                                        {
                                            if (scene.modules[j].type != module.ModuleType)
                                            {
                                                canContinue = true;
                                                break;
                                            }
                                            if (!module.ObjectID.Contains(scene.modules[j].object_id))
                                            {
                                                canContinue = true;
                                                break;
                                            }
                                        }

                                        if (canContinue)
                                        {
                                            continue;
                                        }
                                    }
                                    else
                                    {
                                        continue;
                                    }
                                }

                                if (scene.elements != null)
                                {
                                    for (int j = 0, max2 = scene.elements.Count; j < max2; ++j)
                                    {
                                        var sceneElement = scene.elements[j];
                                        if (!sceneElement.IsDefaultBtnType)
                                        {
                                            // Each element is copied into new data, so changes to
                                            // the copy do not reach the source scene's element.
                                            var newData = new M4ElementData();
                                            Method.CopyClass(sceneElement, ref newData);

                                            //要根據module物件ID 做修正
                                            if (module != null)
                                            {
                                                // Except for AR360 modules, the copy's transform
                                                // parent is set to the spawned module's id, so
                                                // copied elements attach to the module in this
                                                // scene.
                                                if (module.ModuleType != M4ModuleType.AR360)
                                                {
                                                    if (module.Data != null)
                                                    {
                                                        if (newData.transform_settings != null)
                                                        {
                                                            newData.transform_settings.parent_object = module.Data.object_id;
                                                        }
                                                    }
                                                }
                                            }

                                            GenerateElementObj(parentScene.Data.GetCorData(sceneElement.cor_data_id), newData);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // Every spawned object is told to refresh its display, whatever branch handled it.
        parentObj.SendMessage("UpdateData", SendMessageOptions.DontRequireReceiver);
        if (reselectObj)
        {
            // For frames the selection moves to the scene's frame controller rather than the
            // spawned object, since SetupFrame moves the frame data onto that controller.
            M4EditorManager.ins.ReselectObj(device != null ? SceneFrameCtrller.gameObject : parentObj);
        }
    }

    /// <summary>
    /// Stores the frame as the current scene's frame and, unless it is no_frame, binds it and its
    /// cor data to the frame controller. A no_frame frame leaves the controller hidden, and its
    /// default buttons are not rebound; null data does nothing.
    /// </summary>
    public void SetupFrame(M4FrameData data)
    {
        if (data != null)
        {
            CurSceneData.frame = data;


            SceneFrameCtrller.SetDisplayOnHierachy(false);

            if (data.type != M4FrameType.no_frame)
            {
                // 應該是用遞迴設定 不過目前 面板只有2層
                SceneFrameCtrller.CorData = _EditData.GetCorData(data.cor_data_id);
                SceneFrameCtrller.Data = data;

                data.SceneObj = SceneFrameCtrller.gameObject;
                SetupFrame(SceneFrameCtrller, SceneFrameCtrller.gameObject);
            }
        }
    }

    /// <summary>
    /// Applies frame data to the scene's frame controller: names it, registers the frame record,
    /// loads its images for the frame type, rebuilds the data for every default button, and shows
    /// it in the hierarchy a frame later. dataObj is either the controller itself or a dropped
    /// frame object whose data moves onto the controller.
    /// </summary>
    void SetupFrame(M4FrameDataComponent data, GameObject dataObj)
    {
        SceneFrameCtrller.SetActive(true);
        if (data != null)
        {

            if (dataObj != null)
            {
                // A frame with no id gets the default id for its type, and that id also becomes
                // the name of the object, the controller and the editor's ExposeToEditor entry.
                if (string.IsNullOrEmpty(data.Data.object_id))
                {
                    data.Data.object_id = _Manager.GetDefaultFrameObjID(data.Data.type);
                }

                // 引擎設定物件名稱
                dataObj.name = data.Data.object_id;
                SceneFrameCtrller.gameObject.name = data.Data.object_id;
                SceneFrameCtrller.GetComponent<ExposeToEditor>().SetName(data.Data.object_id);

                data.Data.SceneObj = SceneFrameCtrller.gameObject;


                // A dropped frame object is not used as the frame: its own frame component is
                // hidden, and the record is created from its data but points at the controller.
                if (dataObj != SceneFrameCtrller.gameObject)
                {
                    var component = Method.GetComponentInChildren<M4FrameDataComponent>(dataObj);
                    if (component)
                    {
                        component.SetDisplayOnHierachy(false);
                    }
                    M4ObjectData newData = DataManager.ins.GetSceneObjBase(CurSceneID, data.Data.object_id);
                    if (newData == null)
                    {
                        switch (data.Data.type)
                        {
                            // Surprise and no-frame frames are registered without cor data; other
                            // types keep the dropped object's cor data.
                            case M4FrameType.surprise:
                            case M4FrameType.no_frame:
                                newData = DataManager.ins.NewOrUpdateFrameObjData(CurSceneID, component.Data, null);
                                break;
                            default:
                                newData = DataManager.ins.NewOrUpdateFrameObjData(CurSceneID, component.Data, component.CorData);
                                break;
                        }
                    }

                    newData.SceneObj = SceneFrameCtrller.gameObject;
                    SceneFrameCtrller.Data = newData as M4FrameData;
                }
            }
            // The previous frame's images are reset before the new ones are applied, so a type
            // without images shows none.
            SceneFrameCtrller.ResetFrame();

            switch (data.Data.type)
            {
                case M4FrameType.photoframe:

                    // Each check passes a count one above the highest index read after it. Photo
                    // frames use the first PNG url, tryout uses the second image, and xray builds
                    // its mask from the second and third images and puts the fourth on frame layer
                    // 1.
                    if (data.CorData.photo_frame_urls_png.CheckHasClassValue(1))
                    {
                        SceneFrameCtrller.SetFrame(0, data.CorData.photo_frame_urls_png[0]);
                    }

                    break;
                case M4FrameType.tryout:

                    if (data.CorData.image_urls_png.CheckHasClassValue(2))
                    {
                        SceneFrameCtrller.SetFrame(0, data.CorData.image_urls_png[1]);
                    }
                    break;
                case M4FrameType.xray:
                case M4FrameType.xray_frame:
                    if (data.CorData.image_urls_png.CheckHasClassValue(3))
                    {
                        SceneFrameCtrller.SetMask(data.CorData.image_urls_png[1], data.CorData.image_urls_png[2]);
                    }
                    if (data.CorData.image_urls_png.CheckHasClassValue(4))
                    {
                        SceneFrameCtrller.SetFrame(1, data.CorData.image_urls_png[3]);
                    }
                    break;
            }

            // Button slots are mapped to the default-button enum by position, so DefaultBtns must
            // be ordered like M4PFDefaultBtnType. Null slots are skipped.
            for (int i = 0, max = SceneFrameCtrller.DefaultBtns.Count; i < max; ++i)
            {
                if (SceneFrameCtrller.DefaultBtns[i] != null)
                {
                    var type = Method.IntToEnum<M4PFDefaultBtnType>(i);

                    var dataComponent = Method.GetComponent<M4ElementDataComponent>(SceneFrameCtrller.DefaultBtns[i]);
                    var elementData = CurSceneData.GetDefaultFrameBtnElementData(type);
                    if (elementData == null)
                    {
                        elementData = new M4ElementData();
                    }

                    // The id is the enum name, for example close_btn, which is the key LoadScene
                    // uses to find the button again through GetDefaultBtnObj.
                    elementData.object_id = type.ToString();

                    // Only newly created settings get a default visibility: close and record
                    // buttons start hidden, and every other button starts shown. Saved settings
                    // keep their own value.
                    if (elementData.transform_settings == null)
                    {
                        elementData.transform_settings = new M4TransformSettingData();
                        if (type == M4PFDefaultBtnType.close_btn || type == M4PFDefaultBtnType.record_btn)
                        {
                            elementData.transform_settings.default_display = false;
                        }
                        else
                        {
                            elementData.transform_settings.default_display = true;
                        }
                    }

                    if (elementData.events == null)
                    {
                        elementData.events = new List<M4EventData>();
                    }


                    // These three flags are forced to true on every setup, whatever the saved data
                    // holds.
                    elementData.transform_settings.allow_on_target = true;
                    elementData.transform_settings.display_on_lost = true;
                    elementData.transform_settings.set_as_ui = true;

                    // The controller's enable flags mirror each button's default_display; the back
                    // camera button has no flag of its own.
                    switch (type)
                    {
                        case M4PFDefaultBtnType.front_camera_btn:
                            SceneFrameCtrller.Enable_FrontCameraBtn = elementData.transform_settings.default_display;
                            break;
                        case M4PFDefaultBtnType.record_btn:
                            SceneFrameCtrller.Enable_RecordBtn = elementData.transform_settings.default_display;
                            break;
                        case M4PFDefaultBtnType.flash_btn:
                            SceneFrameCtrller.Enable_FlashBtn = elementData.transform_settings.default_display;
                            break;
                        case M4PFDefaultBtnType.counter_0_btn:
                            SceneFrameCtrller.Enable_Counter0Btn = elementData.transform_settings.default_display;
                            break;
                        case M4PFDefaultBtnType.take_photo_btn:
                            SceneFrameCtrller.Enable_TakePhotoBtn = elementData.transform_settings.default_display;
                            break;
                        case M4PFDefaultBtnType.close_btn:
                            SceneFrameCtrller.Enable_CloseBtn = elementData.transform_settings.default_display;
                            break;
                        case M4PFDefaultBtnType.back_camera_btn:
                        default:
                            break;
                    }

                    elementData.SceneObj = SceneFrameCtrller.DefaultBtns[i];
                    // Default buttons are registered in the current scene without cor data, and
                    // the button component takes the record that DataManager returns.
                    var newData = DataManager.ins.NewOrUpdateElementObjData(CurSceneID, elementData, null);
                    dataComponent.Data = newData;
                }
            }


            // Showing the frame in the hierarchy waits a frame, after the renaming and rebinding
            // above are done.
            ExeMethod.DelayActionNextFrame(delegate
            {
                SceneFrameCtrller.SetDisplayOnHierachy(true);
            });
        }
    }

    public override void Clear()
    {
        // The next interaction opened takes no screenshot under the id of this one's scene.
        CurSceneID = null;
        _SceneView.Clear();
    }

    /// <summary>
    /// Rebuilds the scene list from the edited data and reapplies view visibility. It assumes
    /// _EditData.scenes is not null, and any scene without an id is given a default one here before
    /// its list item is made.
    /// </summary>
    public void UpdateData()
    {


        _SceneView.Clear();
        for (int i = 0, max = _EditData.scenes.Count; i < max; ++i)
        {
            if (_EditData.scenes[i] != null)
            {
                if (string.IsNullOrEmpty(_EditData.scenes[i].scene_id))
                {
                    _EditData.scenes[i].scene_id = M4EditorManager.ins.GetDefaultSceneID();
                }
                var data = new SceneData(SceneManager.CurrentEvent,
                                         SceneManager.CurrentInteraction,
                                         _EditData.scenes[i].scene_id,
                                         _EditData.scenes[i].ScreenshotSprite);

                _SceneView.AddSceneDataItem(data);
                DataManager.ins.AddScene(_EditData.scenes[i].scene_id, -1);
            }
        }

        // The current scene is highlighted only when its id has an item in the rebuilt list.
        if (_SceneView.sceneDataItemDict.ContainsKey(CurSceneID))
        {
            _SceneView.sceneDataItemDict[CurSceneID].IsSelected = true;
        }

        NotifyAllSceneObjs("UpdateData");

        // OnTarget shows only the 3D objects, OnLostTarget only the 2D objects, and On360 hides
        // both; any other view state leaves them as they are.
        switch (SwitchEditorView.ViewState)
        {
            case ViewType.OnTarget:
                Method.SetObjectsActive(false, DisplayOn2DObjs);
                Method.SetObjectsActive(true, DisplayOn3DObjs);
                break;
            case ViewType.OnLostTarget:
                Method.SetObjectsActive(true, DisplayOn2DObjs);
                Method.SetObjectsActive(false, DisplayOn3DObjs);
                break;
            case ViewType.On360:
                Method.SetObjectsActive(false, DisplayOn2DObjs);
                Method.SetObjectsActive(false, DisplayOn3DObjs);
                break;
        }
    }

    #region 比例設定
    public void OnRatioChange()
    {
        // The dropdown index maps to GameViewRatio by position, so the dropdown options must be in
        // enum order. Picking the ratio already in use does nothing.
        var ratio = RatioDropdown.value.IntToEnum<GameViewRatio>();
        if (GameViewDisplayRatio != ratio)
        {
            SetMaskRatio(ratio);
        }
    }

    /// <summary>
    /// Reapplies the stored ratio from the component's context menu.
    /// </summary>
    [ContextMenu("UpdateMaskRatio")]
    void UpdateMaskRatio()
    {
        SetMaskRatio(GameViewDisplayRatio);
    }

    public M4GameViewportFitter viewportFitter;
    /// <summary>
    /// Stores the ratio and refreshes the data before the viewport fitter recomputes the visible
    /// area.
    /// </summary>
    public void SetMaskRatio(GameViewRatio toRatio)
    {
        GameViewDisplayRatio = toRatio;
        UpdateData();

        viewportFitter.UpdateViewport();
    }



    #endregion
    void GetSceneScreenshot(Action doneCallBack)
    {
        GetSceneScreenshot(CurSceneData, doneCallBack);
    }

    /// <summary>
    /// Captures a square image from the active scene camera, stores it on the scene and writes it
    /// as PNG to the scene's save path, then runs the callback. When capture is disabled or the
    /// scene is null, the callback runs at once with no image taken.
    /// </summary>
    void GetSceneScreenshot(M4SceneData scene, Action doneCallBack)
    {
        if (EnableGetSceneScreenshot)
        {
            if (scene != null)
            {

                Method.DoGetSquareCameraScreenshot(RuntimeEditorApplication.ActiveSceneCamera, (Texture2D value) =>
                {
                    scene.ScreenshotImage = value;
                    // A scene without an id gets a default one before saving, so the file is never
                    // written under an empty name.
                    if (string.IsNullOrEmpty(scene.scene_id))
                    {
                        scene.scene_id = M4EditorManager.ins.GetDefaultSceneID();
                    }
                    Method.WriteIntoLocal(GetPhotoSavePath(scene.scene_id), value.EncodeToPNG());

                    if (doneCallBack != null)
                    {
                        doneCallBack();
                    }
                });
            }
            else
            {
                if (doneCallBack != null)
                {
                    doneCallBack();
                }
            }
        }
        else
        {
            if (doneCallBack != null)
            {
                doneCallBack();
            }
        }
    }

    /// <summary>
    /// Builds the path from the edited data's event and interactive ids.
    /// </summary>
    public string GetPhotoSavePath(string sceneName)
    {
        return GetPhotoSavePath(_EditData.InteractiveData.EventID, _EditData.InteractiveData.InteractiveID, sceneName);
    }

    public string GetPhotoSavePath(string eventID, string interactiveID, string sceneName)
    {
        // Example: with FolderFrontPath F, event e1, interactive i1 and scene s1, the path is
        // F/SceneImage/e1/i1/s1.png. _GenerateM4Scenes reads back from the same path.
        return Method.CombineString(M4EditorManager.ins.FolderFrontPath, "/", SaveFolderName, "/", eventID, "/", interactiveID, "/", sceneName, ".png");
    }

    public void OnClickScene(string sceneName)
    {
        // Clicking the scene that is already current does not reload it.
        if (CurSceneID != sceneName)
        {
            Debug.Log(Method.GetShortFlagString("ChangeScene : " + sceneName));
            LoadScene(sceneName);
        }
    }

    /// <summary>
    /// Adds a scene with a default id at toIndex; -1 is what the "append" choice in OnBtnClick
    /// passes. It does not make the scene current, so callers assign the returned id to CurSceneID.
    /// </summary>
    public string AddNewScene(int toIndex = -1)
    {
        string id = M4EditorManager.ins.GetDefaultSceneID();

        Debug.LogWarning("AddNewScene : " + id);
        DataManager.ins.AddScene(id, toIndex);
        // The screenshot is taken a frame later, when CurSceneID names the scene the caller made
        // current.
        ExeMethod.DelayActionNextFrame(delegate
        {
            GetSceneScreenshot(UpdateData);
        });

        return id;
    }

    /// <summary>
    /// After the delete, an empty list gets a new scene with cleared object ids. Deleting the
    /// current scene switches to the first remaining scene, and deleting any other scene only
    /// refreshes the list.
    /// </summary>
    public void DeleteScene(string sceneID)
    {
        DataManager.ins.DeleteScene(sceneID);
        if (_EditData.scenes.Count == 0)
        {
            M4EditorManager.ins.ClearSceneObjIDData();
            CurSceneID = AddNewScene();
        }
        else
        {
            if (CurSceneID == sceneID)
            {
                OnClickScene(_EditData.scenes[0].scene_id);
            }
            else
            {
                UpdateData();
            }
        }
    }

    /// <summary>
    /// Copies the current scene to toIndex (-1 for the append choice) and refreshes the list.
    /// </summary>
    public void DuplicateScene(int toIndex = -1)
    {
        DataManager.ins.DuplicateScene(CurSceneID, toIndex);
        UpdateData();
    }


    public void OnBtnClick(string btnName)
    {
        Debug.LogWarning("OnBtnClick : " + btnName);

        switch (btnName)
        {
            // With more than one scene and a current scene that is not last, the user chooses
            // between inserting after the current scene and at the end. Otherwise the scene is
            // appended. Example: with 3 scenes and the current one at index 1, "after current"
            // inserts at index 2.
            case "AddSceneBtn":
                if (_EditData.scenes != null)
                {
                    int index = -1;
                    int sceneCnt = _EditData.scenes.Count;
                    var dataIndex = _EditData.scenes.IndexOf(DataManager.ins.CurrentScene);

                    index = dataIndex;

                    if (sceneCnt > 1)
                    {
                        if (index != sceneCnt - 1)
                        {
                            M4EditorManager.ins.ShowMessage("新增場景到?", "目前場景後方"
                                        , delegate
                                        {
                                            AddNewScene(index + 1);
                                        },
                                        "取消", delegate { }, "最後方", delegate { AddNewScene(); });
                        }
                        else
                        {
                            AddNewScene();
                        }
                    }
                    else
                    {
                        AddNewScene();
                    }

                }

                break;
            case "DeleteSceneBtn":
                // The current scene is deleted only after the user confirms.
                M4EditorManager.ins.ShowMessage("確定刪除當前場景?", "確定",
                    delegate { DeleteScene(CurSceneID); }, "取消");
                break;
            case "DuplicateSceneBtn":
                var scene = DataManager.ins.CurrentScene;

                // Follows the same placement rule as AddSceneBtn, but duplicates the current scene
                // instead of adding a new one.
                if (_EditData.scenes != null)
                {
                    int index = -1;
                    int sceneCnt = _EditData.scenes.Count;
                    var dataIndex = _EditData.scenes.IndexOf(scene);

                    index = dataIndex;

                    if (sceneCnt > 1)
                    {
                        if (index != sceneCnt - 1)
                        {
                            M4EditorManager.ins.ShowMessage("複製場景到?", "目前場景後方"
                                        , delegate
                                        {
                                            DuplicateScene(index + 1);
                                        },
                                        "取消", delegate { }, "最後方", delegate { DuplicateScene(); });
                        }
                        else
                        {
                            DuplicateScene();
                        }
                    }
                    else
                    {
                        DuplicateScene();
                    }

                }
                break;
        }
    }

    public UnityEngine.Camera _360Camera;
}
