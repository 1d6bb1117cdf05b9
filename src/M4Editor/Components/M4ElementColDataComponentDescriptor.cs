/*
 * Describes M4ElementColDataComponent to the Battlehub runtime inspector: a fixed display name,
 * BoxColliderGizmo as its scene gizmo, no converter, and five editable members. Each member is
 * resolved from a lambda through Strong.MemberInfo, so renaming a field breaks the build instead
 * of the inspector. Every PropertyDescriptor binds straight to editor.Component.
 */
using System.Reflection;
using Battlehub.RTGizmos;
using Battlehub.RTEditor;
using Battlehub.Utils;
using UnityEngine;

namespace M4Editor.Components
{
    public class M4ElementColDataComponentDescriptor : IComponentDescriptor
    {
        public string DisplayName
        {
            get { return "碰撞器"; }
        }

        public System.Type ComponentType
        {
            get { return typeof(M4ElementColDataComponent); }
        }

        public System.Type GizmoType
        {
            get { return typeof(BoxColliderGizmo); }
        }

        public object CreateConverter(ComponentEditor editor)
        {
            // No converter is created, and GetProperties ignores converterObj, so each row reads
            // and writes the component itself.
            return null;
        }

        public PropertyDescriptor[] GetProperties(ComponentEditor editor, object converterObj)
        {
            MemberInfo enableMember = Strong.MemberInfo((M4ElementColDataComponent x) => x.Enable);
            MemberInfo OffsetMember = Strong.MemberInfo((M4ElementColDataComponent x) => x.Offset);
            MemberInfo ScaleMember = Strong.MemberInfo((M4ElementColDataComponent x) => x.Scale_ratio);
            // Both Cor_size_target and Size are listed as rows, and this descriptor adds no rule
            // linking the two.
            MemberInfo SizeCorMember = Strong.MemberInfo((M4ElementColDataComponent x) => x.Cor_size_target);
            MemberInfo SizeMember = Strong.MemberInfo((M4ElementColDataComponent x) => x.Size);
            return new[]{
                new PropertyDescriptor("有效", editor.Component, enableMember, enableMember),
				new PropertyDescriptor("偏移", editor.Component, OffsetMember, OffsetMember),
				new PropertyDescriptor("縮放比", editor.Component, ScaleMember, ScaleMember),
                new PropertyDescriptor("尺寸", editor.Component, SizeCorMember, SizeCorMember),
                new PropertyDescriptor("自訂義大小", editor.Component, SizeMember, SizeMember)
            };
        }
    }
}
