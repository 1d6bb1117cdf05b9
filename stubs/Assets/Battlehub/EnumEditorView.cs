// Replacement of the Battlehub runtime editor's enum field editor (Battlehub.RTEditor), written from its callers: a dropdown of the
// enum's names; picking one is the user's edit.
using System;
using System.Linq;
using UnityEngine.UI;

namespace Battlehub.RTEditor
{
    public partial class EnumEditor
    {
        public Dropdown Input;
        private Type enumType;

        protected override void AwakeOverride()
        {
            if (Input != null) Input.onValueChanged.AddListener(i => Edit((Enum)Enum.ToObject(enumType, Enum.GetValues(enumType).GetValue(i))));
        }

        protected override void SetInputField(Enum value)
        {
            if (Input == null || value == null) return;
            enumType = value.GetType();
            Input.ClearOptions();
            Input.AddOptions(Enum.GetNames(enumType).ToList());
            Input.SetValueWithoutNotify(Array.IndexOf(Enum.GetValues(enumType), value));
        }
    }
}
