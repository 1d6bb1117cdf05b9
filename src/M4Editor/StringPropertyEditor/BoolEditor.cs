/*
 * Edits a boolean stored as text through a Toggle, reading DataValue with Boolean.TryParse and
 * writing "True" or "False" back on each toggle change.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace M4Editor.StringPropertyEditor
{
    public class BoolEditor : PropertyEditor
    {
        [SerializeField]
        bool DefaulValue = true;
        [SerializeField]
        protected Toggle toggle;
        protected override void InitOverride() {
            toggle.onValueChanged.AddListener(OnValueChange);
        
        }

        protected override void SetValue()
        {
        
            bool check;
            // Unparseable text, including null or empty, is replaced with DefaulValue and written
            // back, so DataValue holds a valid boolean from here on.
            if (!Boolean.TryParse(DataValue, out check))
            {
                check = DefaulValue;
                DataValue = check.ToString();
            }

            // Setting isOn fires onValueChanged only when the state changes, which stores the same
            // value again through OnValueChange.
            toggle.isOn = check;
        }

        public void OnValueChange(bool value)
        {
            DataValue = value.ToString();
        }


    }
}
