/*
 * Works the running editor's inspector and event window by typed commands: pick, type, select,
 * click, key, drag and toggle. Each result is checked on three layers: the data in
 * DataManager.ins.CurrentScene, the text from Screen, and the preview's Unity components found
 * with Commands.Find. Ctrl+Z and Ctrl+Y are sent as keys to test undo and redo, which must restore
 * all three layers together. The constructor clears the selection and the undo stack before each
 * test, and the #n suffix in paths picks the n-th row of a name, counted from 1.
 */
using System.Linq;
using Battlehub.RTCommon;
using Battlehub.RTEditor;
using M4Editor.Components;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

// Inspecting and editing an object, and its events, conditions and commands, through the host's scene and typed commands.
public class EditorWindowTests : HostWorld
{
    public EditorWindowTests()
    {
        // A new start of the program: nothing selected, nothing to undo.
        RuntimeSelection.Select(null);
        RuntimeUndo.Purge();
    }

    /// <summary>
    /// Prefix of the scene objects; each element's preview parts sit under its
    /// M4ElementTemplate(Clone).
    /// </summary>
    const string Scene = "EditorView/HidePanel/";

    static InspectorWindow Inspector => (InspectorWindow)RuntimeEditorApplication.GetWindow(RuntimeWindowType.Inspector);

    /// <summary>
    /// Looks the element up in the current scene by object_id; First throws if no element has that
    /// id.
    /// </summary>
    static M4ElementData Element(string id) => DataManager.ins.CurrentScene.elements.First(e => e.object_id == id);

    [Fact]
    public void SelectingAnElementBuildsTheInspectorAndEditsRedrawItsPreview()
    {
        Open();
        Run("pick " + Scene + "welcome_text/M4ElementTemplate(Clone)/Text");
        // Picking the Text child selects its element, and the inspector shows exactly these four
        // editors in this order.
        Assert.Equal(new[] { "Transform", "文字", "圖片", "碰撞器" }, Inspector.Editors.Select(e => e.DisplayName));

        Run("type EditorWindows/Inspector/文字/顯示內容/M4TextEditor(Clone)/Text Hello visitors");
        // Typed text updates both the element's data and the preview; the size edit below also
        // reaches the Text component.
        Assert.Equal("Hello visitors", Element("welcome_text").text.text);
        Assert.Contains("welcome_text/M4ElementTemplate(Clone)/Text: Hello visitors", Screen(Scene + "welcome_text"));
        Run("type EditorWindows/Inspector/文字/大小 40");
        Assert.Equal(40, Element("welcome_text").text.font_size);
        Assert.Equal(40, Commands.Find(Scene + "welcome_text/M4ElementTemplate(Clone)/Text").GetComponent<Text>().fontSize);

        // Undo restores 32, the size before the edit, in the data, the inspector field and the
        // preview together.
        Run("key LeftControl+Z");
        Assert.Equal(32, Element("welcome_text").text.font_size);
        Assert.Contains("Inspector/文字/大小: [32]", Screen("EditorWindows/Inspector"));
        Assert.Equal(32, Commands.Find(Scene + "welcome_text/M4ElementTemplate(Clone)/Text").GetComponent<Text>().fontSize);

        Run("pick " + Scene + "next_btn");
        // A size typed as x, y, z sets both the collider data and the preview's BoxCollider.
        Run("type EditorWindows/Inspector/碰撞器/自訂義大小 200, 80, 1");
        Assert.Equal(new Vector3(200, 80, 1), Element("next_btn").col.size);
        Assert.Equal(new Vector3(200, 80, 1), Commands.Find(Scene + "next_btn/M4ElementTemplate(Clone)/Collider").GetComponent<BoxCollider>().size);

        Run("pick " + Scene + "title_banner");
        Run("type EditorWindows/Inspector/圖片/圖片URL https://api.service.example/files/images/poster_target.png");
        Run("click EditorWindows/Inspector/圖片/ResetButton");
        var image = Commands.Find(Scene + "title_banner/M4ElementTemplate(Clone)/Image").GetComponent<Image>();
        // After the url is typed and ResetButton is pressed, the preview sprite holds the
        // downloaded picture, 32 by 32 pixels.
        Assert.Equal((32, 32), (image.sprite.texture.width, image.sprite.texture.height));
    }

    [Fact]
    public void ATimeValueShownAsHoursMinutesSecondsGivesTheTimeOfDay()
    {
        Open();
        // A time value formatted HH:mm:ss is made the text source of welcome_text by name, and
        // UpdateData redraws the preview from the data.
        var value = DataManager.ins.EditM4.global_values[0];
        value.type = M4GlobalValueType.time;
        value.value = "2024/5/3 02:03:04";
        value.format = "HH:mm:ss";
        Element("welcome_text").text.reference = M4TextReference.value;
        Element("welcome_text").text.text = value.value_name;
        Commands.Find(Scene + "welcome_text").GetComponentInChildren<M4ElementInspector>().UpdateData();
        // The time 02:03:04 shows as 2:3:4, so the shown text drops the leading zeros.
        Assert.Equal("2:3:4", Commands.Find(Scene + "welcome_text/M4ElementTemplate(Clone)/Text").GetComponent<Text>().text);
    }

    [Fact]
    public void RedoAfterUndoGivesTheEditBack()
    {
        Open();
        Run("pick " + Scene + "welcome_text/M4ElementTemplate(Clone)/Text");
        Run("type EditorWindows/Inspector/文字/大小 48");
        Run("key LeftControl+Z");
        Run("key LeftControl+Y");
        Assert.Equal(48, Element("welcome_text").text.font_size);
        Assert.Contains("Inspector/文字/大小: [48]", Screen("EditorWindows/Inspector"));
        Assert.Equal(48, Commands.Find(Scene + "welcome_text/M4ElementTemplate(Clone)/Text").GetComponent<Text>().fontSize);
    }

    const string Events = "EditorWindows/EventWindow/Viewport/Panel/AddEventEditor(Clone)/";
    /// <summary>
    /// Paths to the n-th event editor and to its n-th command editor.
    /// </summary>
    static string Event(int n) => Events + "Events/EventEditor(Clone)#" + n + "/";
    static string Command(int e, int n) => Event(e) + "Body/Commands/Panel/CommandEditor(Clone)#" + n + "/";

    const string Dialog = "PopupWindow/ConditionDialog(Clone)/";

    static System.Collections.Generic.List<M4EventData> EventsOf(string id) => Element(id).events;

    [Fact]
    public void ConditionsAndCommandsAreSetAndAnEventRenameFollowsEverywhere()
    {
        Open();
        Run("pick " + Scene + "next_btn");
        Run("click " + Event(1) + "Body/MainCondition/Button");
        // Dropdown 8 of option 1 and dropdown 1 of option 2 together pick the probability
        // condition, which then takes 30 as its value.
        Run("select " + Dialog + "ConditionOption(Clone)#1/Dropdown 8");
        Run("select " + Dialog + "ConditionOption(Clone)#2/Dropdown 1");
        Run("type " + Dialog + "probabilityContent(Clone)/Value0/Input 30");
        Run("popup 確定");
        Assert.Contains("MainCondition/Button/Text: 30%機率", Screen(Event(1)));
        Assert.Equal(M4ConditionType.probability, EventsOf("next_btn")[0].conditions[0].condition);
        // Undo brings back the click condition's text, and redo restores the condition with value
        // 30.
        Run("key LeftControl+Z");
        Assert.Contains("MainCondition/Button/Text: 點擊", Screen(Event(1)));
        Run("key LeftControl+Y");
        Assert.Equal("30", EventsOf("next_btn")[0].conditions[0].values[0]);

        Run("click " + Event(1) + "Body/SubConditions/AddConditionButton");
        // Dropdown 8 again, with target index 2, makes an is_event_active sub condition on
        // Main_PlayBGM.
        Run("select " + Dialog + "ConditionOption(Clone)#1/Dropdown 8");
        Run("select " + Dialog + "is_event_activeContent(Clone)/Target/Dropdown 2");
        Run("popup 確定");
        Assert.Contains("ConditionButton(Clone)/Button/Text: Main_PlayBGM啟用", Screen(Event(1)));

        // next_btn's event already holds two commands, so the new one is row 3; dropdown 7 makes
        // it set_event_active.
        Run("click " + Event(1) + "Body/Commands/AddCommandButton");
        Run("select " + Command(1, 3) + "Body/CommandOption(Clone)#1/Dropdown 7");
        Run("select " + Command(1, 3) + "Body/set_event_activeContent(Clone)/Target/Dropdown 2");
        var command = EventsOf("next_btn")[0].commands[2];
        Assert.Equal((M4CmdType.set_event_active, "Main_PlayBGM"), (command.cmd, command.targets[0]));

        Run("pick " + Scene + "BackgroundMusic");
        // Main_PauseBGM is already in use, so the field reverts to Main_PlayBGM. Main_StartBGM is
        // accepted and also rewrites next_btn's command target and its sub condition text.
        Run("type " + Event(1) + "EventName Main_PauseBGM");
        Assert.Contains("EventName: [Main_PlayBGM]", Screen(Event(1)));
        Run("type " + Event(1) + "EventName Main_StartBGM");
        Assert.Equal("Main_StartBGM", EventsOf("BackgroundMusic")[0].event_id);
        Assert.Equal("Main_StartBGM", EventsOf("next_btn")[0].commands[2].targets[0]);
        Run("pick " + Scene + "next_btn");
        Assert.Contains("ConditionButton(Clone)/Button/Text: Main_StartBGM啟用", Screen(Event(1)));
    }

    [Fact]
    public void AnUndoneSubConditionEditIsShownAndEditedAgain()
    {
        Open();
        Run("pick " + Scene + "next_btn");
        // Path of the one sub condition button, added just below.
        var row = Event(1) + "Body/SubConditions/ConditionButton(Clone)/Button";
        Run("click " + Event(1) + "Body/SubConditions/AddConditionButton");
        Run("select " + Dialog + "ConditionOption(Clone)#1/Dropdown 8");
        Run("select " + Dialog + "ConditionOption(Clone)#2/Dropdown 1");
        Run("type " + Dialog + "probabilityContent(Clone)/Value0/Input 30");
        Run("popup 確定");
        Run("click " + row);
        Run("type " + Dialog + "probabilityContent(Clone)/Value0/Input 50");
        Run("popup 確定");
        // Undoing the second edit shows 30 again. Reopening the row and typing 70 must edit the
        // restored condition, conditions[1], which follows the main condition.
        Run("key LeftControl+Z");
        Assert.Contains("Button/Text: 30%機率", Screen(row));
        Run("click " + row);
        Run("type " + Dialog + "probabilityContent(Clone)/Value0/Input 70");
        Run("popup 確定");
        Assert.Equal("70", EventsOf("next_btn")[0].conditions[1].values[0]);
    }

    [Fact]
    public void AChanceRowOfAProbabilityCommandIsAddedAndDeleted()
    {
        Open();
        Run("pick " + Scene + "next_btn");
        Run("click " + Event(1) + "Body/Commands/AddCommandButton");
        Run("select " + Command(1, 3) + "Body/CommandOption(Clone)#1/Dropdown 7");
        // Dropdown 2 of option 2 makes probability_exe_event. Row 1 gets 30 and row 2 is deleted,
        // which leaves the values 30 and Main_PlayVideo.
        Run("select " + Command(1, 3) + "Body/CommandOption(Clone)#2/Dropdown 2");
        var chances = Command(1, 3) + "Body/probability_exe_eventContent(Clone)/Values/";
        Run("click " + chances + "AddButton");
        Run("click " + chances + "AddButton");
        Run("type " + chances + "Panel/ChanceRow(Clone)#1/Chance/Input 30");
        Run("click " + chances + "Panel/ChanceRow(Clone)#2/DeleteButton");
        var command = EventsOf("next_btn")[0].commands[2];
        Assert.Equal(M4CmdType.probability_exe_event, command.cmd);
        Assert.Equal(new[] { "30", "Main_PlayVideo" }, command.values);
    }

    [Fact]
    public void CommandsAreReorderedDeletedAndUndone()
    {
        Open();
        Run("pick " + Scene + "next_btn");
        // Drag the first command by its handle to below the second.
        Run("drag " + Command(1, 1) + "DragHandle 0 -150");
        // A y offset of -150 swaps the two commands, so change_scene now comes before
        // add_global_value.
        Assert.Equal(new[] { M4CmdType.change_scene, M4CmdType.add_global_value }, EventsOf("next_btn")[0].commands.Select(c => c.cmd));

        // Row 1 is now change_scene; undoing its deletion restores it to row 1 with its dropdown
        // showing 跳轉場景.
        Run("click " + Command(1, 1) + "DeleteButton");
        Assert.Equal(new[] { M4CmdType.add_global_value }, EventsOf("next_btn")[0].commands.Select(c => c.cmd));
        Run("key LeftControl+Z");
        Assert.Equal(2, EventsOf("next_btn")[0].commands.Count);
        Assert.Contains("Dropdown: <跳轉場景>", Screen(Command(1, 1)));

        // The new event is named next_btn事件1. Deleting event 1 and undoing puts it back first with
        // its name shown, and the second undo removes the added event.
        Run("click " + Events + "AddEventButton");
        Assert.Equal(new[] { "Main_GoDetail", "next_btn事件1" }, EventsOf("next_btn").Select(e => e.event_id));
        Run("click " + Event(1) + "DeleteButton");
        Assert.Equal(new[] { "next_btn事件1" }, EventsOf("next_btn").Select(e => e.event_id));
        Run("key LeftControl+Z");
        Assert.Equal(new[] { "Main_GoDetail", "next_btn事件1" }, EventsOf("next_btn").Select(e => e.event_id));
        Assert.Contains("EventName: [Main_GoDetail]", Screen(Event(1)));
        Run("key LeftControl+Z");
        Assert.Single(EventsOf("next_btn"));
    }

    [Fact]
    public void ACollapsedCommandStillTakesATypedValueWhenOpenedAgain()
    {
        Open();
        Run("pick " + Scene + "next_btn");
        // CollapseButton folds the events. After event 1 and then command 1 are expanded, a typed
        // 5 still reaches the command's first value.
        Run("click " + Events + "CollapseButton");
        Run("toggle " + Event(1) + "Expand");
        Run("toggle " + Command(1, 1) + "Expand");
        Run("type " + Command(1, 1) + "Body/add_global_valueContent(Clone)/Value0/Input 5");
        Assert.Equal("5", EventsOf("next_btn")[0].commands[0].values[0]);
    }
}
