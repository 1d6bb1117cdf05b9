// The editor's start: the editor's dialogs (global values, recognition images, messages, loading), as the editor's scene holds them.
using System.Collections.Generic;
using Battlehub.RTEditor;
using M4Editor;
using M4Editor.StringPropertyEditor;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static partial class EditorScene
{
    /// <summary>
    /// Builds the Dialogs root and hands the editor manager its dialog prefabs; the MsgDialog
    /// component gets its text label first and is then the same component passed to the manager as
    /// msgDialog.
    /// </summary>
    static GameObject Dialogs()
    {
        var root = Root("Dialogs");
        var editor = FindManager<M4EditorManager>();
        Set(editor, "GlobalValueDialog", GlobalValueDialogPrefab());
        Set(editor, "NaviDataDialog", NaviDataDialogPrefab());
        // The load dialog is a bare string editor: with no child name, its label and input sit on
        // the prefab object itself.
        Set(editor, "LoadDialog", PropertyEditorPrefab<M4Editor.StringPropertyEditor.StringEditor>("LoadDialog"));
        var msg = Player.MakePrefab(new GameObject("MsgDialog", typeof(RectTransform)));
        Set(msg.AddComponent<MsgDialog>(), "text", Label(msg.transform, "Text", ""));
        Set(editor, "msgDialog", msg.GetComponent<MsgDialog>());

        // The recognition images' keypoint check: the detector and the compute shader that the scene's resources hold.
        Resources.StandInRegister("ORBDetection", new ComputeShader());
        Child<ImageKeypointDetect>(root.transform, "ImageKeypointDetect");
        return root;
    }

    /// The global value dialog: a list of rows, each a name, a delete button and the type's option editor and content.
    static GlobalValueDialog GlobalValueDialogPrefab()
    {
        // A single option node holds every type, and it is given to the tree through Set under
        // "root".
        var tree = ScriptableObject.CreateInstance<GlobalValueOptionTree>();
        tree.name = "GlobalValueOptionTree";
        var node = ScriptableObject.CreateInstance<GlobalValueOptionNode>();
        node.menuName = "類型";
        // Nine type options; only the text, number and time types come with a content editor,
        // while the other six pass null and so carry none.
        node.options = new List<GlobalValueOptionData>
        {
            TypeOption("文字", M4GlobalValueType.text, ValueContent<M4Editor.StringPropertyEditor.StringEditor>("TextValue", false)),
            TypeOption("數字", M4GlobalValueType.digital, ValueContent<IntEditor>("DigitalValue", false)),
            TypeOption("時間", M4GlobalValueType.time, ValueContent<M4Editor.StringPropertyEditor.StringEditor>("TimeValue", true)),
            TypeOption("作業系統", M4GlobalValueType.os, null),
            TypeOption("語言", M4GlobalValueType.lang, null),
            TypeOption("裝置ID", M4GlobalValueType.nudid, null),
            TypeOption("Track ID", M4GlobalValueType.track_id, null),
            TypeOption("互動ID", M4GlobalValueType.interactive_id, null),
            TypeOption("活動ID", M4GlobalValueType.event_id, null),
        };
        Set(tree, "root", node);
        // The tree's own option editor is a dropdown on a fresh prefab object, built with no child
        // name, so TypeEditor also gives it a caption label.
        tree.optionEditor = TypeEditor(Player.MakePrefab(new GameObject("Type", typeof(RectTransform))).transform, null);

        // The row prefab: a Name field, a delete button, a Type dropdown child, and the same
        // option tree object that the dialog's type editor uses.
        var row = Player.MakePrefab(new GameObject("GlobalValueEditor", typeof(RectTransform)));
        var rowEditor = row.AddComponent<GlobalValueEditor>();
        Set(rowEditor, "inputField", Field(row.transform, "Name", false));
        Set(rowEditor, "deleteButton", Button(row.transform, "DeleteButton", "刪除", null));
        Set(rowEditor, "editor", TypeEditor(row.transform, "Type"));
        Set(rowEditor, "globalValueOptionTree", tree);

        // The dialog keeps the row editor as its row prefab and an empty Content child.
        var go = Player.MakePrefab(new GameObject("GlobalValueDialog", typeof(RectTransform)));
        var dialog = go.AddComponent<GlobalValueDialog>();
        Set(dialog, "globalValueEditor", rowEditor);
        Set(dialog, "content", Child(go.transform, "Content").transform);
        return dialog;
    }

    static GlobalValueOptionData TypeOption(string name, M4GlobalValueType type, GlobalValueContentEditor content) =>
        new GlobalValueOptionData { optionName = name, optionEnum = type, contentEditor = content };

    /// The type's dropdown with its menu label; on a new object, or as the child of a row.
    static GlobalValueOptionEditor TypeEditor(Transform parent, string name)
    {
        // With no name the dropdown goes on the parent itself, and only then is the caption Label
        // set here; with a name, Dropdown builds a child of that name.
        var dropdown = name == null ? parent.gameObject.AddComponent<Dropdown>() : Dropdown(parent, name);
        if (name == null) dropdown.captionText = Label(parent, "Label", "");
        var typeEditor = dropdown.gameObject.AddComponent<GlobalValueOptionEditor>();
        typeEditor.dropdown = dropdown;
        // The Menu label sits under the dropdown's own object in both cases.
        typeEditor.label = Label(dropdown.transform, "Menu", "");
        return typeEditor;
    }

    /// A type's content: its value editor, and a format editor for a time.
    static GlobalValueContentEditor ValueContent<T>(string name, bool format) where T : PropertyEditor
    {
        var go = Player.MakePrefab(new GameObject(name, typeof(RectTransform)));
        var content = go.AddComponent<GlobalValueContentEditor>();
        // The value label is always filled; with format false the format content still exists,
        // with its label but a null editor, and only the time type passes true.
        Set(content, "valueEditor", new GlobalValueContent { labelName = "數值", editor = PropertyEditorParts<T>(go.transform, "Value") });
        Set(content, "formatEditor", new GlobalValueContent { labelName = "格式", editor = format ? PropertyEditorParts<M4Editor.StringPropertyEditor.StringEditor>(go.transform, "Format") : null });
        return content;
    }

    static T PropertyEditorPrefab<T>(string name) where T : PropertyEditor =>
        PropertyEditorParts<T>(Player.MakePrefab(new GameObject(name, typeof(RectTransform))).transform, null);

    /// A string property editor: its label and input field (and the drag handle of a number).
    static T PropertyEditorParts<T>(Transform parent, string name) where T : PropertyEditor
    {
        // A null name puts the parts on the parent itself, as PropertyEditorPrefab does on a new
        // prefab; otherwise they go on a new child of that name.
        var go = name == null ? parent.gameObject : Child(parent, name);
        var editor = go.AddComponent<T>();
        // The label and field are children named Label and Input, so their paths end in /Label and
        // /Input.
        Set(editor, "labal", Label(go.transform, "Label", ""));
        Set(editor, "inputField", Field(go.transform, "Input", false));
        // Only an IntEditor also gets a DragField, added to the same object rather than to a
        // child.
        if (editor is IntEditor) Set(editor, "dragField", go.AddComponent<DragField>());
        return editor;
    }

    /// The recognition image dialog: a panel of rows, each the image, its name, URL, width, position and rotation.
    static NaviDataDialog NaviDataDialogPrefab()
    {
        var row = Player.MakePrefab(new GameObject("NaviImageDataEditor", typeof(RectTransform)));
        var rowEditor = row.AddComponent<NaviImageDataEditor>();
        Set(rowEditor, "deleteButton", Button(row.transform, "DeleteButton", "刪除", null));
        Set(rowEditor, "rawImage", Child<RawImage>(row.transform, "Image"));
        Set(rowEditor, "imageName", PropertyEditorParts<M4Editor.StringPropertyEditor.StringEditor>(row.transform, "Name"));
        Set(rowEditor, "imageUrl", PropertyEditorParts<UrlEditor>(row.transform, "Url"));
        // The name and URL use the string property editors, but the width is Battlehub's
        // FloatEditor, whose label and input go in under m_label and m_input instead of labal and
        // inputField.
        var width = Child<Battlehub.RTEditor.FloatEditor>(row.transform, "Width");
        Set(width, "m_label", Label(width.transform, "Label", ""));
        Set(width, "m_input", Field(width.transform, "Input", false));
        Set(rowEditor, "imageWidth", width);
        Set(rowEditor, "fix_position", Vector3Parts(row.transform, "Position"));
        Set(rowEditor, "fix_rotation", Vector3Parts(row.transform, "Rotation"));

        // The dialog keeps the row editor as its row prefab and an empty Panel child.
        var go = Player.MakePrefab(new GameObject("NaviDataDialog", typeof(RectTransform)));
        var dialog = go.AddComponent<NaviDataDialog>();
        Set(dialog, "naviImageDataEditorPrefab", rowEditor);
        Set(dialog, "panel", Child(go.transform, "Panel").transform);
        return dialog;
    }

    static Vector3Editor Vector3Parts(Transform parent, string name)
    {
        // Battlehub's Vector3Editor on a child of the given name, with a label and one input field
        // per axis, each a child named X, Y or Z.
        var editor = Child<Vector3Editor>(parent, name);
        Set(editor, "m_label", Label(editor.transform, "Label", ""));
        Set(editor, "m_xInput", Field(editor.transform, "X", false));
        Set(editor, "m_yInput", Field(editor.transform, "Y", false));
        Set(editor, "m_zInput", Field(editor.transform, "Z", false));
        return editor;
    }
}
