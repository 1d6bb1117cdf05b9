/*
 * Lists the navigation images of the edited M4 as editor rows, one NaviImageDataEditor for each
 * entry of imageDatas. Init builds rows for the existing entries, and AddImageData appends a new
 * entry with a unique name. A row's DeleteEvent removes its scene quad, its data and the row
 * itself.
 */
using Battlehub.RTCommon;
using Battlehub.UIControls;
using M4Editor;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace M4Editor
{
    public class NaviDataDialog : MonoBehaviour
    {
        [SerializeField]
        NaviImageDataEditor naviImageDataEditorPrefab;
        [SerializeField]
        Transform panel;

        [HideInInspector]
        public List<M4NaviImageData> imageDatas;

        /// <summary>
        /// Rows made by CreateEditor, kept in step with deletions.
        /// </summary>
        List<NaviImageDataEditor> Editors = new List<NaviImageDataEditor>();

        public void Init()
        {
            // A null list is replaced by an empty one, so AddImageData can append to it.
            if (imageDatas == null)
            {
                imageDatas = new List<M4NaviImageData>();
            }

            foreach (M4NaviImageData data in imageDatas)
            {
                CreateEditor(data);
            }
        }

        void CreateEditor(M4NaviImageData data)
        {
            NaviImageDataEditor editor = Instantiate(naviImageDataEditorPrefab);
            editor.transform.SetParent(panel, false);
            editor.naviImageData = data;
            editor.DeleteEvent += DeleteData;
            editor.Init();
            Editors.Add(editor);
        }

        public void AddImageData()
        {
            M4NaviImageData data = new M4NaviImageData();
            // Numbering starts at the list count: with 2 images it tries 新辨識圖2, then 新辨識圖3, until
            // NaviImageReplaceName reports the name free.
            int i = imageDatas.Count;
            string newName = "新辨識圖";
            while(NaviImageReplaceName.IsNameRepeat(newName + i.ToString()))
            {
                i++;
            }
            data.imageName = newName + i.ToString();
            CreateEditor(data);
            imageDatas.Add(data);
        }

        void DeleteData(NaviImageDataEditor editor)
        {
            // The scene quad is cleared first, while the data still keys it.
            DisplayNaviImage.Clear(editor.naviImageData);
            imageDatas.Remove(editor.naviImageData);
            Editors.Remove(editor);
            GameObject.Destroy(editor.gameObject);
        }

    }
}
