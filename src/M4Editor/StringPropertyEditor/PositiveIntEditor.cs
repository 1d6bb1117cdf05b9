/*
 * Edits an integer stored as text with a floor of 1. The InputValue setter raises anything below 1
 * to 1 and writes the result to DataValue. SetValue and OnEndEdit both go through that setter, so
 * loading always rewrites DataValue. After an edit the field is reset to dataValue, so invalid or
 * clamped input shows the stored value.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Battlehub.RTEditor;

namespace M4Editor.StringPropertyEditor
{
    public class PositiveIntEditor : PropertyEditor
    {
        [SerializeField]
        protected int defaultValue = 0;
        protected int inputValue = 0;

        protected int InputValue
        {

            set
            {

                // Zero counts as too small: 0 and -5 both become 1, and so does a defaultValue of
                // 0 used after a failed parse.
                inputValue = (value < 1) ? 1 : value;
                DataValue = inputValue.ToString();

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

            if (!int.TryParse(DataValue, out inputValue))
            {
                inputValue = defaultValue;
            }
            InputValue = inputValue;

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
                InputValue = inputValue;
            }
            // Runs even when parsing failed, so text like "4a" is replaced by dataValue.
            inputField.text = dataValue;

        }
        private void OnDestroy()
        {
            inputField.onEndEdit.RemoveListener(OnEndEdit);
            dragField.EndDrag.RemoveListener(OnEndDrag);
        }

    }
}
