/*
 * Lists the names of the edited project's global values whose type is one of the serialized
 * valueType entries, and stores the chosen name in DataValue. Matching is by exact name. An
 * unmatched DataValue is replaced by the option at index 0, and with no options at all nothing is
 * written.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace M4Editor.StringPropertyEditor
{
    public class GlobalVariableEditor : OptionsEditor
    {
       [SerializeField]
        List<M4GlobalValueType> valueType;
        protected override void AddOptions()
        {

            
            List<M4GlobalValueData> globalValues = DataManager.ins.EditM4.global_values;
            List<String> options = new List<String>();

            // A null global value list leaves only the special options in the dropdown.
            if (globalValues != null)
            {
                foreach (M4GlobalValueData gv in globalValues)
                {
                    // An empty valueType list filters out every global value. Example: with
                    // valueType holding one type, a global of another type is left out.
                    if (valueType.Contains(gv.type))
                    {
                        options.Add(gv.value_name);
                    }
                }


            }
          
            dropdown.AddOptions(options);
            
        
            

        }

        protected override void SelectOption()
        {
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
