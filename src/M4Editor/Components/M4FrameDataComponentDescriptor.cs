/*
 * Describes the frame data component to the runtime editor's inspector as a group of six button
 * switches, with no gizmo and no converter. GetProperties takes each Enable_ member from a typed
 * lambda and wraps it in a PropertyDescriptor bound to editor.Component, using the same MemberInfo
 * for both member arguments.
 */
using Battlehub.RTEditor;
using System;
using System.Reflection;
using UnityEngine;
using Battlehub.Utils;
namespace M4Editor.Components
{
    public class M4FrameDataComponentDescriptor : IComponentDescriptor
    {
        public string DisplayName
        {
            get { return "按鈕預設開關"; }
        }

        public Type ComponentType
        {
            get { return typeof(M4FrameDataComponent); }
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
            // Some local names differ from the members they read: m_Enable_FlashlightBtn reads
            // Enable_FlashBtn, m_Enable_CountdownBtn reads Enable_Counter0Btn and
            // m_Enable_ShutterBtn reads Enable_TakePhotoBtn.
            MemberInfo m_Enable_FrontCameraBtn = Strong.MemberInfo((M4FrameDataComponent x) => x.Enable_FrontCameraBtn);
            MemberInfo m_Enable_RecordBtn = Strong.MemberInfo((M4FrameDataComponent x) => x.Enable_RecordBtn);
            MemberInfo m_Enable_FlashlightBtn = Strong.MemberInfo((M4FrameDataComponent x) => x.Enable_FlashBtn);
            MemberInfo m_Enable_CountdownBtn = Strong.MemberInfo((M4FrameDataComponent x) => x.Enable_Counter0Btn);
            MemberInfo m_Enable_ShutterBtn = Strong.MemberInfo((M4FrameDataComponent x) => x.Enable_TakePhotoBtn);
            MemberInfo m_Enable_CloseBtn = Strong.MemberInfo((M4FrameDataComponent x) => x.Enable_CloseBtn);

            // converterObj is never read. All six rows target editor.Component directly and come
            // in this fixed order, which matches the lookup order above.
            return new PropertyDescriptor[]
            {
                       new PropertyDescriptor("翻轉鏡頭", editor.Component, m_Enable_FrontCameraBtn, m_Enable_FrontCameraBtn),
                       new PropertyDescriptor("錄影", editor.Component, m_Enable_RecordBtn, m_Enable_RecordBtn),
                       new PropertyDescriptor("閃光燈", editor.Component, m_Enable_FlashlightBtn, m_Enable_FlashlightBtn),
                       new PropertyDescriptor("拍照倒數", editor.Component, m_Enable_CountdownBtn, m_Enable_CountdownBtn),
                       new PropertyDescriptor("拍照", editor.Component, m_Enable_ShutterBtn, m_Enable_ShutterBtn),
                       new PropertyDescriptor("返回", editor.Component, m_Enable_CloseBtn, m_Enable_CloseBtn),
            };
        }
    }
}
