/*
 * Manages the strip of scene items, with one SceneDataItem per scene kept in a dictionary keyed by
 * scene id. Items are created, selected, renamed, deleted and cleared here. Selecting an item
 * forwards the scene id to M4SceneManager. Renames re-key the dictionary and broadcast the old and
 * new names. Drag sorting takes the dragged item out of the dictionary, tracks a placeholder with
 * the mouse each frame, reinserts the item at the placeholder and reports the old and new sibling
 * indexes to DataManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Battlehub.RTCommon;
using Battlehub.RTHandles;
using M4Editor;

namespace Battlehub.RTEditor
{
    public class SceneWindow : RuntimeEditorWindow
    {
        private static SceneWindow window;
        public static SceneWindow Window
        {
            get
            {
                if (window == null)
                {
                    // FindObjectsOfTypeAll also returns inactive objects and assets, and the
                    // scene-name filter keeps only instances that belong to a loaded scene.
                    window = Resources.FindObjectsOfTypeAll<SceneWindow>().FirstOrDefault(t => t.gameObject.scene.name != null);
                }

                if (window == null)
                {
                    throw new NullReferenceException("No SceneWindow in the scene.");
                }
                return window;
            }
            set
            {
                window = value;
            }
        }

        /// <summary>
        /// 場景字典
        /// </summary>
        [Serializable]
        public class KeyValueSceneDataItem : SerializableDictionary<string, SceneDataItem> { }
        /// <summary>
        /// Keyed by scene id, which also equals the item's Text; rename and sort keep that key in
        /// step.
        /// </summary>
        public KeyValueSceneDataItem sceneDataItemDict = new KeyValueSceneDataItem();
        [SerializeField]
        protected SceneDataItem sceneDataItemPrefab;

        protected SceneDataItem selection;
        public SceneDataItem Selection
        {
            get { return selection; }
            set
            {
                // Re-assigning the current item does nothing; otherwise the previous item is
                // deselected before the new one is marked.
                if (selection != value)
                {
                    if (selection != null)
                    {
                        selection.IsSelected = false;
                    }

                    selection = value;
                    selection.IsSelected = true;
                }
            }
        }

        [SerializeField]
        protected Button addButton;
        [SerializeField]
        protected Button deleteButton;
        [SerializeField]
        protected Button duplicateButton;
        [SerializeField]
        protected Transform Panel;

        private int count;

        // 在第一幀執行前呼叫
        protected override void AwakeOverride()
        {
            base.AwakeOverride();
            Window = this;
        }

        protected void CreateSceneDataItem()
        {
            string sceneName;
            // count persists, so numbers are never reused: if the counter is at 0 and the name
            // ending in 1 exists, the name ending in 2 is chosen.
            do
            {
                count++;
                sceneName = "新場景" + count.ToString();
            }
            while (sceneDataItemDict.ContainsKey(sceneName));
            SceneData sceneData = new SceneData(M4Editor.SceneManager.CurrentEvent, M4Editor.SceneManager.CurrentInteraction, sceneName, null);

            AddSceneDataItem(sceneData);
        }

        /// <summary>
        /// 增加場景
        /// </summary>
        /// <param name="sceneData"></param>
        public void AddSceneDataItem(SceneData sceneData)
        {
            SceneDataItem sceneDataItem = Instantiate(sceneDataItemPrefab);
            sceneDataItem.transform.SetParent(Panel, false);
            sceneDataItem.SceneData = (sceneData);
            sceneDataItem.Text = (sceneData.sceneId);
            sceneDataItem.SelectEvent += SwitchScene;
            sceneDataItem.TextChangeEvent += OnSceneNameChanged;
            sceneDataItem.BeginDragEvent += OnBeginSort;
            // Adding an id that already exists throws, so callers must pass a unique sceneId.
            sceneDataItemDict.Add(sceneDataItem.Text, sceneDataItem);
        }

        /// <summary>
        /// 在切換場景的時候將用到
        /// </summary>
        /// <param name="SceneName"></param>
        public void SwitchScene(string SceneName)
        {
            SwitchScene(sceneDataItemDict[SceneName]);
        }

        protected void SwitchScene(SceneDataItem item)
        {
            this.Selection = item;
            M4SceneManager.ins.OnClickScene(Selection.SceneData.sceneId);
        }

        public void DeleteScene(string sceneID)
        {
            if (sceneDataItemDict.ContainsKey(sceneID))
            {
                sceneDataItemDict[sceneID].Delete();
                sceneDataItemDict.Remove(sceneID);
                if (sceneDataItemDict.Count != 0)
                {
                    // After a deletion the last value in the dictionary becomes the selection.
                    SwitchScene(sceneDataItemDict.Values.Last());
                }
                else
                {
                    // When the last scene is removed, a new scene is created at once and made
                    // current, so a current scene always remains.
                    M4SceneManager.ins.CurSceneID = M4SceneManager.ins.AddNewScene(-1);
                }
            }
        }

        protected void DeleteSelectedItem()
        {
            if (selection == null)
            {
                return;
            }
            DeleteScene(selection.Text);
        }

        protected void OnSceneNameChanged(SceneDataItem item, string oldName, string newName)
        {
            if(oldName == newName)
            {
                return;
            }
            // The name is applied only when IsNameRepeat returns false; otherwise the item's text
            // is put back to the old name.
            if (!SceneReplaceName.IsNameRepeat(newName))
            {
                Debug.LogError("OnSceneNameChanged : " + Method.GetLogValueFormat("oldName", oldName,"newName", newName));
                item.SceneData.sceneId = newName;
                sceneDataItemDict.Remove(oldName);
                sceneDataItemDict.Add(newName, item);
                // Listeners receive a two-element list: the old name first, then the new one.
                List<string> sceneNameArray = new List<string> { oldName, newName };
                NotificationTool.ins.SendData("OnSceneNameChange", sceneNameArray);
            }
            else
            {
                M4EditorManager.ins.ShowMessage("已有相同名稱場景", "確定");
                item.Text = oldName;
            }
        }

        public void Clear()
        {
            // The dictionary is cleared after the loop, because removing entries while enumerating
            // would throw.
            foreach (SceneDataItem item in sceneDataItemDict.Values)
            {
                item.Clear();
                Destroy(item.gameObject);
            }
            sceneDataItemDict.Clear();
        }

        //-----排序功能-----//
        private bool isSortScene;
        private int sortIndex;
        private SceneDataItem sortItem;
        [SerializeField,Header("排序時顯示位置的Prefab")]
        private Transform pointerPrefab;
        private Transform pointer;
        private Vector2 mousePosition;
        private RectTransform rectTransform;
        private Rect rect;
        private const float inputWidth = 40f;

        private void Update()
        {
            if (isSortScene)
            {
                OnSorting();
                if (Input.GetMouseButtonUp(0))
                {
                    OnEndSort();
                }
            }
        }

        //當按下某情境時
        private void OnBeginSort(SceneDataItem item)
        {
            //生翻版去隔開
            sortItem = item;
            // Remembers the starting index for DataManager and removes the item from the
            // dictionary, so OnSorting never matches against the dragged item itself.
            sortIndex = item.transform.GetSiblingIndex();
            sceneDataItemDict.Remove(sortItem.Text);
            sortItem.transform.SetAsLastSibling();
            sortItem.gameObject.SetActive(false);
            pointer = Instantiate(pointerPrefab);
            pointer.SetParent(Panel, false);
            // The placeholder takes the dragged item's old slot, while the hidden item sits at the
            // end.
            pointer.SetSiblingIndex(sortIndex);
            isSortScene = true;
        }

        //當一面選著一面拖曳時，虛擬位置移動
        private void OnSorting()
        {
            mousePosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            rectTransform = Panel.parent.GetComponent<RectTransform>();
            // Outside the parent's horizontal bounds the panel scrolls instead, at a speed
            // proportional to the overshoot (10 units per second per pixel), and no slot is
            // changed that frame.
            if (mousePosition.x < rectTransform.position.x)         //檢查是否超出左界
            {
                Panel.Translate(-Vector3.right * (mousePosition.x - rectTransform.position.x) * 10 * Time.deltaTime);
                return;
            }
            else if(mousePosition.x > rectTransform.position.x + rectTransform.rect.width)  //檢查是否超出又界
            {
                Panel.Translate(-Vector3.right * (mousePosition.x - rectTransform.position.x - rectTransform.rect.width) * 10 * Time.deltaTime);
                return;
            }

            foreach (SceneDataItem item in sceneDataItemDict.Values)
            {
                //檢查滑鼠是否在Item左側
                rectTransform = item.GetComponent<RectTransform>();
                // A band inputWidth pixels wide at the item's left edge, vertically centred on its
                // position.
                rect = new Rect(rectTransform.position.x, rectTransform.position.y - rectTransform.rect.height * 0.5f, inputWidth, rectTransform.rect.height);
                if (rect.Contains(mousePosition))
                {
                    if (pointer.GetSiblingIndex() < item.transform.GetSiblingIndex())
                    {
                        // Because the placeholder itself occupies a lower index, index−1 lands
                        // directly before the item: placeholder at 1 and item at 3 give 2, and the
                        // item shifts back to 3.
                        pointer.SetSiblingIndex(item.transform.GetSiblingIndex() - 1);
                        return;
                    }
                    else
                    {
                        pointer.SetSiblingIndex(item.transform.GetSiblingIndex());
                        return;
                    }
                }
                //檢查滑鼠是否在Item右側
                rect = new Rect(rectTransform.position.x + rectTransform.rect.width - inputWidth, rectTransform.position.y - rectTransform.rect.height * 0.5f, inputWidth, rectTransform.rect.height);
                if (rect.Contains(mousePosition))
                {
                    if (pointer.GetSiblingIndex() < item.transform.GetSiblingIndex())
                    {
                        pointer.SetSiblingIndex(item.transform.GetSiblingIndex());
                        return;
                    }
                    else
                    {
                        pointer.SetSiblingIndex(item.transform.GetSiblingIndex() + 1);
                        return;
                    }
                }
            }
        }

        private void OnEndSort()
        {
            sortItem.gameObject.SetActive(true);
            // Inserting at the placeholder's index pushes the placeholder one further, so the item
            // takes exactly its slot; the placeholder is destroyed afterwards.
            sortItem.transform.SetSiblingIndex(pointer.GetSiblingIndex());
            sceneDataItemDict.Add(sortItem.Text, sortItem);
            Destroy(pointer.gameObject);
            // Passes the original index and the new sibling index so the stored scene order can
            // follow the visual order.
            DataManager.ins.SortScene(sortIndex, sortItem.transform.GetSiblingIndex());
            isSortScene = false;
        }
    }
}
