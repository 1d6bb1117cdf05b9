/*
 * Base for components that edit an object's transform settings. On first use it takes
 * TransformSettingData from any sibling M4ObjectDataBase, which itself syncs from the sibling
 * M4TransformSettingComponent before returning. It falls back to a standalone instance if that
 * throws, and lets callers replace the cache. UpdateData is an empty virtual for subclasses to
 * override.
 */
using UnityEngine;

namespace M4Editor.Components
{
    public abstract class M4TransformSettingBase : MonoBehaviour
    {
        #region 要更新Component時，需要new的參數
        protected M4TransformSettingData tsData;
        #endregion

        #region 實質的資料
        protected M4TransformSettingData TransformSettingData
        {
            get
            {
                if (tsData == null)
                {
                    try
                    {
                        tsData = GetComponent<M4ObjectDataBase>().TransformSettingData;
                    }
                    catch
                    {
                        tsData = new M4TransformSettingData();
                    }
                }
                return tsData;
            }
            set
            {
                tsData = value;
            }
        }
        #endregion

        #region 要更新資料的物件
        public virtual void UpdateData()
        {

        }
        #endregion
    }
}
