/*
 * Edits a float stored as text that is never below 0. The InputValue setter clamps negatives to 0
 * and writes the result to DataValue. SetValue and OnEndEdit both go through that setter, so
 * loading rewrites DataValue even when it parsed, and every valid edit is stored clamped. After an
 * edit the field always shows dataValue.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Battlehub.RTEditor;

namespace M4Editor.StringPropertyEditor
{
    public class PositiveFloatEditor : PropertyEditor
    {
        [SerializeField]
        protected float defaultValue = 0;
        protected float inputValue = 0;

        protected float InputValue
        {
            set
            {
                inputValue = (value < 0) ? 0 : value;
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

            if (!float.TryParse(DataValue, out inputValue))
            {
                inputValue = defaultValue;
            }
            // Writing through the setter applies the clamp to stored data: "-2.5" becomes "0", and
            // a negative defaultValue is clamped the same way.
            InputValue = inputValue;

            inputField.text = inputValue.ToString();
        }

        protected void OnEndDrag()
        {
            OnEndEdit(inputField.text);
        }

        protected void OnEndEdit(String value)
        {
            if (float.TryParse(value, out inputValue))
            {
                // Example: typing "-3" stores "0". Unparseable text skips this line, leaving
                // DataValue unchanged before the field is reset.
                InputValue = inputValue;
            }
            inputField.text = dataValue;

        }
        private void OnDestroy()
        {
            inputField.onEndEdit.RemoveListener(OnEndEdit);
            dragField.EndDrag.RemoveListener(OnEndDrag);
        }

    }
}
