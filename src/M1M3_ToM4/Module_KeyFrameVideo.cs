/*
 * Configures slot Index as a key-frame video module shown by default, on target and after target
 * loss. When content carries data, it also copies the tilt, repeat count and key-frame settings.
 * Its events play the video on scene enable and on photo idle, and pause it when a photo is done.
 */
using System;
using M4_Engine_ForProduct;
using static M1M3_ToM4.ElementConfig;
using static M1M3_ToM4.Command;
using MIMENO_M1M3_WebTool;
using UnityEngine;

namespace M1M3_ToM4
{
    public class Module_KeyFrameVideo : M4CommonMethod
    {
        protected override void SetM4Data(ModuleClass content)
        {
            GetM4ModuleData_M4TransformSettingData(Index).default_display = true;
            GetM4ModuleData_M4TransformSettingData(Index).allow_on_target = true;
            GetM4ModuleData_M4TransformSettingData(Index).display_on_lost = true;

            GetM4ModuleData(Index).type = M4ModuleType.keyframevideo;

            if (content != null && content.data != null)
            {
                // The angle is negated onto the x axis, so angle 30 gives (-30, 0, 0); the key
                // colour takes the three channels with alpha fixed at 255.
                GetM4ModuleData_M4TransformSettingData(Index).rotation_on_target = new Vector3(-content.data.angle, 0, 0);
                GetM4ModuleData_M4ModuleSettingData(Index).video_repeat_time = content.data.repeat_time;
                GetM4ModuleData_M4ModuleSettingData(Index).keyframe_ver = M4KeyFrameVer.DefaultVer;
                GetM4ModuleData_M4ModuleSettingData(Index).keyframe_sensitive = content.data.sensitive;
                GetM4ModuleData_M4ModuleSettingData(Index).keyframe_cutoff = content.data.cutoff;
                GetM4ModuleData_M4ModuleSettingData(Index).keyframe_rgb = new Color32(content.data.color_r, content.data.color_g, content.data.color_b, 255);
            }


            GetM4ModuleData(Index).events = GetTryValue<M4EventData>(ref GetM4ModuleData(Index).events);
            GetM4ModuleData(Index).events.Add(new EventCombination.Video().EnableScene_PlayVideo());
            GetM4ModuleData(Index).events.Add(new EventCombination.Video().OnTakePhotoIdle_PlayVideo(""));
            GetM4ModuleData(Index).events.Add(new EventCombination.Video().OnTakePhotoDone_PauseVideo(""));
        }
    }
}
