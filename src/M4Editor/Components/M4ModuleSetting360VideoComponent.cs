/*
 * Adds 360-video view settings to the video module settings. Field of view and yaw are stored in
 * ModuleSettingData and applied to the scene's _360Camera and to this object's first child. They
 * are applied on enable and after each set. On disable the camera's field of view goes back to 60.
 */
using UnityEngine;

namespace M4Editor.Components
{
    public class M4ModuleSetting360VideoComponent : M4ModuleSettingVideoComponent
    {
        #region UnityEvent
        private void OnEnable()
        {
            DoUpdataData();
        }
        private void OnDisable()
        {
            // The null checks let this run safely when the scene manager or camera is already
            // gone, such as during teardown.
            if (M4SceneManager.ins != null)
            {
                if (M4SceneManager.ins._360Camera != null)
                {
                    M4SceneManager.ins._360Camera.fieldOfView = 60f;
                }
            }
        }
        #endregion

        #region 更新資料方法
        protected override void DoUpdataData()
        {
            // Unlike OnDisable, this path does not null-check the scene manager, its camera, or a
            // first child.
            M4SceneManager.ins._360Camera.fieldOfView = field_of_view;
            // The yaw is applied negated around Y: a stored 90 turns the child to -90 degrees.
            transform.GetChild(0).rotation = Quaternion.Euler(0f, -video360_rotate, 0f);
        }
        #endregion

        #region 設定及取得的值
        public float field_of_view
        {
            set
            {
                // Clamped to 0–179; for example, 200 is stored as 179 and -5 as 0.
                ModuleSettingData.field_of_view = Mathf.Clamp(value, 0, 179);
                DoUpdataData();
            }
            get
            {
                return ModuleSettingData.field_of_view;
            }
        }
        public float video360_rotate
        {
            set
            {
                // Wraps once into (-180, 180]: 270 becomes -90 and -200 becomes 160. A single step
                // does not fully normalise large values, so 600 becomes 240.
                if (value > 180f)
                {
                    ModuleSettingData.video360_rotate = value - 360f;
                }
                else if (value <= -180f)
                {
                    ModuleSettingData.video360_rotate = value + 360f;
                }
                else
                {
                    ModuleSettingData.video360_rotate = value;
                }
                DoUpdataData();
            }
            get
            {
                return ModuleSettingData.video360_rotate;
            }
        }
        public M4Slam360VideoType slam360_type
        {
            // Unlike the other setters here, this one stores the value without calling
            // DoUpdataData.
            set
            {
                ModuleSettingData.slam360_type = value;
            }
            get
            {
                return ModuleSettingData.slam360_type;
            }
        }
        #endregion
    }
}
