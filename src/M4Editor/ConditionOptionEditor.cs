/*
 * Dropdown for conditions: the chosen option's enum is written to data.condition at init and on
 * each change, before the base rebuilds the child editors. Unlike the command variant, the change
 * is not wrapped in undo records.
 */
namespace M4Editor
{
    using Battlehub.RTCommon;
    using Battlehub.Utils;
    using UnityEngine;
    using LORNEZO.M4Editor;

    public class ConditionOptionEditor : OptionEditor<M4ConditionType, ConditionContent, ConditionContentEditor, ConditionOptionNode, ConditionOptionData, M4ConditionData, ConditionOptionEditor>
    {
        protected override void InitOverride()
        {
            data.condition = optionNode.options[dropdown.value].optionEnum;
        }

        protected override void OnOptionChanged(int value)
        {
            data.condition = optionNode.options[value].optionEnum;
            base.OnOptionChanged(value);
        }

        /// <summary>
        /// Removes trailing null entries from values, stopping at the first non-null entry from the
        /// end.
        /// </summary>
        protected override void Clear()
        {
            for (int i = data.values.Count - 1; i >= 0; i--)
            {
                if (data.values[i] != null)
                    break;
                data.values.RemoveAt(i);
            }
        }

    }


}
