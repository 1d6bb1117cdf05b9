/*
 * Specializes the option dropdown for commands: the enum of the chosen option is stored in
 * data.cmd. OnOptionChanged records cmd, targets and values as one group, then turns undo off
 * while the base rebuilds the child editors, then records the same three again. This brackets the
 * whole switch between two grouped records. Clear trims trailing null entries from targets and
 * values before the new content editors initialize.
 */
namespace M4Editor
{
    using Battlehub.RTCommon;
    using Battlehub.Utils;
    using UnityEngine;
    using LORNEZO.M4Editor;

    public class CommandOptionEditor : OptionEditor<M4CmdType, CommandContent, CommandContentEditor, CommandOptionNode, CommandOptionData, M4CommandData, CommandOptionEditor>
    {
        protected override void InitOverride()
        {
            // Called after the content editor is created, so the initial dropdown selection is
            // written to cmd.
            data.cmd = optionNode.options[dropdown.value].optionEnum;
        }

        protected override void OnOptionChanged(int value)
        {

            var memberCmdInfo = Strong.MemberInfo((M4CommandData x) => x.cmd);
            var memberTargetInfo = Strong.MemberInfo((M4CommandData x) => x.targets);
            var memberValueInfo = Strong.MemberInfo((M4CommandData x) => x.values);

            RuntimeUndo.BeginRecord();
            RuntimeUndo.RecordValue(data, memberCmdInfo);
            RuntimeUndo.RecordValue(data, memberTargetInfo);
            RuntimeUndo.RecordValue(data, memberValueInfo);
            RuntimeUndo.EndRecord();

            // Undo stays off while the base rebuilds, so only the grouped records before and after
            // mark this change.
            RuntimeUndo.Enabled = false;

            data.cmd = optionNode.options[value].optionEnum;
            base.OnOptionChanged(value);

            RuntimeUndo.Enabled = true;

            RuntimeUndo.BeginRecord();
            RuntimeUndo.RecordValue(data, memberCmdInfo);
            RuntimeUndo.RecordValue(data, memberTargetInfo);
            RuntimeUndo.RecordValue(data, memberValueInfo);
            RuntimeUndo.EndRecord();

        }

        protected override void Clear()
        {
            // Walks from the end and stops at the first non-null entry. For example, [a, null, b,
            // null, null] becomes [a, null, b]. Empty strings added as padding count as non-null
            // and are kept.
            for (int i = data.targets.Count - 1; i >= 0; i--)
            {
                if (data.targets[i] != null)
                    break;
                data.targets.RemoveAt(i);
            }

            for (int i = data.values.Count - 1; i >= 0; i--)
            {
                if (data.values[i] != null)
                    break;
                data.values.RemoveAt(i);
            }
        }

        /// <summary>
        /// Forwards to the content editor only when the selected option created one.
        /// </summary>
        public void Reload()
        {
            if (contentEditor != null)
            {
                contentEditor.Reload();
            }
        }
    }


}
