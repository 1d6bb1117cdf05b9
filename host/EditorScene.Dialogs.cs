// The editor's start: the editor's dialogs (global values, recognition images, messages, loading), as the editor's scene holds them.
using UnityEngine;

public static partial class EditorScene
{
    static GameObject Dialogs()
    {
        var root = Root("Dialogs");
        return root;
    }
}
