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
