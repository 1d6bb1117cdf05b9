/*
 * Getters into one scene of the M4 data, addressed by a 1-based scene number, reaching its frame,
 * first module, module settings, events and elements. Each call goes through GetM4SceneDatas and
 * GetTryValue, so asking for scene 3 in empty data creates scenes 1 to 3 and every missing object
 * along the path.
 */
using System.Collections.Generic;
using UnityEngine;

public class M4SceneDataMethod : M4CorDataMethod
{
    #region M4FrameData
    protected M4FrameData GetM4FrameData(int scene)
    {
        return GetTryValue(ref GetM4SceneDatas(scene).frame);
    }

    /// <summary>
    /// 背景層
    /// </summary>
    protected M4TransformSettingData GetM4FrameData_M4TransformSettingData(int scene)
    {
        return GetTryValue(ref GetM4FrameData(scene).transform_settings);
    }
    #endregion

    #region M4ModuleData
    protected M4ModuleData GetM4ModuleData(int scene)
    {
        // Only the first module of a scene is used; index 1 creates it if the modules list is
        // empty.
        return GetTryValue(ref GetM4SceneDatas(scene).modules, 1);
    }

    /// <summary>
    /// 主動態層
    /// </summary>
    protected M4TransformSettingData GetM4ModuleData_M4TransformSettingData(int scene)
    {
        return GetTryValue(ref GetM4ModuleData(scene).transform_settings);
    }

    /// <summary>
    /// 媒體路徑
    /// </summary>
    protected M4ModuleSettingData GetM4ModuleData_M4ModuleSettingData(int scene)
    {
        return GetTryValue(ref GetM4ModuleData(scene).module_settings);
    }

    /// <summary>
    /// 事件 Events
    /// </summary>
    protected List<M4EventData> GetM4ModuleData_M4EventDatas(int scene)
    {
        return GetTryValue(ref GetM4ModuleData(scene).events);
    }
    #endregion

    #region M4ElementData
    /// <summary>
    /// 這裡的對話方塊、輸入框、按紐位置設定
    /// </summary>
    protected List<M4ElementData> GetM4ElementDatas(int scene)
    {
        return GetTryValue(ref GetM4SceneDatas(scene).elements);
    }
    #endregion
}
