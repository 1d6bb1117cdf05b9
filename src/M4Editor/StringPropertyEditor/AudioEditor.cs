/*
 * Offers "None" followed by DataManager's background music list and sound list, each included only
 * when its serialized flag is set. The chosen entry's text is stored in DataValue. A non-empty
 * DataValue with no matching option is logged and replaced by the option at index 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace M4Editor.StringPropertyEditor
{
    public class AudioEditor : OptionsEditor
    {

        [SerializeField]
        bool bgm = true, sound = true;
      

        protected override void AddOptions()
        {
            List<String> options = new List<String>();
            // Because "None" is always added, the list has at least one entry, so the final
            // OnOptionChanged in SelectOption always has text to write.
            options.Add("None");
            if (bgm)
                options.AddRange(DataManager.ins.GetBGMCorList());


            if (sound)
                options.AddRange(DataManager.ins.GetSoundCorList());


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
            // A match returns earlier, so reaching this line means no option matched. A null or
            // empty DataValue is replaced without a log message.
            if (dropdown.value == 0 &&
               !String.IsNullOrEmpty(DataValue))
                Debug.Log("找不到Audio : " + DataValue);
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
