using System;
using System.Collections.Generic;

namespace M4Editor.StringPropertyEditor
{
    public class ElementObjectEditor : OptionsEditor
    {
        /// <summary>
        /// Maps display names to object ids. It is never cleared; a second rebuild or two elements
        /// with the same name overwrite the earlier entry for that name.
        /// </summary>
        protected StringOption NameToId = new StringOption();
        protected override void AddOptions()
        {
            M4SceneData sceneData = DataManager.ins.CurrentScene;
            List<String> ObjsIDList = new List<String>();
            if (sceneData != null)
            {
                if (sceneData.elements != null)
                {
                    foreach (M4ElementData element in sceneData.elements)
                    {
                        NameToId[element.SceneObj.name] = element.object_id;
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
                // The stored value is an id but the options are names, so the name is mapped to its id.
                if (NameToId[dropdown.options[i].text] == DataValue)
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
           
                // Stores the id of the chosen name, not the name shown.
                DataValue = NameToId[dropdown.options[value].text];
                
            }
        }


    }
}
