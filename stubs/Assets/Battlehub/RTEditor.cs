// Replacement of the Battlehub runtime editor's Battlehub.RTEditor (editor, inspector, property editors, viewport), written from its callers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Battlehub.RTCommon;
using Battlehub.RTSaveLoad;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Battlehub.RTEditor
{
    public class RuntimeEditor : MonoBehaviour
    {
        public static RuntimeEditor Instance { get; private set; }

        /// The editor's view (its windows, toolbar and controls): shown while the editor is open; a closed editor's view is hidden and takes no input.
        public GameObject[] Views = new GameObject[0];

        /// Whether the editor is open (RuntimeEditorApplication.IsOpened).
        public bool IsOn { get => RuntimeEditorApplication.IsOpened; set => RuntimeEditorApplication.IsOpened = value; }
        public KeyCode ModifierKey = KeyCode.LeftControl, UndoKey = KeyCode.Z, RedoKey = KeyCode.Y;

        private void Awake() => Instance = this;

        private void Start() => ShowViews();

        internal void ShowViews()
        {
            foreach (var view in Views) view.SetActive(IsOn);
        }

        /// The editor's own keys: undo and redo with the modifier held.
        private void Update()
        {
            if (!IsOn || !(Input.GetKey(ModifierKey) || Input.GetKey(KeyCode.RightControl))) return;
            if (InputController.GetKeyDown(UndoKey)) RuntimeUndo.Undo();
            else if (InputController.GetKeyDown(RedoKey)) RuntimeUndo.Redo();
        }

        /// Takes the object out of the selection and out of the scene (switched off, as the editor's
        /// undoable delete leaves it) before its owner destroys it.
        public void Delete(GameObject go)
        {
            if (RuntimeSelection.objects.Contains(go))
            {
                var rest = RuntimeSelection.objects.Where(o => o != go).ToArray();
                RuntimeSelection.Select(rest.FirstOrDefault(), rest);
            }
            go.SetActive(false);
        }
    }

    /// One property row: a label and the member of the target that it reads and writes.
    public class PropertyDescriptor
    {
        public readonly string Label;
        public readonly object Target;
        public readonly MemberInfo MemberInfo;
        public readonly MemberInfo ComponentMemberInfo;

        public PropertyDescriptor(string label, object target, MemberInfo memberInfo, MemberInfo componentMemberInfo)
        {
            Label = label; Target = target; MemberInfo = memberInfo; ComponentMemberInfo = componentMemberInfo;
        }

        public Type MemberType => MemberInfo is PropertyInfo p ? p.PropertyType : ((FieldInfo)MemberInfo).FieldType;

        public object GetValue() => MemberInfo is PropertyInfo p ? p.GetValue(Target) : ((FieldInfo)MemberInfo).GetValue(Target);

        /// Writes the value as one undo step.
        public void SetValue(object value)
        {
            RuntimeUndo.BeginRecord();
            RuntimeUndo.RecordValue(Target, MemberInfo);
            RuntimeUndo.EndRecord();
            if (MemberInfo is PropertyInfo p) p.SetValue(Target, value);
            else ((FieldInfo)MemberInfo).SetValue(Target, value);
            RuntimeUndo.BeginRecord();
            RuntimeUndo.RecordValue(Target, MemberInfo);
            RuntimeUndo.EndRecord();
        }
    }

    /// The inspector's part for one component, its rows taken from the component's IComponentDescriptor.
    public partial class ComponentEditor : MonoBehaviour
    {
        public Component Component;
        public Button ResetButton;
        public string DisplayName;
        public PropertyDescriptor[] Properties = new PropertyDescriptor[0];

        public void Init(Component component, IComponentDescriptor descriptor)
        {
            Component = component;
            DisplayName = descriptor.DisplayName;
            var reset = new GameObject("ResetButton");
            reset.transform.SetParent(transform, false);
            ResetButton = reset.AddComponent<Button>();
            reset.SetActive(false);
            Properties = descriptor.GetProperties(this, descriptor.CreateConverter(this));
            foreach (var property in Properties) AddField(property);
            if (descriptor.GizmoType != null && component.GetComponent(descriptor.GizmoType) == null)
                component.gameObject.AddComponent(descriptor.GizmoType);
        }
    }

    /// Shows a ComponentEditor for each component of the selected object that has a descriptor; undo and redo rebuild them.
    public partial class InspectorWindow : RuntimeEditorWindow
    {
        private static Dictionary<Type, IComponentDescriptor> descriptors;
        private readonly List<ComponentEditor> editors = new List<ComponentEditor>();

        public ComponentEditor[] Editors => editors.ToArray();

        protected override void AwakeOverride()
        {
            WindowType = RuntimeWindowType.Inspector;
            RuntimeSelection.SelectionChanged += OnSelectionChanged;
            RuntimeUndo.UndoCompleted += Reload;
            RuntimeUndo.RedoCompleted += Reload;
        }

        protected override void OnDestroyOverride() { RuntimeSelection.SelectionChanged -= OnSelectionChanged; RuntimeUndo.UndoCompleted -= Reload; RuntimeUndo.RedoCompleted -= Reload; }

        private void OnSelectionChanged(UnityEngine.Object[] unselected) => Reload();

        /// The row with this label, on any component of the selected object.
        public PropertyDescriptor GetProperty(string label) =>
            editors.SelectMany(e => e.Properties).FirstOrDefault(p => p.Label == label);

        public void Reload()
        {
            foreach (var e in editors) if (e != null) DestroyImmediate(e.gameObject);
            editors.Clear();
            var go = RuntimeSelection.activeGameObject;
            if (go == null || go.GetComponent<ExposeToEditor>() == null) return;
            if (descriptors == null)
                descriptors = typeof(InspectorWindow).Assembly.GetTypes()
                    .Where(t => typeof(IComponentDescriptor).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                    .Select(t => (IComponentDescriptor)Activator.CreateInstance(t))
                    .ToDictionary(d => d.ComponentType);
            foreach (var component in go.GetComponents<Component>())
            {
                if (!descriptors.TryGetValue(component.GetType(), out var descriptor)) continue;
                var editor = new GameObject(descriptor.DisplayName).AddComponent<ComponentEditor>();
                editor.transform.SetParent(transform, false);
                editor.Init(component, descriptor);
                editors.Add(editor);
            }
        }
    }

    /// A field editor bound to a member of a target; an edit is one undo step.
    public abstract class PropertyEditor<T> : MonoBehaviour
    {
        private object target;
        private MemberInfo memberInfo;
        private PropertyEditorCallback valueChangedCallback;
        private Action endEditCallback;
        private bool editing, filling;

        public string Label { get; private set; }
        [SerializeField] protected Text m_label;

        private void Awake() => AwakeOverride();
        private void OnDestroy() => OnDestroyOverride();
        protected virtual void AwakeOverride() { }
        protected virtual void OnDestroyOverride() { }

        public void Init(object target, MemberInfo memberInfo, string label = null, PropertyEditorCallback valueChangedCallback = null, Action endEditCallback = null)
        {
            this.valueChangedCallback = valueChangedCallback;
            this.endEditCallback = endEditCallback;
            filling = true;
            InitOverride(target, memberInfo, label);
            filling = false;
        }

        protected virtual void InitOverride(object target, MemberInfo memberInfo, string label = null)
        {
            this.target = target;
            this.memberInfo = memberInfo;
            Label = label ?? memberInfo.Name;
            if (m_label != null) m_label.text = Label;
            SetInputField(GetValue());
        }

        protected virtual void SetInputField(T value) { }

        protected T GetValue() => (T)(memberInfo is PropertyInfo p ? p.GetValue(target) : ((FieldInfo)memberInfo).GetValue(target));

        /// Filling the row (Init, Reload) writes no value.
        protected void SetValue(T value)
        {
            if (filling) return;
            if (!editing)
            {
                editing = true;
                RuntimeUndo.RecordValue(target, memberInfo);
            }
            if (memberInfo is PropertyInfo p) p.SetValue(target, value);
            else ((FieldInfo)memberInfo).SetValue(target, value);
            valueChangedCallback?.Invoke();
        }

        protected void EndEdit(bool record)
        {
            if (editing && record) RuntimeUndo.RecordValue(target, memberInfo);
            editing = false;
            endEditCallback?.Invoke();
        }

        /// What a user's edit does: the value is written, shown and the edit ended.
        public void Edit(T value)
        {
            SetValue(value);
            SetInputField(GetValue());
            EndEdit(true);
        }

        public void Reload()
        {
            filling = true;
            ReloadOverride();
            filling = false;
        }

        protected virtual void ReloadOverride() => SetInputField(GetValue());
    }

    public partial class EnumEditor : PropertyEditor<Enum> { }
    public class BoolEditor : PropertyEditor<bool> { }
    /// A float field: the user's typing in its input, ended, is one edit.
    public class FloatEditor : PropertyEditor<float>
    {
        [SerializeField] private InputField m_input;

        protected override void AwakeOverride() { if (m_input != null) m_input.onEndEdit.AddListener(OnEndEdit); }

        private void OnEndEdit(string text)
        {
            if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var v)) Edit(v);
            else SetInputField(GetValue());
        }

        protected override void SetInputField(float value) { if (m_input != null) m_input.text = value.ToString(CultureInfo.InvariantCulture); }
    }

    /// Three float fields (x, y, z); typing in one, ended, edits that part of the vector.
    public class Vector3Editor : PropertyEditor<Vector3>
    {
        [SerializeField] private InputField m_xInput;
        [SerializeField] private InputField m_yInput;
        [SerializeField] private InputField m_zInput;

        private InputField[] Inputs => new[] { m_xInput, m_yInput, m_zInput };

        protected override void AwakeOverride()
        {
            for (int i = 0; i < 3; i++)
            {
                int axis = i;
                Inputs[i]?.onEndEdit.AddListener(text => OnEndEdit(axis, text));
            }
        }

        private void OnEndEdit(int axis, string text)
        {
            var v = GetValue();
            if (!float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var f)) { SetInputField(v); return; }
            v[axis] = f;
            Edit(v);
        }

        protected override void SetInputField(Vector3 value)
        {
            for (int i = 0; i < 3; i++) if (Inputs[i] != null) Inputs[i].text = value[i].ToString(CultureInfo.InvariantCulture);
        }
    }

    public class DragField : MonoBehaviour
    {
        public UnityEvent EndDrag = new UnityEvent();
    }

    public class SelectColorDialog : MonoBehaviour
    {
        public Color SelectedColor = Color.white;
    }

    public partial class ProjectTreeWindow : RuntimeEditorWindow
    {
        public ProjectItem SelectedFolder;

        protected override void AwakeOverride() => WindowType = RuntimeWindowType.ProjectTree;
    }

    /// Fits its cameras' pixel rects to its RectTransform whenever that rect moves or changes size.
    public class ViewportFitter : MonoBehaviour
    {
        public Camera[] Cameras;
        public UnityEvent ViewportRectChanged = new UnityEvent();
        protected RectTransform m_viewport;
        private readonly Vector3[] last = new Vector3[4];

        private void Awake() => m_viewport = transform as RectTransform ?? GetComponent<RectTransform>();

        private void Update()
        {
            var corners = new Vector3[4];
            m_viewport.GetWorldCorners(corners);
            if (corners.SequenceEqual(last)) return;
            corners.CopyTo(last, 0);
            UpdateViewport();
        }

        public virtual void UpdateViewport()
        {
            var corners = new Vector3[4];
            m_viewport.GetWorldCorners(corners);
            foreach (var camera in Cameras ?? new Camera[0])
                if (camera != null) camera.pixelRect = new Rect(corners[0].x, corners[0].y, corners[2].x - corners[0].x, corners[2].y - corners[0].y);
            ViewportRectChanged.Invoke();
        }
    }
}
