/*
 * Builds one CommandEditor row for each M4CommandData in eventData.commands and places the rows
 * under a panel, where the user can add, delete and drag-reorder them. Add and delete work on a
 * copy of the command list and assign it back between two RuntimeUndo.RecordValue calls, so each
 * edit becomes one undo step. Reload rebuilds every row when the row count and the data count
 * differ, and otherwise asks each row to refresh in place. Dragging runs from Update. A row's
 * begin-drag event takes the row out of both lists and shows a placeholder pointer, mouse movement
 * moves the pointer, and releasing the mouse reinserts the row at the pointer's index. eventData
 * must be set before init runs.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using Battlehub.RTCommon;
using Battlehub.UIControls;
using Battlehub.Utils;
using M4Editor.Components;
using M4Editor.Entities;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace M4Editor.EventEditor
{
    public class AddCommandEditor : MonoBehaviour
    {
        /// <summary>
        /// Rows in panel order, parallel to eventData.commands; drag reordering removes and
        /// reinserts an entry in both lists at the same index.
        /// </summary>
        public List<CommandEditor> commandEditors = new List<CommandEditor>();
        public M4EventData eventData;

        [SerializeField]
        private CommandEditor commandEditor;

        [SerializeField]
        private Button addEventButton;

        [SerializeField]
        private Transform panel;

        /// <summary>
        /// Running number used only for row labels. Reload resets it to zero when it rebuilds the
        /// rows, so labels start again at 1.
        /// </summary>
        private int count = 0;

        [SerializeField, Header("重新排序時顯示插入位置的UI物件")]
        private Transform insertPointer;
        /// <summary>
        /// Instance of insertPointer that is shown while a drag is in progress.
        /// OnBeginSortCommandList creates it and OnEndSortCommandList destroys it.
        /// </summary>
        private Transform pointer;

        /// <summary>
        /// During a drag, the index where the dragged row and its data will be reinserted. It
        /// starts at the row's old index.
        /// </summary>
        private int sortIndex;
        private CommandEditor sortCommand;
        private bool isSortCommand;
        /// <summary>
        /// Height of the two mouse hit bands that OnSortCommandList tests for each row.
        /// </summary>
        private const float inputHeight = 40;

        private void AddCommand()
        {
            // The recorded member is the whole commands property. Recording it before and after
            // the change brackets the edit as one undo step.
            System.Reflection.MemberInfo member = Strong.MemberInfo((M4EventData x) => x.commands);
            RuntimeUndo.RecordValue(eventData, member);
            // Recording is switched off while the new data and row are created, then switched back
            // on for the closing record.
            RuntimeUndo.Enabled = false;

            M4CommandData commandData = new M4CommandData();
            // A copy of the list is changed and then assigned back, so the commands property is
            // reassigned instead of being changed in place.
            System.Collections.Generic.List<M4CommandData> commandDatas = new System.Collections.Generic.List<M4CommandData>(eventData.commands);
            commandDatas.Add(commandData);
            CreateEditor(commandData);

            eventData.commands = commandDatas;
            
            RuntimeUndo.Enabled = true;
            RuntimeUndo.RecordValue(eventData, member);
        }

        private void CreateEditor(M4CommandData commandData)
        {
            count++;
            // Each row is cloned from the commandEditor prefab. SetParent with false keeps the
            // clone's local layout values under the panel.
            CommandEditor newEditor = Instantiate(commandEditor);
            newEditor.transform.SetParent(panel, false);
            newEditor.DeleteEvent += DeleteCommand;
            newEditor.commandData = commandData;
            // The label is the fixed prefix plus the running count. For example, the third row
            // created since the last rebuild gets the number 3.
            newEditor.Init("指令" + count.ToString());
            commandEditors.Add(newEditor);
            
            newEditor.OnBeginSortCommandEvent += OnBeginSortCommandList;
        }

        /// <summary>
        /// Called through a row's DeleteEvent. It removes the first matching entry from a copied
        /// list between two undo records, then drops the row from commandEditors and destroys it.
        /// </summary>
        private void DeleteCommand(CommandEditor commandEditor, M4CommandData commandData)
        {
            System.Reflection.MemberInfo member = Strong.MemberInfo((M4EventData x) => x.commands);
            RuntimeUndo.RecordValue(eventData, member);

            System.Collections.Generic.List<M4CommandData> commandDatas = new System.Collections.Generic.List<M4CommandData>(eventData.commands);
            commandDatas.Remove(commandData);
            eventData.commands = commandDatas;

            RuntimeUndo.RecordValue(eventData, member);
            commandEditors.Remove(commandEditor);
            Destroy(commandEditor.gameObject);
        }

        /// <summary>
        /// Expects eventData and its commands list to be non-null. Null entries get no row.
        /// </summary>
        public void init()
        {
            for (int i = 0; i < eventData.commands.Count; i++)
            {
                if (eventData.commands[i] != null)
                {
                    CreateEditor(eventData.commands[i]);
                }
            }
            addEventButton.onClick.AddListener(AddCommand);
        }

        public void Reload()
        {
            // A count mismatch means the rows no longer match the data. For example, undoing an
            // add leaves 3 rows but 2 commands, so every row is destroyed and rebuilt. When the
            // counts match, each row only refreshes its option editor.
            if (commandEditors.Count != eventData.commands.Count)
            {
                foreach (CommandEditor commandEditor in commandEditors)
                {
                    Destroy(commandEditor.gameObject);
                }
                commandEditors.Clear();
                count = 0;

                for (int i = 0; i < eventData.commands.Count; i++)
                {
                    if (eventData.commands[i] != null)
                    {
                        CreateEditor(eventData.commands[i]);
                    }
                }
            }
            else
            {
                foreach (CommandEditor commandEditor in commandEditors)
                {
                    commandEditor.Reload();
                }
            }
        }

        private void Update()
        {
            // Drag logic runs only between the begin and the end of a sort. Releasing the left
            // mouse button ends the sort.
            if (isSortCommand == true)
            {
                OnSortCommandList();
                if (Input.GetMouseButtonUp(0))
                {
                    OnEndSortCommandList();
                }
            }
        }

        /// <summary>
        /// Removes the dragged row from commandEditors and its data from eventData.commands at the
        /// same index, so the remaining rows and data stay aligned during the drag. The row is
        /// hidden at the end of the panel and the pointer takes its old slot. The code uses
        /// this.eventData because the parameter hides the field.
        /// </summary>
        public void OnBeginSortCommandList(PointerEventData eventData, CommandEditor command)
        {
            sortCommand = command;
            sortIndex = commandEditors.FindIndex((CommandEditor x) => x == command);
            commandEditors.RemoveAt(sortIndex);
            this.eventData.commands.RemoveAt(sortIndex);

            command.transform.SetAsLastSibling();
            command.gameObject.SetActive(false);
            
            pointer = Instantiate(insertPointer);
            pointer.SetParent(panel, false);
            pointer.SetSiblingIndex(sortIndex);

            isSortCommand = true;
        }

        /// <summary>
        /// For each remaining row, the band starting at the row's position sets the drop index to
        /// i, which is before that row. The band just below the row's height sets it to i + 1,
        /// which is after the row. For example, with rows A and B, the mouse below B gives index 2,
        /// so the dragged row goes last.
        /// </summary>
        public void OnSortCommandList()
        {
            for (int i = 0; i < commandEditors.Count; i++)
            {
                RectTransform rt = commandEditors[i].GetComponent<RectTransform>();
                Rect rect = new Rect(rt.position.x, rt.position.y, rt.rect.width, inputHeight);

                if (rect.Contains(new Vector2(Input.mousePosition.x, Input.mousePosition.y)))
                {
                    if(sortIndex != i)
                    {
                        sortIndex = i;
                        pointer.SetSiblingIndex(sortIndex);
                    }
                }

                rect = new Rect(rt.position.x, rt.position.y - rt.rect.height - inputHeight, rt.rect.width, inputHeight);

                if (rect.Contains(new Vector2(Input.mousePosition.x, Input.mousePosition.y)))
                {
                    if(sortIndex != i + 1)
                    {
                        sortIndex = i + 1;
                        pointer.SetSiblingIndex(sortIndex);
                    }
                }
            }
        }

        /// <summary>
        /// The pointer is moved to the last slot first because Destroy only takes effect later in
        /// the frame. Without that move it would still hold a sibling slot when the row's index is
        /// set.
        /// </summary>
        public void OnEndSortCommandList()
        {
            pointer.SetAsLastSibling();
            Destroy(pointer.gameObject);

            sortCommand.gameObject.SetActive(true);
            sortCommand.transform.SetSiblingIndex(sortIndex);

            // Row and data are inserted at the same index, which restores the parallel order.
            commandEditors.Insert(sortIndex, sortCommand);
            this.eventData.commands.Insert(sortIndex, sortCommand.commandData);

            isSortCommand = false;
        }
    }
}
