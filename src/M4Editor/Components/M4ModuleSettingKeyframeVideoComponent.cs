/*
 * Adds keyframe-video colour, sensitivity and cutoff settings on top of the video settings. Each
 * setter stores its value in the shared ModuleSettingData and then calls DoUpdataData.
 */
using UnityEngine;

namespace M4Editor.Components
{
    public class M4ModuleSettingKeyframeVideoComponent : M4ModuleSettingVideoComponent
    {
        #region 設定及取得的值
        public Color keyframe_rgb
        {
            set
            {
                ModuleSettingData.keyframe_rgb = value;
                // Alpha is overwritten after the assignment, so any alpha the caller passes is
                // discarded and 255 is stored.
                ModuleSettingData.keyframe_rgb.a = 255;
                DoUpdataData();
            }
            get
            {
                return ModuleSettingData.keyframe_rgb;
            }
        }
        public float keyframe_sensitive
        {
            set
            {
                ModuleSettingData.keyframe_sensitive = value;
                DoUpdataData();
            }
            get
            {
                return ModuleSettingData.keyframe_sensitive;
            }
        }
        public float keyframe_cutoff
        {
            set
            {
                ModuleSettingData.keyframe_cutoff = value;
                DoUpdataData();
            }
            get
            {
                return ModuleSettingData.keyframe_cutoff;
            }
        }
        #endregion
    }
}
