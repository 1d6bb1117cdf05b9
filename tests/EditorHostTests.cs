/*
 * Drives the editor only through typed commands (Run) and reads it back as text (Screen), on top
 * of HostWorld's fresh start for each test. The tests cover login, the interaction chooser, scene
 * list editing, object placement and editing, and view settings. Most tests begin with LogIn or
 * Open, which fetch account and interaction data from the local server. They then issue click,
 * type, drag, select, popup, key and pick commands and check screen text or DataManager.ins.EditM4
 * and CurrentScene. A popup shows as "popup: [title] message <button>" and is answered with
 * "popup" plus the button text.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// The editor's jobs through its start (host/) and its typed commands, against the server stand-in.
public class EditorHostTests : HostWorld
{
    [Fact]
    public void LogInOpensTheChooserWithTheAccountsActivities()
    {
        // A correct login closes the login window and fills the chooser with the account's
        // activities.
        LogIn();
        var screen = Screen("SelectInteractionWindow");
        Assert.Contains("Spring Fair 2024 | Museum Night", screen);
        Assert.False(M4Editor.LoginWindow.IsOpened);
    }

    [Fact]
    public void WrongPasswordShowsTheServersAnswer()
    {
        // The server's answer is shown in a popup with an empty title. Answering it leaves the
        // login window open for another try.
        LogIn(password: "nope");
        Assert.Contains("popup: [] 密碼錯誤 <確定>", Screen());
        Run("popup 確定");
        Assert.True(M4Editor.LoginWindow.IsOpened);
    }

    [Fact]
    public void AnEmptyFieldIsRefusedWithoutAsking()
    {
        // The refusal has a title and a button text that differ from the server's answer above,
        // which is what tells this local check apart from a reply.
        LogIn(password: "");
        Assert.Contains("popup: [登入失敗] 帳號密碼錯誤 <確認>", Screen());
    }

    [Fact]
    public void RememberMeFillsTheFieldsAtTheNextStart()
    {
        // The toggle is set before logging in, so the account is remembered at login. Reset, Build
        // and SettleFrames then start the program again and give the window frames to fill its
        // fields.
        Run("toggle LoginWindow/RememberMe");
        LogIn();
        Player.Reset();
        EditorScene.Build();
        Player.Frames(Commands.SettleFrames);
        var screen = Screen("LoginWindow");
        Assert.Contains("LoginWindow/AccountID: [demo@example.com]", screen);
        Assert.Contains("LoginWindow/RememberMe: [x]", screen);
    }

    [Fact]
    public void OpeningAnInteractionShowsItsScenesAndObjects()
    {
        // Open picks activity 1 and interaction 1. Scene list items are addressed by "#n" in list
        // order, and the interaction's images are downloaded into persistentDataPath/download.
        Open();
        var screen = Screen("EditorView");
        Assert.Contains("SceneItem(Clone)#1/Label: Scene_Main", screen);
        Assert.Contains("SceneItem(Clone)#2/Label: Scene_Detail", screen);
        Assert.Contains("welcome_text/M4ElementTemplate(Clone)/Text: Welcome to the Spring Fair", screen);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "download", "next_arrow.png")));
    }
}

public class EditorSceneListTests : HostWorld
{
    /// <summary>
    /// Path of the scene list's items. Appending "#n" addresses the nth item.
    /// </summary>
    const string Items = "EditorView/SceneWindow/Viewport/Panel/SceneItem(Clone)";

    /// <summary>
    /// Gives an empty array while nothing is open, so the polling conditions below never
    /// dereference null.
    /// </summary>
    static string[] SceneIds() => DataManager.ins.EditM4?.scenes?.Select(s => s.scene_id).ToArray() ?? new string[0];

    [Fact]
    public void ClosedInteractionIsListedAndReopensOnDoubleClick()
    {
        Open();
        // Selects Scene_Detail, then closes and answers the save prompt with 否.
        Run("click " + Items + "#2");
        Run("click EditorView/Toolbar/CloseButton");
        Run("popup 否");
        Assert.Contains("RecentWindow/Panel/RecentItem(Clone)/Label: Poster AR", Screen("SelectInteractionWindow"));
        // The interaction's thumbnail folder is deleted, so only the thumbnails written after
        // reopening remain to be counted.
        var shots = Path.Combine(Application.dataPath, "..", "SceneImage", "101", "2001");
        Directory.Delete(shots, true);
        Run("click SelectInteractionWindow/RecentWindow/Panel/RecentItem(Clone) 2");
        // Waits up to the limit of 3000 for Scene_Detail to load with no popup open.
        Assert.True(Player.RunUntil(() => SceneIds().Contains("Scene_Detail") && !Battlehub.UIControls.PopupWindow.IsOpen, 3000));
        Assert.False(M4Editor.SelectInteractionWindow.IsOpened);
        // Reopening from the recent list restores the activity and interaction names.
        Assert.Equal(("Spring Fair 2024", "Poster AR"), (M4Editor.SceneManager.CurrentEvent, M4Editor.SceneManager.CurrentInteraction));
        Player.Frames(Commands.SettleFrames);
        // Only Scene_Main's thumbnail is written after reopening, even though Scene_Detail was
        // selected before the close.
        Assert.Equal(new[] { "Scene_Main.png" }, Directory.GetFiles(shots).Select(Path.GetFileName));
    }

    [Fact]
    public void ReopeningFromTheRecentListLeavesTheChoosersEntries()
    {
        Open();
        Run("click EditorView/Toolbar/CloseButton");
        Run("popup 否");
        Run("select SelectInteractionWindow/Activity 1");
        Run("select SelectInteractionWindow/Interaction 2");
        // Reopens from the recent list while the chooser's dropdowns still hold a selection.
        Run("click SelectInteractionWindow/RecentWindow/Panel/RecentItem(Clone) 2");
        Assert.True(Player.RunUntil(() => SceneIds().Contains("Scene_Detail") && !Battlehub.UIControls.PopupWindow.IsOpen, 3000));
        Run("click EditorView/Toolbar/CloseButton");
        Run("popup 否");
        Run("select SelectInteractionWindow/Activity 1");
        Run("select SelectInteractionWindow/Interaction 2");
        // The chooser's selections are used again, now for interaction 2, which must load its own
        // scene list and not the one opened from the recent list.
        Run("click SelectInteractionWindow/OpenButton");
        Assert.True(Player.RunUntil(() => SceneIds().Length > 0, 3000));
        // Interaction 2 has no stored scenes, so the editor makes one with the default name a new
        // scene gets.
        Assert.Equal(new[] { "新場景 (0)" }, SceneIds());
    }

    [Fact]
    public void AfterACloseTheChooserStartsOverAndAsksForAChoice()
    {
        Open();
        Run("click EditorView/Toolbar/CloseButton");
        Run("popup 否");
        // After a close the chooser holds no selection, so opening without picking brings up the
        // prompt to choose an activity.
        Run("click SelectInteractionWindow/OpenButton");
        Assert.Contains("popup: [] 請選擇活動列表 <確定>", Screen());
    }

    [Fact]
    public void AnInteractionOpenedWithNoScenesGetsAThumbnail()
    {
        // Interaction 2 opens with no scenes. The recent entry's thumbnail then names the default
        // scene the editor created.
        Open(1, 2);
        Run("click EditorView/Toolbar/CloseButton");
        Run("popup 否");
        Assert.Equal("新場景 (0)", DataManager.ins.GetRecentSequence()[0].ViewImageScene);
    }

    [Fact]
    public void ScenesAreAddedDuplicatedReorderedRenamedAndDeleted()
    {
        Open();
        // The add button asks where to insert, and 最後方 appends the new scene after the others.
        Run("click EditorView/SceneWindow/AddButton");
        Run("popup 最後方");
        Assert.Equal(new[] { "Scene_Main", "Scene_Detail", "新場景 (0)" }, SceneIds());

        // Dragging the third item 280 left moves it to the front, shifting the other two down one
        // place.
        Run("drag " + Items + "#3 -280 0");
        Assert.Equal(new[] { "新場景 (0)", "Scene_Main", "Scene_Detail" }, SceneIds());

        // Two clicks start editing the name, the typed name is entered, and a third click confirms
        // it. Item #3 is now Scene_Detail.
        Run("click " + Items + "#3");
        Run("click " + Items + "#3");
        Run("type " + Items + "#3/Rename Scene_Info");
        Run("click " + Items + "#3");
        Assert.Equal(new[] { "新場景 (0)", "Scene_Main", "Scene_Info" }, SceneIds());
        // The rename also updates the change_scene value of Scene_Main's next_btn, so links keep
        // pointing at the renamed scene.
        var next = DataManager.ins.EditM4.GetSceneData("Scene_Main").elements.First(e => e.object_id == "next_btn");
        Assert.Equal("Scene_Info", next.events[0].commands.Last().values[0]);

        Run("click EditorView/SceneWindow/DuplicateButton");
        // The duplicate gets an id of its own, giving four distinct ids.
        Assert.Equal(4, SceneIds().Distinct().Count());

        // Deleting needs the popup's confirmation. Scene_Main's thumbnail file stays on disk.
        Run("click EditorView/SceneWindow/DeleteButton");
        Run("popup 確定");
        Assert.Equal(3, SceneIds().Length);
        Assert.True(File.Exists(Path.Combine(Application.dataPath, "..", "SceneImage", "101", "2001", "Scene_Main.png")));
    }

    [Fact]
    public void RenameToANameInUseIsRefused()
    {
        Open();
        Run("click " + Items + "#2");
        Run("click " + Items + "#2");
        // Scene_Main is already in use, so the rename is refused with a popup and the list keeps
        // both names.
        Run("type " + Items + "#2/Rename Scene_Main");
        Run("click " + Items + "#2");
        Assert.Contains("popup: [] 已有相同名稱場景 <確定>", Screen());
        Assert.Equal(new[] { "Scene_Main", "Scene_Detail" }, SceneIds());
    }
}

public class EditorObjectTests : HostWorld
{
    /// <summary>
    /// The scene being edited, read again on each access.
    /// </summary>
    static M4SceneData Current => DataManager.ins.CurrentScene;

    [Fact]
    public void AProjectItemDroppedOnTheSceneBecomesAnObjectWithItsRecord()
    {
        Open();
        // Opens the project folder whose items are dragged below.
        Run("click EditorView/ProjectTree/元件");
        int before = Current.elements.Count;
        // Each drop at y 500 lands inside the scene view and adds one element. Two drops of the
        // same prefab must get distinct ids, and each scene object is named after its id.
        Run("drag EditorView/ProjectFolderView/元件素材.prefab 0 500");
        Run("drag EditorView/ProjectFolderView/元件素材.prefab 0 500");
        var added = Current.elements.Skip(before).ToList();
        Assert.Equal(2, added.Count);
        Assert.NotEqual(added[0].object_id, added[1].object_id);
        Assert.All(added, e => Assert.True(e.SceneObj != null && e.SceneObj.name == e.object_id));
    }

    [Fact]
    public void AnItemDroppedOutsideTheSceneViewIsNotPlaced()
    {
        Open();
        Run("click EditorView/ProjectTree/元件");
        int before = Current.elements.Count;
        // A drop at y -50 falls outside the scene view, so no element is added.
        Run("drag EditorView/ProjectFolderView/元件素材.prefab 0 -50");
        Assert.Equal(before, Current.elements.Count);
    }

    [Fact]
    public void ConvertedFramesAndModulesArePlacedWithTheirCorData()
    {
        Open();
        Run("click EditorView/ProjectTree/拍照框");
        // The converted items of ModuleToM4Format show up as prefabs named after their scene ids.
        // Quotes keep the spaces in the path. Dropping one sets the current scene's frame to that
        // cor data and loads its photo frame texture.
        Run("drag \"EditorView/ProjectFolderView/2_photoframe_Poster AR_5b3e0c1a9d2f4e6b8a7c1d0e2f3a4b01.prefab\" 0 500");
        Assert.Equal("2_photoframe_Poster AR_5b3e0c1a9d2f4e6b8a7c1d0e2f3a4b01", Current.frame.cor_data_id);
        Assert.NotNull(M4SceneManager.ins.SceneFrameCtrller.M4PhotoFrame[0].texture);

        Run("click EditorView/ProjectTree/影片播放");
        Run("drag \"EditorView/ProjectFolderView/4_videoplayback_Poster AR_5b3e0c1a9d2f4e6b8a7c1d0e2f3a4b01.prefab\" 0 500");
        // The video module just dropped is the last module, and its cor data keeps the converted
        // video url.
        var video = DataManager.ins.EditM4.GetCorData(Current.modules.Last().cor_data_id);
        Assert.EndsWith("promo.mp4", video.video_url);
    }

    [Fact]
    public void ConvertedItemsOfTwoTracksKeepTheirOwnImages()
    {
        Open();
        Run("click EditorView/ProjectTree/拍照框");
        // Track 02's frame goes into scene 1 and track 03's try-on into scene 2. Coming back to
        // scene 1 must show its own frame_a image, not the other track's.
        Run("drag \"EditorView/ProjectFolderView/Poster AR_5b3e0c1a9d2f4e6b8a7c1d0e2f3a4b02.prefab\" 0 500");
        Run("click EditorView/SceneWindow/Viewport/Panel/SceneItem(Clone)#2");
        Run("click EditorView/ProjectTree/試穿試戴");
        Run("drag \"EditorView/ProjectFolderView/Poster AR_5b3e0c1a9d2f4e6b8a7c1d0e2f3a4b03.prefab\" 0 500");
        Run("click EditorView/SceneWindow/Viewport/Panel/SceneItem(Clone)#1");
        Assert.EndsWith("frame_a.png", DataManager.ins.EditM4.GetCorData(Current.frame.cor_data_id).photo_frame_urls[0]);
        Assert.Equal("frame_a", M4SceneManager.ins.SceneFrameCtrller.M4PhotoFrame[0].texture.name);
    }

    [Fact]
    public void AConvertedModelDroppedTwiceIsPlacedTwice()
    {
        // A fresh interaction, with the same model dropped twice. Each placed module needs a
        // RotObj holding exactly one child.
        Open(1, 2);
        Run("click EditorView/ProjectTree/3D模組");
        Run("drag \"EditorView/ProjectFolderView/Robot showcase_5b3e0c1a9d2f4e6b8a7c1d0e2f3a4b06.prefab\" 0 500");
        Run("drag \"EditorView/ProjectFolderView/Robot showcase_5b3e0c1a9d2f4e6b8a7c1d0e2f3a4b06.prefab\" 0 500");
        Assert.Equal(2, Current.modules.Count(m => m.SceneObj.GetComponentsInChildren<Transform>().Any(t => t.name == "RotObj" && t.childCount == 1)));
    }

    [Fact]
    public void RenamingAnObjectInTheHierarchyRenamesItsRecordAndRefusesANameInUse()
    {
        Open();
        // Gives welcome_text next_btn as its parent first, so the rename must also rewrite this
        // reference in another record.
        Current.elements.First(e => e.object_id == "welcome_text").transform_settings.parent_object = "next_btn";
        Run("type EditorView/Hierarchy/Item:next_btn next_button");
        Assert.Contains(Current.elements, e => e.object_id == "next_button" && e.SceneObj.name == "next_button");
        Assert.Equal("next_button", Current.elements.First(e => e.object_id == "welcome_text").transform_settings.parent_object);

        // welcome_text is in use, so the rename is refused and the hierarchy item keeps
        // next_button.
        Run("type EditorView/Hierarchy/Item:next_button welcome_text");
        Assert.Contains("EditorView/Hierarchy/Item:next_button: [next_button]", Screen("EditorView/Hierarchy"));
    }

    [Fact]
    public void CopyAndPasteGivesTheSelectedObjectANewIdInTheCurrentScene()
    {
        Open();
        // Pick selects the object in the scene. The pasted copy takes the id with "(Clone)"
        // appended and keeps the text.
        Run("pick EditorView/HidePanel/welcome_text");
        Run("key LeftControl+C");
        Run("key LeftControl+V");
        var ids = Current.elements.Select(e => e.object_id).ToList();
        Assert.Contains("welcome_text", ids);
        Assert.Contains("welcome_text(Clone)", ids);
        Assert.Equal("Welcome to the Spring Fair", Current.elements.First(e => e.object_id == "welcome_text(Clone)").text.text);
    }

    [Fact]
    public void CopyAndPasteWorkAfterAnAnsweredMessage()
    {
        Open();
        // A scene renamed to a name in use is refused with a message, answered with OK.
        const string Items = "EditorView/SceneWindow/Viewport/Panel/SceneItem(Clone)";
        Run("click " + Items + "#2");
        Run("click " + Items + "#2");
        Run("type " + Items + "#2/Rename Scene_Main");
        Run("click " + Items + "#2");
        Assert.Contains("popup: [] 已有相同名稱場景 <確定>", Screen());
        // Answers the refusal, then goes back to scene 1 to check that copy and paste still react.
        Run("popup 確定");
        Run("click " + Items + "#1");
        Run("pick EditorView/HidePanel/welcome_text");
        Run("key LeftControl+C");
        Run("key LeftControl+V");
        Assert.Contains(Current.elements, e => e.object_id == "welcome_text(Clone)");
    }

    [Fact]
    public void PasteWhileTypingInAFieldDoesNothing()
    {
        Open();
        Run("pick EditorView/HidePanel/welcome_text");
        Run("key LeftControl+C");
        // Typing into a rename field keeps the focus there, so the paste shortcut adds nothing.
        Run("type EditorView/SceneWindow/Viewport/Panel/SceneItem(Clone)#1/Rename x");
        int before = Current.elements.Count;
        Run("key LeftControl+V");
        Assert.Equal(before, Current.elements.Count);
    }
}

public class EditorViewTests : HostWorld
{
    [Fact]
    public void The360ViewTurnsItsCameraWithADragAndTheLostTargetViewIsFlat()
    {
        Open();
        // Item 2 of the dropdown is the 360 view. A 90 drag leaves the camera yaw reading 270, the
        // same as -90 in the 0 to 360 range localEulerAngles gives, checked to one decimal.
        Run("select EditorView/SwitchEditorView/ViewDropdown 2");
        Assert.Equal(M4Editor.ViewType.On360, M4Editor.SwitchEditorView.ViewState);
        Run("drag EditorView/GameView 90 0");
        Assert.Equal(270f, M4SceneManager.ins._360Camera.transform.localEulerAngles.y, 1);

        // The lost target view uses an orthographic camera and resets the 360 camera's rotation to
        // identity.
        Run("select EditorView/SwitchEditorView/ViewDropdown 1");
        Assert.Equal(M4Editor.ViewType.OnLostTarget, M4Editor.SwitchEditorView.ViewState);
        Assert.True(Battlehub.RTCommon.RuntimeEditorApplication.ActiveSceneCamera.orthographic);
        Assert.Equal(Quaternion.identity, M4SceneManager.ins._360Camera.transform.rotation);
    }

    [Fact]
    public void TheRatioFitsTheGameCameraAndAnotherEngineConvertsSlamModules()
    {
        Open();
        // Item 1 is 3:4, so the game camera's rect has a width to height ratio of 0.75, checked to
        // two places.
        Run("select EditorView/RatioDropdown 1");
        var rect = Battlehub.RTCommon.RuntimeEditorApplication.GameCameras[0].pixelRect;
        Assert.Equal(GameViewRatio._3_4, M4SceneManager.ins.GameViewDisplayRatio);
        Assert.Equal(0.75f, rect.width / rect.height, 2);

        // Scenes with null modules count as empty. The opened interaction has a slamvideo module,
        // and after choosing engine 1 (None) none remains.
        Assert.Contains(DataManager.ins.EditM4.scenes.SelectMany(s => s.modules ?? new System.Collections.Generic.List<M4ModuleData>()), m => m.type == M4ModuleType.slamvideo);
        Run("select EditorView/EngineEditor/Input 1");
        Assert.Equal(M4AREngine.None, DataManager.ins.EditM4.arEngine);
        Assert.DoesNotContain(DataManager.ins.EditM4.scenes.SelectMany(s => s.modules ?? new System.Collections.Generic.List<M4ModuleData>()), m => m.type == M4ModuleType.slamvideo);
    }
}
