/*
 * Lists the clip state names of the Animation component found on a given object or its children,
 * and keeps DataValue equal to the chosen name. ResetOptions supplies that object; until it is
 * called, anim is null and AddOptions adds nothing. An unmatched DataValue becomes the option at
 * index 0, with no fallback to the selected object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace M4Editor.StringPropertyEditor
{
    public class AnimationEditor : OptionsEditor
    {


        Animation anim;
        protected override void AddOptions() 
        {
            if (anim == null)
                return;

            List<String> options = new List<String>();


            // Enumerating an Animation yields one AnimationState per clip it holds.
            foreach (AnimationState state in anim)
            {
                options.Add(state.name);
            }

            dropdown.AddOptions(options);


        }

        protected override void SelectOption()
        {
            dropdown.value = 0;
            for (int i = 0; i < dropdown.options.Count; i++)
            {
                if (dropdown.options[i].text == DataValue)
                {
                    dropdown.value = i;
                    return;
                }
            }
            OnOptionChanged(dropdown.value);
        }


        protected override void OnOptionChanged(int value)
        {
            if (dropdown.options.Count > value)
            {
                DataValue = dropdown.options[value].text;
            }
        }

        public void ResetOptions(GameObject gameObject)
        {
            anim = gameObject.GetComponentInChildren<Animation>();
            // Clearing here also drops the special options the base SetValue adds, so after
            // ResetOptions the list holds only state names. If the object has no Animation, anim
            // becomes null and the list stays empty.
            dropdown.ClearOptions();
            AddOptions();
            SelectOption();
        }
    }
}
