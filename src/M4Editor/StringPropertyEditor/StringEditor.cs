/*
 * Edits free text through an InputField. SetValue replaces a null or empty DataValue with
 * defaultValue, and each end of edit stores the typed text as it is.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace M4Editor.StringPropertyEditor
{
    public class StringEditor : PropertyEditor
    {
        [SerializeField]
        protected String defaultValue = "";
        [SerializeField]
        private InputField inputField;
       

        protected override void InitOverride()
        {
            inputField.onEndEdit.AddListener(OnEndEdit);
        }

        protected override void SetValue()
        {
            if(dataValue == null||dataValue == "")
                DataValue = defaultValue;
            inputField.text = dataValue;
        }

        protected void OnEndEdit(String value)
        {
            // Empty text is stored as typed, but the next SetValue replaces it with defaultValue.
            DataValue = value;
            
        }
    }
}
