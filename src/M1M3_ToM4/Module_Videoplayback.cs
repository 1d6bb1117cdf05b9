/*
 * Configures slot Index as a video-playback module shown by default, on target and after target
 * loss, with the repeat count from content data when present.
 */
using UnityEngine;


using M1M3_Protocol;

using static M1M3_ToM4.ElementConfig;
using MIMENO_M1M3_WebTool;
using static M1M3_ToM4.Command;
using M4_Engine_ForProduct;

namespace M1M3_ToM4
{
    public class Module_Videoplayback : M4CommonMethod
    {
        protected override void SetM4Data(ModuleClass content)
        {
            GetM4ModuleData_M4TransformSettingData(Index).default_display = true;
            GetM4ModuleData_M4TransformSettingData(Index).allow_on_target = true;
            GetM4ModuleData_M4TransformSettingData(Index).display_on_lost = true;

            GetM4ModuleData(Index).type = M4ModuleType.videoplayback;

            if (content != null && content.data!=null)
            {
                GetM4ModuleData_M4ModuleSettingData(Index).video_repeat_time = content.data.repeat_time;
            }
            // The events are appended in this order to the list GetTryValue gives back: play on
            // scene enable, play on photo idle, pause on photo done.
            GetM4ModuleData(Index).events = GetTryValue<M4EventData>(ref GetM4ModuleData(Index).events);
            GetM4ModuleData(Index).events.Add(new EventCombination.Video().EnableScene_PlayVideo());
            GetM4ModuleData(Index).events.Add(new EventCombination.Video().OnTakePhotoIdle_PlayVideo(""));
            GetM4ModuleData(Index).events.Add(new EventCombination.Video().OnTakePhotoDone_PauseVideo(""));
        }
    }
}
