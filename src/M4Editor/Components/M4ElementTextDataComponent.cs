/*
 * Exposes an element's text settings as editable properties backed by an M4ElementTextData object.
 * That object is taken from the sibling M4ElementDataComponent on first use, cached, and replaced
 * by a new standalone instance if the lookup throws. Setters write a field and then call
 * DoUpdateData so the M4ElementInspector refreshes. Text is the one property that reshapes its
 * value on the way in and out, and its getter also triggers DoUpdateData.
 */
using UnityEngine;

namespace M4Editor.Components
{
    public class M4ElementTextDataComponent : M4ElementDataComponentBase
    {
        #region 暫時放資料的參數
        private M4ElementTextData elementTextData;
        #endregion

        #region Data
        /// <summary>
        /// Once filled, the cache is never re-read from the sibling.
        /// </summary>
        private M4ElementTextData ElementTextData
        {
            get
            {
                if (elementTextData == null)
                {
                    try
                    {
                        elementTextData = GetComponent<M4ElementDataComponent>().ElementTextData;
                    }
                    catch
                    {
                        elementTextData = new M4ElementTextData();
                    }
                }
                return elementTextData;
            }
        }
        #endregion

        #region Editor可視化
        public bool Enable
        {
            set
            {
                ElementTextData.enable = value;

                DoUpdateData();
            }
            get
            {
                return ElementTextData.enable;
            }
        }
        public Vector2 Offset
        {
            set
            {
                ElementTextData.offset = value;
                DoUpdateData();
            }
            get
            {
                return ElementTextData.offset;
            }
        }
        public float Scale_ratio
        {
            set
            {
                ElementTextData.scale_ratio = value;
                DoUpdateData();
            }
            get
            {
                return ElementTextData.scale_ratio;
            }
        }
        /// <summary>
        /// Newlines are stored and shown as the '↓' character; for example, "a\nb" is stored as
        /// "a↓b". Null or empty text becomes "". The reference is copied unchanged.
        /// </summary>
        public M4Text Text
        {
            set
            {
                ElementTextData.reference = value.reference;
                ElementTextData.text = string.IsNullOrEmpty(value.text) ? "" : value.text.Replace('\n', '↓');
                DoUpdateData();
            }
            get
            {
                // The returned value is built fresh from the stored fields rather than kept
                // between calls.
                M4Text text = default(M4Text);
                text.reference = ElementTextData.reference;
                // The same replacement runs on read, so stored text that still holds real newlines
                // (set through some other path) is also shown with '↓'. The stored value itself is
                // left as it is.
                text.text = string.IsNullOrEmpty(ElementTextData.text) ? "" : ElementTextData.text.Replace('\n', '↓');
                // Each read of Text therefore also makes the inspector run UpdateData.
                DoUpdateData();
                return text;
            }
        }
        /// <summary>
        /// None of the setters below validate their input; for example, a negative font size or
        /// line count is stored as given.
        /// </summary>
        public int Font_size
        {
            set
            {
                ElementTextData.font_size = value;
                DoUpdateData();
            }
            get
            {
                return ElementTextData.font_size;
            }
        }
        public int Max_line
        {
            set
            {
                ElementTextData.max_line = value;
                DoUpdateData();
            }
            get
            {
                return ElementTextData.max_line;
            }
        }
        public Vector2 Assign_range
        {
            set
            {
                ElementTextData.assign_range = value;
                DoUpdateData();
            }
            get
            {
                return ElementTextData.assign_range;
            }
        }
        public Color Color_rgb
        {
            set
            {
                ElementTextData.color_rgb = value;
                DoUpdateData();
            }
            get
            {
                return ElementTextData.color_rgb;
            }
        }
        public float Alpha
        {
            set
            {
                ElementTextData.alpha = value;
                DoUpdateData();
            }
            get
            {
                return ElementTextData.alpha;
            }
        }
        public Vector2 Spacing_offset
        {
            set
            {
                ElementTextData.spacing_offset = value;
                DoUpdateData();
            }
            get
            {
                return ElementTextData.spacing_offset;
            }
        }
        public M4TextAlignment Alignment
        {
            set
            {
                ElementTextData.alignment = value;
                DoUpdateData();
            }
            get
            {
                return ElementTextData.alignment;
            }
        }
        public float Line_Spacing
        {
            set
            {
                ElementTextData.line_spacing = value;
                DoUpdateData();
            }
            get
            {
                return ElementTextData.line_spacing;
            }
        }
        #endregion

    }
}
