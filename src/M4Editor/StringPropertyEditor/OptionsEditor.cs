/*
 * Base for the dropdown editors. SetValue clears the dropdown, adds the SpecialOption labels
 * first, lets the subclass append its own options, then lets it select one. The listener wired in
 * InitOverride routes every later user pick to the subclass's OnOptionChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


namespace M4Editor.StringPropertyEditor
{

    public abstract class OptionsEditor : PropertyEditor
    {

        [SerializeField]
        protected Dropdown dropdown;
        [HeaderAttribute("特殊選項")]
        [SerializeField]
        protected StringOption SpecialOption = new StringOption();
        protected override void InitOverride()
        {
            dropdown.onValueChanged.AddListener(OnOptionChanged);
        }

        protected override void SetValue()
        {

            // Clearing first makes each SetValue rebuild the list from scratch. The order below
            // puts the special labels at the lowest indices.
            dropdown.ClearOptions();

            List<String> specialOptionList = SpecialOption.Keys.ToList();
            dropdown.AddOptions(specialOptionList);
        
            AddOptions();

            // Runs after AddOptions, because selection searches the options just added.
            SelectOption();

        }
        protected abstract void AddOptions();
        protected abstract void SelectOption();
        protected abstract void OnOptionChanged(int value);


    }
}
