/*
 * Edits a float stored as text, clamped to the public min–max range by the InputValue setter
 * before it is written to DataValue. SetValue falls back to defaultValue when DataValue does not
 * parse, then stores the clamped result, so loading always rewrites DataValue. OnEndEdit applies
 * the same clamp to typed or dragged input, then shows dataValue in the field.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Battlehub.RTEditor;
namespace M4Editor.StringPropertyEditor
{
    public class RangeFloatEditor : PropertyEditor
    {
        [SerializeField]
        private float defaultValue;
        /// <summary>
        /// Only max has an initializer, so min starts at 0. With these defaults, 150 is stored as
        /// "100" and -3 as "0".
        /// </summary>
        public float min, max = 100;
        protected float inputValue = 0;

        protected float InputValue
        {
            set
            {
                inputValue = Mathf.Clamp(value, min, max);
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
                // A serialized defaultValue outside min–max is clamped like any other value on the
                // next line.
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

            if (float.TryParse(value, out inputValue))
            {
                InputValue = inputValue;
            }
            // Runs whether or not parsing succeeded, so unparseable text is replaced by dataValue.
            inputField.text = dataValue;

        }
        private void OnDestroy()
        {
            inputField.onEndEdit.RemoveListener(OnEndEdit);
            dragField.EndDrag.RemoveListener(OnEndDrag);
        }

    }
}
