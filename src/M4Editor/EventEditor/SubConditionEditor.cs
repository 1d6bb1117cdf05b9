/*
 * Manages the additional conditions of an event, those after index 0, as ConditionButtonEditor
 * children of this object. conditionButtonEditors follows conditions[1..] in order: Init and
 * CreateEditor build one child per condition, the add popup appends a condition with its editor,
 * and a child's DeleteEvent removes both. Edits to the conditions list are made on a copy and
 * recorded for undo before and after. Reload rebuilds all children when the counts differ, and
 * otherwise rebinds each child to the condition at its position.
 */
using Battlehub.RTCommon;
using Battlehub.UIControls;
using Battlehub.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace M4Editor.EventEditor
{
    public class SubConditionEditor : MonoBehaviour
    {
        public M4EventData eventData;

        [SerializeField] ConditionOptionTree conditionOptionTree;
        [SerializeField] ConditionDialog conditionDialog;
        [SerializeField] Button addConditionButton;

        [SerializeField] ConditionButtonEditor conditionButtonEditorPrefab;

        public void Init()
        {
            // The loop starts at 1 because index 0 belongs to MainConditionEditor.
            for (int i = 1; i < eventData.conditions.Count; i++)
            {
                CreateEditor(eventData.conditions[i]);
            }
            addConditionButton.onClick.AddListener(OnAddConditionButtonClick);
        }

        void CreateEditor(M4ConditionData conditionData)
        {
            ConditionButtonEditor conditionButtonEditor =
                Instantiate(conditionButtonEditorPrefab);
            // Passing false to SetParent keeps the prefab's local layout values instead of its
            // world position. DeleteEditor is subscribed before Init runs.
            conditionButtonEditor.transform.SetParent(transform, false);
            conditionButtonEditor.eventData = eventData;
            conditionButtonEditor.conditionData = conditionData;
            conditionButtonEditor.DeleteEvent += DeleteEditor;
            conditionButtonEditor.Init();
            conditionButtonEditors.Add(conditionButtonEditor);

        }

        /// <summary>
        /// List.Remove drops the first element equal to conditionData. If none matches, the list
        /// keeps its contents, but the button is still removed and destroyed.
        /// </summary>
        void DeleteEditor(ConditionButtonEditor buttonEditor,
            M4ConditionData conditionData)
        {
            var v = Strong.MemberInfo((M4EventData x) => x.conditions);
            RuntimeUndo.RecordValue(eventData, v);
            var conditions = new List<M4ConditionData>(eventData.conditions);
            conditions.Remove(conditionData);
            eventData.conditions = conditions;
            RuntimeUndo.RecordValue(eventData, v);

            conditionButtonEditors.Remove(buttonEditor);
            Destroy(buttonEditor.gameObject);
        }

        void OnAddConditionButtonClick()
        {
            ConditionDialog dialog = Instantiate(conditionDialog);
            dialog.conditionOptionTree = conditionOptionTree;
            // The dialog edits a fresh condition, and cancel does nothing, so a discarded
            // condition is never added.
            dialog.conditionData = new M4ConditionData();
            dialog.Init();
            PopupWindow.Show("觸發條件", dialog.transform, "確定",
                delegate (PopupWindowArgs args)
                {
                    var v = Strong.MemberInfo((M4EventData x) => x.conditions);
                    RuntimeUndo.RecordValue(eventData, v);
                    var conditions = new List<M4ConditionData>(eventData.conditions);
                    conditions.Add(dialog.conditionData);
                    eventData.conditions = conditions;
                    RuntimeUndo.RecordValue(eventData, v);

                    // The editor is created only after the condition is in the list, so it is
                    // bound to the same object that was added.
                    CreateEditor(dialog.conditionData);
                }, "取消", delegate (PopupWindowArgs args)
                {
                }, null, null, 530f);
        }

        /// <summary>
        /// Holds one editor per condition from index 1 on, in the same order, so editor i matches
        /// conditions[i + 1]. Reload relies on this.
        /// </summary>
        List<ConditionButtonEditor> conditionButtonEditors =
            new List<ConditionButtonEditor>();

        public void Reload()
        {
            //條件數量改變時，重整
            if (conditionButtonEditors.Count + 1 != eventData.conditions.Count)
            {
                foreach (var con in conditionButtonEditors)
                {
                    Destroy(con.gameObject);
                }
                conditionButtonEditors.Clear();

                for (int i = 1; i < eventData.conditions.Count; i++)
                {
                    CreateEditor(eventData.conditions[i]);
                }
            }
            else
            {
                foreach (var con in conditionButtonEditors)
                {
                    // IndexOf gives each editor's position, so editor 0 takes conditions[1] and
                    // editor 1 takes conditions[2].
                    con.conditionData = eventData.conditions[conditionButtonEditors.IndexOf(con) + 1];
                    con.Reload();
                }
            }
        }
    }
}
