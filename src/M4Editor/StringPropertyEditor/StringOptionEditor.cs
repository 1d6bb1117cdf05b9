/*
 * Shows the keys of the serialized keyValuePairs as labels and stores the value mapped to the
 * chosen label. This is the same label-to-value scheme the base class uses for its special
 * options. Selection picks the first label whose value equals DataValue, else index 0, and writes
 * that label's value back.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace M4Editor.StringPropertyEditor
{
    public class StringOptionEditor : OptionsEditor
    {
        [SerializeField]
        [HeaderAttribute("Id:UI顯示的選項名稱, Value:字串值")]
        protected StringOptionDictionary keyValuePairs;

        

        protected override void AddOptions()
        {

            dropdown.AddOptions(keyValuePairs.Keys.ToList());


        }

        protected override void SelectOption()
        {
            dropdown.value = 0;
            for (int i = 0; i < dropdown.options.Count; i++)
            {
                // Example: pairs Fast→"2" and Slow→"0.5" with DataValue "0.5" select Slow. Labels
                // are compared by their values, never by their own text.
                if (keyValuePairs[dropdown.options[i].text] == DataValue)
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
                DataValue = keyValuePairs[dropdown.options[value].text];
            }
        }


    }
}
