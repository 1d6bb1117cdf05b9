/*
 * Base for components that edit a module's settings. It finds the sibling M4ModuleDataComponent on
 * demand, caches that component's ModuleSettingData, and gives subclasses DoUpdataData, which
 * their setters call to apply changes after storing them.
 */
using UnityEngine;

namespace M4Editor.Components
{
    public class M4ModuleSettingBaseComponent : MonoBehaviour
    {
        #region 要更新Component時，需要new的參數
        private M4ModuleDataComponent _Comp;
        protected M4ModuleDataComponent Component
        {
            get
            {
                // The component lookup repeats on every access until one is found.
                if (_Comp == null)
                {
                    _Comp = GetComponent<M4ModuleDataComponent>();
                }
                return _Comp;
            }
        }
        protected M4ModuleSettingData moduleSettingData;
        #endregion

        #region 實質的資料
        protected M4ModuleSettingData ModuleSettingData
        {
            get
            {
                // Fetched once and cached. If the sibling is missing, the property access throws;
                // the error is logged and a standalone settings object is used, so later edits are
                // not written into any module data.
                if (moduleSettingData == null)
                {
                    try
                    {
                        moduleSettingData = Component.ModuleSettingData;
                    }
                    catch
                    {
                        Debug.LogError("物件 " + gameObject.name + " 上抓不到M4ModuleDataComponent");
                        moduleSettingData = new M4ModuleSettingData();
                    }
                }
                return moduleSettingData;
            }
        }
        #endregion

        #region 要更新資料的物件
        protected virtual void DoUpdataData()
        {

        }
        #endregion
    }
}
