/*
 * Edits a float stored as text through an InputField, and also commits when a drag on the
 * DragField ends by re-reading the field's text. SetValue writes DataValue back only when it fails
 * to parse, replacing it with defaultValue. OnEndEdit stores parsed input, then always rewrites
 * the field from dataValue, so invalid text is replaced by the stored value.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Battlehub.RTEditor;

namespace M4Editor.StringPropertyEditor
{
    public class FloatEditor : PropertyEditor
    {
        [SerializeField]
        protected float defaultValue = 0;
        protected float inputValue = 0;

        protected float InputValue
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
           
            // float.TryParse uses the current culture. On failure it sets inputValue to 0 before
            // the default is applied on the next line.
            if (!float.TryParse(DataValue, out inputValue))
            {
              
                InputValue = defaultValue;
            }
          

            inputField.text = inputValue.ToString();
        }

        protected void OnEndDrag()
        {
            // Commits whatever text the field holds when a drag ends, through the same path as
            // typed edits.
            OnEndEdit(inputField.text);
        }

        protected void OnEndEdit(String value)
        {
            // The comparison is against the raw typed text. So "1.50" with a stored "1.5" still
            // commits, and ToString stores it as "1.5".
            if (float.TryParse(value, out inputValue) && value != dataValue)
            {
               DataValue = inputValue.ToString();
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
