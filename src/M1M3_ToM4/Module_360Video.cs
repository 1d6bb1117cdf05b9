/*
 * Fills the module at Index as a vr360video that is shown by default at unit scale. The repeat
 * time is copied only when content and content.data are both non-null. GetTryValue then prepares
 * the events list, and three video events are appended to it.
 */
using UnityEngine;

namespace M1M3_ToM4 {
    public class Module_360Video : M4CommonMethod {
        protected override void SetM4Data(ModuleClass content) {
            GetM4ModuleData_M4TransformSettingData(Index).default_display = true;
            GetM4ModuleData(Index).type = M4ModuleType.vr360video;
            GetM4ModuleData_M4TransformSettingData(Index).scale = Vector3.one;


            if (content != null && content.data != null) {
                GetM4ModuleData_M4ModuleSettingData(Index).video_repeat_time = content.data.repeat_time;
            }

            GetM4ModuleData(Index).events = GetTryValue(ref GetM4ModuleData(Index).events);
            // Appended in order: play on scene enable, play on photo idle, pause on photo done.
            GetM4ModuleData(Index).events.Add(new EventCombination.Video().EnableScene_PlayVideo());
            GetM4ModuleData(Index).events.Add(new EventCombination.Video().OnTakePhotoIdle_PlayVideo());
            GetM4ModuleData(Index).events.Add(new EventCombination.Video().OnTakePhotoDone_PauseVideo());
        }
    }
}
