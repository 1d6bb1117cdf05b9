/*
 * Edits an integer stored as text, committing on end of edit and when a drag on the DragField
 * ends. SetValue keeps a parseable DataValue as it is and replaces anything else with
 * defaultValue. Unlike the float editors, a valid edit is stored as the exact typed text rather
 * than a re-formatted number. The field is only rewritten when parsing fails.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Battlehub.RTEditor;

namespace M4Editor.StringPropertyEditor
{
    public class IntEditor : PropertyEditor
    {
        [SerializeField]
        protected int defaultValue = 0;
        private int inputValue = 0;

        protected int InputValue
        {

            set
            {

                inputValue = value;
                DataValue = value.ToString();

            }
            get
            {
                return inputValue;

            }
        }

        [SerializeField]
        private InputField inputField;
        [SerializeField]
        protected DragField dragField;
        protected override void InitOverride()
        {
            inputField.onEndEdit.AddListener(OnEndEdit);
            dragField.EndDrag.AddListener(OnEndDrag);
        }

        protected override void SetValue()
        {
           
            // Text outside the int range, such as "3000000000", also fails TryParse and falls back
            // to defaultValue.
            if (!int.TryParse(DataValue, out inputValue))
            {
                InputValue = defaultValue;
            }

            inputField.text = inputValue.ToString();
        }

        protected void OnEndDrag()
        {
            OnEndEdit(inputField.text);
        }

        protected void OnEndEdit(String value)
        {
            
            if (int.TryParse(value, out inputValue))
            {
                // Example: typing "007" parses as 7, but "007" itself is what gets stored, because
                // DataValue takes the raw text.
                if (value != dataValue)
                {
                    DataValue = value;
                }
            }
            else
                inputField.text = dataValue;

        }
        private void OnDestroy()
        {
            inputField.onEndEdit.RemoveListener(OnEndEdit);
            dragField.EndDrag.RemoveListener(OnEndDrag);
        }

    }
}
