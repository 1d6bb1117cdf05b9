/*
 * Stores one string that is either a video name picked in a VideoEditor or an absolute URL typed
 * in a UrlEditor; a toggle chooses which child is shown. SetValue gives the stored value to both
 * children and turns the toggle on for a well-formed absolute URI. OnSwitchEditor then shows that
 * child and copies its value into DataValue. Any change in either child is written straight
 * through.
 */
using M4Editor.StringPropertyEditor;
using UnityEngine;
using UnityEngine.UI;

namespace M4Editor.StringPropertyEditor
{
    public class VideoUrlEditor : PropertyEditor
    {
        [SerializeField]
        private Toggle switchToggle;

        [SerializeField]
        private VideoEditor videoEditor;

        [SerializeField]
        private UrlEditor urlEditor;

        protected string inputValue;
        protected string InputValue
        {
            get
            {
                return inputValue;
            }
            set
            {
                inputValue = value;
                DataValue = inputValue;
            }
        }

        protected override void InitOverride()
        {
            switchToggle.onValueChanged.AddListener(OnSwitchEditor);
            videoEditor.OnValueChangedEvent += OnChildValueChanged;
            urlEditor.OnValueChangedEvent += OnChildValueChanged;
        }

        protected override void SetValue()
        {
            string storedValue = dataValue;
            videoEditor.Init(storedValue);
            // Both children get the same value, and each applies its own rules to it.
            urlEditor.Init(storedValue);
            if (System.Uri.IsWellFormedUriString(storedValue, System.UriKind.Absolute))
            {
                switchToggle.isOn = true;
            }
            else
            {
                switchToggle.isOn = false;
            }
            // Called directly because setting isOn to its current value does not raise
            // onValueChanged.
            OnSwitchEditor(switchToggle.isOn);
        }

        private void OnChildValueChanged(string value)
        {
            // Whichever child raises its change event, its value becomes DataValue, because both
            // subscriptions stay active.
            InputValue = value;
        }

        private void OnSwitchEditor(bool value)
        {
            if (value)
            {
                // Switching copies the newly shown child's current value into DataValue, so
                // toggling changes the stored string.
                InputValue = urlEditor.DataValue;
                urlEditor.gameObject.SetActive(true);
                videoEditor.gameObject.SetActive(false);
            }
            else
            {
                InputValue = videoEditor.DataValue;
                videoEditor.gameObject.SetActive(true);
                urlEditor.gameObject.SetActive(false);
            }
        }
    }
}
