/*
 * Holds a photo frame's data and drives its display through one of two widget sets, chosen on
 * every call by M4SceneManager.ins.useUgui: RawImage objects, or UIPanel/UITexture objects.
 * ResetFrame clears all frame slots, SetFrame fills one slot by index, and SetMask puts an image
 * in slot 2 together with a clip mask. The six Enable_* properties store a flag and then write a
 * fixed show/hide event into the M4ElementDataComponent data of a matching default button. Those
 * buttons are found by scene object name and cached in DefaultBtns, which is indexed by the
 * integer value of M4PFDefaultBtnType.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Battlehub.RTCommon;
namespace M4Editor.Components
{
    public class M4FrameDataComponent : M4ObjectDataBase<M4FrameData> , IRuntimeUndo
    {
        /// <summary>
        /// Used only when useUgui is false; M4MaskPanel and M4PhotoFrame are the counterparts used
        /// when it is true.
        /// </summary>
        public UIPanel MaskPanel;
        public UITexture[] PhotoFrame;
        public RawImage M4MaskPanel;
        public RawImage[] M4PhotoFrame;
        /// <summary>
        /// Slot i must hold the button for the M4PFDefaultBtnType whose integer value is i.
        /// SetupDefaultBtns only appends to the end, so entries added by hand shift that mapping.
        /// Entries are null where GameObject.Find found nothing.
        /// </summary>
        public List<GameObject> DefaultBtns = new List<GameObject>();
        /// <summary>
        /// These flags only record the last value assigned through the Enable_* properties; they
        /// are not read back from the buttons.
        /// </summary>
        private bool Enable_FCBtn = false;
        private bool Enable_FBtn = true;
        private bool Enable_RBtn = false;
        private bool Enable_C0Btn = true;
        private bool Enable_TPBtn = true;
        private bool Enable_CBtn = true;
        #region UnityEvent
        public void UpdateData()
        {

        }
        #endregion

        #region 自定義方法
        public void ResetFrame()
        {
            // Both branches clear the mask and then empty and disable every non-null frame slot.
            if (M4SceneManager.ins.useUgui)
            {
                M4MaskPanel.texture = null;
                for (int i = 0, length = M4PhotoFrame.Length; i < length; i++)
                {
                    if (M4PhotoFrame[i] != null)
                    {
                        M4PhotoFrame[i].texture = null;
                        M4PhotoFrame[i].enabled = false;
                    }
                }
            }
            else
            {
                MaskPanel.clipTexture = null;
                for (int i = 0, length = PhotoFrame.Length; i < length; i++)
                {
                    if (PhotoFrame[i] != null)
                    {
                        // The UITexture path also resets each widget to 768 by 1024 before
                        // clearing it.
                        PhotoFrame[i].width = 768;
                        PhotoFrame[i].height = 1024;
                        PhotoFrame[i].mainTexture = null;
                        PhotoFrame[i].enabled = false;
                    }
                }
            }
        }
        public void SetFrame(int index, Texture2D image)
        {
            if (M4SceneManager.ins.useUgui)
            {
                // The slot is written only when CheckHasClassValue(index + 1) passes on the array;
                // otherwise the call silently does nothing.
                if (M4PhotoFrame.CheckHasClassValue(index + 1))
                {
                    M4PhotoFrame[index].texture = image;
                    M4PhotoFrame[index].enabled = true;
                    // Marks the RawImage as needing a full rebuild so the new texture shows.
                    M4PhotoFrame[index].SetAllDirty();
                }
            }
            else
            {
                if (PhotoFrame.CheckHasClassValue(index + 1))
                {
                    PhotoFrame[index].mainTexture = image;
                    PhotoFrame[index].enabled = true;
                    // Runs after the texture is assigned so that it works from the new image.
                    PhotoFrame[index].MakePixelPerfect();
                }
            }

        }
        public void SetMask(Texture2D image, Texture2D mask)
        {
            if (M4SceneManager.ins.useUgui)
            {
                // The image goes into slot 2 through SetFrame, which checks useUgui again. The
                // mask is set only inside the same check, so a mask is never applied without slot
                // 2 being filled.
                if (M4PhotoFrame.CheckHasClassValue(3))
                {
                    SetFrame(2, image);
                    M4MaskPanel.texture = mask;
                }
            }
            else
            {
                if (PhotoFrame.CheckHasClassValue(3))
                {
                    SetFrame(2, image);
                    MaskPanel.clipTexture = mask;
                }
            }

        }
        #endregion

        #region 控制面板顯示/隱藏按鈕 
        /// <summary>
        /// In each of these properties the setter stores the flag and then rewrites that button's
        /// display event; the getter returns only the stored flag.
        /// </summary>
        public bool Enable_FrontCameraBtn
        {
            get { return Enable_FCBtn; }
            set
            {
                Enable_FCBtn = value;
                SetupDefaultDisplayEvent(M4PFDefaultBtnType.front_camera_btn, value);
            }
        }

        public bool Enable_RecordBtn
        {
            get { return Enable_RBtn; }
            set
            {
                Enable_RBtn = value;
                SetupDefaultDisplayEvent(M4PFDefaultBtnType.record_btn, value);
            }
        }

        public bool Enable_FlashBtn
        {
            get { return Enable_FBtn; }
            set
            {
                Enable_FBtn = value;
                SetupDefaultDisplayEvent(M4PFDefaultBtnType.flash_btn, value);
            }
        }

        public bool Enable_Counter0Btn
        {
            get { return Enable_C0Btn; }
            set
            {
                Enable_C0Btn = value;
                SetupDefaultDisplayEvent(M4PFDefaultBtnType.counter_0_btn, value);
            }
        }

        public bool Enable_TakePhotoBtn
        {
            get { return Enable_TPBtn; }
            set
            {
                Enable_TPBtn = value;
                SetupDefaultDisplayEvent(M4PFDefaultBtnType.take_photo_btn, value);
            }
        }

        public bool Enable_CloseBtn
        {
            get { return Enable_CBtn; }
            set
            {
                Enable_CBtn = value;
                SetupDefaultDisplayEvent(M4PFDefaultBtnType.close_btn, value);
            }
        }
        /// <summary>
        /// Writes a canned event that shows or hides one default button, then applies the state
        /// right away. Missing data, transform settings and event containers are created first, so
        /// repeated calls on a fresh button work.
        /// </summary>
        private void SetupDefaultDisplayEvent(M4PFDefaultBtnType type, bool value)
        {
            // If no button is found, the method returns without changes; GetDefaultBtnObj has
            // already logged an error.
            GameObject obj = GetDefaultBtnObj(type);
            if (obj != null)
            {
                M4ElementDataComponent component = obj.GetComponent<M4ElementDataComponent>();

                if (component != null)
                {
                    if (component.Data == null)
                    {
                        component.Data = new M4ElementData();
                    }
                    if (component.Data.transform_settings == null)
                    {
                        component.Data.transform_settings = new M4TransformSettingData();
                    }
                    if (component.Data.events == null)
                    {
                        component.Data.events = new List<M4EventData>();
                    }

                    //Setting
                    component.Data.transform_settings.default_display = value;
                    // Only default_display follows value; these three settings are forced to true
                    // every time.
                    component.Data.transform_settings.allow_on_target = true;
                    component.Data.transform_settings.display_on_lost = true;
                    component.Data.transform_settings.set_as_ui = true;

                    //這個項目專用的事件
                    M4EventData my_eventData = null;
                    string my_eventName = SwitchEventName(type);
                    // Looks for an existing event by its generated event_id, so repeated calls
                    // reuse one event instead of adding duplicates. The first match wins.
                    for (int i = 0, length = component.Data.events.Count; i < length; i++)
                    {
                        if (component.Data.events[i] != null &&
                            component.Data.events[i].event_id == my_eventName)
                        {
                            my_eventData = component.Data.events[i];
                            break;
                        }
                    }
                    if (my_eventData == null)
                    {
                        // A new event starts enabled with empty condition and command lists and is
                        // appended after any existing events.
                        my_eventData = new M4EventData();
                        my_eventData.enable = true;
                        if (my_eventData.conditions == null)
                        {
                            my_eventData.conditions = new List<M4ConditionData>();
                        }
                        if (my_eventData.commands == null)
                        {
                            my_eventData.commands = new List<M4CommandData>();
                        }
                        component.Data.events.Add(my_eventData);
                    }

                    //這個項目專用的事件設定
                    my_eventData.event_id = my_eventName;
                    // Ensures that index 0 exists. Index 0 is then overwritten, so an existing
                    // first condition and first command are replaced and any later entries are
                    // left untouched.
                    if (!my_eventData.conditions.CheckHasClassValue(1))
                    {
                        my_eventData.conditions.Add(new M4ConditionData());
                    }
                    if (!my_eventData.commands.CheckHasClassValue(1))
                    {
                        my_eventData.commands.Add(new M4CommandData());
                    }
                    // The event becomes: on the on_take_photo_idle condition with an empty target,
                    // run set_active with no targets.
                    my_eventData.conditions[0].condition = M4ConditionType.on_take_photo_idle;
                    my_eventData.conditions[0].target = "";
                    my_eventData.commands[0].cmd = M4CmdType.set_active;
                    my_eventData.commands[0].targets = null;
                    if (my_eventData.commands[0].values == null)
                    {
                        my_eventData.commands[0].values = new List<string>();
                    }
                    // values[0] receives bool.ToString(), so value false stores "False" and true
                    // stores "True".
                    if (my_eventData.commands[0].values.CheckHasClassValue(1))
                    {
                        my_eventData.commands[0].values[0] = value.ToString();
                    }
                    else
                    {
                        my_eventData.commands[0].values.Add(value.ToString());
                    }
                    // Besides recording the event, the state is applied now, both through the
                    // component and directly on its GameObject.
                    component.SetActive(value);
                    component.gameObject.SetActive(value);
                }
                else
                {
                    Debug.LogWarning(type.ToString() + " M4ElementDataComponent = null");
                }
            }
        }
        /// <summary>
        /// The event id is built from the button's scene name; for close_btn it is "預設顯示開關 (返回按鈕)".
        /// A type with no name gives "預設顯示開關 ()".
        /// </summary>
        private string SwitchEventName(M4PFDefaultBtnType type)
        {
            return "預設顯示開關 (" + GetCorName(type) + ")";
        }
        #endregion

        #region 抓物件相關
        /// <summary>
        /// Converts the name to M4PFDefaultBtnType with StringToEnum and then uses the enum
        /// overload.
        /// </summary>
        public GameObject GetDefaultBtnObj(string typeString)
        {
            return GetDefaultBtnObj(typeString.StringToEnum<M4PFDefaultBtnType>());
        }
        public GameObject GetDefaultBtnObj(M4PFDefaultBtnType type)
        {
            // The list is filled lazily here, so the first lookup of any button searches the scene
            // for all missing ones.
            SetupDefaultBtns();
            int enumValue = (int)type;
            // Bounds check by enum value. For example, if only 3 entries exist, any type with
            // integer value 3 or more logs an error and returns null.
            if (DefaultBtns.Count > enumValue)
            {
                return DefaultBtns[enumValue];
            }
            else
            {
                Debug.LogError("SetupDefaultBtns失敗，找不到DefaultBtn：" + type.ToString());
                return null;
            }
        }
        [ContextMenu("SetupDefaultBtns")]
        private void SetupDefaultBtns()
        {
            int Ecounter = DefaultBtns.Count;
            int EnumCount = Method.GetEnumCount<M4PFDefaultBtnType>();
            if (Ecounter < EnumCount)
            {

                for (int i = Ecounter; i < EnumCount; i++)
                {

                    M4PFDefaultBtnType type = Method.IntToEnum<M4PFDefaultBtnType>(i);
                    DefaultBtns.Add(GameObject.Find(GetCorName(type)));
                }
            }
        }
        /// <summary>
        /// These names must match the button GameObjects' names in the scene exactly, because
        /// SetupDefaultBtns finds the buttons by them. Unlisted types get "".
        /// </summary>
        private string GetCorName(M4PFDefaultBtnType type)
        {
            switch (type)
            {
                case M4PFDefaultBtnType.front_camera_btn:
                    return "翻轉鏡頭按鈕";
                case M4PFDefaultBtnType.record_btn:
                    return "錄影按鈕";
                case M4PFDefaultBtnType.flash_btn:
                    return "閃光燈按鈕";
                case M4PFDefaultBtnType.counter_0_btn:
                    return "拍照倒數按鈕";
                case M4PFDefaultBtnType.take_photo_btn:
                    return "拍照按鈕";
                case M4PFDefaultBtnType.close_btn:
                    return "返回按鈕";
                default:
                    return "";
            }
        }
        #endregion
        #region 設定物件層的屬性
        /// <summary>
        /// These read the data field directly and so skip the transform sync that the Data getter
        /// performs.
        /// </summary>
        public M4FrameType FrameType { get { return data.type; } }
        public int GifRepeatTime { get { return data.gif_repeat_times; } }

        #endregion
        #region 物件層的顯示與隱藏設定
        [ContextMenu("Hierachy上顯示")]
        private void SetDisplayOnHierachyActive()
        {
            SetDisplayOnHierachy(true);
        }
        [ContextMenu("Hierachy上隱藏")]
        private void SetDisplayOnHierachyDeactive()
        {
            SetDisplayOnHierachy(false);
        }
        /// <summary>
        /// Adds nothing to the base behaviour; the two context-menu entries above route here.
        /// </summary>
        public override void SetDisplayOnHierachy(bool active)
        {

            base.SetDisplayOnHierachy(active);
        }
        #endregion

        #region 物件層的Active
        public override void SetActive(bool active)
        {
            base.SetActive(active);
        }
        #endregion

        #region 場景物件註冊及摧毀

        public virtual void OnBeginRegisterCreateObject()
        {

        }

        public virtual void OnRegisterCreateObject()
        {
        }

        public virtual void OnBeginDestroyObject()
        {

        }

        /// <summary>
        /// On destruction, sends "OnRecordStateChange" with false through NotificationTool for this
        /// GameObject. The other three hooks are empty.
        /// </summary>
        public virtual void OnDestroyObject()
        {
            NotificationTool.ins.SendData(this.gameObject, "OnRecordStateChange", false);
        }
        #endregion
    }
}
