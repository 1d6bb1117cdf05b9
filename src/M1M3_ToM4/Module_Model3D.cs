/*
 * Turns a 3D-model module into the model entry at slot Index plus screen elements: one start
 * element that plays the start animation and then the idle one, and one button per entry in
 * data3d.data. Each button is parented to the start element by name, and its click events carry
 * the condition that the idle animation is playing. On x-ray frames, scan-target events and an
 * x-ray mask-touch condition are added, so the frame type has to be set before SetM4Data runs, as
 * Module_XRay does before building it.
 */
using System;
using System.Collections.Generic;
using M1M3_Protocol;
using M4_Engine_ForProduct;
using static M1M3_ToM4.ElementConfig;
using Transform = M1M3_ToM4.ElementConfig.Transform;
using static M1M3_ToM4.Command;
using MIMENO_M1M3_WebTool;
using UnityEngine;

namespace M1M3_ToM4
{
    /// <summary>
    /// Module_3DModel 可透過組合的方式去達到需要的功能
    /// </summary>
    public class Module_Model3D : M4CommonMethod
    {
        protected override void SetM4Data(ModuleClass content)
        {
            // rotation_x is forced to -90 on the caller's own content object, so every
            // rotation_on_target built from it below is (-90, 0, 0) and the caller sees the
            // changed value afterwards.
            content.data3d.rotation_x = -90;

            GetM4CorDatas(Index).android_url = content.data3d.android_url;
            GetM4CorDatas(Index).ios_url = content.data3d.ios_url;

            GetM4ModuleData_M4TransformSettingData(Index).default_display = true;
            GetM4ModuleData_M4TransformSettingData(Index).allow_on_target = true;
            GetM4ModuleData_M4TransformSettingData(Index).display_on_lost = true;

            GetM4ModuleData(Index).type = M4ModuleType.model3d;

            // cor_data_id and object_id both take the cor data's data_id; the animation events
            // below name the model by this object_id.
            GetM4ModuleData(Index).cor_data_id = GetM4CorDatas(Index).data_id;

            GetM4ModuleData(Index).object_id = GetM4CorDatas(Index).data_id;
            GetM4ModuleData_M4ModuleSettingData(Index).model_allow_drag = content.data3d.is_drag;
            GetM4ModuleData_M4ModuleSettingData(Index).model_allow_rotate = content.data3d.is_rotate;
            // rotation_type arrives as an int and is converted to M4ModelRotationType;
            // scale_default, scale_min and scale_max give the starting scale and its limits.
            GetM4ModuleData_M4ModuleSettingData(Index).model_rotation_type = content.data3d.rotation_type.IntToEnum<M4ModelRotationType>();
            GetM4ModuleData_M4TransformSettingData(Index).scale = FloatToVector3(content.data3d.scale_default);
            GetM4ModuleData_M4ModuleSettingData(Index).model_scale_min = content.data3d.scale_min;
            GetM4ModuleData_M4ModuleSettingData(Index).model_scale_max = content.data3d.scale_max;
            GetM4ModuleData_M4TransformSettingData(Index).rotation_on_target = new Vector3(content.data3d.rotation_x, 0, 0);

            M4EventData command_1;
            // xray and xray_frame frames add play and pause of the animation on scanning the
            // target, each only while the photo frame state is "Idle"; one variable holds both
            // events in turn.
            if (GetM4FrameData(Index).type == M4FrameType.xray || GetM4FrameData(Index).type == M4FrameType.xray_frame)
            {
                command_1 = new EventCombination.Animation().OnScanTarget_PlayAnimation(GetM4CorDatas(Index).data_id, "");
                command_1.conditions.Add(Condition.Photo_Frame_State("Idle"));

                GetM4ModuleData_M4EventDatas(Index).Add(command_1);
                command_1 = new EventCombination.Animation().OnScanTarget_PauseAnimation(GetM4CorDatas(Index).data_id);
                command_1.conditions.Add(Condition.Photo_Frame_State("Idle"));
                GetM4ModuleData_M4EventDatas(Index).Add(command_1);
            }
            // Every frame type gets play on photo idle and pause on photo done.
            GetM4ModuleData_M4EventDatas(Index).Add(new EventCombination.Animation().OnTakePhotoIdle_PlayAnimation());
            GetM4ModuleData_M4EventDatas(Index).Add(new EventCombination.Animation().OnTakePhotoDone_PauseAnimation(""));

            // The list holds the intro and the mask target image; Module_XRay assigns its own list
            // again after this call for model3d.
            GetM4CorDatas(Index).image_urls = new List<string>() { content.data3d.intro, content.data3d.mask_target_image };

            string start_ani_name = content.data3d.start_ani_name;
            string idle_ani_name = content.data3d.idle_ani_name;

            #region 3D模型起始動畫按鈕
            // The start element is named after start_ani_name, which each collider button later
            // uses as parent_object.
            M4ElementData AniPlayerDataStart = new M4ElementData();

            AniPlayerDataStart.object_id = start_ani_name;

            AniPlayerDataStart.cor_data_id = GetM4CorDatas(Index).data_id;

            AniPlayerDataStart.transform_settings = GetTryValue<M4TransformSettingData>(ref AniPlayerDataStart.transform_settings);
            new Transform.Setting()._2Track_AlwaysDisplay(ref AniPlayerDataStart); //不追蹤.隱藏顯示

            // _1Default sets both placements; the on-target rotation is then replaced by the
            // forced -90 tilt.
            new Transform.Transform_Un_Target()._1Default(ref AniPlayerDataStart);
            new Transform.Transform_On_Target()._1Default(ref AniPlayerDataStart);

            AniPlayerDataStart.transform_settings.rotation_on_target = new Vector3(content.data3d.rotation_x, 0, 0);

            AniPlayerDataStart.events = GetTryValue<M4EventData>(ref AniPlayerDataStart.events);


            // Needs both names: the start animation plays on scene enable and the idle animation
            // follows when it finishes. If either is empty the element is still added, but without
            // events.
            if (!string.IsNullOrEmpty(start_ani_name) && !string.IsNullOrEmpty(idle_ani_name))
            {
                AniPlayerDataStart.events.Add(new EventCombination.Animation().EnableScene_PlayAnimation(GetM4ModuleData(Index).object_id, start_ani_name));
                AniPlayerDataStart.events.Add(new EventCombination.Animation().Ani_Finish_Play_Next_Ani(GetM4ModuleData(Index).object_id, start_ani_name, GetM4ModuleData(Index).object_id, idle_ani_name));
            }

            AniPlayerDataStart.text = GetTryValue<M4ElementTextData>(ref AniPlayerDataStart.text);
            new Text()._1Null(ref AniPlayerDataStart);

            GetM4ElementDatas(Index).Add(AniPlayerDataStart);

            #endregion
            #region 3D模型按鈕

            ModelColDataClass[] modelColDataClasses = content.data3d.data;
            // A null array adds no collider buttons; the start element has been added either way.
            if (modelColDataClasses != null)
            {
                for (int i = 0; i < modelColDataClasses.Length; i++)
                {
                    AddM4ElementData(modelColDataClasses[i], content.data3d.start_ani_name, content.data3d.idle_ani_name);
                }
            }



            #endregion

        }
        /// <summary>
        /// ModelColDataClass 3D模型的按鈕
        /// </summary>
        void AddM4ElementData(ModelColDataClass modelColDataClasses, string start_ani_name, string idle_ani_name)
        {
            // An entry named exactly "drag" makes no element.
            if (modelColDataClasses.ani_name == "drag")
            {
                return;
            }
            M4ElementData AniPlayerData = new M4ElementData();

            AniPlayerData.object_id = modelColDataClasses.ani_name;
            AniPlayerData.cor_data_id = GetM4CorDatas(Index).data_id;

            try
            {
                AniPlayerData.註解 = modelColDataClasses.ani_name;
            }
            catch { }
            // z is negated, so pivot (1, 2, 3) becomes (1, 2, -3); the size is taken as given.
            Vector3 pos = new Vector3(modelColDataClasses.pivot_x, modelColDataClasses.pivot_y, -modelColDataClasses.pivot_z);
            Vector3 size = new Vector3(modelColDataClasses.size_x, modelColDataClasses.size_y, modelColDataClasses.size_z);

            AniPlayerData.transform_settings = GetTryValue<M4TransformSettingData>(ref AniPlayerData.transform_settings);

            // Matches the object_id of the start element added in SetM4Data.
            AniPlayerData.transform_settings.parent_object = start_ani_name;
            new Transform.Setting()._1Default(ref AniPlayerData);

            // Each placement helper runs before its rotation is written, so the entry's rotation
            // on x is what remains for both placements.
            new Transform.Transform_Un_Target()._2Manual(ref AniPlayerData, pos, Vector3.one);
            AniPlayerData.transform_settings.rotation = new Vector3(modelColDataClasses.rotation, 0, 0);
            new Transform.Transform_On_Target()._4Model3D_Btn(ref AniPlayerData, pos, Vector3.one);
            AniPlayerData.transform_settings.rotation_on_target = new Vector3(modelColDataClasses.rotation, 0, 0);

            AniPlayerData.events = GetTryValue<M4EventData>(ref AniPlayerData.events);
            // click_type 0 plays a sound and animation, and 1 to 3 open the url in mobile browser,
            // web browser and web view; any other value leaves the element without events. Each
            // click needs the idle animation playing, and on x-ray frames also a mask touch of
            // opaque black.
            switch (modelColDataClasses.click_type)
            {
                case 0:
                    // Stays empty when there is no sound url or Add_Sound returns 0 or less, and
                    // Play_Sound_Animation then receives an empty sound path.
                    string music = "";
                    if (!string.IsNullOrEmpty(modelColDataClasses.sound_url))
                    {
                        int music_Index = Add_Sound(GetM4CorDatas(Index), modelColDataClasses.sound_url);
                        if (music_Index>0)
                        {
                            music = Get_CorPath_Sound(Index, music_Index);
                            // On x-ray frames the sound is also tied to scanning the target, with
                            // a play and a pause event.
                            if (GetM4FrameData(Index).type == M4FrameType.xray || GetM4FrameData(Index).type == M4FrameType.xray_frame)
                            {
                                AniPlayerData.events.Add(new EventCombination.Music().OnScanTarget_PlayAudio("", music));
                                AniPlayerData.events.Add(new EventCombination.Music().OnScanTarget_PauseAudio("", music));
                            }
                        }
                    }

                    M4EventData command = new EventCombination.Click().Play_Sound_Animation(GetM4ModuleData(Index).object_id, modelColDataClasses.ani_name, music);

                    command.conditions.Add(Condition.Is_Ani_Playing(GetM4CorDatas(Index).data_id, idle_ani_name));
                    if (GetM4FrameData(Index).type == M4FrameType.xray || GetM4FrameData(Index).type == M4FrameType.xray_frame)
                    {
                        command.conditions.Add(Condition.XrayMaskTouching(new Color(0,0,0,1)));
                    }

                    AniPlayerData.events.Add(command);
                    // When the clicked animation finishes, the idle animation starts again, so the
                    // idle condition can pass on the next click.
                    AniPlayerData.events.Add(new EventCombination.Animation().Ani_Finish_Play_Next_Ani(GetM4ModuleData(Index).object_id, modelColDataClasses.ani_name, GetM4ModuleData(Index).object_id, idle_ani_name));
                    break;
                case 1:

                    M4EventData command_MB = new EventCombination.Click().OpenWebSite(OpenWebSite.mobile_browser, modelColDataClasses.url);
                    command_MB.conditions.Add(Condition.Is_Ani_Playing(GetM4CorDatas(Index).data_id, idle_ani_name));
                    if (GetM4FrameData(Index).type == M4FrameType.xray || GetM4FrameData(Index).type == M4FrameType.xray_frame)
                    {
                        command_MB.conditions.Add(Condition.XrayMaskTouching(new Color(0,0,0,1)));
                    }

                    AniPlayerData.events.Add(command_MB);
                    break;
                case 2:

                    M4EventData command_WB = new EventCombination.Click().OpenWebSite(OpenWebSite.web_browser, modelColDataClasses.url);
                    command_WB.conditions.Add(Condition.Is_Ani_Playing(GetM4CorDatas(Index).data_id, idle_ani_name));
                    if (GetM4FrameData(Index).type == M4FrameType.xray || GetM4FrameData(Index).type == M4FrameType.xray_frame)
                    {
                        command_WB.conditions.Add(Condition.XrayMaskTouching(new Color(0,0,0,1)));
                    }

                    AniPlayerData.events.Add(command_WB);
                    break;
                case 3:
                    M4EventData command_VW = new EventCombination.Click().OpenWebSite(OpenWebSite.web_view, modelColDataClasses.url);
                    command_VW.conditions.Add(Condition.Is_Ani_Playing(GetM4CorDatas(Index).data_id, idle_ani_name));
                    if (GetM4FrameData(Index).type == M4FrameType.xray || GetM4FrameData(Index).type == M4FrameType.xray_frame)
                    {
                        command_VW.conditions.Add(Condition.XrayMaskTouching(new Color(0,0,0,1)));
                    }

                    AniPlayerData.events.Add(command_VW);
                    break;
            }



            AniPlayerData.text = GetTryValue<M4ElementTextData>(ref AniPlayerData.text);
            // The button shows the entry's text, its image goes through _0Unused and its collider
            // takes the entry's size.
            new Text()._2Default(ref AniPlayerData, modelColDataClasses.text);

            AniPlayerData.image = GetTryValue<M4ElementImageData>(ref AniPlayerData.image);
            new Image()._0Unused(ref AniPlayerData);

            AniPlayerData.col = GetTryValue<M4ElementColData>(ref AniPlayerData.col);
            new Col()._2Model3D_Btn(ref AniPlayerData, size);

            GetM4ElementDatas(Index).Add(AniPlayerData);
        }
    }
}
