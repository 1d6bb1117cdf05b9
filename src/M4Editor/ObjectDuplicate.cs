/*
 * Copies the selected editor objects as data and pastes them into the current scene's data. Copy
 * keeps JSON deep copies of the data components found under the top-level selected objects, sorted
 * into modules, frame buttons, loose elements and one frame. Paste copies those again, gives
 * object and event ids a "(Clone)" suffix, writes the copies into DataManager.ins.CurrentScene and
 * reloads the scene, then selects the rebuilt objects one frame later. The copy buffers persist
 * after a paste, so one Copy can be pasted several times.
 */
using M4Editor.Components;
using Battlehub.RTCommon;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace M4Editor
{
    public class ObjectDuplicate : MonoBehaviour
    {
        /// <summary>
        /// Copied element data whose GameObject sits under an M4FrameDataComponent; these keep
        /// their object_id on paste and stand in for the frame's buttons.
        /// </summary>
        private List<M4ElementData> copyFrameBtn = new List<M4ElementData>();
        private List<M4ModuleData> copyModules = new List<M4ModuleData>();
        private List<M4ElementData> copyElements = new List<M4ElementData>();
        /// <summary>
        /// Only one frame is held; a later frame in the same Copy overwrites an earlier one.
        /// </summary>
        private M4FrameData copyFrame;

        /// <summary>
        /// Rebuilt on each Paste from the copy buffers, so repeated pastes never share data objects
        /// with the buffers or with each other.
        /// </summary>
        private List<M4ElementData> pasteFrameBtn = new List<M4ElementData>();
        private List<M4ModuleData> pasteModules = new List<M4ModuleData>();
        private List<M4ElementData> pasteElements = new List<M4ElementData>();
        private M4FrameData pasteFrame;
        /// <summary>
        /// Paste entries that get a new object_id: the frame, modules and loose elements, but not
        /// frame buttons.
        /// </summary>
        private List<M4ObjectData> AllPasteGOIgnoreFrameBtn = new List<M4ObjectData>();
        /// <summary>
        /// Every pasted entry, frame buttons included; used for id collision checks, for passing
        /// renames, for event renaming and for selection.
        /// </summary>
        private List<M4ObjectData> AllPasteGO = new List<M4ObjectData>();
        /// <summary>
        /// Only the left Control key counts; if C and V go down in the same frame only Copy runs,
        /// and CopyPasteLock blocks both.
        /// </summary>
        private void Update()
        {
            if (M4EditorManager.CopyPasteLock)
                return;
            if (Input.GetKey(KeyCode.LeftControl))
            {
                if (Input.GetKeyDown(KeyCode.C))//Ctrl + C
                {
                    if (!IsForcusInputField())
                    {
                        Copy();
                    }
                }
                else if (Input.GetKeyDown(KeyCode.V))//Ctrl + V
                {
                    if (!IsForcusInputField())
                    {
                        Paste();
                    }
                }
            }
        }

        /// <summary>
        /// True when the UI focus is an InputField, so Ctrl+C or Ctrl+V typed into a text field is
        /// left to the field instead of duplicating objects.
        /// </summary>
        private bool IsForcusInputField()
        {
            if ((EventSystem.current.currentSelectedGameObject != null) && EventSystem.current.currentSelectedGameObject.GetComponent<InputField>())
            {
                return true;
            }
            return false;
        }

        private void Copy()
        {
            copyFrame = null;
            copyFrameBtn.Clear();
            copyModules.Clear();
            copyElements.Clear();

            List<GameObject> selectedObjects = new List<GameObject>();
            selectedObjects.AddRange(RuntimeSelection.gameObjects);  //因為要從裡面移除object，所以將它複製一份出來

            // Drops any selected object lying under another selected object, because walking the
            // ancestor's hierarchy already reaches it; e.g. selecting parent A and its child B
            // leaves only A. GetComponentsInChildren includes the object itself, hence the self
            // check.
            foreach (var selectedGo in RuntimeSelection.gameObjects)
            {
                ExposeToEditor[] exposeToEditors = selectedGo.GetComponentsInChildren<ExposeToEditor>();
                foreach (var exposed in exposeToEditors)
                {
                    if (exposed.gameObject != selectedGo)   //多選時，將被選項中的其子物件清除出去，避免被clone兩次。
                    {
                        if (selectedObjects.Contains(exposed.gameObject))
                        {
                            selectedObjects.Remove(exposed.gameObject);
                        }
                    }
                }
            }

            // Each ExposeToEditor in a kept hierarchy, root included, is copied as its own entry,
            // so a module's child elements become separate entries.
            foreach (var selectedObj in selectedObjects)
            {
                ExposeToEditor[] exposeToEditors = selectedObj.GetComponentsInChildren<ExposeToEditor>();
                foreach (var exposed in exposeToEditors)
                {
                    CopyData(exposed.gameObject);
                }
            }
        }

        //Frame，分成兩種，直接複製的Frame和btn這邊的Frame。

        private void CopyData(GameObject go)
        {
            // Files one object's data into exactly one list, checked as module first, then
            // element, then frame; an object with none of these components is skipped. Each copy
            // is a JsonUtility round trip, a deep copy of the serialized fields, so later edits to
            // the scene object leave the buffer unchanged.
            M4ModuleDataComponent moduleDataComponent = go.GetComponent<M4ModuleDataComponent>();
            if (moduleDataComponent != null)
            {
                M4ModuleData newCopy = new M4ModuleData();
                newCopy = JsonUtility.FromJson<M4ModuleData>(JsonUtility.ToJson(moduleDataComponent.Data));
                copyModules.Add(newCopy);
                return;
            }

            M4ElementDataComponent elementDataComponent = go.GetComponent<M4ElementDataComponent>();
            if (elementDataComponent != null)
            {
                // GetComponentInParent checks the object itself and all its ancestors, so an
                // element anywhere below a frame counts as a frame button.
                if (go.GetComponentInParent<M4FrameDataComponent>())  //如果父層有M4FrameDataComponent的物件
                {
                    M4ElementData newCopy = new M4ElementData();
                    newCopy = JsonUtility.FromJson<M4ElementData>(JsonUtility.ToJson(elementDataComponent.Data));
                    copyFrameBtn.Add(newCopy);
                }
                else
                {

                    M4ElementData newCopy = new M4ElementData();
                    newCopy = JsonUtility.FromJson<M4ElementData>(JsonUtility.ToJson(elementDataComponent.Data));
                    copyElements.Add(newCopy);
                }
                return;
            }

            // Every frame found replaces copyFrame, so with several frames selected only the last
            // one visited is kept.
            M4FrameDataComponent frameDataComponent = go.GetComponent<M4FrameDataComponent>();
            if (frameDataComponent != null)
            {
                copyFrame = new M4FrameData();
                string json = JsonUtility.ToJson(frameDataComponent.Data);
                copyFrame = JsonUtility.FromJson<M4FrameData>(json);
                return;
            }
        }

        /// <summary>
        /// Clears only the previous paste's lists; the copy buffers stay intact.
        /// </summary>
        private void Paste()
        {
            pasteFrame = null;
            pasteFrameBtn.Clear();
            pasteModules.Clear();
            pasteElements.Clear();
            AllPasteGOIgnoreFrameBtn.Clear();
            AllPasteGO.Clear();

            // The frame is re-copied through JSON like the other entries and placed first in both
            // lists, so it is renamed first.
            if (copyFrame != null)
            {
                pasteFrame = new M4FrameData();
                string json = JsonUtility.ToJson(copyFrame);
                pasteFrame = JsonUtility.FromJson<M4FrameData>(json);
                AllPasteGOIgnoreFrameBtn.Add(pasteFrame);
                AllPasteGO.Add(pasteFrame);
            }

            // Frame buttons go into AllPasteGO only, so they take part in renames of other entries
            // but keep their own object_id.
            foreach (var data in copyFrameBtn)
            {
                M4ElementData newCopy = new M4ElementData();
                newCopy = JsonUtility.FromJson<M4ElementData>(JsonUtility.ToJson(data));
                pasteFrameBtn.Add(newCopy);
                AllPasteGO.Add(newCopy);
            }

            foreach (var data in copyModules)
            {
                M4ModuleData newCopy = new M4ModuleData();
                newCopy = JsonUtility.FromJson<M4ModuleData>(JsonUtility.ToJson(data));
                pasteModules.Add(newCopy);
                AllPasteGOIgnoreFrameBtn.Add(newCopy);
                AllPasteGO.Add(newCopy);
            }
            foreach (var data in copyElements)
            {

                M4ElementData newCopy = new M4ElementData();
                newCopy = JsonUtility.FromJson<M4ElementData>(JsonUtility.ToJson(data));
                pasteElements.Add(newCopy);
                AllPasteGOIgnoreFrameBtn.Add(newCopy);
                AllPasteGO.Add(newCopy);
            }

            M4SceneData sceneData = DataManager.ins.CurrentScene;

            string newName;
            int i;
            // Each entry takes the first free id: "Door" becomes "Door(Clone)", or "Door(Clone)1",
            // "Door(Clone)2" and so on while the candidate matches a pasted entry or
            // ObjectReplaceName.IsNameRepeat reports it. The while loop ends only once a free name
            // is found.
            foreach (var data in AllPasteGOIgnoreFrameBtn)
            {
                newName = data.object_id + "(Clone)";
                i = 1;
                while (IsObjectNameRepeat(newName))
                {
                    newName = data.object_id + "(Clone)" + i;
                    i++;
                }

                string oldName = data.object_id;
                foreach (var go in AllPasteGO)    //將物件名變動時，會影響到的部分
                {
                    ReplaceObjectName(go, oldName, newName);
                }
            }


            // Events are renamed the same way on all pasted entries, frame buttons included; each
            // new event id is passed to the events of every pasted entry.
            foreach (var data in AllPasteGO)
            {
                if (data.events != null)
                {
                    foreach (var evt in data.events)
                    {
                        newName = evt.event_id + "(Clone)";
                        i = 1;
                        while (IsEventNameRepeat(newName))
                        {
                            newName = evt.event_id + "(Clone)" + i;
                            i++;
                        }

                        string oldName = evt.event_id;
                        foreach (var go in AllPasteGO)    //將物件名變動時，會影響到的部分
                        {
                            ReplaceEventName(go, oldName, newName);
                        }
                    }
                }
            }

            // A pasted frame replaces the scene's frame. The element data of the old frame's
            // default buttons is first removed from sceneData.elements, and then the pasted frame
            // and its copied buttons are added. If the old frame has no SceneObj, its buttons'
            // data stays in the list.
            if (pasteFrame != null)
            {
                if (sceneData.frame != null)
                {
                    if (sceneData.frame.SceneObj != null)
                    {
                        foreach (var obj in sceneData.frame.SceneObj.GetComponent<M4FrameDataComponent>().DefaultBtns)
                        {
                            if (obj != null)
                            {
                                M4ElementDataComponent dataComponent = obj.GetComponent<M4ElementDataComponent>();
                                sceneData.elements.Remove(dataComponent.Data);
                            }
                        }
                    }
                    sceneData.frame = null;
                }
                sceneData.frame = pasteFrame;

                foreach (var data in pasteFrameBtn)
                {
                    if (sceneData.elements == null)
                    {
                        sceneData.elements = new List<M4ElementData>();
                    }
                    sceneData.elements.Add(data);
                }
            }
            else
            {
                // Without a frame, each pasted button replaces the first scene element with the
                // same object_id, which it still has because frame buttons are never renamed; a
                // button with no match is not added.
                if (sceneData.elements != null)
                {
                    foreach (var data in pasteFrameBtn)
                    {
                        for (int i2 = 0; i2 < sceneData.elements.Count; i2++)
                        {
                            if (sceneData.elements[i2].object_id == data.object_id) //如果沒有多按鈕複製(也就是沒按多場景引用)，因為列表裡已有按鈕，所以為替換。
                            {
                                sceneData.elements[i2] = data;
                                break;
                            }
                        }
                    }
                }
            }

            // Null lists are created before modules and loose elements are appended.
            if (sceneData.modules == null)
            {
                sceneData.modules = new List<M4ModuleData>();
            }
            foreach (var data in pasteModules)
            {
                sceneData.modules.Add(data);
            }

            if (sceneData.elements == null)
            {
                sceneData.elements = new List<M4ElementData>();
            }
            foreach (var data in pasteElements)
            {
                sceneData.elements.Add(data);
            }

            // The scene is rebuilt from its data so the pasted entries get scene objects; the
            // selection step runs as a coroutine that reads SceneObj one frame later.
            M4SceneManager.ins.LoadScene(sceneData.scene_id);
            StartCoroutine(SelectPasteObject());
        }

        IEnumerator SelectPasteObject()
        {
            yield return 0;
            List<Object> selectedObjects = new List<Object>();

            foreach (var obj in AllPasteGO)
            {
                if (obj.SceneObj != null)
                {
                    selectedObjects.Add(obj.SceneObj);
                }
            }
            // Entries without a SceneObj are skipped and the first one found becomes the active
            // object; if none has one, the selection is left as it was.
            if (selectedObjects.Count > 0)
            {
                RuntimeSelection.Select(selectedObjects[0], selectedObjects.ToArray());
            }
        }



        /// <summary>
        /// A candidate id is taken if any pasted entry, frame buttons included, already has it, or
        /// if ObjectReplaceName.IsNameRepeat reports it.
        /// </summary>
        private bool IsObjectNameRepeat(string newName)
        {
            foreach (var compare in AllPasteGO)
            {
                if (compare.object_id == newName)
                {
                    return true;
                }
            }

            return ObjectReplaceName.IsNameRepeat(newName);
        }

        private void ReplaceObjectName(M4ObjectData objData, string oldName, string newName)
        {
            ObjectReplaceName.ReplaceName(objData, oldName, newName);
        }

        /// <summary>
        /// A candidate event id is taken if any event of any pasted entry has it, or if
        /// EventReplaceName.IsNameRepeat reports it; entries with null events are skipped.
        /// </summary>
        private bool IsEventNameRepeat(string name)
        {
            foreach (var compare in AllPasteGO)
            {
                if (compare.events != null)
                {
                    foreach (var evt in compare.events)
                    {
                        if (evt.event_id == name)
                        {
                            return true;
                        }
                    }
                }
            }

            return EventReplaceName.IsNameRepeat(name);
        }

        /// <summary>
        /// Passes the rename to each of the entry's events; an entry with null events is left
        /// alone.
        /// </summary>
        private void ReplaceEventName(M4ObjectData objData, string oldName, string newName)
        {
            if (objData.events != null)
            {
                foreach (var evt in objData.events)
                {
                    EventReplaceName.ReplaceName(evt, oldName, newName);
                }
            }
        }
    }
}
