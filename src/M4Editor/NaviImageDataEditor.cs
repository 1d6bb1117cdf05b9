/*
 * Edits one navigation image in a row: its name, image URL, width, position and rotation, with a
 * preview of the current image. The width, position and rotation editors write straight to
 * naviImageData, while name and URL changes are checked first. A new URL is downloaded, and only
 * an image with enough keypoints replaces the image's correspondence data. Otherwise the URL field
 * reverts and a popup is shown.
 */
using Battlehub.RTEditor;
using Battlehub.UIControls;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace M4Editor
{
    public class NaviImageDataEditor : MonoBehaviour
    {
       [HideInInspector]
        public M4NaviImageData naviImageData;
        [SerializeField]
        Button deleteButton;
        [SerializeField]
        RawImage rawImage;
        [SerializeField]
        StringPropertyEditor.StringEditor imageName;
        [SerializeField]
        StringPropertyEditor.UrlEditor imageUrl;
        [SerializeField]
        FloatEditor imageWidth;
        [SerializeField]
        Vector3Editor fix_position;
        [SerializeField]
        Vector3Editor fix_rotation;

        /// <summary>
        /// Raised by the delete button; NaviDataDialog handles it by removing the data and the row.
        /// </summary>
        public event Action<NaviImageDataEditor> DeleteEvent;

        public void Init()
        {
            imageName.Init(naviImageData.imageName, "圖片名稱");
            imageName.OnValueChangedEvent += UpdateName;

            // Fields are bound by name through reflection, so renaming imageWidth, fix_position or
            // fix_rotation in M4NaviImageData makes GetMember return nothing and the [0] index
            // throw. The width callback clamps negative input to zero: -2 becomes 0.0.
            imageWidth.Init(naviImageData, typeof(M4NaviImageData).GetMember("imageWidth")[0], "圖片寬度",null,()=> {
                naviImageData.imageWidth = naviImageData.imageWidth <= 0.0f ? 0.0f : naviImageData.imageWidth;
            });
            fix_position.Init(naviImageData, typeof(M4NaviImageData).GetMember("fix_position")[0], "位置");
            fix_rotation.Init(naviImageData, typeof(M4NaviImageData).GetMember("fix_rotation")[0], "旋轉");

            // The preview and the URL field start from the correspondence data named by
            // cor_data_id; if there is none, the URL field starts empty.
            M4CorData _data = DataManager.ins.EditM4.GetCorData(naviImageData.cor_data_id);
            string url = "";
            if (_data != null) {
                url = _data.image_urls[0];
                if(_data != null)
                {
                    // A null or empty png array is logged, and the preview stays unset.
                    try
                    {
                        rawImage.texture = _data.image_urls_png[0];
                    }
                    catch (System.Exception)
                    {
                        Debug.LogError("Navi Image : " + naviImageData.imageName + " 取得貼圖失敗");
                    }
                    
                }
            }

            imageUrl.Init(url, "圖片Url");
            imageUrl.OnValueChangedEvent += UpdateUrl;

            if (deleteButton != null)
            {
                deleteButton.onClick.AddListener(OnDelete);
            }
        }

        public void OnDelete()
        {
            if (DeleteEvent != null)
            {
                DeleteEvent(this);
            }
        }

        void UpdateName(string newName)
        {
            // A repeated name puts the stored name back in the field instead of renaming.
            if (NaviImageReplaceName.IsNameRepeat(newName))
            {
                imageName.Reload(naviImageData.imageName);
                return;
            }
            NaviImageReplaceName.ReplaceName(naviImageData.imageName, newName);
        }

        void UpdateUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return;
            }
            // The download is cached at a local path built from the URL's file name and type.
            string path = DataDefine.GetLocalPath(DataDefine.GetFileNameByURL(url, DataDefine.GetFileTypeByURL(url)));
            // A failed download reaches only the error callbacks: they hand the image callback null.
            System.Action<Texture2D> onImage = null;
            // onImage is assigned while GetImage's argument is evaluated, before GetImage runs, so
            // the error callback's call reaches this same handler.
            WWWMethod.NewRequest(url).SaveToPath(path).RegisterErrorCallBack(request => onImage(null)).GetImage(onImage = (Texture2D value) => {
                if (value != null)
                {
                    // Only images with more than 30 detected keypoints are accepted: 31 passes, 30
                    // is rejected.
                    if (ImageKeypointDetect.GetKeypointLength(value) > 30)
                    {
                        rawImage.texture = null;

                        var m4 = DataManager.ins.EditM4;
                        var tmpHolder = m4.GetCorData(naviImageData.cor_data_id);
                        // The old correspondence entry is removed before the new one is built,
                        // because the new id comes from the new URL.
                        if (tmpHolder != null)
                            DataManager.ins.EditM4.cor_data.Remove(tmpHolder);
                        //圖片發生改變了
                        tmpHolder = new M4CorData();
                        // The id comes from the file name: a URL ending in logo.png gives
                        // M4_NaviImage_logo.
                        string data_Id = "M4_NaviImage_" + Path.GetFileNameWithoutExtension(url);
                        naviImageData.cor_data_id = data_Id;
                        tmpHolder.data_id = data_Id;
                        // The downloaded texture is stored as the only png, which is what the
                        // preview here and DisplayNaviImage read.
                        tmpHolder.download_on_start = true;
                        tmpHolder.image_urls = new System.Collections.Generic.List<string>();
                        tmpHolder.image_urls.Add(url);
                        tmpHolder.image_urls_png = new Texture2D[1];
                        tmpHolder.image_urls_png[0] = value;

                        rawImage.texture = tmpHolder.image_urls_png[0];

                        m4.AddorUpdateCorData(tmpHolder);
                    }
                    else
                    {
                        // When the image is rejected, the URL field reverts to the stored
                        // correspondence URL, or to empty if there is none, and a popup gives the
                        // reason.
                        var _data = DataManager.ins.EditM4.GetCorData(naviImageData.cor_data_id);
                        if (_data != null)
                        {
                            imageUrl.Reload(_data.image_urls[0]);
                        }
                        else
                        {
                            imageUrl.Reload("");
                        }
                        PopupWindow.Show("訊息", "圖片特徵點不足", "確認", null, null, null, null, null, 200);
                    }
                }
                else
                {
                    // A null image, including one passed by the error callback, takes the same
                    // revert path with a download-failure popup.
                    var _data = DataManager.ins.EditM4.GetCorData(naviImageData.cor_data_id);
                    if (_data != null)
                    {
                        imageUrl.Reload(_data.image_urls[0]);
                    }
                    else
                    {
                        imageUrl.Reload("");
                    }
                    PopupWindow.Show("訊息", "圖片下載失敗", "確認", null, null, null, null, null, 200);
                }
            });
        }
    }
}
