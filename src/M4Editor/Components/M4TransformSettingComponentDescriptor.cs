/*
 * Describes the transform settings component to the runtime editor's inspector and chooses which
 * position, rotation, scale and pivot members to show from the editor's current view. The view
 * comes from the static SwitchEditorView.ViewState, read each time GetProperties runs; in the 360
 * view the choice also depends on DataManager.ins.EditM4.arEngine. Every branch returns eight
 * rows: the same four display and UI switches first, then either the on-target transform members
 * or the plain Position, Rotation, Scale and Pivot members. converterObj is ignored and every row
 * binds to editor.Component.
 */
using Battlehub.RTEditor;
using System;
using System.Reflection;
using UnityEngine;
using Battlehub.Utils;
using Battlehub.WindowManagement;
namespace M4Editor.Components
{
    public class M4TransformSettingComponentDescriptor : IComponentDescriptor
    {
        public string DisplayName
        {
            get { return "Transform"; }
        }

        public Type ComponentType
        {
            get { return typeof(M4TransformSettingComponent); }
        }

        public Type GizmoType
        {
            get { return null; }
        }

        /// <summary>
        /// Private getter over the shared static view state with no stored copy, so each read sees
        /// the current value of SwitchEditorView.ViewState.
        /// </summary>
        ViewType ViewState
        {
            get { return SwitchEditorView.ViewState; }
        }

        public object CreateConverter(ComponentEditor editor)
        {
            return null;
        }

        public PropertyDescriptor[] GetProperties(ComponentEditor editor, object converterObj)
        {
            // All twelve lookups run before the switch even though each branch uses only eight.
            // Renaming any of these members therefore breaks the build for every view, not just
            // the view that shows it.
            MemberInfo m_default_display = Strong.MemberInfo((M4TransformSettingComponent x) => x.Default_display);
            MemberInfo m_asUI = Strong.MemberInfo((M4TransformSettingComponent x) => x.Set_as_ui);
            MemberInfo m_allowTarget = Strong.MemberInfo((M4TransformSettingComponent x) => x.Allow_on_target);
            // The on-target members feed the OnTarget view, the default case and the 360 view when
            // the engine is not CAVE.
            MemberInfo m_position_onTarget = Strong.MemberInfo((M4TransformSettingComponent x) => x.Position_on_target);
            MemberInfo m_angle_onTarget = Strong.MemberInfo((M4TransformSettingComponent x) => x.Rotation_on_target);
            MemberInfo m_scale_onTarget = Strong.MemberInfo((M4TransformSettingComponent x) => x.Scale_on_target);
            MemberInfo m_pivot_onTarget = Strong.MemberInfo((M4TransformSettingComponent x) => x.Pivot_on_target);
            MemberInfo m_display_lost = Strong.MemberInfo((M4TransformSettingComponent x) => x.Display_on_lost);

            // The plain members, labelled (UI), feed only the OnLostTarget view and the 360 view
            // when the engine is CAVE.
            MemberInfo m_position = Strong.MemberInfo((M4TransformSettingComponent x) => x.Position);
            MemberInfo m_angle = Strong.MemberInfo((M4TransformSettingComponent x) => x.Rotation);
            MemberInfo m_scale = Strong.MemberInfo((M4TransformSettingComponent x) => x.Scale);
            MemberInfo m_pivot = Strong.MemberInfo((M4TransformSettingComponent x) => x.Pivot);

            // The mapping is: OnTarget and any unlisted value give the on-target members;
            // OnLostTarget gives the plain members; On360 gives the plain members under CAVE and
            // the on-target members otherwise. For example, On360 with a non-CAVE engine builds
            // rows identical to OnTarget.
            switch (ViewState)
            {
                case ViewType.OnTarget:
                    {
                        // The first four rows run default display, on-target display, display on
                        // lost, then UI object, which differs from the lookup order above; every
                        // branch keeps this same order.
                        return new PropertyDescriptor[]
                        {
                                   new PropertyDescriptor("物件預設顯示", editor.Component, m_default_display, m_default_display),
                                   new PropertyDescriptor("在辨識物上顯示", editor.Component, m_allowTarget, m_allowTarget),
                                   new PropertyDescriptor("離開辨識物時顯示", editor.Component, m_display_lost, m_display_lost),
                                   new PropertyDescriptor("UI物件", editor.Component, m_asUI, m_asUI),
                                   new PropertyDescriptor("座標 (辨識物上)", editor.Component, m_position_onTarget, m_position_onTarget),
                                   new PropertyDescriptor("旋轉 (辨識物上)", editor.Component, m_angle_onTarget, m_angle_onTarget),
                                   new PropertyDescriptor("大小 (辨識物上)", editor.Component, m_scale_onTarget, m_scale_onTarget),
                                   new PropertyDescriptor("中心點 (辨識物上)", editor.Component, m_pivot_onTarget, m_pivot_onTarget),
                        };
                    }
                // Only the last four rows change here, swapping in the plain members; the four
                // switches stay the same as in the other views.
                case ViewType.OnLostTarget:
                    {
                        return new PropertyDescriptor[]
                        {
                                   new PropertyDescriptor("物件預設顯示", editor.Component, m_default_display, m_default_display),
                                   new PropertyDescriptor("在辨識物上顯示", editor.Component, m_allowTarget, m_allowTarget),
                                   new PropertyDescriptor("離開辨識物時顯示", editor.Component, m_display_lost, m_display_lost),
                                   new PropertyDescriptor("UI物件", editor.Component, m_asUI, m_asUI),
                                   new PropertyDescriptor("座標 (UI)", editor.Component, m_position, m_position),
                                   new PropertyDescriptor("旋轉 (UI)", editor.Component, m_angle, m_angle),
                                   new PropertyDescriptor("大小 (UI)", editor.Component, m_scale, m_scale),
                                   new PropertyDescriptor("中心點 (UI)", editor.Component, m_pivot, m_pivot),
                        };
                    }
                case ViewType.On360:
                    {
                        // This is the only place the engine matters. If DataManager.ins or its
                        // EditM4 is null, this member access throws NullReferenceException while
                        // the 360 view is building its rows.
                        if (DataManager.ins.EditM4.arEngine == M4AREngine.CAVE)
                        {
                            return new PropertyDescriptor[]
                            {
                                           new PropertyDescriptor("物件預設顯示", editor.Component, m_default_display, m_default_display),
                                           new PropertyDescriptor("在辨識物上顯示", editor.Component, m_allowTarget, m_allowTarget),
                                           new PropertyDescriptor("離開辨識物時顯示", editor.Component, m_display_lost, m_display_lost),
                                           new PropertyDescriptor("UI物件", editor.Component, m_asUI, m_asUI),
                                           new PropertyDescriptor("座標 (UI)", editor.Component, m_position, m_position),
                                           new PropertyDescriptor("旋轉 (UI)", editor.Component, m_angle, m_angle),
                                           new PropertyDescriptor("大小 (UI)", editor.Component, m_scale, m_scale),
                                           new PropertyDescriptor("中心點 (UI)", editor.Component, m_pivot, m_pivot),
                            };
                        }
                        else
                        {
                            // With any engine other than CAVE, the 360 view falls back to the same
                            // rows as the target view.
                            return new PropertyDescriptor[]
                            {
                                           new PropertyDescriptor("物件預設顯示", editor.Component, m_default_display, m_default_display),
                                           new PropertyDescriptor("在辨識物上顯示", editor.Component, m_allowTarget, m_allowTarget),
                                           new PropertyDescriptor("離開辨識物時顯示", editor.Component, m_display_lost, m_display_lost),
                                           new PropertyDescriptor("UI物件", editor.Component, m_asUI, m_asUI),
                                           new PropertyDescriptor("座標 (辨識物上)", editor.Component, m_position_onTarget, m_position_onTarget),
                                           new PropertyDescriptor("旋轉 (辨識物上)", editor.Component, m_angle_onTarget, m_angle_onTarget),
                                           new PropertyDescriptor("大小 (辨識物上)", editor.Component, m_scale_onTarget, m_scale_onTarget),
                                           new PropertyDescriptor("中心點 (辨識物上)", editor.Component, m_pivot_onTarget, m_pivot_onTarget),
                            };
                        }
                    }
                // Any ViewType value not listed above lands here and gets the on-target layout.
                default:
                    {
                        // This array is a copy of the OnTarget one, so an edit to either needs
                        // repeating in the other for the two views to stay the same.
                        return new PropertyDescriptor[]
                        {
                                   new PropertyDescriptor("物件預設顯示", editor.Component, m_default_display, m_default_display),
                                   new PropertyDescriptor("在辨識物上顯示", editor.Component, m_allowTarget, m_allowTarget),
                                   new PropertyDescriptor("離開辨識物時顯示", editor.Component, m_display_lost, m_display_lost),
                                   new PropertyDescriptor("UI物件", editor.Component, m_asUI, m_asUI),
                                   new PropertyDescriptor("座標 (辨識物上)", editor.Component, m_position_onTarget, m_position_onTarget),
                                   new PropertyDescriptor("旋轉 (辨識物上)", editor.Component, m_angle_onTarget, m_angle_onTarget),
                                   new PropertyDescriptor("大小 (辨識物上)", editor.Component, m_scale_onTarget, m_scale_onTarget),
                                   new PropertyDescriptor("中心點 (辨識物上)", editor.Component, m_pivot_onTarget, m_pivot_onTarget),
                        };
                    }
            }
        }
    }
}
