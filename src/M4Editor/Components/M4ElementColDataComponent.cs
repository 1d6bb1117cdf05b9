/*
 * Exposes an element's collision settings as editable properties. Each setter writes into an
 * M4ElementColData object and then calls DoUpdateData, so the M4ElementInspector on the same
 * GameObject refreshes; getters only read. The data object comes from the sibling
 * M4ElementDataComponent's ElementColData on first use and is cached. If that lookup throws, for
 * example because the sibling component is missing, a new standalone M4ElementColData is used
 * instead, so later edits are not written into the sibling's data.
 */
using UnityEngine;
using Battlehub.RTGizmos;

namespace M4Editor.Components
{
    public class M4ElementColDataComponent : M4ElementDataComponentBase
    {
        #region 暫時放資料的參數
        /// <summary>
        /// Cached result of the lookup in ElementColData; stays null until the first property
        /// access.
        /// </summary>
        private M4ElementColData elementColData;
        #endregion
        #region Data
        /// <summary>
        /// The cache is only refilled while null, so if the sibling later returns a different
        /// ElementColData object, this component keeps editing the first one it got.
        /// </summary>
        private M4ElementColData ElementColData
        {
            get
            {
                if (elementColData == null)
                {
                    try
                    {
                        elementColData = GetComponent<M4ElementDataComponent>().ElementColData;
                    }
                    catch
                    {
                        elementColData = new M4ElementColData();
                    }
                }
                return elementColData;
            }
        }
        #endregion
        #region Editor可視化
        /// <summary>
        /// Besides storing the flag, the setter keeps the BaseGizmo on this transform in step with
        /// it. Turning the flag off always disables the gizmo; turning it on enables the gizmo
        /// unless the object sits on the "HideObject" layer.
        /// </summary>
        public bool Enable
        {
            set
            {
                ElementColData.enable = value;
                BaseGizmo gizmo = transform.GetComponent<BaseGizmo>();
                if (gizmo != null)
                {
                    if (value)
                    {
                        // LayerMask.NameToLayer returns -1 when no such layer is defined and
                        // gameObject.layer is never negative, so in that case the gizmo is enabled
                        // whenever value is true.
                        gizmo.enabled = gameObject.layer == LayerMask.NameToLayer("HideObject") ? false : true;
                    }
                    else
                    {
                        gizmo.enabled = false;
                    }
                }
                DoUpdateData();
            }
            get
            {
                return ElementColData.enable;
            }
        }
        /// <summary>
        /// This setter and the ones below follow the same store-then-notify order, so the inspector
        /// reads the new value in UpdateData.
        /// </summary>
        public Vector2 Offset
        {
            set
            {
                ElementColData.offset = value;
                DoUpdateData();
            }
            get
            {
                return ElementColData.offset;
            }
        }
        public float Scale_ratio
        {
            set
            {
                ElementColData.scale_ratio = value;
                DoUpdateData();
            }
            get
            {
                return ElementColData.scale_ratio;
            }
        }
        public ColCorSize Cor_size_target
        {
            set
            {
                ElementColData.cor_size_target = value;
                DoUpdateData();
            }
            get
            {
                return ElementColData.cor_size_target;
            }
        }
        public Vector3 Size
        {
            set
            {
                ElementColData.size = value;
                DoUpdateData();
            }
            get
            {
                return ElementColData.size;
            }
        }
        public string Model_obj_name
        {
            set
            {
                ElementColData.model_obj_name = value;
                DoUpdateData();
            }
            get
            {
                return ElementColData.model_obj_name;
            }
        }
        #endregion
    }
}
