/*
 * Shows and edits the main condition of an event, the one at conditions[0]. Init and Reload set
 * the label through M4ConditionStringFormat. Clicking the button opens a ConditionDialog in a
 * popup on a deep copy. Only the confirm callback writes the copy back, wrapped in undo records.
 */
using Battlehub.RTCommon;
using Battlehub.UIControls;
using Battlehub.Utils;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace M4Editor.EventEditor
{
    public class MainConditionEditor : MonoBehaviour
    {
        public M4EventData eventData;

        [SerializeField] ConditionOptionTree conditionOptionTree;
        [SerializeField] ConditionDialog conditionDialog;
        //主條件編輯按鈕
        [SerializeField] Button mainConditionButton;
        //主條件文字
        [SerializeField] Text mainConditionText;

        /// <summary>
        /// Requires conditions to hold at least one item, as EventEditor.Init ensures. Null values
        /// become an empty list, although formatters that read values[0] still throw on it.
        /// </summary>
        public void Init()
        {
            if (eventData.conditions[0].values == null)
                eventData.conditions[0].values = new List<string>();

            mainConditionButton.onClick.AddListener(
                OnMainConditionButtonClick);
            mainConditionText.text =
                M4ConditionStringFormat.LabelFormat(eventData.conditions[0]);
        }

        void OnMainConditionButtonClick()
        {
            ConditionDialog dialog = Instantiate(conditionDialog);
            dialog.conditionOptionTree = conditionOptionTree;
            // The dialog edits a deep copy, so pressing cancel leaves the stored condition
            // untouched.
            dialog.conditionData = eventData.conditions[0].DeepClone();
            dialog.Init();
            PopupWindow.Show("觸發行為",
                dialog.transform, "確定", delegate (PopupWindowArgs args)
            {
                var v = Strong.MemberInfo((M4EventData x) => x.conditions);
                // The conditions member is recorded for undo before and after the change. The new
                // list is built and assigned rather than edited in place, so the earlier list
                // object stays unchanged.
                RuntimeUndo.RecordValue(eventData, v);
                var conditions = new List<M4ConditionData>(eventData.conditions);
                conditions[0] = dialog.conditionData;
                eventData.conditions = conditions;
                mainConditionText.text =
                    M4ConditionStringFormat.LabelFormat(eventData.conditions[0]);
                RuntimeUndo.RecordValue(eventData, v);
            }, "取消", delegate (PopupWindowArgs args)
            {
            }, null, null, 530f);
        }

        public void Reload()
        {
            mainConditionText.text =
                M4ConditionStringFormat.LabelFormat(eventData.conditions[0]);
        }
    }
}
