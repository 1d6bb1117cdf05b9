using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// The editor as its user meets it: the host's scene built, the server stand-in on a loopback port,
/// and the typed commands of host/Commands.cs as the only input.
public abstract class HostWorld : StandInWorld
{
    protected HostWorld()
    {
        // A new start of the program: the session's static account state begins empty.
        typeof(M4Editor.Account).GetProperty("EventList").SetValue(null, null);
        M4Editor.Account.UserChooseActivity = null;
        M4Editor.Account.UserChooseInteractive = null;
        ApiServerRunner.Start();
        EditorScene.Build();
        Player.Frames(Commands.SettleFrames);
    }

    protected static string Run(string line) => Commands.Run(line);

    protected static string Screen(string path = null) => Commands.Run(path == null ? "show" : "show " + path);

    protected static void LogIn(string account = "demo@example.com", string password = "demo1234")
    {
        Run("type LoginWindow/AccountID " + account);
        Run("type LoginWindow/Password " + password);
        Run("click LoginWindow/LoginButton");
    }

    /// Logs in and opens an interaction by its place in the chooser's two dropdowns.
    protected static void Open(int activity = 1, int interaction = 1)
    {
        LogIn();
        Run("select SelectInteractionWindow/Activity " + activity);
        Run("select SelectInteractionWindow/Interaction " + interaction);
        Run("click SelectInteractionWindow/OpenButton");
        Assert.True(Player.RunUntil(() => !Battlehub.UIControls.PopupWindow.IsOpen && M4SceneManager.ins.CurSceneID != null && M4SceneManager.ins.CurSceneID.Length > 0, 3000));
        Player.Frames(Commands.SettleFrames);
    }
}
