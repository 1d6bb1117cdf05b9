// Replacement of the Battlehub runtime editor's Battlehub.RTCommon (application, selection, undo, tools, windows), written from its callers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Battlehub.RTCommon
{
    /// <summary>
    /// Keeps the editor's static state: whether it is open, its registered windows, the selection
    /// and an undo history. Windows add themselves in Awake and remove themselves in OnDestroy, so
    /// GetWindow and IsPointerOverWindow see only live ones. Setting IsOpened to true calls
    /// LoadProject on a ProjectManager found in the scene, and any change of it makes RuntimeEditor
    /// show or hide its views. Select replaces the selection and raises SelectionChanged with the
    /// objects dropped from it. Records made between BeginRecord and EndRecord form one group,
    /// nested calls joining the outermost; pushing a group purges and drops every group past the
    /// cursor, and a record's Apply either swaps its stored value with the live one or toggles a
    /// GameObject's active state.
    /// </summary>
    public static class RuntimeEditorApplication
    {
        private static readonly List<RuntimeEditorWindow> windows = new List<RuntimeEditorWindow>();

        private static bool isOpened;

        /// Opening the editor loads its project; opening or closing it shows or hides its view.
        public static bool IsOpened
        {
            get => isOpened;
            set
            {
                isOpened = value;
                if (value) Object.FindObjectOfType<Battlehub.RTSaveLoad.ProjectManager>()?.LoadProject();
                Object.FindObjectOfType<Battlehub.RTEditor.RuntimeEditor>()?.ShowViews();
            }
        }
        public static Camera[] GameCameras = new Camera[0];
        public static Camera ActiveSceneCamera;

        internal static void AddWindow(RuntimeEditorWindow window) => windows.Add(window);
        internal static void RemoveWindow(RuntimeEditorWindow window) => windows.Remove(window);

        public static RuntimeEditorWindow GetWindow(RuntimeWindowType type) => windows.FirstOrDefault(w => w != null && w.WindowType == type);

        /// The pointer is over a window when Input.mousePosition lies inside its active RectTransform.
        public static bool IsPointerOverWindow(RuntimeWindowType type)
        {
            var corners = new Vector3[4];
            foreach (var w in windows.Where(w => w != null && w.WindowType == type && w.gameObject.activeInHierarchy))
            {
                var rt = w.transform as RectTransform;
                if (rt == null) continue;
                rt.GetWorldCorners(corners);
                var p = Input.mousePosition;
                if (p.x >= corners[0].x && p.x <= corners[2].x && p.y >= corners[0].y && p.y <= corners[2].y) return true;
            }
            return false;
        }
    }

    public class RuntimeEditorWindow : MonoBehaviour
    {
        public RuntimeWindowType WindowType;

        private void Awake()
        {
            RuntimeEditorApplication.AddWindow(this);
            AwakeOverride();
        }

        private void Update() => UpdateOverride();

        private void OnDestroy()
        {
            RuntimeEditorApplication.RemoveWindow(this);
            OnDestroyOverride();
        }

        protected virtual void AwakeOverride() { }
        protected virtual void UpdateOverride() { }
        protected virtual void OnDestroyOverride() { }
    }

    public static class RuntimeSelection
    {
        private static Object[] selection = new Object[0];

        public static event RuntimeSelectionChanged SelectionChanged;

        public static Object activeObject { get; private set; }
        public static GameObject activeGameObject => activeObject as GameObject;
        public static Object[] objects => selection.ToArray();
        public static GameObject[] gameObjects => selection.OfType<GameObject>().ToArray();

        /// Selects activeObject among the given objects (by default activeObject alone); null clears the selection.
        public static void Select(Object activeObject, Object[] selection = null)
        {
            if (selection == null) selection = activeObject == null ? new Object[0] : new[] { activeObject };
            var unselected = RuntimeSelection.selection.Where(o => !selection.Contains(o)).ToArray();
            RuntimeSelection.selection = selection.ToArray();
            RuntimeSelection.activeObject = activeObject;
            SelectionChanged?.Invoke(unselected);
        }
    }

    public class Record
    {
        public readonly object Target;
        public object State;
        private readonly ApplyCallback apply;
        private readonly PurgeCallback purge;

        public Record(object target, object state, ApplyCallback applyCallback, PurgeCallback purgeCallback)
        {
            Target = target; State = state; apply = applyCallback; purge = purgeCallback;
        }

        public bool Apply() => apply(this);
        public void Purge() => purge?.Invoke(this);
    }

    /// A stack of record groups and a cursor. Applying a record swaps the member's value with the one
    /// it holds, so the same record undoes and redoes; undo and redo pass over groups that change nothing.
    public static class RuntimeUndo
    {
        private static readonly List<Record[]> groups = new List<Record[]>();
        private static int cursor = -1;
        private static List<Record> open;
        private static int depth;

        public static bool Enabled = true;
        public static event RuntimeUndoEventHandler UndoCompleted;
        public static event RuntimeUndoEventHandler RedoCompleted;

        public static bool CanUndo => cursor >= 0;
        public static bool CanRedo => cursor < groups.Count - 1;

        public static void BeginRecord()
        {
            if (depth++ == 0) open = new List<Record>();
        }

        public static void EndRecord()
        {
            if (depth == 0 || --depth > 0) return;
            var group = open; open = null;
            if (group.Count > 0) Push(group.ToArray());
        }

        private static void Add(Record record)
        {
            if (!Enabled) return;
            BeginRecord();
            open.Add(record);
            EndRecord();
        }

        private static void Push(Record[] group)
        {
            for (int i = groups.Count - 1; i > cursor; i--)
            {
                foreach (var r in groups[i]) r.Purge();
                groups.RemoveAt(i);
            }
            groups.Add(group);
            cursor = groups.Count - 1;
        }

        public static void RecordValue(object target, MemberInfo memberInfo)
        {
            Add(new Record(target, GetValue(target, memberInfo), r =>
            {
                var now = GetValue(r.Target, memberInfo);
                if (Equals(now, r.State)) return false;
                SetValue(r.Target, memberInfo, r.State);
                r.State = now;
                return true;
            }, null));
        }

        public static void BeginRegisterCreateObject(GameObject go) => Notify(go, u => u.OnBeginRegisterCreateObject());

        public static void RegisterCreatedObject(GameObject go)
        {
            Add(new Record(go, null, ToggleActive, null));
            Notify(go, u => u.OnRegisterCreateObject());
        }

        public static void BeginDestroyObject(GameObject go) => Notify(go, u => u.OnBeginDestroyObject());

        /// The object is kept inactive, so that undo can bring it back.
        public static void DestroyObject(GameObject go)
        {
            Add(new Record(go, null, ToggleActive, null));
            go.SetActive(false);
            Notify(go, u => u.OnDestroyObject());
        }

        public static void Undo()
        {
            bool changed = false;
            while (!changed && cursor >= 0)
            {
                foreach (var r in groups[cursor].Reverse()) changed |= r.Apply();
                cursor--;
            }
            if (changed) UndoCompleted?.Invoke();
        }

        public static void Redo()
        {
            bool changed = false;
            while (!changed && cursor < groups.Count - 1)
            {
                cursor++;
                foreach (var r in groups[cursor]) changed |= r.Apply();
            }
            if (changed) RedoCompleted?.Invoke();
        }

        public static void Purge()
        {
            foreach (var g in groups) foreach (var r in g) r.Purge();
            groups.Clear();
            cursor = -1;
        }

        private static bool ToggleActive(Record r)
        {
            var go = (GameObject)r.Target;
            if (go == null) return false;
            go.SetActive(!go.activeSelf);
            return true;
        }

        private static void Notify(GameObject go, Action<IRuntimeUndo> call)
        {
            if (go == null) return;
            foreach (var u in go.GetComponentsInChildren<MonoBehaviour>(true).OfType<IRuntimeUndo>()) call(u);
        }

        private static object GetValue(object target, MemberInfo m) =>
            m is PropertyInfo p ? p.GetValue(target) : ((FieldInfo)m).GetValue(target);

        private static void SetValue(object target, MemberInfo m, object value)
        {
            if (m is PropertyInfo p) p.SetValue(target, value);
            else ((FieldInfo)m).SetValue(target, value);
        }
    }

    public static class RuntimeTools
    {
        public static RuntimeTool Current;
        public static GameObject SpawnPrefab;
    }

    public class ExposeToEditor : MonoBehaviour
    {
        public void SetName(string name) => gameObject.name = name;
    }

    public static class InputController
    {
        public static bool GetKeyDown(KeyCode key) => Input.GetKeyDown(key);
    }
}
