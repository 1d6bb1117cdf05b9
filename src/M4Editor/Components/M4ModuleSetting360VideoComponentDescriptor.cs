/*
 * Describes the 360 video module settings component to the runtime editor's inspector. It gives a
 * display name and the handled type, with no gizmo and no converter, and returns a fixed list of
 * seven properties. GetProperties takes each member from a typed lambda and binds every row to
 * editor.Component, passing the same MemberInfo for both member arguments.
 */
using Battlehub.RTEditor;
using System;
using System.Reflection;
using UnityEngine;
using Battlehub.Utils;
namespace M4Editor.Components
{
    public class M4ModuleSetting360VideoComponentDescriptor : IComponentDescriptor
    {
        public string DisplayName
        {
            get { return "360影片"; }
        }

        public Type ComponentType
        {
            get { return typeof(M4ModuleSetting360VideoComponent); }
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
            MemberInfo m_btnControl = Strong.MemberInfo((M4ModuleSetting360VideoComponent x) => x.video_btn_control);
            MemberInfo m_video_auto_scale = Strong.MemberInfo((M4ModuleSetting360VideoComponent x) => x.video_auto_scale);
            MemberInfo m_video_repeat_time = Strong.MemberInfo((M4ModuleSetting360VideoComponent x) => x.video_repeat_time);
            // This lookup names video_slem on M4ModuleSettingVideoComponent, not on
            // M4ModuleSetting360VideoComponent, while its row is still bound to editor.Component
            // like the others.
            MemberInfo m_video_slam = Strong.MemberInfo((M4ModuleSettingVideoComponent x) => x.video_slem);
            MemberInfo m_fieldOfView = Strong.MemberInfo((M4ModuleSetting360VideoComponent x) => x.field_of_view);
            MemberInfo m_video360_rotate = Strong.MemberInfo((M4ModuleSetting360VideoComponent x) => x.video360_rotate);
            MemberInfo m_video360_type = Strong.MemberInfo((M4ModuleSetting360VideoComponent x) => x.slam360_type);
            // Rows do not follow lookup order: FOV and rotation come before the Slam row, and the
            // slam360_type row comes last.
            return new PropertyDescriptor[]
            {
                           new PropertyDescriptor("影片控制按鈕", editor.Component, m_btnControl, m_btnControl),
                           new PropertyDescriptor("自動縮放調整", editor.Component, m_video_auto_scale, m_video_auto_scale),
                           new PropertyDescriptor("播放次數", editor.Component, m_video_repeat_time, m_video_repeat_time),
                           new PropertyDescriptor("FOV", editor.Component, m_fieldOfView, m_fieldOfView),
                           new PropertyDescriptor("旋轉", editor.Component, m_video360_rotate, m_video360_rotate),
                           new PropertyDescriptor("Slam(ARFoundation限定)", editor.Component, m_video_slam, m_video_slam),
                           new PropertyDescriptor("360Type(Slem限定)", editor.Component, m_video360_type, m_video360_type),
            };
        }
    }
}
