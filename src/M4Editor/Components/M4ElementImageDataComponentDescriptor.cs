/*
 * Exposes M4ElementImageDataComponent in the runtime inspector and turns the editor's reset button
 * into an image refresh action. GetProperties schedules a rewiring of editor.ResetButton to
 * OnUpdateClick for the next frame. It then returns a short property list when
 * M4SceneManager.ins.useUgui is set and a longer one otherwise. OnUpdateClick works on the scene
 * manager's selection at click time and asks its M4ElementInspector to reload the image.
 */
using System.Reflection;
using Battlehub.RTGizmos;
using Battlehub.RTEditor;
using Battlehub.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace M4Editor.Components
{
    public class M4ElementImageDataComponentDescriptor : IComponentDescriptor
    {
        public string DisplayName
        {
            get { return "圖片"; }
        }

        public System.Type ComponentType
        {
            get { return typeof(M4ElementImageDataComponent); }
        }

        public System.Type GizmoType
        {
            get { return null; }
        }

        public object CreateConverter(ComponentEditor editor)
        {
            return null;
        }

        /// <summary>
        /// Targets M4SceneManager.ins.SelectedObj, not the component the inspector was built for,
        /// so the refresh follows whatever is selected when the button is pressed. With no
        /// selection nothing happens; with a selection but no M4ElementInspector, only the warning
        /// is logged.
        /// </summary>
        void OnUpdateClick()
        {
            // Select GameObject
            var selectobj = M4SceneManager.ins.SelectedObj;
            if (selectobj != null)
            {
                var imgcpt = selectobj.GetComponent<M4ElementInspector>();
                // Logged before the null check, so it also fires when no M4ElementInspector is
                // found on the selection.
                Debug.LogWarning("Select : " + selectobj + " / " + imgcpt);
                if (imgcpt != null)
                {
                    imgcpt.UpdateImage();
                }
            }
        }

        public PropertyDescriptor[] GetProperties(ComponentEditor editor, object converterObj)
        {
            // The button wiring runs one frame later, not during this call. RemoveAllListeners
            // comes first, so repeated GetProperties calls leave exactly one OnUpdateClick handler
            // instead of one per call. It also drops any handler that was on the reset button
            // before.
            ExeMethod.DelayActionNextFrame(() =>
            {
                editor.ResetButton.gameObject.SetActive(true);
                editor.ResetButton.onClick.RemoveAllListeners();
                editor.ResetButton.onClick.AddListener(OnUpdateClick);
            });

            // With useUgui the list has five rows; otherwise it has ten, adding SetAsUI, Alpha,
            // Gif_repeat_times, Assign_size and Flip. Both lists keep Enable, ImageUrl, Offset,
            // Scale_ratio and Color_rgb in the same relative order.
            if (M4SceneManager.ins.useUgui)
            {
                MemberInfo enableMember = Strong.MemberInfo((M4ElementImageDataComponent x) => x.Enable);
                MemberInfo urlMember = Strong.MemberInfo((M4ElementImageDataComponent x) => x.ImageUrl);
                MemberInfo OffsetMember = Strong.MemberInfo((M4ElementImageDataComponent x) => x.Offset);
                MemberInfo ScaleMember = Strong.MemberInfo((M4ElementImageDataComponent x) => x.Scale_ratio);
                MemberInfo ColorMember = Strong.MemberInfo((M4ElementImageDataComponent x) => x.Color_rgb);
                return new[]{
                    new PropertyDescriptor("有效", editor.Component, enableMember, enableMember),
                    new PropertyDescriptor("圖片URL", editor.Component, urlMember, urlMember),
                    new PropertyDescriptor("偏移", editor.Component, OffsetMember, OffsetMember),
                    new PropertyDescriptor("縮放比", editor.Component, ScaleMember, ScaleMember),
                    new PropertyDescriptor("顏色", editor.Component, ColorMember, ColorMember)
                };
            }
            else
            {
                MemberInfo enableMember = Strong.MemberInfo((M4ElementImageDataComponent x) => x.Enable);
                MemberInfo uiMember = Strong.MemberInfo((M4ElementImageDataComponent x) => x.SetAsUI);
                MemberInfo urlMember = Strong.MemberInfo((M4ElementImageDataComponent x) => x.ImageUrl);
                MemberInfo OffsetMember = Strong.MemberInfo((M4ElementImageDataComponent x) => x.Offset);
                MemberInfo ScaleMember = Strong.MemberInfo((M4ElementImageDataComponent x) => x.Scale_ratio);
                MemberInfo ColorMember = Strong.MemberInfo((M4ElementImageDataComponent x) => x.Color_rgb);
                MemberInfo AlphaMember = Strong.MemberInfo((M4ElementImageDataComponent x) => x.Alpha);
                MemberInfo RepeatMember = Strong.MemberInfo((M4ElementImageDataComponent x) => x.Gif_repeat_times);
                // Assign_size is shown with its raw member name as the row label.
                MemberInfo assignsizeMember = Strong.MemberInfo((M4ElementImageDataComponent x) => x.Assign_size);
                MemberInfo flipMember = Strong.MemberInfo((M4ElementImageDataComponent x) => x.Flip);
                return new[]{
                    new PropertyDescriptor("有效", editor.Component, enableMember, enableMember),
                    new PropertyDescriptor("疊在UI之上", editor.Component, uiMember, uiMember),
                    new PropertyDescriptor("圖片URL", editor.Component, urlMember, urlMember),
                    new PropertyDescriptor("偏移", editor.Component, OffsetMember, OffsetMember),
                    new PropertyDescriptor("縮放比", editor.Component, ScaleMember, ScaleMember),
                    new PropertyDescriptor("顏色", editor.Component, ColorMember, ColorMember), // 允許調整預設界面UI的透明度會多一個參設
                    new PropertyDescriptor("透明度", editor.Component, AlphaMember, AlphaMember),
                    new PropertyDescriptor("GIF播放次數", editor.Component, RepeatMember, RepeatMember),
                    new PropertyDescriptor("Assign_size", editor.Component, assignsizeMember, assignsizeMember),
                    new PropertyDescriptor("翻轉", editor.Component, flipMember, flipMember)
                };
            }
        }
    }
}
