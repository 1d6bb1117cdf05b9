/*
 * Shows the names of the scene objects of the current scene's frame, modules and elements, in that
 * order, while storing the matching object id in DataValue. name_ObjId translates between the two
 * and is rebuilt together with the list in AddOptions, so SelectOption and OnOptionChanged depend
 * on it being filled first. Selection prefers the option whose id equals DataValue, then the last
 * option named like the runtime-selected object, then index 0, and writes the resulting id back.
 */
using M4Editor.Components;

using System;
using System.Collections.Generic;

namespace M4Editor.StringPropertyEditor
{
    public class SceneObjectEditor : OptionsEditor
    {

        /// <summary>
        /// Name-to-id map, cleared on every rebuild. A duplicate object name maps to the last id seen.
        /// </summary>
        Dictionary<String, String> name_ObjId = new Dictionary<String, String>();

        protected override void AddOptions()
        {
            name_ObjId.Clear();
            List<String> ObjsIDList = new List<String>();


            M4SceneData sceneData = DataManager.ins.CurrentScene;
            if (sceneData != null)
            {

                if (sceneData.frame is not null)
                {
                    if (sceneData.frame.object_id != null || sceneData.frame.object_id != "")
                    {
                        // A frame without a scene object is left out of both the list and the map.
                        if (sceneData.frame.SceneObj != null)
                        {
                            // The map is empty at this point, so Add cannot meet an existing key.
                            // Modules and elements use the indexer instead, which overwrites
                            // rather than throws on a repeated name.
                            name_ObjId.Add(sceneData.frame.SceneObj.name, sceneData.frame.object_id);
                            ObjsIDList.Add(sceneData.frame.SceneObj.name);
                        }
                    }
                }
                if (sceneData.modules != null)
                {

                    foreach (M4ModuleData module in sceneData.modules)
                    {
                        name_ObjId[module.SceneObj.name] = module.object_id;
                        ObjsIDList.Add(module.SceneObj.name);
                    }
                }
                if (sceneData.elements != null)
                {

                    foreach (M4ElementData element in sceneData.elements)
                    {
                        // Example: if a module and an element are both named "Cube", "Cube"
                        // appears twice in the list, but both entries map to the element's id.
                        name_ObjId[element.SceneObj.name] = element.object_id;
                        ObjsIDList.Add(element.SceneObj.name);
                    }
                }


            }

            dropdown.AddOptions(ObjsIDList);

        }

        protected override void SelectOption()
        {
            dropdown.value = 0;
            for (int i = 0; i < dropdown.options.Count; i++)
            {
               

                // Example: if name_ObjId["Door"] is "obj_7", the option "Door" is chosen when
                // DataValue is "obj_7".
                if (name_ObjId[dropdown.options[i].text] == DataValue)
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
            if (dropdown.options.Count > value)
            {
                // Stores the id for the chosen name, the reverse of the lookup in SelectOption.
                DataValue = name_ObjId[dropdown.options[value].text];

            }
        }


    }
}
