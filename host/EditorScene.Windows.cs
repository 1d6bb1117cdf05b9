// The editor's start: the inspector and the event window with their editors, as the editor's scene holds them.
// The event window's prefabs (event, condition, command rows), its option trees (the dropdown chains that pick a
// condition or command type) and the field editors of each type are made here as the scene's assets would hold them.
using System.Collections.Generic;
using System.Linq;
using Battlehub.RTEditor;
using M4Editor;
using M4Editor.EventEditor;
using M4Editor.StringPropertyEditor;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using SPE = M4Editor.StringPropertyEditor;

public static partial class EditorScene
{
    /// <summary>
    /// Builds the EditorWindows root: the inspector gets the text editor prefab, the event window
    /// gets its tab, scroll panel and event editor prefab, and the root is then added to the
    /// runtime editor's views.
    /// </summary>
    static GameObject EditorWindows()
    {
        var root = Root("EditorWindows");
        Child<InspectorWindow>(root.transform, "Inspector").EditorPrefabs.Add(M4TextEditorPrefab());

        var window = Child<EventWindow>(root.transform, "EventWindow");
        // The window's top left corner on the screen, right of the game view.
        window.transform.localPosition = new Vector3(1420, 1000, 0);
        // The window is typed as the event window, and its tab toggle starts on.
        window.WindowType = Battlehub.RTCommon.RuntimeWindowType.Event;
        // The tab is a child toggle named EventTab under the window itself.
        window.tabToggle = Toggle(window.transform, "EventTab", "事件");
        window.tabToggle.isOn = true;
        // The panel is the Panel child of a Viewport child, so its path ends in
        // EventWindow/Viewport/Panel.
        window.Panel = Child(Child(window.transform, "Viewport").transform, "Panel").transform;
        // Each tree is built once here and handed down, so every editor under the event editor
        // shares one condition tree and one command tree.
        window.EventEditor = AddEventEditorPrefab(ConditionTree(), CommandTree());
        // Append yields a new sequence with root at its end, which is turned back into the array
        // the runtime editor holds; the views already there keep their order.
        FindManager<RuntimeEditor>().Views = FindManager<RuntimeEditor>().Views.Append(root).ToArray();
        return root;
    }

    /// The inspector's editor for an element's text: plain text or the name of a global value.
    static GameObject M4TextEditorPrefab()
    {
        // The reference dropdown's labels map the two M4TextReference values to their shown text;
        // a Value dropdown sits beside the plain Text field.
        var go = Player.MakePrefab(new GameObject("M4TextEditor", typeof(RectTransform)));
        var editor = go.AddComponent<M4TextEditor>();
        var labels = new Battlehub.RTEditor.StringOptionDictionary();
        labels.Add(M4TextReference.text, "文字");
        labels.Add(M4TextReference.value, "變數");
        Set(editor, "m_ref_keyValue", labels);
        Set(editor, "m_ref", Dropdown(go.transform, "Reference"));
        Set(editor, "m_input", Field(go.transform, "Text", false));
        Set(editor, "m_value", Dropdown(go.transform, "Value"));
        return go;
    }

    // ---- the event window's prefabs ----

    static AddEventEditor AddEventEditorPrefab(ConditionOptionTree conditions, CommandOptionTree commands)
    {
        // The add-event prefab: two buttons, an Events list with a vertical layout, and the event
        // row prefab built from both trees.
        var go = Player.MakePrefab(new GameObject("AddEventEditor", typeof(RectTransform)));
        var editor = go.AddComponent<AddEventEditor>();
        Set(editor, "addEventButton", Button(go.transform, "AddEventButton", "新增事件", null));
        Set(editor, "collapseButton", Button(go.transform, "CollapseButton", "全部收合", null));
        Set(editor, "panel", Child<VerticalLayoutGroup>(go.transform, "Events").transform);
        Set(editor, "EventEditor", EventEditorPrefab(conditions, commands));
        return editor;
    }

    static M4Editor.EventEditor.EventEditor EventEditorPrefab(ConditionOptionTree conditions, CommandOptionTree commands)
    {
        // One event row: a name field, a delete button, an Expand toggle that starts on, and a
        // Body child holding enable, delay, main condition, sub conditions and commands.
        var go = Player.MakePrefab(new GameObject("EventEditor", typeof(RectTransform)));
        var editor = go.AddComponent<M4Editor.EventEditor.EventEditor>();
        Set(editor, "eventName", Field(go.transform, "EventName", false));
        Set(editor, "deleteButton", Button(go.transform, "DeleteButton", "刪除事件", null));
        // The toggle is set on directly, so a new row starts expanded.
        editor.expandToggle = Toggle(go.transform, "Expand", "展開");
        editor.expandToggle.isOn = true;
        var body = Child(go.transform, "Body").transform;
        Set(editor, "panel", body);
        // Enable and Delay are Battlehub's BoolEditor and FloatEditor on children of Body, not the
        // string property editors used for condition and command fields.
        Set(editor, "enableEditor", Child<Battlehub.RTEditor.BoolEditor>(body, "Enable"));
        Set(editor, "delayEditor", Child<Battlehub.RTEditor.FloatEditor>(body, "Delay"));

        // The main condition is one button; its Text is searched with inactive children included,
        // so a hidden label is still found, and is set as mainConditionText.
        var main = Child<MainConditionEditor>(body, "MainCondition");
        Label(main.transform, "Label", "觸發行為");
        var mainButton = Button(main.transform, "Button", "", null);
        Set(main, "conditionOptionTree", conditions);
        // Main, sub and each condition button get their own ConditionDialog prefab, a new one per
        // call, while all three share the conditions tree.
        Set(main, "conditionDialog", ConditionDialogPrefab());
        Set(main, "mainConditionButton", mainButton);
        Set(main, "mainConditionText", mainButton.GetComponentInChildren<Text>(true));
        Set(editor, "mainConditionEditor", main);

        var sub = Child<SubConditionEditor>(body, "SubConditions");
        Set(sub, "conditionOptionTree", conditions);
        Set(sub, "conditionDialog", ConditionDialogPrefab());
        Set(sub, "addConditionButton", Button(sub.transform, "AddConditionButton", "新增條件", null));
        Set(sub, "conditionButtonEditorPrefab", ConditionButtonPrefab(conditions));
        Set(editor, "subConditionEditor", sub);

        // The commands list: its add button goes in under addEventButton, its rows under a Panel
        // with a vertical layout, and its commandEditor is the command row prefab.
        var list = Child<AddCommandEditor>(body, "Commands");
        Set(list, "addEventButton", Button(list.transform, "AddCommandButton", "新增指令", null));
        Set(list, "panel", Child<VerticalLayoutGroup>(list.transform, "Panel").transform);
        Set(list, "commandEditor", CommandEditorPrefab(commands));
        // The insert pointer is a separate 10-high row prefab, set on the list rather than made
        // under it.
        var pointer = Player.MakePrefab(new GameObject("InsertPointer", typeof(RectTransform)));
        Row(pointer, 10);
        Set(list, "insertPointer", pointer.transform);
        editor.addCommandEditor = list;
        return editor;
    }

    /// <summary>
    /// A bare ConditionDialog on its own prefab; each call makes a new one.
    /// </summary>
    static ConditionDialog ConditionDialogPrefab() =>
        Player.MakePrefab(new GameObject("ConditionDialog", typeof(RectTransform))).AddComponent<ConditionDialog>();

    static ConditionButtonEditor ConditionButtonPrefab(ConditionOptionTree conditions)
    {
        // A sub condition's row: a button with its text and an x delete button, tied to the shared
        // condition tree.
        var go = Player.MakePrefab(new GameObject("ConditionButton", typeof(RectTransform)));
        var editor = go.AddComponent<ConditionButtonEditor>();
        var button = Button(go.transform, "Button", "", null);
        Set(editor, "conditionOptionTree", conditions);
        Set(editor, "conditionDialog", ConditionDialogPrefab());
        Set(editor, "conditionButton", button);
        Set(editor, "conditionText", button.GetComponentInChildren<Text>(true));
        Set(editor, "deleteButton", Button(go.transform, "DeleteButton", "x", null));
        return editor;
    }

    static CommandEditor CommandEditorPrefab(CommandOptionTree commands)
    {
        // A command row is 120 high with its pivot at the top left, and has a drag handle, a name
        // label, an Expand toggle that starts on, a delete button and a Body child.
        var go = Player.MakePrefab(new GameObject("CommandEditor", typeof(RectTransform)));
        Row(go, 120);
        var editor = go.AddComponent<CommandEditor>();
        Set(editor, "dragEventHandler", Child<DragEventHandler>(go.transform, "DragHandle"));
        Set(editor, "commandName", Label(go.transform, "Name", ""));
        editor.expandToggle = Toggle(go.transform, "Expand", "展開");
        editor.expandToggle.isOn = true;
        Set(editor, "deleteButton", Button(go.transform, "DeleteButton", "x", null));
        Set(editor, "panel", Child(go.transform, "Body").transform);
        Set(editor, "commandOptionTree", commands);
        return editor;
    }

    /// A row of a list laid out from the top: its pivot at its top left corner.
    static void Row(GameObject go, float height)
    {
        // The cast needs a RectTransform, and every caller makes its object with one. Example:
        // Row(go, 120) gives a 480 by 120 rect that hangs down from its top left corner.
        var rt = (RectTransform)go.transform;
        rt.pivot = new Vector2(0, 1);
        rt.sizeDelta = new Vector2(480, height);
    }

    // ---- option trees: a dropdown per level, the last level's choice sets the type and brings its field editors ----

    /// How a field editor is bound: to the target, to all targets, to one value, or to the values from its index on.
    enum Slot { Target, Targets, Value, Values }

    /// Field editor kinds (M4Editor.StringPropertyEditor), as the asset's editor prefabs.
    enum Kind
    {
        /// <summary>
        /// Kind chooses the component that Editor adds; Choice takes its pairs from the F, while
        /// the other dropdown kinds have fixed pairs or none.
        /// </summary>
        String, Float, PositiveFloat, RangeInt, Bool, Url, Vector, Time, SceneObject, ElementObject, ColliderObject,
        Scene, Audio, Bgm, Video, VideoUrl, Event, Digital, TextValue, TimeValue, AnimationObject, Animation, VideoObject,
        PhotoState, FadeType, FadeColor, TakePhotoState, EventChances, Choice
    }

    /// <summary>
    /// F describes a field rather than an editor: C and M build a new editor from it on each call,
    /// so one F such as self can be reused across options.
    /// </summary>
    struct F
    {
        /// <summary>
        /// Choices stays null except from YesNo, and only Kind.Choice reads it.
        /// </summary>
        public string Label; public Kind Kind; public Slot Slot; public int Index; public (string, string)[] Choices;
        public F(string label, Kind kind, Slot slot, int index) { Label = label; Kind = kind; Slot = slot; Index = index; Choices = null; }
    }

    /// <summary>
    /// T binds to the target at index 0, V to one value at its index. Example: duration, V(2, ...),
    /// is the value at index 2, and its editor child is named Value2.
    /// </summary>
    static F T(string label, Kind kind) => new F(label, kind, Slot.Target, 0);
    static F V(int index, string label, Kind kind) => new F(label, kind, Slot.Value, index);

    /// A condition's yes/no value, stored as the "true"/"false" that the condition labels read.
    static F YesNo(string label, string yes, string no) => new F(label, Kind.Choice, Slot.Value, 0) { Choices = new[] { (yes, "true"), (no, "false") } };

    /// <summary>
    /// Builds the condition tree: a root dropdown of categories, each leading to a second dropdown
    /// of conditions, with none as a leaf on the root itself.
    /// </summary>
    static ConditionOptionTree ConditionTree()
    {
        // Field descriptions shared by several conditions below: digital, text and time are the
        // variable to compare, and number is the value.
        var self = T("物件", Kind.SceneObject);
        var digital = T("變數", Kind.Digital);
        var number = V(0, "數值", Kind.Float);
        var text = T("變數", Kind.TextValue);
        var time = T("變數", Kind.TimeValue);
        // Each category is a CCat leading to a node of the same name; leaves are C calls whose F
        // values give the field editors in order.
        var root = CNode("觸發類別",
            C("未設定", M4ConditionType.none),
            CCat("場景", CNode("場景",
                C("場景開啟時", M4ConditionType.enable_scene),
                C("場景關閉", M4ConditionType.disable_scene),
                C("切換場景", M4ConditionType.on_change_scene, V(0, "場景", Kind.Scene)))),
            CCat("物件", CNode("物件",
                C("點擊", M4ConditionType.click, self),
                C("長按", M4ConditionType.longtap, self),
                C("物件開啟/關閉", M4ConditionType.on_object_enable, self, YesNo("狀態", "開啟", "關閉")),
                C("物件是否顯示", M4ConditionType.is_object_active, self, YesNo("狀態", "顯示", "隱藏")),
                C("進入碰撞器", M4ConditionType.on_trigger_enter, T("物件", Kind.ColliderObject)),
                C("離開碰撞器", M4ConditionType.on_trigger_exit, T("物件", Kind.ColliderObject)))),
            CCat("動畫", CNode("動畫",
                C("動畫播放開始", M4ConditionType.ani_start, T("物件", Kind.AnimationObject), V(0, "動畫", Kind.Animation)),
                C("動畫播放完畢", M4ConditionType.ani_finish, T("物件", Kind.AnimationObject), V(0, "動畫", Kind.Animation)),
                C("動畫正在播放", M4ConditionType.is_ani_playing, T("物件", Kind.AnimationObject), V(0, "動畫", Kind.Animation)))),
            CCat("影片", CNode("影片",
                C("影片播放完畢", M4ConditionType.video_finish, T("物件", Kind.VideoObject)),
                C("影片播放", M4ConditionType.video_play, T("物件", Kind.VideoObject), V(0, "影片", Kind.Video)),
                C("影片暫停", M4ConditionType.video_pause, T("物件", Kind.VideoObject)),
                C("影片停止", M4ConditionType.video_stop, T("物件", Kind.VideoObject)),
                C("影片是否播放", M4ConditionType.is_video_playing, T("物件", Kind.VideoObject), YesNo("狀態", "播放時", "停止時")))),
            CCat("數值變數", CNode("數值變數",
                C(">", M4ConditionType.value_more_than, digital, number),
                C("<", M4ConditionType.value_less_than, digital, number),
                C("=", M4ConditionType.value_equal, digital, number),
                C("≠", M4ConditionType.value_not_equal, digital, number),
                C("是倍率", M4ConditionType.value_is_ratio, digital, number),
                C("不是倍率", M4ConditionType.value_is_not_ratio, digital, number))),
            CCat("文字變數", CNode("文字變數",
                C("=", M4ConditionType.string_value_equal, text, V(0, "文字", Kind.String)),
                C("≠", M4ConditionType.string_value_not_equal, text, V(0, "文字", Kind.String)))),
            CCat("時間變數", CNode("時間變數",
                C(">", M4ConditionType.time_value_more_than, time, V(0, "時間", Kind.Time)),
                C("<", M4ConditionType.time_value_less_than, time, V(0, "時間", Kind.Time)),
                C("=", M4ConditionType.time_value_equal, time, V(0, "時間", Kind.Time)),
                C("≠", M4ConditionType.time_value_not_equal, time, V(0, "時間", Kind.Time)),
                C("= 當前時間", M4ConditionType.time_value_equal_now, time),
                C("≠ 當前時間", M4ConditionType.time_value_not_equal_now, time),
                C("> 當前時間", M4ConditionType.time_value_more_than_now, time),
                C("< 當前時間", M4ConditionType.time_value_less_than_now, time))),
            CCat("事件", CNode("事件",
                C("事件是否啟用", M4ConditionType.is_event_active, T("事件", Kind.Event), YesNo("狀態", "啟用", "關閉")),
                C("機率", M4ConditionType.probability, V(0, "機率(%)", Kind.RangeInt)))),
            CCat("拍照", CNode("拍照",
                C("進入等待拍照畫面", M4ConditionType.on_take_photo_idle),
                C("進入預覽照片畫面", M4ConditionType.on_take_photo_done),
                C("按下拍照按鈕時", M4ConditionType.on_take_photo_instant),
                C("按下重新拍照時", M4ConditionType.on_retake_photo),
                C("按下結束錄影時", M4ConditionType.on_record_video_done),
                C("拍照框狀態", M4ConditionType.photo_frame_state, V(0, "狀態", Kind.PhotoState)))),
            CCat("系統", CNode("系統",
                C("掃描辨識物", M4ConditionType.on_scan_target, T("辨識物", Kind.String), YesNo("狀態", "掃到", "沒掃到")),
                C("近場感應", M4ConditionType.on_proximity_open, YesNo("狀態", "開啟時", "關閉時")),
                C("APP暫停", M4ConditionType.on_pause_app),
                C("APP恢復", M4ConditionType.on_resume_app),
                C("點擊到遮罩內", M4ConditionType.xray_mask_touching),
                C("背景下載完成", M4ConditionType.is_bg_download_finish),
                C("校正圖庫建立完成", M4ConditionType.on_img_library_created),
                C("確認變更旋轉縮放", M4ConditionType.end_m4_obj_select))));
        // Every type has a place in the tree, so that opening a stored condition never changes its type.
        var placed = Leaves(root).ToList();
        // Any M4ConditionType not placed above goes into an added 其他 category under its enum name;
        // when all are placed, the category is still added, empty.
        var rest = System.Enum.GetValues(typeof(M4ConditionType)).Cast<M4ConditionType>().Where(t => !placed.Contains(t)).ToArray();
        root.options.Add(CCat("其他", CNode("其他", rest.Select(t => C(t.ToString(), t)).ToArray())));

        var tree = ScriptableObject.CreateInstance<ConditionOptionTree>();
        tree.name = "M4ConditionOptionTree";
        // One ConditionOption prefab, a label and a dropdown, is the tree's option editor.
        tree.optionEditor = OptionEditorPrefab<ConditionOptionEditor>("ConditionOption");
        Set(tree, "root", root);
        // CreateOptionPath runs last, once the root and the option editor are in place.
        tree.CreateOptionPath();
        return tree;
    }

    /// <summary>
    /// Builds the command tree the same way: categories on the root, commands as leaves, and
    /// unknown as a leaf on the root.
    /// </summary>
    static CommandOptionTree CommandTree()
    {
        // duration and life are values 2 and 3, after the two values (start and end, or type and
        // colour) that come first in the timed commands.
        var self = T("物件", Kind.SceneObject);
        var duration = V(2, "持續時間", Kind.PositiveFloat);
        var life = V(3, "生命時間", Kind.PositiveFloat);
        var root = MNode("指令類別",
            M("未設定", M4CmdType.unknown),
            MCat("場景", MNode("場景",
                M("跳轉場景", M4CmdType.change_scene, V(0, "場景", Kind.Scene)),
                M("全畫面淡入淡出", M4CmdType.global_fade, V(0, "淡入/淡出", Kind.FadeType), V(1, "顏色", Kind.FadeColor), duration, life))),
            MCat("物件", MNode("物件",
                M("顯示/隱藏", M4CmdType.set_active, self, V(0, "顯示", Kind.Bool)),
                M("移動", M4CmdType.move_object, self, V(0, "起始位置", Kind.Vector), V(1, "終點位置", Kind.Vector), duration, life),
                M("旋轉", M4CmdType.rotate_object, self, V(0, "起始角度", Kind.Vector), V(1, "終點角度", Kind.Vector), duration, life),
                M("縮放", M4CmdType.scale_object, self, V(0, "起始大小", Kind.Float), V(1, "終點大小", Kind.Float), duration, life),
                M("淡入淡出", M4CmdType.fade_object, self, V(0, "起始透明度", Kind.RangeInt), V(1, "終點透明度", Kind.RangeInt), duration, life),
                M("點擊按鈕", M4CmdType.click_btn, self),
                M("更換文字", M4CmdType.change_text, T("元件", Kind.ElementObject), V(0, "文字", Kind.String)))),
            MCat("音效", MNode("音效",
                M("播放音效", M4CmdType.play_audio, V(0, "音效", Kind.Audio)),
                M("暫停音效", M4CmdType.pause_audio, V(0, "音效", Kind.Audio)),
                M("停止音效", M4CmdType.stop_audio, V(0, "音效", Kind.Audio)),
                M("繼續播放音效", M4CmdType.play_paused_audio, V(0, "音效", Kind.Audio)),
                M("播放背景音樂", M4CmdType.play_bgm, V(0, "音樂", Kind.Bgm)),
                M("循環背景音樂", M4CmdType.loop_bgm, V(0, "音樂", Kind.Bgm)),
                M("停止所有音效", M4CmdType.stop_all_sounds),
                M("停止所有音樂", M4CmdType.stop_all_bgms))),
            MCat("動畫", MNode("動畫",
                M("播放動畫", M4CmdType.play_animation, T("物件", Kind.AnimationObject), V(0, "動畫", Kind.Animation)),
                M("暫停動畫", M4CmdType.pause_animation, T("物件", Kind.AnimationObject)),
                M("停止動畫", M4CmdType.stop_animation, T("物件", Kind.AnimationObject)))),
            MCat("影片", MNode("影片",
                M("播放影片", M4CmdType.play_video, T("物件", Kind.VideoObject), V(0, "播放時間", Kind.PositiveFloat)),
                M("播放指定影片", M4CmdType.play_target_video, V(0, "影片", Kind.VideoUrl), V(1, "播放時間", Kind.PositiveFloat)),
                M("暫停影片", M4CmdType.pause_video, T("物件", Kind.VideoObject)),
                M("停止影片", M4CmdType.stop_video, T("物件", Kind.VideoObject)),
                M("影片全螢幕", M4CmdType.set_video_full_screen, T("物件", Kind.VideoObject), V(0, "全螢幕", Kind.Bool)))),
            MCat("變數", MNode("變數",
                M("設定數值", M4CmdType.set_global_value, T("變數", Kind.Digital), V(0, "數值", Kind.Float)),
                M("增加數值", M4CmdType.add_global_value, T("變數", Kind.Digital), V(0, "數值", Kind.Float)),
                M("設定文字", M4CmdType.set_string_global_value, T("變數", Kind.TextValue), V(0, "文字", Kind.String)),
                M("輸入文字", M4CmdType.keyin_string_global_value, T("變數", Kind.TextValue)),
                M("設定時間", M4CmdType.set_time_global_value, T("變數", Kind.TimeValue), V(0, "時間", Kind.Time)))),
            MCat("事件", MNode("事件",
                M("啟用/關閉事件", M4CmdType.set_event_active, T("事件", Kind.Event), V(0, "啟用", Kind.Bool)),
                M("延遲執行事件", M4CmdType.delay_exe_event, V(0, "延遲秒數", Kind.PositiveFloat), V(1, "事件", Kind.Event)),
                M("機率執行事件", M4CmdType.probability_exe_event, new F("機率與事件", Kind.EventChances, Slot.Values, 0)))),
            MCat("網頁與通訊", MNode("網頁與通訊",
                M("開啟網頁", M4CmdType.open_web_side, V(0, "網址", Kind.Url)),
                M("撥打電話", M4CmdType.open_phone, V(0, "電話", Kind.String)),
                M("寄送郵件", M4CmdType.open_email, V(0, "信箱", Kind.String)),
                M("開啟地圖", M4CmdType.open_map, V(0, "地址", Kind.String)))),
            MCat("拍照", MNode("拍照",
                M("拍照狀態", M4CmdType.set_take_photo_state, self, V(0, "狀態", Kind.TakePhotoState)),
                M("拍照", M4CmdType.take_photo),
                M("錄影", M4CmdType.record_video),
                M("翻轉鏡頭", M4CmdType.flip_front_camera),
                M("儲存照片", M4CmdType.save_current_photo, V(0, "完成後事件", Kind.Event)),
                M("分享照片", M4CmdType.share_current_photo, V(0, "完成後事件", Kind.Event)),
                M("上傳照片", M4CmdType.upload_current_photo))));
        // As for conditions, any M4CmdType left unplaced goes into an added 其他 category.
        var placed = Leaves(root).ToList();
        var rest = System.Enum.GetValues(typeof(M4CmdType)).Cast<M4CmdType>().Where(t => !placed.Contains(t)).ToArray();
        root.options.Add(MCat("其他", MNode("其他", rest.Select(t => M(t.ToString(), t)).ToArray())));

        var tree = ScriptableObject.CreateInstance<CommandOptionTree>();
        tree.name = "M4CommandOptionTree";
        tree.optionEditor = OptionEditorPrefab<CommandOptionEditor>("CommandOption");
        Set(tree, "root", root);
        tree.CreateOptionPath();
        return tree;
    }

    /// <summary>
    /// Walks the tree depth first: an option with a next node adds that node's leaves, and any
    /// other option adds its own type. Example: the root's 未設定 adds M4ConditionType.none, and the
    /// 場景 category adds its three types.
    /// </summary>
    static IEnumerable<M4ConditionType> Leaves(ConditionOptionNode node) =>
        node.options.SelectMany(o => o.optionNode != null ? Leaves(o.optionNode) : new[] { o.optionEnum });

    /// <summary>
    /// The same walk for command options.
    /// </summary>
    static IEnumerable<M4CmdType> Leaves(CommandOptionNode node) =>
        node.options.SelectMany(o => o.optionNode != null ? Leaves(o.optionNode) : new[] { o.optionEnum });

    /// <summary>
    /// The node's object name and menu name are both the menu text; the options are copied into a
    /// new list.
    /// </summary>
    static ConditionOptionNode CNode(string menu, params ConditionOptionData[] options)
    {
        var node = ScriptableObject.CreateInstance<ConditionOptionNode>();
        node.name = menu;
        node.menuName = menu;
        node.options = options.ToList();
        return node;
    }

    static ConditionOptionData CCat(string name, ConditionOptionNode next) => new ConditionOptionData { optionName = name, optionNode = next };

    /// <summary>
    /// With no fields the option has no content editor; otherwise one prefab named after the type,
    /// for example clickContent, holds one editor per field in the given order.
    /// </summary>
    static ConditionOptionData C(string name, M4ConditionType type, params F[] fields)
    {
        ConditionContentEditor content = null;
        if (fields.Length > 0)
        {
            var go = Player.MakePrefab(new GameObject(type + "Content", typeof(RectTransform)));
            content = go.AddComponent<ConditionContentEditor>();
            // Target maps to Tagert and Value to Value, while Targets and Values both map to
            // MultiValue.
            Set(content, "contents", fields.Select(f => new ConditionContent
            {
                labelName = f.Label,
                editor = Editor(go.transform, f),
                index = f.Index,
                contentType = f.Slot == Slot.Target ? ConditionContentType.Tagert : f.Slot == Slot.Value ? ConditionContentType.Value : ConditionContentType.MultiValue
            }).ToList());
        }
        // An option with a type and no next node is a leaf, and Leaves reads its optionEnum.
        return new ConditionOptionData { optionName = name, optionEnum = type, contentEditor = content };
    }

    static CommandOptionNode MNode(string menu, params CommandOptionData[] options)
    {
        var node = ScriptableObject.CreateInstance<CommandOptionNode>();
        node.name = menu;
        node.menuName = menu;
        node.options = options.ToList();
        return node;
    }

    static CommandOptionData MCat(string name, CommandOptionNode next) => new CommandOptionData { optionName = name, optionNode = next };

    static CommandOptionData M(string name, M4CmdType type, params F[] fields)
    {
        CommandContentEditor content = null;
        if (fields.Length > 0)
        {
            var go = Player.MakePrefab(new GameObject(type + "Content", typeof(RectTransform)));
            content = go.AddComponent<CommandContentEditor>();
            // Slot is cast by its number, so a command field's CommandContentType follows Slot's
            // order, and reordering Slot changes it.
            Set(content, "contents", fields.Select(f => new CommandContent
            {
                labelName = f.Label,
                editor = Editor(go.transform, f),
                index = f.Index,
                contentType = (CommandContentType)f.Slot
            }).ToList());
        }
        return new CommandOptionData { optionName = name, optionEnum = type, contentEditor = content };
    }

    /// <summary>
    /// A labelled dropdown, used as the option editor of both trees.
    /// </summary>
    static T OptionEditorPrefab<T>(string name) where T : Component
    {
        var go = Player.MakePrefab(new GameObject(name, typeof(RectTransform)));
        var editor = go.AddComponent<T>();
        Set(editor, "label", Label(go.transform, "Label", ""));
        Set(editor, "dropdown", Dropdown(go.transform, "Dropdown"));
        return editor;
    }

    // ---- field editors (M4Editor.StringPropertyEditor) ----

    static BaseEditor Editor(Transform parent, F f)
    {
        // The child's name is Target, Targets, Values, or Value plus the index. Example: V(1, ...)
        // makes Value1.
        var name = f.Slot == Slot.Target ? "Target" : f.Slot == Slot.Targets ? "Targets" : f.Slot == Slot.Values ? "Values" : "Value" + f.Index;
        return Editor(parent, name, f.Kind, f.Slot == Slot.Target, f.Choices);
    }

    /// A target that names an object may be left empty for the event's own object: its toggle says so.
    static BaseEditor Editor(Transform parent, string name, Kind kind, bool target = false, (string, string)[] choices = null)
    {
        // Every editor's child gets its Label first, so the lookup after the switch finds it
        // whatever the kind.
        var go = Child(parent, name);
        Label(go.transform, "Label", "");
        BaseEditor editor;
        switch (kind)
        {
            // String and Url are a plain input; Float, PositiveFloat and RangeInt also add a drag
            // field.
            case Kind.String: editor = Input<StringEditor>(go); break;
            case Kind.Url: editor = Input<UrlEditor>(go); break;
            case Kind.Float: editor = Number<SPE.FloatEditor>(go); break;
            case Kind.PositiveFloat: editor = Number<PositiveFloatEditor>(go); break;
            case Kind.RangeInt: editor = Number<RangeIntEditor>(go); break;
            case Kind.Bool:
                // Bool is a child toggle named Toggle with an empty text.
                editor = go.AddComponent<SPE.BoolEditor>();
                Set(editor, "toggle", Toggle(go.transform, "Toggle", ""));
                break;
            // A vector is three nested Float editors on children X, Y and Z, each built by this
            // same method with its own label.
            case Kind.Vector:
                editor = go.AddComponent<VectorEditor>();
                Set(editor, "floatEditors", new[] { "X", "Y", "Z" }.Select(n => (SPE.FloatEditor)Editor(go.transform, n, Kind.Float)).ToArray());
                break;
            case Kind.Time:
                editor = go.AddComponent<TimeEditor>();
                // Year runs 1 to 9999, month 1 to 12, day 1 to 31, hour 0 to 23, and minute and
                // second 0 to 59; each bound is set after its part is built.
                var ranges = new[] { ("Year", 1, 9999), ("Month", 1, 12), ("Day", 1, 31), ("Hour", 0, 23), ("Minute", 0, 59), ("Second", 0, 59) };
                Set(editor, "rangeIntEditors", ranges.Select(r =>
                {
                    var part = (RangeIntEditor)Editor(go.transform, r.Item1, Kind.RangeInt);
                    part.min = r.Item2;
                    part.max = r.Item3;
                    return part;
                }).ToArray());
                break;
            // A video URL editor holds both a Video and a Url editor, with a UseUrl toggle set
            // under switchToggle.
            case Kind.VideoUrl:
                editor = go.AddComponent<VideoUrlEditor>();
                Set(editor, "switchToggle", Toggle(go.transform, "UseUrl", "網址"));
                Set(editor, "videoEditor", Editor(go.transform, "Video", Kind.Video));
                Set(editor, "urlEditor", Editor(go.transform, "Url", Kind.Url));
                break;
            // The chance list: its row prefab is ChanceRowPrefab, its two property labels are
            // chance and event, and it has a + button and a vertical Panel.
            case Kind.EventChances:
                var pair = go.AddComponent<PairEditor>();
                Set(pair, "propertyEditorPrefab", ChanceRowPrefab());
                Set(pair, "propertyLabels", new[] { "機率(%)", "事件" });
                Set(pair, "addButton", Button(go.transform, "AddButton", "+", null));
                Set(pair, "panel", Child<VerticalLayoutGroup>(go.transform, "Panel").transform);
                editor = pair;
                break;
            // Every other kind is a dropdown, and Options throws for a kind it has no case for.
            default:
                editor = Options(go, kind, choices);
                break;
        }
        // transform.Find looks only at direct children, so it finds this child's own Label and not
        // those of nested X, Y, Z or time parts.
        Set(editor, "labal", go.transform.Find("Label").GetComponent<Text>());
        // Only a target that names a scene, animation or video object gets the Self toggle; its
        // input panel is the dropdown's object, which Options has already set by this point.
        if (target && (kind == Kind.SceneObject || kind == Kind.AnimationObject || kind == Kind.VideoObject))
        {
            // Toggle on: no target, the event's own object.
            Set(editor, "enableToggle", Toggle(go.transform, "Self", "自身"));
            Set(editor, "inputPanel", ((Dropdown)Get(editor, "dropdown")).gameObject);
        }
        return editor;
    }

    static T Input<T>(GameObject go) where T : Component
    {
        var editor = go.AddComponent<T>();
        Set(editor, "inputField", Field(go.transform, "Input", false));
        return editor;
    }

    static T Number<T>(GameObject go) where T : Component
    {
        // A number editor is an input editor plus a DragField on a Drag child.
        var editor = Input<T>(go);
        Set(editor, "dragField", Child<DragField>(go.transform, "Drag"));
        return editor;
    }

    static OptionsEditor Options(GameObject go, Kind kind, (string, string)[] choices)
    {
        OptionsEditor editor;
        switch (kind)
        {
            case Kind.SceneObject: editor = go.AddComponent<SceneObjectEditor>(); break;
            case Kind.ElementObject: editor = go.AddComponent<ElementObjectEditor>(); break;
            case Kind.ColliderObject: editor = go.AddComponent<ColliderObjectEditor>(); break;
            case Kind.Scene: editor = go.AddComponent<SceneEditor>(); break;
            case Kind.Audio: editor = go.AddComponent<AudioEditor>(); break;
            // Bgm uses the same AudioEditor as Audio, with sound set to false.
            case Kind.Bgm:
                editor = go.AddComponent<AudioEditor>();
                Set(editor, "sound", false);
                break;
            case Kind.Video: editor = go.AddComponent<VideoEditor>(); break;
            case Kind.Event: editor = go.AddComponent<SPE.EventEditor>(); break;
            case Kind.AnimationObject: editor = go.AddComponent<SceneObjectAnimationEditor>(); break;
            case Kind.Animation: editor = go.AddComponent<AnimationEditor>(); break;
            case Kind.VideoObject: editor = go.AddComponent<SceneObjectVideoEditor>(); break;
            // Each variable kind lists one global value type: digital, text or time.
            case Kind.Digital: editor = Variables(go, M4GlobalValueType.digital); break;
            case Kind.TextValue: editor = Variables(go, M4GlobalValueType.text); break;
            case Kind.TimeValue: editor = Variables(go, M4GlobalValueType.time); break;
            // Fixed pairs: the first of each is the shown label and the second is the value.
            case Kind.PhotoState: editor = Choices(go, ("初始化", "Init"), ("準備拍照", "Idle"), ("完成拍照", "Done"), ("錄影", "Rec")); break;
            case Kind.FadeType: editor = Choices(go, ("淡入", "0"), ("淡出", "1")); break;
            case Kind.FadeColor: editor = Choices(go, ("黑色", "0"), ("白色", "1")); break;
            case Kind.TakePhotoState: editor = Choices(go, ("拍照前", "before"), ("拍照後", "after")); break;
            case Kind.Choice: editor = Choices(go, choices); break;
            default: throw new System.ArgumentException("no editor for " + kind);
        }
        // The dropdown is added for every kind after its component, and Editor reads it back when
        // it adds the Self toggle.
        Set(editor, "dropdown", Dropdown(go.transform, "Dropdown"));
        return editor;
    }

    static OptionsEditor Variables(GameObject go, M4GlobalValueType type)
    {
        // valueType is a list holding the one given type.
        var editor = go.AddComponent<GlobalVariableEditor>();
        Set(editor, "valueType", new List<M4GlobalValueType> { type });
        return editor;
    }

    static OptionsEditor Choices(GameObject go, params (string label, string value)[] choices)
    {
        var editor = go.AddComponent<StringOptionEditor>();
        var pairs = new SPE.StringOptionDictionary();
        // Each label becomes a key mapped to its value, in the order given.
        foreach (var c in choices) pairs.Add(c.label, c.value);
        Set(editor, "keyValuePairs", pairs);
        return editor;
    }

    /// One row of the chances list: a chance and the event it runs, with a button that removes the row.
    static MuitiPropertyEditor ChanceRowPrefab()
    {
        // A chance row: a RangeInt Chance editor and an Event editor, both built by Editor so each
        // has its own label.
        var go = Player.MakePrefab(new GameObject("ChanceRow", typeof(RectTransform)));
        var row = go.AddComponent<MuitiPropertyEditor>();
        row.propertyEditors = new List<SPE.PropertyEditor>
        {
            (SPE.PropertyEditor)Editor(go.transform, "Chance", Kind.RangeInt),
            (SPE.PropertyEditor)Editor(go.transform, "Event", Kind.Event)
        };
        row.deleteButton = Button(go.transform, "DeleteButton", "x", null);
        // The delete button calls row.Delete through a persistent listener, and the row's own
        // transform is set as penal.
        row.deleteButton.onClick.AddPersistentListener(row.Delete);
        row.penal = go.transform;
        return row;
    }
}
