using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Xunit.Abstractions;

public class EditorWindowTests : HostWorld
{
    readonly ITestOutputHelper o;
    public EditorWindowTests(ITestOutputHelper o) { this.o = o; }

    [Fact]
    public void Explore()
    {
        Open();
        o.WriteLine(Run("pick EditorView/HidePanel/next_btn"));
        o.WriteLine(Screen("EditorWindows"));
        var insp = (Battlehub.RTEditor.InspectorWindow)Battlehub.RTCommon.RuntimeEditorApplication.GetWindow(Battlehub.RTCommon.RuntimeWindowType.Inspector);
        foreach (var e in insp.Editors) o.WriteLine(e.DisplayName + ": " + string.Join(", ", e.Properties.Select(p => p.Label + "=" + p.GetValue())));
    }
}
