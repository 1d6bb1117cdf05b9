/*
 * Keeps one textured quad in the scene for each navigation image of the edited M4, all under a
 * shared NaviImage object scaled by 2.5. Init creates that object and the lookup table, then
 * refreshes the quads only when the AR engine is AR Foundation. UpdateImage adds or rebuilds
 * missing quads and copies the texture, name and placement from the data. Init has to run before
 * UpdateImage or either Clear method, because they use the table it creates.
 */
using Battlehub.RTCommon;
using M4Editor.Components;
using System.Collections.Generic;
using UnityEngine;

namespace M4Editor
{
    public static class DisplayNaviImage
    {
        /// <summary>
        /// Maps each image data object to the renderer of its quad; the renderer's parent is the
        /// holder that carries the placement.
        /// </summary>
        static Dictionary<M4NaviImageData, MeshRenderer> NaviImage;
        static Transform Panel;

        public static void Init()
        {
            if (Panel == null)
            {
                Panel = new GameObject("NaviImage").transform;
                Panel.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
            }
            if (NaviImage == null) {
                NaviImage = new Dictionary<M4NaviImageData, MeshRenderer>();
            }

            if (DataManager.ins.EditM4.naviImageDatas == null)
                return;

            if (DataManager.ins.EditM4.arEngine == M4AREngine.AR_Foundation)
            {
                UpdateImage();
            }
        }

        public static void UpdateImage()
        {
            foreach (M4NaviImageData _data in DataManager.ins.EditM4.naviImageDatas)
            {
                if (!NaviImage.ContainsKey(_data))
                {
                    AddImage(_data);
                }

                // Unity treats a destroyed renderer as equal to null, so a deleted quad is rebuilt
                // and the entry is repointed to the new one.
                if (NaviImage[_data] == null || !NaviImage[_data].gameObject.activeSelf)
                {
                    //場景內貼圖框框被刪除 
                    GameObject _quad = CreateQuad(_data);
                    NaviImage[_data] = _quad.GetComponent<MeshRenderer>();
                }

                M4CorData _cor = DataManager.ins.EditM4.GetCorData(_data.cor_data_id);
                Texture2D tex = null;
                if (_cor != null)
                {
                    // A null or empty png array throws here; the error is logged and the quad
                    // keeps its current texture.
                    try
                    {
                        tex = _cor.image_urls_png[0];
                    }
                    catch(System.Exception)
                    {
                        Debug.LogError("Display Navi Image : " + _data.imageName + " 取得貼圖失敗");
                    }
                    
                }
                if (tex != null)
                {
                    NaviImage[_data].material.mainTexture = tex;
                    // The quad keeps the image's aspect ratio: a 1024 x 512 texture gives a scale
                    // of (1, 0.5, 1).
                    NaviImage[_data].transform.localScale = new Vector3(1, (float)tex.height / (float)tex.width, 1);
                }
                NaviImage[_data].transform.parent.name = _data.imageName;
                NaviImage[_data].transform.parent.localPosition = _data.fix_position;
                NaviImage[_data].transform.parent.localRotation = Quaternion.Euler(_data.fix_rotation);
                // imageWidth scales the holder evenly on all axes, so it sets the quad's width in
                // panel-local units while the height follows the aspect ratio.
                NaviImage[_data].transform.parent.localScale = new Vector3(_data.imageWidth, _data.imageWidth, _data.imageWidth);
            }
        }

        static void AddImage(M4NaviImageData naviImageData)
        {
            GameObject _quad = CreateQuad(naviImageData);
            NaviImage.Add(naviImageData, _quad.GetComponent<MeshRenderer>());
        }

        static GameObject CreateQuad(M4NaviImageData naviImageData)
        {
            // The holder carries the data component and ExposeToEditor and receives the placement;
            // the quad under it receives only the aspect scale.
            var holder = new GameObject(naviImageData.imageName);
            var _quad = GameObject.CreatePrimitive(PrimitiveType.Quad);
            _quad.transform.SetParent(holder.transform);
            holder.transform.SetParent(Panel);
            holder.AddComponent<M4NaviImageComponent>().data = naviImageData;
            holder.AddComponent<ExposeToEditor>();

            return _quad;
        }

        /// <summary>
        /// 傳入要清除的辨識圖資料
        /// </summary>
        /// <param name="naviImageData"></param>
        public static void Clear(M4NaviImageData naviImageData)
        {
            // An image added in the open dialog has no quad yet: only its data goes.
            if (NaviImage.ContainsKey(naviImageData))
                GameObject.Destroy(NaviImage[naviImageData].transform.parent.gameObject);
            // Removing a key that is absent does nothing.
            NaviImage.Remove(naviImageData);
        }

        /// <summary>
        /// 刪除箱子與所有辨識圖
        /// </summary>
        public static void Clear()
        {
            // Destroying the panel also destroys every holder under it.
            if(Panel != null)
            GameObject.Destroy(Panel.gameObject);
            NaviImage.Clear();
        }
    }
}
