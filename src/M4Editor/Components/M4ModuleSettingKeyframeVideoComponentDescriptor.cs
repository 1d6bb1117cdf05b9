/*
 * Describes the keyframe video settings component to the runtime editor's inspector, with no gizmo
 * and no converter. It lists the three video controls that the other video descriptors also show,
 * then keyframe_rgb, keyframe_sensitive and keyframe_cutoff, then the Slam switch. Each member is
 * taken from a typed lambda and bound to editor.Component, with the same MemberInfo passed for
 * both member arguments.
 */
using Battlehub.RTEditor;
using System;
using System.Reflection;
using UnityEngine;
using Battlehub.Utils;
namespace M4Editor.Components
{
    public class M4ModuleSettingKeyframeVideoComponentDescriptor : IComponentDescriptor
    {
        public string DisplayName
        {
            get { return "去背影片"; }
        }

        public Type ComponentType
        {
            get { return typeof(M4ModuleSettingKeyframeVideoComponent); }
        }

        public Type GizmoType
        {
            get { return null; }
        }

        public object CreateConverter(ComponentEditor editor)
        {
            return null;
        }

        public PropertyDescriptor[] GetProperties(ComponentEditor editor, object converterObj)
        {
            MemberInfo m_btnControl = Strong.MemberInfo((M4ModuleSettingKeyframeVideoComponent x) => x.video_btn_control);
            MemberInfo m_video_auto_scale = Strong.MemberInfo((M4ModuleSettingKeyframeVideoComponent x) => x.video_auto_scale);
            MemberInfo m_video_repeat_time = Strong.MemberInfo((M4ModuleSettingKeyframeVideoComponent x) => x.video_repeat_time);
            // As in the 360 descriptor, video_slem is looked up on M4ModuleSettingVideoComponent
            // rather than on this descriptor's own component type.
            MemberInfo m_video_slam = Strong.MemberInfo((M4ModuleSettingVideoComponent x) => x.video_slem);
            MemberInfo m_keyframe_rgb = Strong.MemberInfo((M4ModuleSettingKeyframeVideoComponent x) => x.keyframe_rgb);
            MemberInfo m_keyframe_sensitive = Strong.MemberInfo((M4ModuleSettingKeyframeVideoComponent x) => x.keyframe_sensitive);
            MemberInfo m_keyframe_cutoff = Strong.MemberInfo((M4ModuleSettingKeyframeVideoComponent x) => x.keyframe_cutoff);
            // The suggested values 0.8 and 0.2 appear only in the label text; nothing here sets
            // them as defaults or limits input to them.
            return new PropertyDescriptor[]
            {
                           new PropertyDescriptor("影片控制按鈕", editor.Component, m_btnControl, m_btnControl),
                           new PropertyDescriptor("自動縮放調整", editor.Component, m_video_auto_scale, m_video_auto_scale),
                           new PropertyDescriptor("播放次數", editor.Component, m_video_repeat_time, m_video_repeat_time),
                           new PropertyDescriptor("要去背的顏色", editor.Component, m_keyframe_rgb, m_keyframe_rgb),
                           new PropertyDescriptor("作用強度 (建議0.8)", editor.Component, m_keyframe_sensitive, m_keyframe_sensitive),
                           new PropertyDescriptor("裁切外框比例 (建議0.2)", editor.Component, m_keyframe_cutoff, m_keyframe_cutoff),
                           new PropertyDescriptor("Slam(ARFoundation限定)", editor.Component, m_video_slam, m_video_slam),
            };
        }
    }
}
