// The editor's start: typed lines that play the user's mouse, keyboard and screen. No command does a job's work itself.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static class Commands
{
    public const string Help = "commands: type <path> <text> | click <path> [clicks] | pick <scene object path> | select <path> <index> | toggle <path> | key <KeyCode>[+<KeyCode>...] | drag <path> <dx> <dy> | popup <button> | frames <n> | show [path] | quit";

    /// Runs one typed line, then lets the loop run a few frames; returns what the user would read.
    public static string Run(string line)
    {
        var parts = Split(line);
        if (parts.Count == 0) return "";
        var output = new StringBuilder();
        switch (parts[0])
        {
            case "type":
                var field = Find<InputField>(parts[1]);
                field.text = "";
                field.StandInType(parts.Count > 2 ? parts[2] : "");
                break;
            case "click":
                Click(Find(parts[1]), parts.Count > 2 ? int.Parse(parts[2]) : 1);
                break;
            case "select":
                Find<Dropdown>(parts[1]).value = int.Parse(parts[2]);
                break;
            case "toggle":
                Click(Find<Toggle>(parts[1]).gameObject, 1);
                break;
            case "pick":
                Pick(Find(parts[1]));
                break;
            case "key":
                var keys = parts[1].Split('+').Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k, true)).ToArray();
                foreach (var k in keys) Player.PressKey(k);
                Player.Frame();
                foreach (var k in keys) Player.ReleaseKey(k);
                break;
            case "drag":
                Drag(Find(parts[1]), float.Parse(parts[2]), float.Parse(parts[3]));
                break;
            case "popup":
                if (!Battlehub.UIControls.PopupWindow.IsOpen) return "no popup is open\n";
                if (int.TryParse(parts[1], out var index)) Battlehub.UIControls.PopupWindow.Press(index);
                else Battlehub.UIControls.PopupWindow.Press(parts[1]);
                break;
            case "frames":
                Player.Frames(int.Parse(parts[1]));
                return "";
            case "show":
                Show(parts.Count > 1 ? Find(parts[1]) : null, output);
                return output.ToString();
            case "quit":
                Application.Quit();
                return "";
            default:
                return Help + "\n";
        }
        Player.Frames(SettleFrames);
        return output.ToString();
    }

    public static int SettleFrames = 300;

    static List<string> Split(string line)
    {
        var parts = new List<string>();
        var rest = line.Trim();
        // The command and its path are words (a path with spaces is written in double quotes); a text or
        // button label is the rest of the line.
        for (int i = 0; i < 2 && rest.Length > 0; i++)
        {
            bool quoted = rest[0] == '"' && rest.IndexOf('"', 1) > 0;
            int end = quoted ? rest.IndexOf('"', 1) : rest.IndexOf(' ');
            parts.Add(quoted ? rest.Substring(1, end - 1) : end < 0 ? rest : rest.Substring(0, end));
            rest = end < 0 ? "" : rest.Substring(end + 1).Trim();
            if (parts[0] == "popup" || parts[0] == "frames" || parts[0] == "key") break;
        }
        if (rest.Length > 0)
        {
            if (parts[0] == "drag" || parts[0] == "click" || parts[0] == "select") parts.AddRange(rest.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            else parts.Add(rest);
        }
        return parts;
    }

    /// Finds an object by its path from a root of the scene ("Root/Child/Grandchild"), active or not;
    /// "Name#2" is the second of the children that share that name, as `show` prints them.
    public static GameObject Find(string path)
    {
        Transform current = null;
        foreach (var part in path.Trim('/').Split('/'))
        {
            var hash = part.LastIndexOf('#');
            var name = hash < 0 ? part : part.Substring(0, hash);
            int nth = hash < 0 ? 1 : int.Parse(part.Substring(hash + 1));
            var candidates = current == null
                ? UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects().Select(g => g.transform)
                : current.Cast<Transform>();
            current = candidates.Where(t => t.name == name).Skip(nth - 1).FirstOrDefault();
            if (current == null) throw new ArgumentException("no object at " + path);
        }
        return current.gameObject;
    }

    static T Find<T>(string path) where T : Component
    {
        var c = Find(path).GetComponent<T>();
        if (c == null) throw new ArgumentException(path + " has no " + typeof(T).Name);
        return c;
    }

    static PointerEventData Pointer(GameObject target, int clicks) =>
        new PointerEventData(EventSystem.current) { clickCount = clicks, pointerPress = target, position = Input.mousePosition };

    static void Click(GameObject target, int clicks)
    {
        if (!target.activeInHierarchy) throw new InvalidOperationException(target.name + " is not shown");
        // As the event system does on a press: the pressed selectable (or nothing) becomes the selected object.
        EventSystem.current?.SetSelectedGameObject(target.GetComponentInParent<Selectable>()?.gameObject);
        for (int i = 1; i <= clicks; i++)
        {
            var data = Pointer(target, i);
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerUpHandler);
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerClickHandler);
        }
    }

    /// A click on an object in the scene view. Nothing is raycast: the path names the object under the pointer, and the
    /// selection call is the one Battlehub's scene view makes for a hit, on the object that is exposed to the editor.
    static void Pick(GameObject target)
    {
        if (!target.activeInHierarchy) throw new InvalidOperationException(target.name + " is not shown");
        var exposed = target.GetComponentInParent<Battlehub.RTCommon.ExposeToEditor>();
        if (exposed == null) throw new InvalidOperationException(target.name + " can't be selected in the scene");
        EventSystem.current?.SetSelectedGameObject(null);
        Battlehub.RTCommon.RuntimeSelection.Select(exposed.gameObject, new UnityEngine.Object[] { exposed.gameObject });
    }

    static void Drag(GameObject target, float dx, float dy)
    {
        // The hand starts on the object: the middle of its rect (the screen's middle for an object without one).
        var start = target.transform is RectTransform rt
            ? rt.position + new Vector3((0.5f - rt.pivot.x) * rt.sizeDelta.x, (0.5f - rt.pivot.y) * rt.sizeDelta.y)
            : new Vector3(Screen.width / 2f, Screen.height / 2f);
        Input.mousePosition = start;
        Player.PressKey(KeyCode.Mouse0);
        var data = Pointer(target, 0);
        data.pressPosition = start;
        ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
        ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.beginDragHandler);
        Player.Frame();
        const int steps = 10;
        for (int i = 1; i <= steps; i++)
        {
            var pos = start + new Vector3(dx * i / steps, dy * i / steps);
            data.delta = pos - Input.mousePosition;
            Input.mousePosition = pos;
            data.position = pos;
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.dragHandler);
            Player.Frame();
        }
        Player.ReleaseKey(KeyCode.Mouse0);
        ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.endDragHandler);
        ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerUpHandler);
    }

    /// Prints what the screen shows: the active texts, fields and dropdowns under the path (or everywhere), and the open popup.
    static void Show(GameObject root, StringBuilder output)
    {
        var roots = root != null ? new[] { root } : UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects();
        foreach (var r in roots.Where(r => r.activeInHierarchy))
            foreach (var c in r.GetComponentsInChildren<Component>())
            {
                string text = c switch
                {
                    InputField f => "[" + (f.contentType == InputField.ContentType.Password ? new string('*', f.text.Length) : f.text) + "]",
                    Dropdown d => "<" + (d.value < d.options.Count ? d.options[d.value].text : "") + "> of " + string.Join(" | ", d.options.Select(o => o.text)),
                    Toggle t => t.isOn ? "[x]" : "[ ]",
                    Text t when t.GetComponentInParent<InputField>() == null && t.GetComponentInParent<Dropdown>() == null => t.text,
                    _ => null
                };
                if (!string.IsNullOrEmpty(text)) output.AppendLine(Path(c.transform) + ": " + text);
            }
        if (Battlehub.UIControls.PopupWindow.IsOpen) output.AppendLine("popup: " + Battlehub.UIControls.PopupWindow.Current);
    }

    public static string Path(Transform t)
    {
        var siblings = t.parent == null
            ? UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects().Select(g => g.transform).ToList()
            : t.parent.Cast<Transform>().ToList();
        var same = siblings.Where(s => s.name == t.name).ToList();
        var name = same.Count > 1 ? t.name + "#" + (same.IndexOf(t) + 1) : t.name;
        return t.parent == null ? name : Path(t.parent) + "/" + name;
    }
}
