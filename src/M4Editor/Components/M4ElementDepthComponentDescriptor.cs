/*
 * Exposes M4ElementDepthComponent in the runtime inspector as a single editable Depth value, with
 * no gizmo type and no converter.
 */
using System.Reflection;
using Battlehub.RTGizmos;
using Battlehub.RTEditor;
using Battlehub.Utils;
using UnityEngine;

namespace M4Editor.Components
{
    public class M4ElementDepthComponentDescriptor : IComponentDescriptor
    {
        public string DisplayName
        {
            get { return "圖層"; }
        }

        public System.Type ComponentType
        {
            get { return typeof(M4ElementDepthComponent); }
        }

        public System.Type GizmoType
        {
            // Null here means no gizmo type is supplied for this component.
            get { return null; }
        }

        public object CreateConverter(ComponentEditor editor)
        {
            return null;
        }

        public PropertyDescriptor[] GetProperties(ComponentEditor editor, object converterObj)
        {
            // Despite its name, enableMember holds the Depth member; it feeds the only row
            // returned.
            MemberInfo enableMember = Strong.MemberInfo((M4ElementDepthComponent x) => x.Depth);
            return new[]{
                new PropertyDescriptor("圖層排序", editor.Component, enableMember, enableMember),
            };
        }
    }
}
