/*
 * Edit a list of strings through child PropertyEditors. MultiEditor keeps one child per string,
 * while PairEditor groups children into rows of fixed width and stores the grid flattened row by
 * row. Both reuse children already present on the component and create more from a prefab as
 * needed. On any child change they rebuild the full list and raise their own change event, whereas
 * Reload refreshes the UI without raising it.
 */
using UnityEngine;
using UnityEngine.UI;


namespace M4Editor.StringPropertyEditor
{
    [System.Serializable]
	public class StringOption : RotaryHeart.Lib.SerializableDictionary.SerializableDictionaryBase<string, string> { } 

    public class MultiEditor : BaseEditor<System.Collections.Generic.List <string>>
    {
        [SerializeField] protected PropertyEditor propertyEditorPrefab;
        [SerializeField] protected Button addButton;
        [SerializeField] protected Transform panel;
        [SerializeField]protected System.Collections.Generic.List<PropertyEditor> propertyEditors = new System.Collections.Generic.List<PropertyEditor>();
        /// <summary>
        /// Number of children present before Init. Reload never removes children below this count.
        /// </summary>
        protected int keepEditorCount;
        public override void Init(System.Collections.Generic.List<string> values, string labelName = null)
        {
            if (labelName != null)
            {
                labal.text = labelName;
            }

            keepEditorCount = propertyEditors.Count;

            // Pairs existing children with values by index. With 2 existing children and 3 values,
            // both are initialized and a third is created. With 3 children and 1 value, the first
            // gets the value and the other two get "".
            if (propertyEditors.Count <= values.Count)
            {
                for (int i = 0; i < propertyEditors.Count; i++)
                {
                    propertyEditors[i].Init(values[i]);
                    propertyEditors[i].OnValueChangedEvent += OnChildValueChanged;
                }
                for (int i = propertyEditors.Count; i < values.Count; i++)
                {
                    CreatePropertyEdittor(values[i]);
                }
            }
            else
            {
                for (int i = 0; i < values.Count; i++)
                {
                    propertyEditors[i].Init(values[i]);
                    propertyEditors[i].OnValueChangedEvent += OnChildValueChanged;
                }
                for (int i = values.Count; i < propertyEditors.Count; i++)
                {
                    propertyEditors[i].Init("");
                    propertyEditors[i].OnValueChangedEvent += OnChildValueChanged;
                }
            }

            if (addButton != null)
            {
                addButton.onClick.AddListener(AddPropertyEdittor);
            }
            // Raises the initial list once, after every child has been set up.
            OnChildValueChanged();
        }

        public override void Reload(System.Collections.Generic.List<string> values)
        {
            // With keepEditorCount 2, 5 children and 3 values, keepCount is 3, so children 4 and 3
            // are destroyed, children 0 to 2 reload the values and none are created. With 1 value,
            // 2 children stay and the second is reloaded with "".
            int keepCount = values.Count > keepEditorCount ? values.Count : keepEditorCount;
            for (int i = propertyEditors.Count - 1; i >= keepCount; i--)
            {
                Destroy(propertyEditors[i].gameObject);
                propertyEditors.RemoveAt(i);
            }
            for (int i = 0; i < propertyEditors.Count; i++)
            {
                propertyEditors[i].Reload(i < values.Count ? values[i] : "");
            }
            for (int i = propertyEditors.Count; i < values.Count; i++)
            {
                CreatePropertyEdittor(values[i]);
            }
        }

        protected void AddPropertyEdittor()
        {
            CreatePropertyEdittor();
            OnChildValueChanged();
        }

        protected void CreatePropertyEdittor(string value = "")
        {
            PropertyEditor editor = Instantiate<PropertyEditor>(propertyEditorPrefab);
            editor.transform.SetParent(panel, false);
            editor.OnValueChangedEvent += OnChildValueChanged;
            editor.OnDeleteEvent += OnDeleteChild;
            editor.Init(value, null);
            propertyEditors.Add(editor);
        }

        /// <summary>
        /// The string argument is ignored; its default lets the method serve both as a child's
        /// Action&lt;string&gt; handler and as a plain call. The list is rebuilt in child order and
        /// can hold null for children whose toggle marks them unset.
        /// </summary>
        protected void OnChildValueChanged(string value = null)
        {
            System.Collections.Generic.List<string> datas = new System.Collections.Generic.List<string>();
            foreach (var item in propertyEditors)
            {
                datas.Add(item.DataValue);
            }
            OnValueChanged(datas);
        }

        protected void OnDeleteChild(PropertyEditor editor)
        {
            // Only the list entry is removed here, because PropertyEditor.Delete destroys its own
            // GameObject after raising the event.
            propertyEditors.Remove(editor);
            OnChildValueChanged();
        }

        /// <summary>
        /// The editors are destroyed and removed from the list.
        /// </summary>
        public override void Clear()
        {
            // Pre-placed children are destroyed too, and an empty list is raised. keepEditorCount
            // is left unchanged.
            foreach (var item in propertyEditors)
            {
                Destroy(item.gameObject);
            }
            propertyEditors.Clear();
            OnValueChanged(new System.Collections.Generic.List<string>());
        }
    }

    public class PairEditor : BaseEditor<System.Collections.Generic.List<string>>
    {
        [SerializeField] protected MuitiPropertyEditor propertyEditorPrefab;
        [SerializeField, Header("欄位Label")] protected string[] propertyLabels;
        [SerializeField] protected Button addButton;
        [SerializeField] protected Transform panel;
        [SerializeField] protected System.Collections.Generic.List<MuitiPropertyEditor> editorPanels = new System.Collections.Generic.List<MuitiPropertyEditor>();
        protected int keepEditorCount;
        public override void Init(System.Collections.Generic.List<string> values, string labelName = null)
        {
            if (labelName != null)
            {
                labal.text = labelName;
            }

            // Pre-placed rows only get their delete handler here; rows created later get it in
            // CreatePropertyEditor.
            keepEditorCount = editorPanels.Count;
            for (int i = 0; i < keepEditorCount; i++)
            {
                editorPanels[i].OnDeleteEvent += OnDeleteChild;
            }
            // N is the prefab's field count per row, and the rows needed are ceil(values / N). For
            // example, 4 values with N = 2 need 2 rows, and existing rows count toward that
            // number.
            int EditorPanelCount = Mathf.CeilToInt((float)values.Count / (float)propertyEditorPrefab.propertyEditors.Count);
            for (int i = keepEditorCount; i < EditorPanelCount; i++)
            {
                CreatePropertyEditor();
            }
            for (int i = 0; i < values.Count; i++)
            {
                // Value i goes to row i / N, column i % N, so with N = 2 value 3 lands in row 1,
                // column 1. Each column takes its label from propertyLabels, which needs at least
                // N entries.
                int editorPanelsIndex = i / propertyEditorPrefab.propertyEditors.Count;
                int editorsIndex = i % propertyEditorPrefab.propertyEditors.Count;

                editorPanels[editorPanelsIndex].propertyEditors[editorsIndex].Init(values[i], propertyLabels[editorsIndex]);
                editorPanels[editorPanelsIndex].propertyEditors[editorsIndex].OnValueChangedEvent += OnChildValueChanged;
            }
            // Pre-placed rows beyond those needed get blank fields rather than being removed.
            for (int i = EditorPanelCount; i < editorPanels.Count; i++)
            {
                for (int j = 0; j < propertyEditorPrefab.propertyEditors.Count; j++)
                {
                    editorPanels[i].propertyEditors[j].Init("", propertyLabels[j]);
                    editorPanels[i].propertyEditors[j].OnValueChangedEvent += OnChildValueChanged;
                }
            }
            if (addButton != null)
            {
                addButton.onClick.AddListener(AddPropertyEditor);
            }
            OnChildValueChanged();
        }
        /// <summary>
        /// Creates missing rows. Extra rows beyond the values keep their old contents.
        /// </summary>
        public override void Reload(System.Collections.Generic.List<string> values)
        {
            // No event is raised here. Existing fields keep the subscriptions made in Init, and
            // only newly created rows subscribe.
            int reloadPanelCount = Mathf.CeilToInt((float)values.Count / (float)propertyEditorPrefab.propertyEditors.Count);
            for (int p = editorPanels.Count; p < reloadPanelCount; p++)
            {
                MuitiPropertyEditor newPanel = CreatePropertyEditor();
                for (int j = 0; j < propertyEditorPrefab.propertyEditors.Count; j++)
                {
                    newPanel.propertyEditors[j].Init("", propertyLabels[j]);
                    newPanel.propertyEditors[j].OnValueChangedEvent += OnChildValueChanged;
                }
            }
            for (int i = 0; i < values.Count; i++)
            {
                int editorPanelsIndex = i / propertyEditorPrefab.propertyEditors.Count;
                int editorsIndex = i % propertyEditorPrefab.propertyEditors.Count;
                editorPanels[editorPanelsIndex].propertyEditors[editorsIndex].Reload(values[i]);
            }
        }

        protected MuitiPropertyEditor CreatePropertyEditor()
        {
            MuitiPropertyEditor editorPanel = Instantiate<MuitiPropertyEditor>(propertyEditorPrefab);
            // As in MultiEditor, worldPositionStays false is passed, so the panel keeps its
            // local transform when it is reparented.
            editorPanel.transform.SetParent(panel, false);
            editorPanel.OnDeleteEvent += OnDeleteChild;
            // The fields of the new row are not initialized here; callers run Init on each of
            // them.
            editorPanels.Add(editorPanel);
            return editorPanel;
        }

        protected void AddPropertyEditor()
        {
            MuitiPropertyEditor editorPanel = CreatePropertyEditor();
            for (int j = 0; j < propertyEditorPrefab.propertyEditors.Count; j++)
            {
                editorPanel.propertyEditors[j].Init("", propertyLabels[j]);
                editorPanel.propertyEditors[j].OnValueChangedEvent += OnChildValueChanged;
            }
            OnChildValueChanged();
        }

        protected void OnChildValueChanged(string value = null)
        {
            // Flattens row by row, the inverse of the index mapping in Init, so the list length is
            // rows times N with blanks included.
            System.Collections.Generic.List<string> datas = new System.Collections.Generic.List<string>();
            foreach (var item1 in editorPanels)
            {
                foreach (var item in item1.propertyEditors)
                {
                    datas.Add(item.DataValue);
                }
            }
            OnValueChanged(datas);
        }


        protected void OnDeleteChild(MuitiPropertyEditor editorPanel)
        {
            // Unlike in MultiEditor, the row is destroyed here, because MuitiPropertyEditor.Delete
            // only raises its event.
            editorPanels.Remove(editorPanel);
            Destroy(editorPanel.gameObject);
            OnChildValueChanged();
        }

        public override void Clear()
        {
            foreach (var item in editorPanels)
            {
                Destroy(item.gameObject);
            }
            editorPanels.Clear();
            OnValueChanged(new System.Collections.Generic.List<string>());
        }
    }

    /// <summary>
    /// One row of fields in PairEditor. Delete only notifies through OnDeleteEvent, so a row with
    /// no subscriber is not removed.
    /// </summary>
    public class MuitiPropertyEditor : MonoBehaviour
    {
        public System.Collections.Generic.List<PropertyEditor> propertyEditors = new System.Collections.Generic.List<PropertyEditor>();
        public Button deleteButton;
        public Transform penal;
        public event System.Action<MuitiPropertyEditor> OnDeleteEvent;

        public void Delete()
        {
            OnDeleteEvent?.Invoke(this);
        }
    }
}
