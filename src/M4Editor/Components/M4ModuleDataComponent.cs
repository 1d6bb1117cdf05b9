/*
 * Typed module data holder; ModuleType and ModuleSettingData read straight from the serialized
 * data field.
 */
using UnityEngine;

namespace M4Editor.Components
{
    public class M4ModuleDataComponent : M4ObjectDataBase<M4ModuleData>
    {
        #region Get
        public M4ModuleType ModuleType { get { return data.type; } }
        public M4ModuleSettingData ModuleSettingData { get { return data.module_settings; } }
        #endregion

    }
}
