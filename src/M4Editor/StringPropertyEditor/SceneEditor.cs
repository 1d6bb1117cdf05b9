/*
 * Lists DataManager's scene names after the special options and stores the chosen name in
 * DataValue. An unmatched name is replaced by the option at index 0, and an empty list leaves
 * DataValue unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace M4Editor.StringPropertyEditor
{
    public class SceneEditor : OptionsEditor
    { 
        protected override void AddOptions()
        {

            dropdown.AddOptions(DataManager.ins.GetSceneNameList());


        }

        protected override void SelectOption()
        {
            // Resetting to 0 first makes index 0 the fallback when no option text equals
            // DataValue.
            dropdown.value = 0;
            for (int i = 0; i < dropdown.options.Count; i++)
            {
                if (dropdown.options[i].text == DataValue)
                {
                    dropdown.value = i;
                    return;
                }
            }
            OnOptionChanged(dropdown.value);
        }

        protected override void OnOptionChanged(int value)
        {
            if (dropdown.options.Count > value)
            {
                DataValue = dropdown.options[value].text;
            }
        }

    }
}
