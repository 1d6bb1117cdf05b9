/*
 * Dropdown of the video names from DataManager.ins.GetVideoCorList. The chosen option's text is
 * stored as DataValue.
 */
using UnityEngine;

namespace M4Editor.StringPropertyEditor
{
    public class VideoEditor : OptionsEditor
    {
        protected override void AddOptions()
        {
            dropdown.AddOptions(DataManager.ins.GetVideoCorList());
        }

        /// <summary>
        /// Selects the option whose text equals the stored value. If none matches, the first option
        /// is selected and written back through OnOptionChanged. With an empty list, index 0 is out
        /// of range and DataValue stays unchanged.
        /// </summary>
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
