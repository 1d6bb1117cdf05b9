/*
 * One collapsible row for a single M4CommandData. It shows a label, hosts a CommandOptionEditor
 * built from the CommandOptionTree and the command's cmd, and passes delete and begin-drag actions
 * to its owner through events. commandData must be set before Init runs. Reload rebuilds only the
 * option editor under the panel.
 */
using M4Editor.StringPropertyEditor;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Linq.Expressions;
using Battlehub.RTCommon;
using M4Editor.Entities;
using Battlehub.Utils;
using M4Editor.Components;
using Battlehub.RTHandles;

namespace M4Editor.EventEditor
{
    public class CommandEditor : MonoBehaviour 
    {
        public M4CommandData commandData;
        public event Action<CommandEditor, M4CommandData> DeleteEvent;

        [SerializeField]
        private Text commandName;

        public Toggle expandToggle;

        [SerializeField]
        private Button deleteButton;

        [SerializeField]
        private Transform panel;
        private CommandOptionEditor optionEditor;

        [SerializeField]
        private CommandOptionTree commandOptionTree;

        [SerializeField, Header("重新排序Command的Drag物件")]
        private DragEventHandler dragEventHandler;

        public void Init(string commandName)
        {
            this.commandName.text = commandName;
            // targets and values are made non-null before the option editor receives the data.
            if (commandData.targets == null)
            {
                commandData.targets = new System.Collections.Generic.List<string>();
            }
            if (commandData.values == null)
            {
                commandData.values = new System.Collections.Generic.List<string>();
            }

            // Looked up from the stored cmd and passed to InitEditor, together with the tree root
            // and the prefab.
            List<int> list = commandOptionTree.GetM4ConditionPath(commandData.cmd);

            optionEditor = Instantiate(commandOptionTree.optionEditor);
            optionEditor.transform.SetParent(panel, false);
            optionEditor.optionNode = commandOptionTree.Root;
            optionEditor.optionEditorPrefab = commandOptionTree.optionEditor;
            optionEditor.data = commandData;
            optionEditor.InitEditor(list);

            expandToggle.onValueChanged.AddListener(OnExpanded);
            deleteButton.onClick.AddListener(OnDeleteCommand);

            // Dragging the row's drag handle starts reordering in the owner.
            dragEventHandler.OnBeginDragEvent += OnBeginSortCommand;
        }

        private void OnExpanded(bool value)
        {
            panel.gameObject.SetActive(value);
        }

        private void OnDeleteCommand()
        {
            // Raised without a null check, so an owner must have subscribed first;
            // AddCommandEditor does this in CreateEditor.
            DeleteEvent(this, commandData);
        }

        public void Reload()
        {
            // Recording is off while the option editor is destroyed and rebuilt, so the rebuild
            // adds no undo steps.
            RuntimeUndo.Enabled = false;
            if (panel != null)
            {
                // Every child of panel is destroyed, not only the previous option editor.
                foreach (Transform child in panel)
                {
                    Destroy(child.gameObject);
                }
                List<int> list = commandOptionTree.GetM4ConditionPath(commandData.cmd);

                optionEditor = Instantiate(commandOptionTree.optionEditor);
                optionEditor.transform.SetParent(panel, false);
                optionEditor.optionNode = commandOptionTree.Root;
                optionEditor.optionEditorPrefab = commandOptionTree.optionEditor;
                optionEditor.data = commandData;
                optionEditor.InitEditor(list);
            }
            RuntimeUndo.Enabled = true;
        }

        public event Action<PointerEventData, CommandEditor> OnBeginSortCommandEvent;
        private void OnBeginSortCommand(PointerEventData eventData)
        {
            OnBeginSortCommandEvent(eventData, this);
        }
    }
}
