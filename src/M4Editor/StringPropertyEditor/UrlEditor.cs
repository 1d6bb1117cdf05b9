/*
 * Edits a URL string in an input field. From the user it accepts only empty text or a well-formed
 * absolute URI.
 */
using UnityEngine;
using UnityEngine.UI;

namespace M4Editor.StringPropertyEditor
{
    public class UrlEditor : PropertyEditor
    {
        [SerializeField]
        private InputField inputField;

        [SerializeField]
        protected string defaultValue = "";

        protected override void InitOverride()
        {
            inputField.onEndEdit.AddListener(OnEndEdit);
        }

        /// <summary>
        /// A stored value that is empty or not an absolute URI is replaced with defaultValue before
        /// it is shown.
        /// </summary>
        protected override void SetValue()
        {
            if (dataValue == null || dataValue == "" ||
                !System.Uri.IsWellFormedUriString(dataValue, System.UriKind.Absolute))
            {
                DataValue = defaultValue;
            }

            inputField.text = dataValue;
        }

        protected void OnEndEdit(string value)
        {
            if (System.Uri.IsWellFormedUriString(value, System.UriKind.Absolute) || value == "")
            {
                DataValue = value;
                return;
            }
            // Rejected input is undone by putting the last accepted value back in the field.
            inputField.text = dataValue;
        }
    }
}
