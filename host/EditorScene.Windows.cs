// The editor's start: the inspector and the event window with their editors, as the editor's scene holds them.
using UnityEngine;

public static partial class EditorScene
{
    static GameObject EditorWindows()
    {
        var root = Root("EditorWindows");
        return root;
    }
}
