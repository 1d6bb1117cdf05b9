/*
 * One row for a global value: a name field, a delete button and an option editor for the value's
 * type. User actions are passed up as NameChangeEvent and DeleteEvent, so the listener decides
 * what happens; globalValueData must be set before Init.
 */
using Battlehub.UIControls;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace M4Editor
{
    public class GlobalValueEditor : MonoBehaviour
    {
        public Action<GlobalValueEditor, string> NameChangeEvent;
        public Action<GlobalValueEditor> DeleteEvent;
        public string GlobalValueName {
            get {
                return globalValueData.value_name;
            }
            // Writes the input field and the data together, which is how a listener reverts a
            // rejected name.
            set {
                inputField.text = value;
                globalValueData.value_name = value;
            }
        }

        [SerializeField]
        GlobalValueOptionTree globalValueOptionTree;
        [HideInInspector]
        public M4GlobalValueData globalValueData;
        [SerializeField]
        Button deleteButton;
        [SerializeField]
        InputField inputField;
        [SerializeField]
        GlobalValueOptionEditor editor;

        public void Init()
        {
            deleteButton.onClick.AddListener(Delete);
            // onEndEdit fires once editing ends, not on each keystroke. Calling Init again would
            // register both listeners a second time.
            inputField.onEndEdit.AddListener(NameChange);
            inputField.text = globalValueData.value_name;
            GlobalValueOptionNode Root = globalValueOptionTree.Root;
            var Paths = globalValueOptionTree.GetM4ConditionPath(globalValueData.type);

            editor.optionNode = Root;
            editor.optionEditorPrefab = globalValueOptionTree.optionEditor;
            editor.data = globalValueData;
            editor.InitEditor(Paths);
        }

        void NameChange(string name)
        {
            if (NameChangeEvent != null)
            {
                NameChangeEvent(this, name);
            }
        }
        void Delete()
        {
            if (DeleteEvent != null) {
                DeleteEvent(this);
            }
        }

    }
}
