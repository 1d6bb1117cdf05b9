/*
 * Serializable data model for a scene object, its transform settings and its events, where each
 * event holds conditions and commands. The types share a two-step contract: FixString passes
 * string fields and nested objects or list entries through M4EditorManager.FixString, while Clear
 * releases nested data first and then nulls the references. The loops skip null lists and null
 * entries, so partly filled data is accepted. M4ObjectData.Clear also destroys the instantiated
 * SceneObj.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


[Serializable]
public partial class M4ObjectData : IClearStruct
{
    public string object_id;
    public string cor_data_id;
    public List<string> 說明;

    /// <summary>
    /// 註解，僅用來顯示於編輯器中，用以查看或是說明，不寫入json
    /// </summary>
    public string 註解 { get; set; }

    public M4TransformSettingData transform_settings;
    public List<M4EventData> events;

    /// <summary>
    /// 實體化的物件
    /// </summary>
    [SerializeField] protected GameObject _SceneObj;

    public GameObject SceneObj
    {
        get { return _SceneObj; }
        set { _SceneObj = value; }
    }

    /// <summary>
    /// 此物件是否設定事件
    /// </summary>
    public bool HasEvent
    {
        get { return Method.CheckHasClassValue(events); }
    }

    public bool IsDefaultBtnType
    {
        get
        {
            // Decided by Method.IsEnumMember with object_id against the M4PFDefaultBtnType enum.
            return Method.IsEnumMember<M4PFDefaultBtnType>(object_id);
        }
    }

    public virtual void FixString()
    {
        object_id = M4EditorManager.FixString(object_id);
        cor_data_id = M4EditorManager.FixString(cor_data_id);
        cor_data_id = M4EditorManager.FixString(cor_data_id);
        if (transform_settings != null) transform_settings.FixString();
        if (events != null) // 補上值
        {
            // Count is read once into imax, so the list must not change size while the loop runs.
            for (int i = 0, imax = events.Count; i < imax; i++)
            {
                if (events[i] != null) events[i].FixString();
            }
        }
    }

    /// <summary>
    /// 取得特定事件ID的類別
    /// </summary>
    /// <param name="eventID"></param>
    /// <returns></returns>
    public M4EventData GetEventData(string eventID)
    {
        // A null or empty id, or a null list, returns null at once; otherwise the first matching
        // entry in list order wins, so later entries with a duplicate id are never returned.
        if (!string.IsNullOrEmpty(eventID) && events != null)
        {
            for (int i = 0, imax = events.Count; i < imax; i++)
            {
                if (events[i] != null && events[i].event_id == eventID)
                    return events[i];
            }
        }
        return null;
    }

    public virtual void Clear()
    {
        if (transform_settings != null) transform_settings.Clear();
        // GameObject.Destroy takes effect at the end of the frame; SceneObj keeps the reference,
        // which Unity's == null reports as null once destroyed.
        if (SceneObj != null) GameObject.Destroy(SceneObj);

        // Entries are cleared through Method.ClearClassIFList before the list itself is dropped.
        Method.ClearClassIFList(ref events);
        events = null;

        object_id = null;
        cor_data_id = null;

        transform_settings = null;
    }
}

[Serializable]
public partial class M4TransformSettingData : IClearStruct
{
    public bool default_display = true;
    public bool display_on_lost = true;
    /// <summary>
    /// Defaults give an identity transform: zero position, rotation and pivot, and unit scale.
    /// </summary>
    public Vector3 position = Vector3.zero;
    public Vector3 rotation = Vector3.zero;
    public Vector3 scale = Vector3.one;
    public Vector3 pivot = Vector3.zero;

    public bool allow_on_target; // 在被附著之後，允許調整位置

    /// <summary>
    /// 移動的位置使用目標圖片的位置
    /// </summary>
    public Vector3 position_on_target = Vector3.zero;
    /// <summary>
    /// 移動的角度使用目標圖片的角度
    /// </summary>
    public Vector3 rotation_on_target = Vector3.zero;
    /// <summary>
    /// 移動的大小使用目標圖片的大小
    /// </summary>
    public Vector3 scale_on_target = Vector3.one;

    /// <summary>
    /// 關於移動的樞紐點
    /// </summary>
    public Vector3 pivot_on_target = Vector3.zero;

    /// <summary>
    /// 是否依附為 UI
    /// </summary>
    public bool set_as_ui;

    /// <summary>
    /// 設定另一個物件ID做為這個物件的父層，並且依附他原來的位置
    /// </summary>
    public string parent_object;


    public void FixString()
    {
        parent_object = M4EditorManager.FixString(parent_object);
    }

    /// <summary>
    /// Only parent_object is reset; the vectors and flags keep their values.
    /// </summary>
    public void Clear()
    {
        parent_object = null;
    }
}

[Serializable]
public partial class M4EventData : IClearStruct
{
    /// <summary>
    /// 此事件是否啟用
    /// </summary>
    public bool enable = true;
    /// <summary>
    /// 延遲幾秒執行此事件 (有指令會延遲動作的會影響明日)
    /// </summary>
    public float delay = 0.0f;
    /// <summary>
    /// GetEventData compares this with ==, so case and whitespace must match exactly.
    /// </summary>
    public string event_id;

    /// <summary>
    /// 註解，僅用來顯示於編輯器中，用以查看或是說明，不寫入json
    /// </summary>
    public string 註解 { get; set; }

    /// <summary>
    /// 偏向使用單一指令區分
    /// </summary>
    public List<M4ConditionData> conditions;

    /// <summary>
    /// 查看此事件是否有包含某條件
    /// </summary>
    public bool HasCondition(M4ConditionType type)
    {
        // A null list gives false; null entries are skipped, and the scan stops at the first entry
        // whose condition equals type.
        if (conditions != null)
        {
            for (var i = 0; i < conditions.Count; i++)
            {
                if (conditions[i] != null)
                {
                    if (conditions[i].condition == type)
                        return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// 偏向使用多指令組合
    /// </summary>
    public List<M4CommandData> commands;

    public void FixString()
    {
        event_id = M4EditorManager.FixString(event_id);
        if (conditions != null) // 補上值
        {
            for (int i = 0, imax = conditions.Count; i < imax; i++)
            {
                if (conditions[i] != null) conditions[i].FixString();
            }
        }
        if (commands != null) // 補上值
        {
            for (int i = 0, imax = commands.Count; i < imax; i++)
            {
                if (commands[i] != null) commands[i].FixString();
            }
        }
    }

    public void Clear()
    {
        Method.ClearClassIFList(ref commands);
        Method.ClearClassIFList(ref conditions);
        commands = null;
        conditions = null;
    }
}

[Serializable]
public partial class M4ConditionData : IClearStruct
{
    /// <summary>
    /// 條件要讀取的目標 id
    /// </summary>
    public string target;

    /// <summary>
    /// New conditions start as enable_scene.
    /// </summary>
    public M4ConditionType condition = M4ConditionType.enable_scene;

    public List<string> values;

    public void FixString()
    {
        target = M4EditorManager.FixString(target);
        // values is passed by ref, so the call may replace the list itself.
        M4EditorManager.FixString(ref values);
    }

    public void Clear()
    {
        Method.ClearClassList(ref values);
        target = null;
        values = null;
    }

    /// <summary>
    /// For values ["a", "b"] the text after Method.GetLogValueFormat's output is "[【values[0] =
    /// a】【values[1] = b】]"; null values gives "[]".
    /// </summary>
    public override string ToString()
    {
        var res_value_string = "";
        if (values != null)
        {
            for (int i = 0, imax = values.Count; i < imax; i++)
            {
                res_value_string += "【values[" + i + "] = " + values[i] + "】";
            }
        }
        return Method.GetLogValueFormat(nameof(target), target, nameof(condition), condition) + "[" + res_value_string + "]";
    }
}

[Serializable]
public partial class M4CommandData : IClearStruct
{
    public M4CmdType cmd;

    /// <summary>
    /// 註解，僅用來顯示於編輯器中，用以查看或是說明，不寫入json
    /// </summary>
    public string 註解 { get; set; }

    public List<string> targets;
    public List<string> values;

    /// <summary>
    /// Both lists are passed by ref and may be replaced.
    /// </summary>
    public void FixString()
    {
        M4EditorManager.FixString(ref targets);
        M4EditorManager.FixString(ref values);
    }

    public void Clear()
    {
        Method.ClearClassList(ref values);
        Method.ClearClassList(ref targets);
        values = null;
        targets = null;
    }

    /// <summary>
    /// Targets and values each get their own bracket group, so one target "x" and null values end
    /// in "[【targets[0] = x】] []".
    /// </summary>
    public override string ToString()
    {
        var res_target_string = "";
        var res_value_string = "";
        if (targets != null)
        {
            for (int i = 0, imax = targets.Count; i < imax; i++)
            {
                res_target_string += "【targets[" + i + "] = " + targets[i] + "】";
            }
        }

        if (values != null)
        {
            for (int i = 0, imax = values.Count; i < imax; i++)
            {
                res_value_string += "【values[" + i + "] = " + values[i] + "】";
            }
        }

        return Method.GetLogValueFormat(nameof(cmd), cmd) + "[" + res_target_string + "] [" + res_value_string + "]";
    }
}
