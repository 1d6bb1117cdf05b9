/*
 * Shows one M4ConditionData of an event as a button label. Clicking opens a ConditionDialog in a
 * popup on a deep copy of the condition. Confirming puts the copy into eventData.conditions at the
 * old entry's position, between two undo records; cancelling leaves the data unchanged. Delete is
 * passed to the owner through DeleteEvent.
 */
using System;
using System.Linq.Expressions;
using UnityEngine;
using UnityEngine.UI;
using Battlehub.UIControls;
using Battlehub.RTCommon;
using Battlehub.Utils;
using M4Editor.Entities;
using Battlehub.RTHandles;

namespace M4Editor.EventEditor
{
    public class ConditionButtonEditor : MonoBehaviour
    {
        public event Action<ConditionButtonEditor, M4ConditionData> DeleteEvent;
        public M4EventData eventData;
        public M4ConditionData conditionData;

        [SerializeField]
        private ConditionOptionTree conditionOptionTree;

        [SerializeField]
        private ConditionDialog conditionDialog;

        [SerializeField]
        private Text conditionText;

        [SerializeField]
        private Button conditionButton;

        [SerializeField]
        private Button deleteButton;

        public void Init()
        {
            // values is made non-null before the label is formatted from it.
            if (conditionData.values == null)
            {
                conditionData.values = new System.Collections.Generic.List<string>();
            }
            conditionText.text = M4ConditionStringFormat.LabelFormat(conditionData);
            conditionButton.onClick.AddListener(OnConditionButtonClick);
            deleteButton.onClick.AddListener(OnDelete);
        }

        private void OnConditionButtonClick()
        {
            ConditionDialog dialog = Instantiate(conditionDialog) as ConditionDialog;
            dialog.conditionOptionTree = conditionOptionTree;
            // The dialog edits a deep clone, so its changes reach the event data only when the
            // user confirms.
            dialog.conditionData = conditionData.DeepClone();
            dialog.Init();
            PopupWindow.Show("觸發條件", dialog.transform,
                "確定", args =>
                {
                    var member = Strong.MemberInfo((M4EventData x) => x.conditions);
                    RuntimeUndo.RecordValue(eventData, member);

                    // A copy of the list is changed and assigned back, so the conditions property
                    // is reassigned between the two undo records.
                    System.Collections.Generic.List<M4ConditionData> conditions = new System.Collections.Generic.List<M4ConditionData>(eventData.conditions);
                    // The position is found by reference.
                    conditions[eventData.conditions.FindIndex(x => x == conditionData)] = dialog.conditionData;

                    // The field now points at the new object, so a later edit or delete finds it
                    // in the list by reference.
                    conditionData = dialog.conditionData;
                    eventData.conditions = conditions;
                    conditionText.text = M4ConditionStringFormat.LabelFormat(conditionData);

                    RuntimeUndo.RecordValue(eventData, member);
                },
                "取消", args => { },
                null, null,
                530
                );
        }

        private void OnDelete()
        {
            DeleteEvent(this, conditionData);
        }

        public void Reload()
        {
            conditionText.text = M4ConditionStringFormat.LabelFormat(conditionData);
        }
    }
}
