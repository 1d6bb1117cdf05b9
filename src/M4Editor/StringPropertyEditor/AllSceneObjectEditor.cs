/*
 * Fills a dropdown with the object ids of the current scene's frame, modules and elements, in that
 * order, after any special options the base class adds, and keeps DataValue equal to the chosen
 * id. SelectOption first looks for an option whose text equals DataValue. Failing that, it uses
 * the last option whose text equals the name of the object selected in the runtime editor, or else
 * index 0, and writes that choice back. Later picks by the user reach DataValue through
 * OnOptionChanged.
 */
using M4Editor.Components;

using System;
using System.Collections.Generic;

namespace M4Editor.StringPropertyEditor
{
    public class AllSceneObjectEditor : OptionsEditor
    {
        protected override void AddOptions()
        {
            // With no current scene, nothing is added here and only the special options remain.
            M4SceneData sceneData = DataManager.ins.CurrentScene;
            List<String> ObjsIDList = new List<String>();
            if (sceneData != null)
            {

                if (sceneData.frame is not null)
                {

                    ObjsIDList.Add(sceneData.frame.object_id);

                }
                if (sceneData.modules != null)
                {

                    foreach (M4ModuleData module in sceneData.modules)
                    {
                        ObjsIDList.Add(module.object_id);
                    }
                }
                if (sceneData.elements != null)
                {

                    foreach (M4ElementData element in sceneData.elements)
                    {
                        ObjsIDList.Add(element.object_id);
                    }
                }


            }

            dropdown.AddOptions(ObjsIDList);

        }

        protected override void SelectOption()
        {
            // Example: options [A, B, C], DataValue "X", selected object named "B". No text equals
            // "X", so index 1 stays chosen and OnOptionChanged(1) sets DataValue to "B". A
            // DataValue match returns at once, even after a name match earlier in the loop.
            dropdown.value = 0;
            for (int i = 0; i < dropdown.options.Count; i++)
            {
                if (dropdown.options[i].text == DataValue)
                {
                    dropdown.value = i;
                    return;
                }
                else if (dropdown.options[i].text == Battlehub.RTCommon.RuntimeSelection.activeGameObject.name)
                {
                    dropdown.value = i;
                }
            }
            OnOptionChanged(dropdown.value);
        }

        protected override void OnOptionChanged(int value)
        {
            // An index past the end writes nothing, so an empty dropdown leaves DataValue as it
            // was.
            if (dropdown.options.Count > value)
            {
                DataValue = dropdown.options[value].text;
            }
        }


    }
}
