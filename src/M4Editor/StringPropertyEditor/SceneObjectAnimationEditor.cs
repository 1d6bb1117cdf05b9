/*
 * Offers the names of scene objects that have an Animation on themselves or a child, and stores
 * the chosen name in DataValue. It raises OnOptionChangedEvent with the object at the same index
 * in AnimationObjects. Selection prefers an exact DataValue match, then the last option named like
 * the runtime-selected object, then index 0. It breaks rather than returns on a match, so
 * OnOptionChanged and the event run at the end of every SelectOption.
 */
using M4Editor.Components;

using System;
using System.Collections.Generic;
using UnityEngine;
namespace M4Editor.StringPropertyEditor
{
    /// <summary>
    /// Serializable so this UnityEvent with a GameObject argument can be stored and wired in the
    /// inspector.
    /// </summary>
    [Serializable]
    public class GameObjectEvent : UnityEngine.Events.UnityEvent<GameObject> { }
    public class SceneObjectAnimationEditor : OptionsEditor
    {
        /// <summary>
        /// OnOptionChanged reads this list with the dropdown index to find the object to pass to
        /// the event.
        /// </summary>
        List<GameObject> AnimationObjects = new List<GameObject>();
        public GameObjectEvent OnOptionChangedEvent;
        protected override void AddOptions()
        {
           List<GameObject> allSceneObjs = DataManager.ins.GetAllSceneObjs();
          
            List<String> ObjsIDList = new List<String>();

            foreach (GameObject gameObject in allSceneObjs)
            {
                // GetComponentInChildren also checks the object itself, so an Animation on the
                // root counts.
                Animation anim = gameObject.GetComponentInChildren<Animation>();
                if (anim != null)
                {
                    ObjsIDList.Add(gameObject.name);
                    AnimationObjects.Add(gameObject);
                }
                

            }



            dropdown.AddOptions(ObjsIDList);

        }

        protected override void SelectOption()
        {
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

                // The event is only invoked when the field holds an event object. Example:
                // choosing index 2 passes AnimationObjects[2].
                if (OnOptionChangedEvent != null)
                {
                    OnOptionChangedEvent.Invoke(AnimationObjects[value]);
                }
            }
        }


    }
}
