/*
 * Describes the navigation image component to the runtime editor's inspector, with no gizmo and no
 * converter. It exposes the image name, fixed position, fixed rotation and width as four rows,
 * each bound to editor.Component.
 */
using Battlehub.RTEditor;
using System;
using System.Reflection;
using UnityEngine;
using Battlehub.Utils;
namespace M4Editor.Components
{
    public class M4NaviImageComponentDescriptor : IComponentDescriptor
    {
        public string DisplayName
        {
            // The header label is the literal Transform, the same text that
            // M4TransformSettingComponentDescriptor returns.
            get { return "Transform"; }
        }

        public Type ComponentType
        {
            get { return typeof(M4NaviImageComponent); }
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
            // m_text reads imageName; the local name does not match the member.
            MemberInfo m_text = Strong.MemberInfo((M4NaviImageComponent x) => x.imageName);
            MemberInfo m_position = Strong.MemberInfo((M4NaviImageComponent x) => x.fix_position);
            MemberInfo m_rotation = Strong.MemberInfo((M4NaviImageComponent x) => x.fix_rotation);
            MemberInfo m_width = Strong.MemberInfo((M4NaviImageComponent x) => x.imageWidth);
            return new PropertyDescriptor[]
            {
                           new PropertyDescriptor("名稱", editor.Component, m_text, m_text),
                           new PropertyDescriptor("位置", editor.Component, m_position, m_position),
                           new PropertyDescriptor("旋轉", editor.Component, m_rotation, m_rotation),
                           new PropertyDescriptor("圖片寬度", editor.Component, m_width, m_width),
            };
        }
    }
}
