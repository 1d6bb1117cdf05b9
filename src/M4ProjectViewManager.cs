/*
 * Fills the runtime editor's project panel with template objects built from M4 data. Each object
 * is generated in the scene, named, and given a data component. PutObjIntoProject then adds it
 * under the "Assets/<folder>" item chosen by ProjectFolderType and destroys the scene original
 * once the add completes. Init seeds one default frame and one element template, and
 * GenerateViewObjFromM3 walks every scene of loaded data to create an item for each frame and
 * module of a supported type. Clear empties the project items again.
 */
using Battlehub.RTCommon;
using Battlehub.RTSaveLoad;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using M4Editor.Components;

public class M4ProjectViewManager : MonoBehaviour
{
    /// <summary>
    /// Cached instance behind ins, refetched through Method.GetInstance when unset or destroyed.
    /// </summary>
    static M4ProjectViewManager gins;
    public static M4ProjectViewManager ins
    {
        get
        {
            if (gins == null)
            {
                gins = Method.GetInstance<M4ProjectViewManager>(true);
            }
            return gins;
        }
    }
    /// <summary>
    /// Builds a frame template with no track ID or correlated data and files it in the photo-frame
    /// folder, even though its type is normal_frame. A failure there is only logged, so the element
    /// template is still added afterwards.
    /// </summary>
    public void Init()
    {
        GameObject go = Method.GenerateObject("DefaultNormalFrame", null);
        go.name = "預設拍照框組件";
        var comp = Method.GetComponent<M4FrameDataComponent>(go);
        comp.TrackID = "";
        comp.CorData = null;
        comp.Data = new M4FrameData();
        comp.Data.type = M4FrameType.normal_frame;
        try
        {
            PutObjIntoProject(go, ProjectFolderType.Photoframe);
        }
        catch
        {
            NGUIDebug.Log("PutObjIntoProject Failure");
        }
        AddNewElement("元件素材");
    }
    public void Clear()
    {
        // Hands the runtime project manager to ProjectManagerExt.ClaerProjectItem to empty the
        // project items.
        ProjectManagerExt.ClaerProjectItem((ProjectManager)Dependencies.ProjectManager);
    }
    /// <summary>
    /// Starts the element from SetDefaultElementDataValue's defaults. The given name is used as
    /// both object_id and GameObject name, and CorData stays null.
    /// </summary>
    private void AddNewElement(string name)
    {
        M4ElementData newElement = new M4ElementData();
        M4EditorManager.ins.SetDefaultElementDataValue(ref newElement);
        GameObject go = Method.GenerateObject("element", null);
        newElement.object_id = name;
        go.name = newElement.object_id;
        var comp = Method.GetComponent<M4ElementDataComponent>(go);
        comp.CorData = null;
        comp.Data = newElement;
        PutObjIntoProject(go, ProjectFolderType.Element);
    }

    public void GenerateViewObjFromM4(M4Data_Extension data)
    {
    }
    /// <summary>
    /// Null data or a null scene list creates nothing. A null scene entry only logs the track ID
    /// and default scene ID, then the walk continues with the next scene.
    /// </summary>
    public void GenerateViewObjFromM3(M4Data_Extension data)
    {
        if (data != null)
        {
            if (data.scenes != null)
            {
                for (int i = 0, imax = data.scenes.Count; i < imax; i++)
                {
                    if (data.scenes[i] != null)
                    {
                        if (data.scenes[i].frame != null)
                        {
                            GameObject go = null;
                            // Only photoframe, tryout and xray frames get an object, so
                            // normal_frame frames are skipped.
                            switch (data.scenes[i].frame.type)
                            {
                                case M4FrameType.photoframe:
                                case M4FrameType.tryout:
                                case M4FrameType.xray:
                                    go = Method.GenerateObject("frame", null);
                                    if (string.IsNullOrEmpty(data.scenes[i].frame.object_id))
                                    {
                                        // When the frame has no object_id, the name falls back to
                                        // a label plus the interactive title.
                                        go.name = "拍照框組件 " + data.InteractiveData.interactive_title;
                                    }
                                    else
                                    {
                                        go.name = data.scenes[i].frame.object_id;
                                    }

                                    var frameComp = Method.GetComponent<M4FrameDataComponent>(go);
                                    frameComp.TrackID = data.InteractiveData.trackID;
                                    // Correlated data is looked up by the frame's cor_data_id. The
                                    // frame object also gets an M3Data component holding the whole
                                    // data set.
                                    frameComp.CorData = data.GetCorData(data.scenes[i].frame.cor_data_id);
                                    frameComp.Data = data.scenes[i].frame;
                                    var comp = Method.GetComponent<M3Data>(go);
                                    comp.Data = data;
                                    // Chooses the project folder that matches the frame type.
                                    switch (data.scenes[i].frame.type)
                                    {
                                        case M4FrameType.photoframe:
                                            PutObjIntoProject(go, ProjectFolderType.Photoframe);
                                            break;
                                        case M4FrameType.tryout:
                                            PutObjIntoProject(go, ProjectFolderType.Tryout);
                                            break;
                                        case M4FrameType.xray:
                                            PutObjIntoProject(go, ProjectFolderType.XRay);
                                            break;
                                    }
                                    break;
                            }
                        }
                        if (data.scenes[i].modules != null)
                        {
                            GameObject go = null;
                            // go is reassigned for each supported module. Unsupported module types
                            // create no object and add nothing.
                            for (int j = 0, jmax = data.scenes[i].modules.Count; j < jmax; j++)
                            {
                                switch (data.scenes[i].modules[j].type)
                                {
                                    // model3d and X modules go to the Model3d folder.
                                    case M4ModuleType.model3d:
                                    case M4ModuleType.X:
                                        go = Method.GenerateObject("module", null);
                                        if (string.IsNullOrEmpty(data.scenes[i].modules[j].object_id))
                                        {
                                            // The fallback name includes the module's position in
                                            // the list, so an untitled third module of "Shop"
                                            // becomes "模組[2] Shop".
                                            go.name = "模組[" + j + "] " + data.InteractiveData.interactive_title;
                                        }
                                        else
                                        {
                                            go.name = data.scenes[i].modules[j].object_id;
                                        }
                                        var modelComp = Method.GetComponent<M4ModuleDataComponent>(go);
                                        modelComp.TrackID = data.InteractiveData.trackID;
                                        modelComp.CorData = data.GetCorData(data.scenes[i].modules[j].cor_data_id);
                                        modelComp.Data = data.scenes[i].modules[j];
                                        PutObjIntoProject(go, ProjectFolderType.Model3d);
                                        break;
                                    // video and videoplayback modules share the Video folder.
                                    case M4ModuleType.video:
                                    case M4ModuleType.videoplayback:
                                        go = Method.GenerateObject("module", null);
                                        if (string.IsNullOrEmpty(data.scenes[i].modules[j].object_id))
                                        {
                                            go.name = "模組[" + j + "] " + data.InteractiveData.interactive_title;
                                        }
                                        else
                                        {
                                            go.name = data.scenes[i].modules[j].object_id;
                                        }
                                        var videoComp = Method.GetComponent<M4ModuleDataComponent>(go);
                                        videoComp.TrackID = data.InteractiveData.trackID;
                                        videoComp.CorData = data.GetCorData(data.scenes[i].modules[j].cor_data_id);
                                        videoComp.Data = data.scenes[i].modules[j];
                                        PutObjIntoProject(go, ProjectFolderType.Video);
                                        break;
                                    // slamvideo modules are filed in the same Video folder as
                                    // plain videos.
                                    case M4ModuleType.slamvideo:
                                        go = Method.GenerateObject("module", null);
                                        if (string.IsNullOrEmpty(data.scenes[i].modules[j].object_id))
                                        {
                                            go.name = "模組[" + j + "] " + data.InteractiveData.interactive_title;
                                        }
                                        else
                                        {
                                            go.name = data.scenes[i].modules[j].object_id;
                                        }
                                        var videoSLAMComp = Method.GetComponent<M4ModuleDataComponent>(go);
                                        videoSLAMComp.TrackID = data.InteractiveData.trackID;
                                        videoSLAMComp.CorData = data.GetCorData(data.scenes[i].modules[j].cor_data_id);
                                        videoSLAMComp.Data = data.scenes[i].modules[j];
                                        PutObjIntoProject(go, ProjectFolderType.Video);
                                        break;
                                    // vr360video and slam360video both go to the VRVideo_360
                                    // folder.
                                    case M4ModuleType.vr360video:
                                        go = Method.GenerateObject("module", null);
                                        if (string.IsNullOrEmpty(data.scenes[i].modules[j].object_id))
                                        {
                                            go.name = "模組[" + j + "] " + data.InteractiveData.interactive_title;
                                        }
                                        else
                                        {
                                            go.name = data.scenes[i].modules[j].object_id;
                                        }
                                        var videoVR360Comp = Method.GetComponent<M4ModuleDataComponent>(go);
                                        videoVR360Comp.TrackID = data.InteractiveData.trackID;
                                        videoVR360Comp.CorData = data.GetCorData(data.scenes[i].modules[j].cor_data_id);
                                        videoVR360Comp.Data = data.scenes[i].modules[j];
                                        PutObjIntoProject(go, ProjectFolderType.VRVideo_360);
                                        break;
                                    case M4ModuleType.slam360video:
                                        go = Method.GenerateObject("module", null);
                                        if (string.IsNullOrEmpty(data.scenes[i].modules[j].object_id))
                                        {
                                            go.name = "模組[" + j + "] " + data.InteractiveData.interactive_title;
                                        }
                                        else
                                        {
                                            go.name = data.scenes[i].modules[j].object_id;
                                        }
                                        var videoSlamVR360Comp = Method.GetComponent<M4ModuleDataComponent>(go);
                                        videoSlamVR360Comp.TrackID = data.InteractiveData.trackID;
                                        videoSlamVR360Comp.CorData = data.GetCorData(data.scenes[i].modules[j].cor_data_id);
                                        videoSlamVR360Comp.Data = data.scenes[i].modules[j];
                                        PutObjIntoProject(go, ProjectFolderType.VRVideo_360);
                                        break;
                                    // keyframevideo and slamkeyframevideo both go to the Keyframe
                                    // folder.
                                    case M4ModuleType.keyframevideo:
                                        go = Method.GenerateObject("module", null);
                                        if (string.IsNullOrEmpty(data.scenes[i].modules[j].object_id))
                                        {
                                            go.name = "模組[" + j + "] " + data.InteractiveData.interactive_title;
                                        }
                                        else
                                        {
                                            go.name = data.scenes[i].modules[j].object_id;
                                        }
                                        var keyFrameComp = Method.GetComponent<M4ModuleDataComponent>(go);
                                        keyFrameComp.TrackID = data.InteractiveData.trackID;
                                        keyFrameComp.CorData = data.GetCorData(data.scenes[i].modules[j].cor_data_id);
                                        keyFrameComp.Data = data.scenes[i].modules[j];
                                        PutObjIntoProject(go, ProjectFolderType.Keyframe);
                                        break;
                                    case M4ModuleType.slamkeyframevideo:
                                        go = Method.GenerateObject("module", null);
                                        if (string.IsNullOrEmpty(data.scenes[i].modules[j].object_id))
                                        {
                                            go.name = "模組[" + j + "] " + data.InteractiveData.interactive_title;
                                        }
                                        else
                                        {
                                            go.name = data.scenes[i].modules[j].object_id;
                                        }
                                        var keyFrameSLAMComp = Method.GetComponent<M4ModuleDataComponent>(go);
                                        keyFrameSLAMComp.TrackID = data.InteractiveData.trackID;
                                        keyFrameSLAMComp.CorData = data.GetCorData(data.scenes[i].modules[j].cor_data_id);
                                        keyFrameSLAMComp.Data = data.scenes[i].modules[j];
                                        PutObjIntoProject(go, ProjectFolderType.Keyframe);
                                        break;
                                }
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError("GenerateViewObjFromM3 Failure : " + Method.GetLogValueFormat("trackID", data.InteractiveData.trackID, "default_scene_id", data.default_scene_id));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps each folder type to its project folder name under "Assets/". An unlisted value yields
    /// "", giving the path "Assets/".
    /// </summary>
    string GetCorFolderTypeName(ProjectFolderType type)
    {
        switch (type)
        {
            case ProjectFolderType.Photoframe:
                return "拍照框";
            case ProjectFolderType.Tryout:
                return "試穿試戴";
            case ProjectFolderType.XRay:
                return "X-Ray";
            case ProjectFolderType.Model3d:
                return "3D模組";
            case ProjectFolderType.Video:
                return "影片播放";
            case ProjectFolderType.Keyframe:
                return "去背影片";
            case ProjectFolderType.Element:
                return "元件";
            case ProjectFolderType.VRVideo_360:
                return "VR 360影片";
        }
        return "";
    }
    /// <summary>
    /// If no project item exists at the folder path, nothing is added and the generated object
    /// stays in the scene.
    /// </summary>
    void PutObjIntoProject(GameObject go, ProjectFolderType intoFolderType)
    {
        List<UnityEngine.Object> goInList = new List<UnityEngine.Object>();
        goInList.Add(go);
        ProjectItem path = ProjectManagerExt.GetProjectItem((ProjectManager)Dependencies.ProjectManager, "Assets/" + GetCorFolderTypeName(intoFolderType));
        if (path != null)
        {
            // The filter accepts every object. Once the items are added, the scene originals are
            // destroyed and the project manager is asked to get or create objects for the added
            // items, with an empty completion callback.
            Dependencies.ProjectManager.AddM4ObjectResources(path, goInList.ToArray(), true, (obj) =>
            {
                return true;
            }, (addedItems) =>
            {
                for (int i = 0; i < goInList.Count; i++)
                {
                    Destroy(goInList[i]);
                }
                ((ProjectManager)Dependencies.ProjectManager).GetOrCreateObjects(addedItems, (objPairs) =>
                {
                });
            });
        }
    }

    /// <summary>
    /// Folder categories used to pick the project folder. Each one needs a matching case in
    /// GetCorFolderTypeName to resolve to a real folder.
    /// </summary>
    enum ProjectFolderType
    {
        Photoframe = 0,
        Tryout = 1,
        XRay = 2,
        Model3d = 3,
        Video = 4,
        Keyframe = 5,
        Element = 6,
        VRVideo_360 = 7,
    }

}
