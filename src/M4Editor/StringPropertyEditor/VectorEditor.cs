/*
 * Edits a vector stored as a comma-separated string, with one FloatEditor child per component.
 * SetValue splits the string into the children. If the string is empty, it sets every child to
 * zero and writes back, for example, 0,0,0 for three children. Any child change joins all child
 * values with commas into DataValue.
 */
using System;
using UnityEngine;

namespace M4Editor.StringPropertyEditor
{
    public class VectorEditor : PropertyEditor
    {
        [SerializeField]
        private FloatEditor[] floatEditors;

        protected string[] inputValue;
        protected string[] InputValue
        {
            get
            {
                return inputValue;
            }
            set
            {
                inputValue = value;

                String splitable = string.Join(",", value);
                DataValue = splitable;
            }
        }

        protected override void InitOverride()
        {
            for (int i = 0; i < floatEditors.Length; i++)
            {
                floatEditors[i].OnValueChangedEvent += OnChildValueChanged;
            }
        }

        protected override void SetValue()
        {
            inputValue = new string[floatEditors.Length];

            string[] s = null;
            // Each part initializes the child at the same index. The loop runs over the parts, so
            // the string must not have more parts than there are children.
            if (DataValue != null && DataValue != "")
            {
                s = DataValue.Split(',');
            }
            if (s != null)
            {
                // In this branch inputValue stays a new array of nulls. OnChildValueChanged fills
                // it from all children on the next change.
                for (int i = 0; i < s.Length; i++)
                {
                    floatEditors[i].Init(s[i]);
                }
            }
            else
            {
                for (int i = 0; i < inputValue.Length; i++)
                {
                    floatEditors[i].Init("0");
                    inputValue[i] = "0";
                }
                String splitable = string.Join(",", inputValue);
                DataValue = splitable;
            }
        }

        private void OnChildValueChanged(string value)
        {
            for (int i = 0; i < inputValue.Length; i++)
            {
                // Every child's current value is read, so the result does not depend on which
                // child changed.
                inputValue[i] = floatEditors[i].DataValue;
            }

            String splitable = string.Join(",", inputValue);
            DataValue = splitable;
        }
    }
}
