/*
 * Edits an integer stored as text, kept within min–max by Mathf.Clamp in the InputValue setter,
 * which is the only place DataValue is written. Loading parses DataValue or uses defaultValue,
 * then stores the clamped number, so out-of-range stored text is corrected at once. Edits are
 * parsed, clamped and stored the same way, and the field then shows dataValue.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Battlehub.RTEditor;
namespace M4Editor.StringPropertyEditor
{
    public class RangeIntEditor : PropertyEditor
    {
        [SerializeField]
        private int defaultValue;
        /// <summary>
        /// min defaults to 0 and max to 100, so typing 250 stores "100" and typing -7 stores "0".
        /// </summary>
        public int min, max = 100;
        protected int inputValue = 0;

        protected int InputValue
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
            // Runs whether or not parsing succeeded, so text like "12x" is replaced by dataValue.
            inputField.text = dataValue;

        }
        private void OnDestroy()
        {
            inputField.onEndEdit.RemoveListener(OnEndEdit);
            dragField.EndDrag.RemoveListener(OnEndDrag);
        }

    }
}
