/*
 * Exposes an element's Depth by reading and writing Data.Depth on the sibling
 * M4ElementDataComponent, which is fetched lazily and cached. Only the setter notifies the
 * inspector through DoUpdateData.
 */
using UnityEngine;

namespace M4Editor.Components
{
    public class M4ElementDepthComponent : M4ElementDataComponentBase
    {
        private M4ElementDataComponent elementData;
        private M4ElementDataComponent ElementData
        {
            get
            {
                // The reference is fetched again only while the cached value compares equal to
                // null.
                if (elementData == null)
                {
                    try
                    {
                        elementData = GetComponent<M4ElementDataComponent>();
                    }
                    catch
                    {
                        elementData = new M4ElementDataComponent();
                    }
                }
                return elementData;
            }

        }
        public int Depth
        {
            get
            {
                return ElementData.Data.Depth;
            }
            set
            {
                ElementData.Data.Depth = value;
                DoUpdateData();
            }
        }
    }
}
