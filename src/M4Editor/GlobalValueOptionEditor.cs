/*
 * Dropdown for global values: the chosen option's enum is written to data.type at init and on each
 * change, before the base rebuilds the child editors. Clear is empty, so switching options trims
 * nothing.
 */
namespace M4Editor
{
    using Battlehub.RTCommon;
    using Battlehub.Utils;
    using UnityEngine;
    using LORNEZO.M4Editor;

    public class GlobalValueOptionEditor : OptionEditor<M4GlobalValueType, GlobalValueContent, GlobalValueContentEditor, GlobalValueOptionNode, GlobalValueOptionData, M4GlobalValueData, GlobalValueOptionEditor>
    {
        protected override void InitOverride()
        {
            data.type = optionNode.options[dropdown.value].optionEnum;
        }

        protected override void OnOptionChanged(int value)
        {
            data.type = optionNode.options[value].optionEnum;
            base.OnOptionChanged(value);
        }

        protected override void Clear()
        {

        }

    }


}
