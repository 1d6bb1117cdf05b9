/*
 * Describes the base video module settings component to the runtime editor's inspector, with no
 * gizmo and no converter. It exposes four rows, for button control, auto scale, repeat count and
 * the Slam switch, each bound to editor.Component through a typed member lookup.
 */
using Battlehub.RTEditor;
using System;
using System.Reflection;
using UnityEngine;
using Battlehub.Utils;
namespace M4Editor.Components
{
    public class M4ModuleSettingVideoComponentDescriptor : IComponentDescriptor
    {
        public string DisplayName
        {
            get { return "影片"; }
        }

        public Type ComponentType
        {
            get { return typeof(M4ModuleSettingVideoComponent); }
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
            MemberInfo m_btnControl = Strong.MemberInfo((M4ModuleSettingVideoComponent x) => x.video_btn_control);
            MemberInfo m_autoScale = Strong.MemberInfo((M4ModuleSettingVideoComponent x) => x.video_auto_scale);
            MemberInfo m_repeat = Strong.MemberInfo((M4ModuleSettingVideoComponent x) => x.video_repeat_time);
            MemberInfo m_slam = Strong.MemberInfo((M4ModuleSettingVideoComponent x) => x.video_slem);
            // The 360 and keyframe descriptors start with the same three labels and also show the
            // Slam label. They hold their own copies of the strings, so a label edited here does
            // not change there.
            return new PropertyDescriptor[]
            {
                           new PropertyDescriptor("影片控制按鈕", editor.Component, m_btnControl, m_btnControl),
                           new PropertyDescriptor("自動縮放調整", editor.Component, m_autoScale, m_autoScale),
                           new PropertyDescriptor("播放次數", editor.Component, m_repeat, m_repeat),
                           new PropertyDescriptor("Slam(ARFoundation限定)", editor.Component, m_slam, m_slam),
            };
        }
    }
}
