/*
 * Exposes an element's image settings, plus its set-as-UI flag, as editable properties. The values
 * live in two separately cached objects: ElementImageData and TransformSettingData, both taken
 * from the sibling M4ElementDataComponent on first use. Every setter writes its field and then
 * calls DoUpdateData so the M4ElementInspector refreshes; getters never notify.
 */
using UnityEngine;
using UnityEngine.UI;

namespace M4Editor.Components
{
    public class M4ElementImageDataComponent : M4ElementDataComponentBase
    {
        #region 暫時放資料的參數
        /// <summary>
        /// Each cache is filled independently, so one can hold the sibling's data while the other
        /// holds a standalone fallback if only one lookup throws.
        /// </summary>
        private M4ElementImageData elementImageData;
        private M4TransformSettingData transformSettingData;
        #endregion

        #region Data
        /// <summary>
        /// Fallback on exception: a new M4ElementImageData whose edits are not written into the
        /// sibling's data.
        /// </summary>
        private M4ElementImageData ElementImageData
        {
            get
            {
                if (elementImageData == null)
                {
                    try
                    {
                        elementImageData = GetComponent<M4ElementDataComponent>().ElementImageData;
                    }
                    catch
                    {
                        elementImageData = new M4ElementImageData();
                    }
                }
                return elementImageData;
            }
        }
        /// <summary>
        /// Same lazy, catch-and-fallback scheme as ElementImageData, but for the element's
        /// transform settings.
        /// </summary>
        private M4TransformSettingData TransformSettingData
        {
            get
            {
                if (transformSettingData == null)
                {
                    try
                    {
                        transformSettingData = GetComponent<M4ElementDataComponent>().TransformSettingData;
                    }
                    catch
                    {
                        transformSettingData = new M4TransformSettingData();
                    }
                }
                return transformSettingData;
            }
        }
        #endregion

        #region    新增的參數
        public bool Enable
        {
            set
            {
                ElementImageData.enable = value;
                DoUpdateData();
            }
            get
            {
                return ElementImageData.enable;
            }
        }
        /// <summary>
        /// The only property here that writes to TransformSettingData; all the others go to
        /// ElementImageData.
        /// </summary>
        public bool SetAsUI
        {
            set
            {
                TransformSettingData.set_as_ui = value;
                DoUpdateData();
            }
            get
            {
                return TransformSettingData.set_as_ui;
            }
        }
        public string ImageUrl
        {
            set
            {
                ElementImageData.image_url = value;
                DoUpdateData();
            }
            get
            {
                return ElementImageData.image_url;
            }
        }
        public Vector2 Offset
        {
            set
            {
                ElementImageData.offset = value;

                DoUpdateData();
            }
            get
            {
                return ElementImageData.offset;
            }
        }
        public float Scale_ratio
        {
            set
            {
                ElementImageData.scale_ratio = value;

                DoUpdateData();
            }
            get
            {
                return ElementImageData.scale_ratio;
            }
        }
        public Color Color_rgb
        {
            set
            {
                ElementImageData.color_rgb = value;

                DoUpdateData();
            }
            get
            {
                return ElementImageData.color_rgb;
            }
        }
        public float Alpha
        {
            set
            {
                ElementImageData.alpha = value;

                DoUpdateData();
            }
            get
            {
                return ElementImageData.alpha;
            }
        }
        public int Gif_repeat_times
        {
            set
            {
                ElementImageData.gif_repeat_times = value;
                DoUpdateData();
            }
            get
            {
                return ElementImageData.gif_repeat_times;
            }
        }
        /// <summary>
        /// Stored as given; no clamping or validation happens on any of these setters.
        /// </summary>
        public Vector2 Assign_size
        {
            set
            {
                ElementImageData.assign_size = value;
                DoUpdateData();
            }
            get
            {
                return ElementImageData.assign_size;
            }
        }
        public M4ElementImageFlipType Flip
        {
            set
            {
                ElementImageData.flip = value;
                DoUpdateData();
            }
            get
            {
                return ElementImageData.flip;
            }
        }
        #endregion
    }
}
