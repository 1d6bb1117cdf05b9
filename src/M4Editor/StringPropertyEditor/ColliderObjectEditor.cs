/*
 * Builds a dropdown of element object ids, limited to elements whose scene object carries an
 * M4ElementColDataComponent. When the edited project uses the AR_Foundation engine, a "Player"
 * entry comes first. Selection prefers an option equal to DataValue, then the last option equal to
 * the runtime-selected object's name, then index 0, and writes that choice back to DataValue.
 */
using M4Editor.Components;

using System;
using System.Collections.Generic;

namespace M4Editor.StringPropertyEditor
{
    public class ColliderObjectEditor: OptionsEditor
    {


       
        protected override void AddOptions()
        {
            M4SceneData sceneData = DataManager.ins.CurrentScene;
            List<String> ObjsIDList = new List<String>();
            if (sceneData != null)
            {

                // "Player" sits inside the scene null check, so it is only offered while a current
                // scene exists.
                if(DataManager.ins.EditM4.arEngine == M4AREngine.AR_Foundation)
                    ObjsIDList.Add("Player");

                if (sceneData.elements != null)
                {

                    foreach (M4ElementData element in sceneData.elements)
                    {
                        
                        // The component check relies on Unity's object-to-bool conversion, so an
                        // element without the component is skipped.
                        if(element.SceneObj.GetComponent<M4ElementColDataComponent>())
                            ObjsIDList.Add(element.object_id);
                    }
                }


            }

            dropdown.AddOptions(ObjsIDList);

        }

        protected override void SelectOption()
        {
            // Example: options [Player, Box], DataValue "Box": index 1 is chosen and the method
            // returns without calling OnOptionChanged directly.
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
            if (dropdown.options.Count > value)
            {
                DataValue = dropdown.options[value].text;
            }
        }


    }
}
