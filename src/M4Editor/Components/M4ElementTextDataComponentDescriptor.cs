/*
 * Describes the text data component to the runtime editor's inspector. It gives a display name and
 * the component type it handles, attaches no gizmo and no converter, and builds the list of
 * editable properties. GetProperties picks one of two layouts by reading
 * M4SceneManager.ins.useUgui on each call, so the rows shown follow that flag at the moment the
 * inspector asks. Both layouts start with the same five rows and end with color and alignment;
 * only the rows in between differ.
 */
using Battlehub.RTEditor;
using System;
using System.Reflection;
using UnityEngine;
using Battlehub.Utils;
namespace M4Editor.Components
{
    public class M4ElementTextDataComponentDescriptor : IComponentDescriptor
    {
        public string DisplayName
        {
            get { return "文字"; }
        }

        public Type ComponentType
        {
            get { return typeof(M4ElementTextDataComponent); }
        }

        public Type GizmoType
        {
            // Null means no gizmo is attached for this component.
            get { return null; }
        }

        public object CreateConverter(ComponentEditor editor)
        {
            // GetProperties never reads converterObj, so returning null is harmless and every row
            // binds straight to editor.Component.
            return null;
        }

        public PropertyDescriptor[] GetProperties(ComponentEditor editor, object converterObj)
        {
            // The flag is read on every call. With useUgui true the list has eight rows and
            // includes line spacing; otherwise it has eleven rows and adds max lines, assign
            // range, alpha and spacing offset in place of line spacing.
            if (M4SceneManager.ins.useUgui)
            {
                // Strong.MemberInfo takes the member from a typed lambda, so renaming a component
                // member breaks the build here instead of failing at run time.
                MemberInfo m_enabled = Strong.MemberInfo((M4ElementTextDataComponent x) => x.Enable);
                MemberInfo m_offset = Strong.MemberInfo((M4ElementTextDataComponent x) => x.Offset);
                MemberInfo m_scale = Strong.MemberInfo((M4ElementTextDataComponent x) => x.Scale_ratio);
                MemberInfo m_text = Strong.MemberInfo((M4ElementTextDataComponent x) => x.Text);
                MemberInfo m_fontsize = Strong.MemberInfo((M4ElementTextDataComponent x) => x.Font_size);
                MemberInfo m_lineSpacing = Strong.MemberInfo((M4ElementTextDataComponent x) => x.Line_Spacing);
                MemberInfo m_color = Strong.MemberInfo((M4ElementTextDataComponent x) => x.Color_rgb);
                MemberInfo m_alignment = Strong.MemberInfo((M4ElementTextDataComponent x) => x.Alignment);
                // Each descriptor gets editor.Component as its target and the same MemberInfo for
                // both member arguments.
                return new PropertyDescriptor[]
                {
                           new PropertyDescriptor("有效", editor.Component, m_enabled, m_enabled),
                           new PropertyDescriptor("偏移", editor.Component, m_offset, m_offset),
                           new PropertyDescriptor("縮放比", editor.Component, m_scale, m_scale),
                           new PropertyDescriptor("顯示內容", editor.Component, m_text, m_text),

                           new PropertyDescriptor("大小", editor.Component, m_fontsize, m_fontsize),
                           new PropertyDescriptor("行距", editor.Component, m_lineSpacing, m_lineSpacing),
                           new PropertyDescriptor("顏色", editor.Component, m_color, m_color),
                           new PropertyDescriptor("對齊", editor.Component, m_alignment, m_alignment),
                };
            }
            else
            {
                // This branch repeats the first five lookups instead of sharing them, so a renamed
                // or retyped member has to be changed in both branches.
                MemberInfo m_enabled = Strong.MemberInfo((M4ElementTextDataComponent x) => x.Enable);
                MemberInfo m_offset = Strong.MemberInfo((M4ElementTextDataComponent x) => x.Offset);
                MemberInfo m_scale = Strong.MemberInfo((M4ElementTextDataComponent x) => x.Scale_ratio);
                MemberInfo m_text = Strong.MemberInfo((M4ElementTextDataComponent x) => x.Text);
                MemberInfo m_fontsize = Strong.MemberInfo((M4ElementTextDataComponent x) => x.Font_size);
                MemberInfo m_maxLine = Strong.MemberInfo((M4ElementTextDataComponent x) => x.Max_line);
                MemberInfo m_AssignRange = Strong.MemberInfo((M4ElementTextDataComponent x) => x.Assign_range);
                MemberInfo m_color = Strong.MemberInfo((M4ElementTextDataComponent x) => x.Color_rgb);
                MemberInfo m_Alpha = Strong.MemberInfo((M4ElementTextDataComponent x) => x.Alpha);
                MemberInfo m_SpacingOffset = Strong.MemberInfo((M4ElementTextDataComponent x) => x.Spacing_offset);
                MemberInfo m_alignment = Strong.MemberInfo((M4ElementTextDataComponent x) => x.Alignment);
                // Assign_range and Alpha use their member names as labels, unlike the other rows.
                return new PropertyDescriptor[]
                {
                           new PropertyDescriptor("有效", editor.Component, m_enabled, m_enabled),
                           new PropertyDescriptor("偏移", editor.Component, m_offset, m_offset),
                           new PropertyDescriptor("縮放比", editor.Component, m_scale, m_scale),
                           new PropertyDescriptor("顯示內容", editor.Component, m_text, m_text),

                           new PropertyDescriptor("大小", editor.Component, m_fontsize, m_fontsize),
                           new PropertyDescriptor("最大行數", editor.Component, m_maxLine, m_maxLine),
                           new PropertyDescriptor("Assign_range", editor.Component, m_AssignRange, m_AssignRange),
                           new PropertyDescriptor("顏色", editor.Component, m_color, m_color),
                           new PropertyDescriptor("Alpha", editor.Component, m_Alpha, m_Alpha),
                           new PropertyDescriptor("間距", editor.Component, m_SpacingOffset, m_SpacingOffset),
                           new PropertyDescriptor("對齊", editor.Component, m_alignment, m_alignment),
                };
            }
        }
    }
}
