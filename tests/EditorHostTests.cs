using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// J1-J13 through the editor's start (host/) and its typed commands, against the server stand-in.
public class EditorHostTests : HostWorld
{
    [Fact]
    public void J1_LogInOpensTheChooserWithTheAccountsActivities()
    {
        LogIn();
        var screen = Screen("SelectInteractionWindow");
        Assert.Contains("Spring Fair 2024 | Museum Night", screen);
        Assert.False(M4Editor.LoginWindow.IsOpened);
    }

    [Fact]
    public void J1_WrongPasswordShowsTheServersAnswer()
    {
        LogIn(password: "nope");
        Assert.Contains("popup: [] 密碼錯誤 <確定>", Screen());
        Run("popup 確定");
        Assert.True(M4Editor.LoginWindow.IsOpened);
    }

    [Fact]
    public void J2_OpeningAnInteractionShowsItsScenesAndObjects()
    {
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
    const string Items = "EditorView/SceneWindow/Viewport/Panel/SceneItem(Clone)";

    static string[] SceneIds() => DataManager.ins.EditM4?.scenes?.Select(s => s.scene_id).ToArray() ?? new string[0];

    [Fact]
    public void J3_ClosedInteractionIsListedAndReopensOnDoubleClick()
    {
        Open();
        Run("click EditorView/Toolbar/CloseButton");
        Run("popup 否");
        Assert.Contains("RecentWindow/Panel/RecentItem(Clone)/Label: Poster AR", Screen("SelectInteractionWindow"));
        Run("click SelectInteractionWindow/RecentWindow/Panel/RecentItem(Clone) 2");
        Assert.True(Player.RunUntil(() => SceneIds().Contains("Scene_Detail") && !Battlehub.UIControls.PopupWindow.IsOpen, 3000));
        Assert.False(M4Editor.SelectInteractionWindow.IsOpened);
    }

    [Fact]
    public void J4_ScenesAreAddedDuplicatedReorderedRenamedAndDeleted()
    {
        Open();
        Run("click EditorView/SceneWindow/AddButton");
        Run("popup 最後方");
        Assert.Equal(new[] { "Scene_Main", "Scene_Detail", "新場景 (0)" }, SceneIds());

        Run("drag " + Items + "#3 -280 0");
        Assert.Equal(new[] { "新場景 (0)", "Scene_Main", "Scene_Detail" }, SceneIds());

        Run("click " + Items + "#3");
        Run("click " + Items + "#3");
        Run("type " + Items + "#3/Rename Scene_Info");
        Run("click " + Items + "#3");
        Assert.Equal(new[] { "新場景 (0)", "Scene_Main", "Scene_Info" }, SceneIds());
        var next = DataManager.ins.EditM4.GetSceneData("Scene_Main").elements.First(e => e.object_id == "next_btn");
        Assert.Equal("Scene_Info", next.events[0].commands.Last().values[0]);

        Run("click EditorView/SceneWindow/DuplicateButton");
        Assert.Equal(4, SceneIds().Distinct().Count());

        Run("click EditorView/SceneWindow/DeleteButton");
        Run("popup 確定");
        Assert.Equal(3, SceneIds().Length);
        Assert.True(File.Exists(Path.Combine(Application.dataPath, "..", "SceneImage", "101", "2001", "Scene_Main.png")));
    }

    [Fact]
    public void J4_RenameToANameInUseIsRefused()
    {
        Open();
        Run("click " + Items + "#2");
        Run("click " + Items + "#2");
        Run("type " + Items + "#2/Rename Scene_Main");
        Run("click " + Items + "#2");
        Assert.Contains("popup: [] 已有相同名稱場景 <確定>", Screen());
        Assert.Equal(new[] { "Scene_Main", "Scene_Detail" }, SceneIds());
    }
}

public class EditorObjectTests : HostWorld
{
    static M4SceneData Current => DataManager.ins.CurrentScene;

    [Fact]
    public void J5_AProjectItemDroppedOnTheSceneBecomesAnObjectWithItsRecord()
    {
        Open();
        Run("click EditorView/ProjectTree/元件");
        int before = Current.elements.Count;
        Run("drag EditorView/ProjectFolderView/元件素材.prefab 0 500");
        Run("drag EditorView/ProjectFolderView/元件素材.prefab 0 500");
        var added = Current.elements.Skip(before).ToList();
        Assert.Equal(2, added.Count);
        Assert.NotEqual(added[0].object_id, added[1].object_id);
        Assert.All(added, e => Assert.True(e.SceneObj != null && e.SceneObj.name == e.object_id));
    }

    [Fact]
    public void J5_AnItemDroppedOutsideTheSceneViewIsNotPlaced()
    {
        Open();
        Run("click EditorView/ProjectTree/元件");
        int before = Current.elements.Count;
        Run("drag EditorView/ProjectFolderView/元件素材.prefab 0 -50");
        Assert.Equal(before, Current.elements.Count);
    }
}
