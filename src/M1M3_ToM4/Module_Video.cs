/*
 * Configures slot Index as a video module typed videoplayback, like Module_Videoplayback. It
 * differs by setting allow_on_target to false and by adding a full-screen event on scene enable,
 * next to play, photo-idle play and photo-done pause.
 */
using M1M3_Protocol;
using M4_Engine_ForProduct;
using static M1M3_ToM4.ElementConfig;
using static M1M3_ToM4.Command;
using MIMENO_M1M3_WebTool;
using UnityEngine;

namespace M1M3_ToM4
{
    public class Module_Video : M4CommonMethod
    {
        protected override void SetM4Data(ModuleClass content)
        {
            GetM4ModuleData_M4TransformSettingData(Index).default_display = true;
            GetM4ModuleData_M4TransformSettingData(Index).allow_on_target = false;
            GetM4ModuleData_M4TransformSettingData(Index).display_on_lost = true;

            GetM4ModuleData(Index).type = M4ModuleType.videoplayback;

            // Without content or data only repeat_time is skipped; the display flags and the
            // events are set either way.
            if (content != null && content.data != null)
            {
                GetM4ModuleData_M4ModuleSettingData(Index).video_repeat_time = content.data.repeat_time;
            }
            GetM4ModuleData(Index).events = GetTryValue<M4EventData>(ref GetM4ModuleData(Index).events);
            GetM4ModuleData(Index).events.Add(new EventCombination.Video().EnableScene_PlayVideo());
            GetM4ModuleData(Index).events.Add(new EventCombination.Video().EnableScene_FullScreenVideo());
            GetM4ModuleData(Index).events.Add(new EventCombination.Video().OnTakePhotoIdle_PlayVideo(""));
            GetM4ModuleData(Index).events.Add(new EventCombination.Video().OnTakePhotoDone_PauseVideo(""));
        }
    }
}
