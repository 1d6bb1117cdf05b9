/*
 * Tests of the M4 editor's project model, run straight through DataManager.ins without the editor
 * host. They cover renames of events, objects, scenes, recognition images and global values,
 * together with every reference to the renamed name. They also cover undo and redo of an inspector
 * edit, scene list edits, a save followed by a reload, and the resource size report. Project
 * installs a fresh two-scene project as DataManager.ins.EditM4 and sets the current scene, so each
 * test starts from the same shared singleton state. The helpers below build events with one
 * condition and a list of commands.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Battlehub.RTCommon;
using Battlehub.RTEditor;
using M4Editor;
using M4Editor.Components;
using M4Editor.EventEditor;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// The M4 editor's data work without a host: rename fix-ups, undo, scenes, save and load.
public class EditorDataTests : StandInWorld
{
    /// <summary>
    /// The params commands become the event's command list, and the single condition becomes its
    /// condition list.
    /// </summary>
    static M4EventData Event(string id, M4ConditionData condition, params M4CommandData[] commands) =>
        new M4EventData { event_id = id, conditions = new List<M4ConditionData> { condition }, commands = commands.ToList() };

    static M4ConditionData Condition(M4ConditionType type, string target, params string[] values) =>
        new M4ConditionData { condition = type, target = target, values = values.ToList() };

    static M4CommandData Command(M4CmdType type, string[] targets, params string[] values) =>
        new M4CommandData { cmd = type, targets = targets.ToList(), values = values.ToList() };

    /// A project of two scenes; the first holds a module and an element whose events name each other.
    static M4Data_Extension Project()
    {
        // Each name is referenced from elsewhere so a rename can be followed. The button's parent
        // is the model. Its event's commands name the model's event, the model, the global value
        // and the second scene. The model's events name the button's event, the image, the second
        // scene and the value.
        var button = new M4ElementData { object_id = "按鈕", transform_settings = new M4TransformSettingData { parent_object = "模型" } };
        button.events = new List<M4EventData>
        {
            Event("開門", Condition(M4ConditionType.click, "按鈕"),
                Command(M4CmdType.set_event_active, new[] { "關門" }),
                Command(M4CmdType.play_animation, new[] { "模型" }, "open"),
                Command(M4CmdType.set_global_value, new[] { "分數" }, "1"),
                Command(M4CmdType.change_scene, new string[0], "第二幕")),
        };
        var model = new M4ModuleData { object_id = "模型", events = new List<M4EventData>
        {
            Event("關門", Condition(M4ConditionType.is_event_active, "開門", "true")),
            Event("掃到", Condition(M4ConditionType.on_scan_target, "門牌")),
            Event("換景", Condition(M4ConditionType.on_change_scene, null, "第二幕")),
            Event("滿分", Condition(M4ConditionType.value_more_than, "分數", "10")),
        } };
        // The ReplaceName helpers take only names, so they act on the shared
        // DataManager.ins.EditM4, and the project has to be installed there.
        DataManager.ins.EditM4 = new M4Data_Extension
        {
            scenes = new List<M4SceneData>
            {
                new M4SceneData { scene_id = "第一幕", modules = new List<M4ModuleData> { model }, elements = new List<M4ElementData> { button } },
                new M4SceneData { scene_id = "第二幕" },
            },
            naviImageDatas = new List<M4NaviImageData> { new M4NaviImageData { imageName = "門牌" } },
            global_values = new List<M4GlobalValueData> { new M4GlobalValueData { value_name = "分數" } },
        };
        M4SceneManager.ins.CurSceneID = "第一幕";
        return DataManager.ins.EditM4;
    }

    [Fact]
    public void RenamingAnEventOrObjectUpdatesItsReferences()
    {
        var data = Project();
        var button = data.scenes[0].elements[0];
        var model = data.scenes[0].modules[0];

        // IsNameRepeat is true for a name an event already uses. Renaming it changes the event's
        // id and the set_event_active target that names it.
        Assert.True(EventReplaceName.IsNameRepeat("關門"));
        EventReplaceName.ReplaceName("關門", "鎖門");
        Assert.Equal("鎖門", model.events[0].event_id);
        Assert.Equal("鎖門", button.events[0].commands[0].targets[0]);

        // Renaming the button's event reaches the is_event_active condition target in the model's
        // event.
        EventReplaceName.ReplaceName("開門", "推門");
        Assert.Equal("推門", model.events[0].conditions[0].target);

        Assert.False(ObjectReplaceName.IsNameRepeat("大門"));
        // An object rename updates the object's id, the parent_object in its child's transform
        // settings and the play_animation target.
        ObjectReplaceName.ReplaceName("模型", "大門");
        Assert.Equal("大門", model.object_id);
        Assert.Equal("大門", button.transform_settings.parent_object);
        Assert.Equal("大門", button.events[0].commands[1].targets[0]);
        // Renaming the button also updates the target of its own click condition.
        ObjectReplaceName.ReplaceName("按鈕", "門鈴");
        Assert.Equal("門鈴", button.events[0].conditions[0].target);
    }

    [Fact]
    public void RenamingASceneImageOrVariableUpdatesItsReferences()
    {
        var data = Project();
        var button = data.scenes[0].elements[0];
        var model = data.scenes[0].modules[0];

        Assert.True(SceneReplaceName.IsNameRepeat("第二幕"));
        // A scene rename reaches command and condition values, not only targets: the change_scene
        // value and the on_change_scene value.
        SceneReplaceName.ReplaceName("第二幕", "終幕");
        Assert.Equal("終幕", data.scenes[1].scene_id);
        Assert.Equal("終幕", button.events[0].commands[3].values[0]);
        Assert.Equal("終幕", model.events[2].conditions[0].values[0]);

        NaviImageReplaceName.ReplaceName("門牌", "海報");
        Assert.Equal("海報", data.naviImageDatas[0].imageName);
        Assert.Equal("海報", model.events[1].conditions[0].target);
        // After the rename the old image name no longer counts as in use.
        Assert.False(NaviImageReplaceName.IsNameRepeat("門牌"));

        ValueReplaceName.ReplaceName("分數", "積分");
        Assert.Equal("積分", data.global_values[0].value_name);
        Assert.Equal("積分", button.events[0].commands[2].targets[0]);
        Assert.Equal("積分", model.events[3].conditions[0].target);
        // The new variable name now counts as in use.
        Assert.True(ValueReplaceName.IsNameRepeat("積分"));
    }

    [Fact]
    public void AnInspectorEditIsUndoneAndRedone()
    {
        // Purge empties the undo stack, so the single counted undo comes from this test alone.
        RuntimeUndo.Purge();
        var inspector = new GameObject("Inspector").AddComponent<InspectorWindow>();
        var element = new GameObject("元件");
        element.AddComponent<ExposeToEditor>();
        element.AddComponent<M4ElementDataComponent>().Data = new M4ElementData { object_id = "元件", Depth = 2 };
        element.AddComponent<M4ElementDepthComponent>();
        int undone = 0;
        RuntimeUndoEventHandler count = () => undone++;
        RuntimeUndo.UndoCompleted += count;

        RuntimeSelection.Select(element);
        // One frame lets the inspector build its editors for the selection before the property is
        // looked up by its label.
        Player.Frame();
        var depth = inspector.GetProperty("圖層排序");
        // The property write reaches the component's data and is recorded as an undo step: Undo
        // gives back 2 and Redo gives 7.
        depth.SetValue(7);
        Assert.Equal(7, element.GetComponent<M4ElementDataComponent>().Data.Depth);

        RuntimeUndo.Undo();
        Assert.Equal(2, element.GetComponent<M4ElementDataComponent>().Data.Depth);
        RuntimeUndo.Redo();
        Assert.Equal(7, element.GetComponent<M4ElementDataComponent>().Data.Depth);
        RuntimeUndo.UndoCompleted -= count;
        // Only Undo raised UndoCompleted; Redo did not add to the count.
        Assert.Equal(1, undone);
        Assert.Equal(RuntimeWindowType.Inspector, RuntimeEditorApplication.GetWindow(RuntimeWindowType.Inspector).WindowType);
    }

    [Fact]
    public void ScenesAreAddedInsertedDuplicatedSortedAndDeleted()
    {
        var data = Project();
        var dm = DataManager.ins;
        // Trace: AddScene appends 第三幕, InsertScene puts 序幕 at index 0, and DuplicateScene copies
        // 第一幕 to index 2 with the suffix (複製0), which gives the five ids below.
        dm.AddScene("第三幕");
        dm.InsertScene(new M4SceneData { scene_id = "序幕" }, 0);
        dm.DuplicateScene("第一幕", 2);
        Assert.Equal(new[] { "序幕", "第一幕", "第一幕 (複製0)", "第二幕", "第三幕" }, data.scenes.Select(s => s.scene_id));
        Assert.Equal("按鈕", data.scenes[2].elements[0].object_id);
        // The copy keeps the ids but holds its own element objects, not shared references.
        Assert.NotSame(data.scenes[1].elements[0], data.scenes[2].elements[0]);

        // SortScene(0, 4) moves 序幕 from index 0 to the end. Deleting 第二幕 then leaves 第一幕, its
        // copy, 第三幕 and 序幕.
        dm.SortScene(0, 4);
        dm.DeleteScene("第二幕");
        Assert.Equal(new[] { "第一幕", "第一幕 (複製0)", "第三幕", "序幕" }, data.scenes.Select(s => s.scene_id));
    }

    [Fact]
    public void ASavedProjectLoadsBackAsItWas()
    {
        var data = Project();
        var model = data.scenes[0].modules[0];
        // Position, rotation and a move_object vector give the save numeric values to check; the
        // command is added to 關門, which had none, so it becomes commands[0].
        model.transform_settings = new M4TransformSettingData { position_on_target = new Vector3(1, 2, 3), rotation_on_target = new Vector3(0, 90, 0) };
        model.events[0].commands.Add(Command(M4CmdType.move_object, new[] { "按鈕" }, "", "0,1,2"));
        var dm = DataManager.ins;
        dm.ReplaceString = new string[0];
        dm.ReplaceToString = new string[0];

        string path = dm.GetSaveFilePath("測試");
        dm.Save(data, path);
        // The written file parses as the project type, and on save default_scene_id is filled with
        // the first scene's id.
        var saved = new M4Data_Extension();
        Assert.True(ClassJsonParser.ParseText(File.ReadAllText(path), ref saved));
        Assert.Equal("第一幕", saved.default_scene_id);

        dm.GetM4DataFinish = false;
        // GetM4DataFinish is cleared first, and SetM4Data then installs the parsed project as
        // EditM4.
        dm.SetM4Data(saved);
        var loaded = dm.EditM4.scenes[0].modules[0];
        // Rounding lets small float error from the text round trip pass.
        Assert.Equal(new Vector3(1, 2, 3), Round(loaded.transform_settings.position_on_target));
        Assert.Equal(new Vector3(0, 90, 0), Round(loaded.transform_settings.rotation_on_target));
        // The second value is a comma list; each part is parsed and rounded, which gives 0,1,2
        // again.
        Assert.Equal("0,1,2", string.Join(",", loaded.events[0].commands[0].values[1].Split(',').Select(v => Mathf.Round(float.Parse(v)))));
        Assert.Equal("按鈕", dm.EditM4.scenes[0].elements[0].object_id);
    }

    [Fact]
    public void FileSizeNamesTheModelsPcFileAndMissingListsAreSkipped()
    {
        var data = Project();
        // The module uses cor data robot, which has only an Android url, so the report lists no
        // file and totals 0.000 MB.
        data.scenes[0].modules[0].cor_data_id = "robot";
        data.cor_data = new List<M4CorData> { new M4CorData { data_id = "robot", android_url = "https://files.example/model3d/android/robot.unity3d" } };
        Assert.Equal("Total......0.000 MB", DataManager.ins.CorDataInfo(data));
        data.cor_data[0].pc_url = "https://files.example/model3d/pc/robot.unity3d";
        // With a pc_url set, the report begins with the file name taken from that url, followed by
        // not find.
        Assert.StartsWith("robot.unity3d......not find.", DataManager.ins.CorDataInfo(data));

        // With scenes null the report still runs and empties cor_data, since no scene uses it;
        // with cor_data null, GetVideoCorList returns an empty list.
        data.scenes = null;
        DataManager.ins.CorDataInfo(data);
        Assert.Empty(data.cor_data);
        data.cor_data = null;
        Assert.Empty(DataManager.ins.GetVideoCorList());
    }

    static Vector3 Round(Vector3 v) => new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z));
}
