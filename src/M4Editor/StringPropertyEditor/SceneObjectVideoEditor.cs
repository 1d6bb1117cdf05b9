/*
 * Offers the names of scene objects carrying an M4ModuleSettingVideoComponent or an
 * M4ModuleSettingKeyframeVideoComponent on the object itself, and stores the chosen name, not an
 * id, in DataValue. It raises OnOptionChangedEvent with the object at the same index in
 * VideoObjects. Selection breaks rather than returns on a DataValue match, so OnOptionChanged and
 * the event run at the end of every SelectOption, including when the stored value was found.
 */
using M4Editor.Components;

using System;
using System.Collections.Generic;
using UnityEngine;
namespace M4Editor.StringPropertyEditor
{
    public class SceneObjectVideoEditor : OptionsEditor
    {
        /// <summary>
        /// OnOptionChanged reads this list with the dropdown index.
        /// </summary>
        List<GameObject> VideoObjects = new List<GameObject>();
        public GameObjectEvent OnOptionChangedEvent;
        protected override void AddOptions()
        {
           List<GameObject> allSceneObjs = DataManager.ins.GetAllSceneObjs();
          
            List<String> ObjsIDList = new List<String>();

            foreach (GameObject gameObject in allSceneObjs)
            {
                M4ModuleSettingVideoComponent videoComponent = gameObject.GetComponent<M4ModuleSettingVideoComponent>();
                M4ModuleSettingKeyframeVideoComponent keyframeComponent = gameObject.GetComponent<M4ModuleSettingKeyframeVideoComponent>();
                // Either component qualifies, and an object with both is added once. Unlike the
                // animation editor, only the object itself is checked, not its children.
                if (videoComponent != null || keyframeComponent != null)
                {
                    ObjsIDList.Add(gameObject.name);
                    VideoObjects.Add(gameObject);
                }
                

            }



            dropdown.AddOptions(ObjsIDList);

        }

        protected override void SelectOption()
        {
            // Example: options [Screen, Tv], DataValue "Tv". Index 1 is chosen, the loop breaks,
            // and OnOptionChanged(1) stores "Tv" and passes VideoObjects[1] to the event.
            dropdown.value = 0;
            for (int i = 0; i < dropdown.options.Count; i++)
            {
                if (dropdown.options[i].text == DataValue)
                {
                    dropdown.value = i;
                    break;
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

                if (OnOptionChangedEvent != null)
                {
                    OnOptionChangedEvent.Invoke(VideoObjects[value]);
                }
            }
        }


    }
}
