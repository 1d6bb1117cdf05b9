/*
 * Copies the selected editor objects as hidden GameObject templates and pastes live instances of
 * them into the scene. Copy destroys the previous templates, clones each top-level selected
 * module, element with a transform setting, or frame, removes ExposeToEditor from the clones and
 * deactivates them. GameObjectCopyData keeps each clone together with the source's name and active
 * state. Paste instantiates the templates again, collects every data-bearing object inside them,
 * gives those objects and their events unused ids, adds their data to DataManager.ins.CurrentScene
 * and adds ExposeToEditor back. The templates survive a paste, so one Copy can be pasted
 * repeatedly.
 */
using M4Editor.Components;
using Battlehub.RTCommon;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

namespace M4Editor
{
    /// <summary>
    /// A template clone plus the source's name and activeSelf. Copy builds it while the clone is
    /// still active, so active holds the source's state, which Paste restores.
    /// </summary>
    public class GameObjectCopyData
    {
        public GameObjectCopyData(GameObject gameObject, string name)
        {
            active = gameObject.activeSelf;
            this.gameObject = gameObject;
            this.name = name;
        }

        public bool active;
        public GameObject gameObject;
        /// <summary>
        /// The source object's name, kept because Instantiate gives the clone a name ending in
        /// "(Clone)".
        /// </summary>
        public string name;
    }

    public class ObjectDuplicate1 : MonoBehaviour
    {
        /// <summary>
        /// Hidden, deactivated template clones owned by this component; Copy destroys them before
        /// replacing them.
        /// </summary>
        private List<GameObjectCopyData> copyModules = new List<GameObjectCopyData>();
        private List<GameObjectCopyData> copyElements = new List<GameObjectCopyData>();
        private GameObjectCopyData copyFrame;

        /// <summary>
        /// GameObjects holding module or element components found anywhere inside this paste's
        /// instances, nested ones included.
        /// </summary>
        private List<GameObject> pasteModules = new List<GameObject>();
        private List<GameObject> pasteElements = new List<GameObject>();
        private GameObject pasteFrame;
        /// <summary>
        /// Every pasted data object that gets ExposeToEditor added at the end of Paste.
        /// </summary>
        private List<GameObject> PasteGONoExpose = new List<GameObject>();
        /// <summary>
        /// The pasted frame, modules and elements that receive new ids; the frame's default buttons
        /// are left out.
        /// </summary>
        private List<GameObject> AllPasteGOIgnoreFrameBtn = new List<GameObject>();
        /// <summary>
        /// The default buttons followed by AllPasteGOIgnoreFrameBtn; used for collision checks and
        /// to pass renames to every pasted object.
        /// </summary>
        private List<GameObject> AllPasteGO = new List<GameObject>();
        /// <summary>
        /// Left Control only; Copy wins if C and V go down in the same frame, and CopyPasteLock
        /// blocks both.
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
        /// True when the focused UI object is an InputField, so shortcuts used while editing text
        /// are not taken as object copy or paste.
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
            // Templates from the previous Copy are destroyed so that hidden clones do not pile up
            // across copies.
            if (copyFrame != null)
            {
                GameObject.Destroy(copyFrame.gameObject);
                copyFrame = null;
            }
            foreach (GameObjectCopyData data in copyModules)
            {
                GameObject.Destroy(data.gameObject);
            }
            copyModules.Clear();
            foreach (GameObjectCopyData data in copyElements)
            {
                GameObject.Destroy(data.gameObject);
            }
            copyElements.Clear();

            List<GameObject> selectedObjects = new List<GameObject>();
            selectedObjects.AddRange(RuntimeSelection.gameObjects);  //因為要從裡面移除object，所以將它複製一份出來

            // A selected object lying under another selected object is dropped, because the
            // ancestor's clone already contains it. GetComponentsInChildren includes the root
            // itself, hence the self check.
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


            // Only the top-level selection is cloned, with its whole hierarchy. Checks run in the
            // order module, element, frame; an element without M4TransformSettingComponent and an
            // object with none of the three components are not copied, and a later frame replaces
            // copyFrame.
            foreach (GameObject selectedGo in selectedObjects)
            {
                if (selectedGo.GetComponent<M4ModuleDataComponent>())
                {
                    copyModules.Add(new GameObjectCopyData(GameObject.Instantiate(selectedGo), selectedGo.name));
                }
                else if (selectedGo.GetComponent<M4ElementDataComponent>())
                {
                    if (selectedGo.GetComponent<M4TransformSettingComponent>())
                    {
                        copyElements.Add(new GameObjectCopyData(GameObject.Instantiate(selectedGo), selectedGo.name));
                    }
                }
                else if (selectedGo.GetComponent<M4FrameDataComponent>())
                {
                    copyFrame = new GameObjectCopyData(GameObject.Instantiate(selectedGo), selectedGo.name);
                }
                
            }

            // Removing ExposeToEditor from every object in a template and deactivating it keeps
            // the stored clone out of the runtime editor's exposed objects; Paste adds the
            // component back on its instances. Destroy takes effect at the end of the frame.
            foreach (GameObjectCopyData data in copyModules)
            {
                ExposeToEditor[] exposeToEditors = data.gameObject.GetComponentsInChildren<ExposeToEditor>();
                foreach (var exposed in exposeToEditors)
                {
                    GameObject.Destroy(exposed.gameObject.GetComponent<ExposeToEditor>());
                }
                data.gameObject.SetActive(false);
            }
            foreach (GameObjectCopyData data in copyElements)
            {
                ExposeToEditor[] exposeToEditors = data.gameObject.GetComponentsInChildren<ExposeToEditor>();
                foreach (var exposed in exposeToEditors)
                {
                    GameObject.Destroy(exposed.gameObject.GetComponent<ExposeToEditor>());
                }
                data.gameObject.SetActive(false);
            }
            if (copyFrame != null)
            {
                ExposeToEditor[] exposeToEditors = copyFrame.gameObject.GetComponentsInChildren<ExposeToEditor>();
                foreach (var exposed in exposeToEditors)
                {
                    GameObject.Destroy(exposed.gameObject.GetComponent<ExposeToEditor>());
                }
                copyFrame.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Only the per-paste lists are cleared; the templates stay for later pastes.
        /// </summary>
        private void Paste()
        {
            pasteFrame = null;
            pasteModules.Clear();
            pasteElements.Clear();
            PasteGONoExpose.Clear();
            AllPasteGOIgnoreFrameBtn.Clear();
            AllPasteGO.Clear();

            // Each instance gets the source's active state and original name back. Then every
            // module and element component in its hierarchy, root included, is collected, so
            // nested data objects are pasted and renamed too.
            foreach (GameObjectCopyData data in copyModules)
            {
                GameObject pasteGo = GameObject.Instantiate(data.gameObject);
                pasteGo.SetActive(data.active);
                pasteGo.name = data.name;

                foreach (var element in pasteGo.GetComponentsInChildren<M4ElementDataComponent>())
                {
                    pasteElements.Add(element.gameObject);
                    PasteGONoExpose.Add(element.gameObject);
                }
                foreach (var module in pasteGo.GetComponentsInChildren<M4ModuleDataComponent>())
                {
                    pasteModules.Add(module.gameObject);
                    PasteGONoExpose.Add(module.gameObject);
                }
            }

            // Element templates are expanded the same way as module templates.
            foreach (GameObjectCopyData data in copyElements)
            {
                GameObject pasteGo = GameObject.Instantiate(data.gameObject);
                pasteGo.SetActive(data.active);
                pasteGo.name = data.name;

                foreach (var element in pasteGo.GetComponentsInChildren<M4ElementDataComponent>())
                {
                    pasteElements.Add(element.gameObject);
                    PasteGONoExpose.Add(element.gameObject);
                }
                foreach (var module in pasteGo.GetComponentsInChildren<M4ModuleDataComponent>())
                {
                    pasteModules.Add(module.gameObject);
                    PasteGONoExpose.Add(module.gameObject);
                }
            }

            // The frame is added to AllPasteGOIgnoreFrameBtn before the modules and elements are
            // appended, so it is renamed first.
            if (copyFrame != null)
            {
                pasteFrame = GameObject.Instantiate(copyFrame.gameObject);
                pasteFrame.SetActive(copyFrame.active);
                pasteFrame.name = copyFrame.name;
                AllPasteGOIgnoreFrameBtn.Add(pasteFrame);
                PasteGONoExpose.Add(pasteFrame);

                M4FrameDataComponent frameDataComponent = pasteFrame.GetComponent<M4FrameDataComponent>();
                // Default buttons join AllPasteGO only: they get event renames and see the renames
                // of other objects, but keep their own names.
                foreach (var btn in frameDataComponent.DefaultBtns)
                {
                    if (btn != null)
                    {
                        AllPasteGO.Add(btn);
                        PasteGONoExpose.Add(btn);
                    }
                }

                foreach (var element in pasteFrame.GetComponentsInChildren<M4ElementDataComponent>())
                {
                    if (!frameDataComponent.DefaultBtns.Contains(element.gameObject))   //排除預設的最底下兩個按鈕
                    {
                        pasteElements.Add(element.gameObject);
                        PasteGONoExpose.Add(element.gameObject);
                    }
                }
                foreach (var module in pasteFrame.GetComponentsInChildren<M4ModuleDataComponent>())
                {
                    pasteModules.Add(module.gameObject);
                    PasteGONoExpose.Add(module.gameObject);
                }
            }

            //存放除frame預設按鈕外的物件
            AllPasteGOIgnoreFrameBtn.AddRange(pasteModules);
            AllPasteGOIgnoreFrameBtn.AddRange(pasteElements);
            //存放所有物件
            AllPasteGO.AddRange(AllPasteGOIgnoreFrameBtn);

            M4SceneData sceneData = DataManager.ins.CurrentScene;

            string newName;
            int i;
            // The candidate is the object's name plus "(Clone)", then "(Clone)1", "(Clone)2" and
            // so on while it matches a pasted object's name or ObjectReplaceName.IsNameRepeat
            // reports it; e.g. "Lamp" with "Lamp(Clone)" taken becomes "Lamp(Clone)1". The
            // instance was renamed back to "Lamp" on paste, so it never collides with itself.
            foreach (var go in AllPasteGOIgnoreFrameBtn)
            {
                newName = go.name + "(Clone)";
                i = 1;
                while (IsObjectNameRepeat(newName))
                {
                    newName = go.name + "(Clone)" + i;
                    i++;
                }

                string oldName = go.name;
                foreach (var go2 in AllPasteGO)    //將物件名變動時，會影響到的部分
                {
                    ReplaceObjectName(go2, oldName, newName);
                }
                // The chosen id is written to both the data's object_id and the GameObject name.
                // IsObjectNameRepeat compares GameObject names, so objects renamed later see this
                // one as taken.
                go.GetComponent<M4ObjectDataBase>().ObjectData.object_id = newName;
                go.name = newName;
            }

            // Every pasted object, default buttons included, must carry an M4ObjectDataBase,
            // because GetComponent is used without a null check. Each event id is replaced by a
            // free "(Clone)" variant, and the rename is passed to the events of all pasted
            // objects.
            foreach (var go in AllPasteGO)
            {
                M4ObjectDataBase dataBase = go.GetComponent<M4ObjectDataBase>();
                if (dataBase.EventDatas != null)
                {
                    foreach (var evt in dataBase.EventDatas)
                    {
                        newName = evt.event_id + "(Clone)";
                        i = 1;
                        while (IsEventNameRepeat(newName))
                        {
                            newName = evt.event_id + "(Clone)" + i;
                            i++;
                        }

                        string oldName = evt.event_id;
                        foreach (var go2 in AllPasteGO)    //將物件名變動時，會影響到的部分
                        {
                            ReplaceEventName(go2, oldName, newName);
                        }
                    }
                }
            }

            // A pasted frame replaces the scene frame. The element data of the old frame's default
            // buttons leaves sceneData.elements, the scene gets a new M4FrameData filled by Clone
            // from the pasted frame's data, and the data of the pasted default buttons is
            // appended.
            if (pasteFrame != null)
            {
                if (sceneData.frame != null)
                {
                    if (sceneData.frame.SceneObj != null)
                    {
                        M4FrameDataComponent frameDataComponent = sceneData.frame.SceneObj.GetComponent<M4FrameDataComponent>();
                        foreach (var obj in frameDataComponent.DefaultBtns)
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

                M4FrameDataComponent frameDataComponent2 = pasteFrame.GetComponent<M4FrameDataComponent>();
                M4FrameData newFrameData = new M4FrameData();
                newFrameData.Clone(frameDataComponent2.Data);
                sceneData.frame = newFrameData;
                foreach (var obj in frameDataComponent2.DefaultBtns)
                {
                    if (obj != null)
                    {
                        M4ElementDataComponent dataComponent = obj.GetComponent<M4ElementDataComponent>();
                        if (sceneData.elements == null)
                        {
                            sceneData.elements = new List<M4ElementData>();
                        }
                        sceneData.elements.Add(dataComponent.Data);
                    }
                }
            }

            // Module and element data go in as the components' own Data objects, so the scene data
            // and the pasted components share those objects. Null lists are created first.
            foreach (var obj in pasteModules)
            {
                M4ModuleDataComponent dataComponent = obj.GetComponent<M4ModuleDataComponent>();
                if (sceneData.modules == null)
                {
                    sceneData.modules = new List<M4ModuleData>();
                }
                sceneData.modules.Add(dataComponent.Data);
            }
            foreach (var obj in pasteElements)
            {
                M4ElementDataComponent dataComponent = obj.GetComponent<M4ElementDataComponent>();
                if (sceneData.elements == null)
                {
                    sceneData.elements = new List<M4ElementData>();
                }
                sceneData.elements.Add(dataComponent.Data);
            }
            // Runs last, after the ids are final, and restores ExposeToEditor on pasted data
            // objects whose templates lost it in Copy; objects that already have one are skipped.
            foreach (var go in PasteGONoExpose)
            {
                if (go.GetComponent<ExposeToEditor>() == null)
                {
                    go.AddComponent<ExposeToEditor>();
                }
            }
            return;
        }

        /// <summary>
        /// A candidate is taken if any pasted GameObject, default buttons included, has that name,
        /// or if ObjectReplaceName.IsNameRepeat reports it.
        /// </summary>
        private bool IsObjectNameRepeat(string name)
        {
            foreach (var compare in AllPasteGO)
            {
                if (compare.name == name)
                {
                    return true;
                }
            }

            return ObjectReplaceName.IsNameRepeat(name);
        }

        /// <summary>
        /// Passes the rename to the object's M4ObjectDataBase data; the object must carry that
        /// component.
        /// </summary>
        private void ReplaceObjectName(GameObject gameObject, string oldName, string newName)
        {
            M4ObjectDataBase dataBase = gameObject.GetComponent<M4ObjectDataBase>();
            ObjectReplaceName.ReplaceName(dataBase.ObjectData, oldName, newName);
        }

        /// <summary>
        /// A candidate event id is taken if any event on any pasted object has it, or if
        /// EventReplaceName.IsNameRepeat reports it.
        /// </summary>
        private bool IsEventNameRepeat(string newName)
        {
            foreach (var compare in AllPasteGO)
            {
                M4ObjectDataBase dataBase = compare.GetComponent<M4ObjectDataBase>();
                if (dataBase.EventDatas != null)
                {
                    foreach (var evt in dataBase.EventDatas)
                    {
                        if (evt.event_id == newName)
                        {
                            return true;
                        }
                    }
                }
            }

            return EventReplaceName.IsNameRepeat(newName);
        }

        /// <summary>
        /// Objects whose EventDatas is null are skipped; otherwise each event receives the rename.
        /// </summary>
        private void ReplaceEventName(GameObject gameObject, string oldName, string newName)
        {
            M4ObjectDataBase dataBase = gameObject.GetComponent<M4ObjectDataBase>();
            if (dataBase.EventDatas == null)
                return;
            foreach (var evt in dataBase.EventDatas)
            {
                EventReplaceName.ReplaceName(evt, oldName, newName);
            }
        }
    }
}
