/*
 * Base for editors of a single string field: Init and Reload push a value into the UI through the
 * subclass's SetValue. The DataValue setter raises the change event only when the value really
 * changes. An optional toggle marks the field as unset; while it is on, the input panel is hidden
 * and the value is null.
 */
using UnityEngine;
using UnityEngine.UI;
using M4Editor;
using System;

namespace M4Editor.StringPropertyEditor
{
    public abstract class PropertyEditor : BaseEditor<string>
    {
        public string DataValue
        {
            get { return dataValue; }
            protected set
            {
                // Null and the empty string count as different values, so turning the toggle on
                // for a field holding "" changes it to null and raises the event.
                if (dataValue != value)
                {
                    dataValue = value;
                    OnValueChanged(value);
                }
            }
        }

        [SerializeField] protected Button deleteButton;
        [SerializeField] protected Toggle enableToggle;
        [SerializeField] protected GameObject inputPanel;
        protected string dataValue;
        public event Action<PropertyEditor> OnDeleteEvent;
        public override void Init(string value, string labelName = null)
        {
            // The field is written directly rather than through DataValue, so Init itself raises
            // no change event.
            dataValue = value;
            if (labelName != null)
            {
                labal.text = labelName;
            }
            if (deleteButton != null)
            {
                deleteButton.onClick.AddListener(Delete);
            }
            if (enableToggle != null)
            {
                // Toggle on means unset, which is shown for null or empty values. The listener is
                // attached only after isOn is set, so Init does not trigger OnToggleChanged.
                if (value == null || value == "")
                {
                    enableToggle.isOn = true;
                    inputPanel.SetActive(false);
                }
                else
                {
                    enableToggle.isOn = false;
                    inputPanel.SetActive(true);
                    SetValue();
                }
                enableToggle.onValueChanged.AddListener(OnToggleChanged);
            }
            else
            {
                SetValue();
            }

            InitOverride();
        }

        public override void Reload(string value)
        {
            dataValue = value;
            // Unlike in Init, the toggle listener is already attached here, so a change of isOn
            // also runs OnToggleChanged.
            if (enableToggle != null)
            {
                if (value == null || value == "")
                {
                    enableToggle.isOn = true;
                    inputPanel.SetActive(false);
                }
                else
                {
                    enableToggle.isOn = false;
                    inputPanel.SetActive(true);
                    SetValue();
                }
            }
            else
            {
                SetValue();
            }
        }

        protected void OnToggleChanged(bool value)
        {
            if (value)
            {
                DataValue = null;
                inputPanel.SetActive(false);
            }
            else
            {
                inputPanel.SetActive(true);
                SetValue();
            }
        }

        public override void Clear()
        {
            DataValue = null;
        }

        protected abstract void InitOverride();
        protected abstract void SetValue();

        protected void Delete()
        {
            // The owner is told first so it can drop this editor from its list; then the editor
            // destroys its own GameObject.
            OnDeleteEvent(this);
            Destroy(this.gameObject);
        }
    }
}
