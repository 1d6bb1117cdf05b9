/*
 * Builds ready-made M4EventData rules, each pairing condition entries with command entries taken
 * from the Condition and Command factories and carrying a readable 註解 label. Every builder starts
 * from InitEventData, which returns a new object with empty lists, so no two returned events share
 * a list and each can be appended straight to a module's events list. Nested classes group the
 * builders by what they act on (animation, video, audio, objects, clicks). They hold no state, so
 * callers create a throwaway instance per call, as Module_360Video does. Most builders add one
 * condition and one command; Click.PlayVideo and PauseVideo add a second condition, and
 * Play_Sound_Animation and Set_Earpiece_Mode add extra commands.
 */
using System.Collections.Generic;
using UnityEngine;
using M1M3_ToM4.ModuleChooseGroup;

namespace M1M3_ToM4 {
    /// <summary>
    /// 一個帶有註解的事件
    /// 也是可以存成新增物件模式的
    /// IF Conditions
    /// THEN Commands
    /// </summary>
    public class EventCombination {
        /// <summary>
        /// A property rather than a stored value: each get creates a new M4EventData with two new
        /// empty lists, so events built from it never alias each other's conditions or commands.
        /// </summary>
        public static M4EventData InitEventData {
            get {
                M4EventData temp = new M4EventData();
                temp.conditions = new List<M4ConditionData>();
                temp.commands = new List<M4CommandData>();
                return temp;
            }
        }
        /// <summary>
        /// Animation builders: the scene, scan and photo triggers each drive Play_Animation or
        /// Pause_Animation on a caller-given or empty target.
        /// </summary>
        public class Animation {
            /// <summary>
            /// 進場撥放動畫
            /// </summary>
            public M4EventData EnableScene_PlayAnimation(string Target, string Ani) {
                // Every builder follows the same steps: a fresh event, the label, then the
                // condition(s), then the command(s), then return. This label embeds Ani in
                // brackets, so events for different animations get different labels.
                M4EventData temp = InitEventData;
                temp.註解 = "進場撥放動畫[" + Ani + "]";
                M4ConditionData tempCondition = Condition.Enable_Scene();
                temp.conditions.Add(tempCondition);
                M4CommandData tempCommandData = Command.Play_Animation(Target, Ani);
                temp.commands.Add(tempCommandData);
                return temp;
            }
            /// <summary>
            /// 追蹤到時撥放 預設空字串就是撥該物件動畫
            /// </summary>
            public M4EventData OnScanTarget_PlayAnimation(string Target, string PlayAni = "") {
                // The scan condition is built with an empty target and true; Target and PlayAni go
                // unchanged to Play_Animation, and PlayAni is an empty string when omitted.
                M4EventData temp = InitEventData;
                temp.註解 = "追蹤到時繼續撥放動畫";
                M4ConditionData tempCondition = Condition.On_Scan_Target("", true);
                temp.conditions.Add(tempCondition);
                M4CommandData tempCommandData = Command.Play_Animation(Target, PlayAni);
                temp.commands.Add(tempCommandData);
                return temp;
            }
            /// <summary>
            /// 每次還沒掃到就暫停 預設空字串就是撥該物件動畫
            /// </summary>
            public M4EventData OnScanTarget_PauseAnimation(string Target) {
                // Counterpart of OnScanTarget_PlayAnimation: the same empty-target scan condition
                // but with false, and Pause_Animation receives only Target.
                M4EventData temp = InitEventData;
                temp.註解 = "未追蹤到時暫停動畫";
                M4ConditionData tempCondition = Condition.On_Scan_Target("", false);
                temp.conditions.Add(tempCondition);
                M4CommandData tempCommandData = Command.Pause_Animation(Target);
                temp.commands.Add(tempCommandData);
                return temp;
            }
            /// <summary>
            /// 某動畫播完以後撥放另一個動畫
            /// </summary>
            public M4EventData Ani_Finish_Play_Next_Ani(string BeginAni_Target, string BeginAni, string NextAni_Target, string NextAni) {
                M4EventData temp = InitEventData;
                temp.註解 = "[" + BeginAni + "]動畫播完後,撥[" + NextAni + "]動畫";
                // The condition is keyed on the first target/animation pair and the command on the
                // second, so the finishing animation and the next one may belong to different
                // objects.
                M4ConditionData tempCondition = Condition.Ani_Finish(BeginAni_Target, BeginAni);
                temp.conditions.Add(tempCondition);
                M4CommandData tempCommandData = Command.Play_Animation(NextAni_Target, NextAni);
                temp.commands.Add(tempCommandData);
                return temp;
            }

            /// <summary>
            /// Pairs with OnTakePhotoDone_PauseAnimation for the photo flow: the idle state plays
            /// and the done state pauses.
            /// </summary>
            public M4EventData OnTakePhotoIdle_PlayAnimation() {
                M4EventData temp = InitEventData;
                temp.註解 = "預備拍照時,撥放模型動畫";
                M4ConditionData tempCondition = Condition.On_Take_Photo_Idle();
                temp.conditions.Add(tempCondition);
                // Calls the no-argument form of Command.Play_Animation, so no target or animation
                // name is passed.
                M4CommandData tempCommandData = Command.Play_Animation();
                temp.commands.Add(tempCommandData);
                return temp;
            }
            /// <summary>
            /// target is an empty string when omitted and is passed unchanged to Pause_Animation.
            /// </summary>
            public M4EventData OnTakePhotoDone_PauseAnimation(string target = "") {
                M4EventData temp = InitEventData;
                temp.註解 = "拍完照時,暫停模型動畫";
                M4ConditionData tempCondition = Condition.On_Take_Photo_Done();
                temp.conditions.Add(tempCondition);
                M4CommandData tempCommandData = Command.Pause_Animation(target);
                temp.commands.Add(tempCommandData);
                return temp;
            }
        }
        /// <summary>
        /// Video builders; those without a target parameter pass an empty string to the video
        /// command.
        /// </summary>
        public class Video {
            /// <summary>
            /// 進場不追蹤也可以撥影片
            /// </summary>
            public M4EventData EnableScene_PlayVideo() {
                // Play_Video always gets an empty target here; there is no parameter to choose
                // another one.
                M4EventData temp = InitEventData;
                temp.註解 = "進場時撥放影片";
                M4ConditionData tempCondition = Condition.Enable_Scene();
                temp.conditions.Add(tempCondition);
                M4CommandData tempCommandData = Command.Play_Video("");
                temp.commands.Add(tempCommandData);
                return temp;
            }
            /// <summary>
            /// Pairs with OnTakePhotoDone_PauseVideo: both take the same optional target, which is
            /// empty when omitted.
            /// </summary>
            public M4EventData OnTakePhotoIdle_PlayVideo(string target = "") {
                M4EventData temp = InitEventData;
                temp.註解 = "預備拍照時,撥放影片";
                M4ConditionData tempCondition = Condition.On_Take_Photo_Idle();
                temp.conditions.Add(tempCondition);
                M4CommandData tempCommandData = Command.Play_Video(target);
                temp.commands.Add(tempCommandData);
                return temp;
            }
            public M4EventData OnTakePhotoDone_PauseVideo(string target = "") {
                M4EventData temp = InitEventData;
                temp.註解 = "拍完照時,暫停影片";
                M4ConditionData tempCondition = Condition.On_Take_Photo_Done();
                temp.conditions.Add(tempCondition);
                M4CommandData tempCommandData = Command.Pause_Video(target);
                temp.commands.Add(tempCommandData);
                return temp;
            }
            /// <summary>
            /// 進場轉全螢幕
            /// </summary>
            public M4EventData EnableScene_FullScreenVideo() {
                // Set_Video_Full_Screen gets an empty target, the same as in
                // EnableScene_PlayVideo.
                M4EventData temp = InitEventData;
                temp.註解 = "進場時為全螢幕影片";
                M4ConditionData tempCondition = Condition.Enable_Scene();
                temp.conditions.Add(tempCondition);
                M4CommandData tempCommandData = Command.Set_Video_Full_Screen("");
                temp.commands.Add(tempCommandData);
                return temp;
            }
        }
        /// <summary>
        /// Audio builders pass their path straight to the audio command. Most come in play/pause
        /// pairs on opposite triggers: scene enable/disable, photo idle/done, scan true/false and
        /// app resume/pause. OnRecordVideoDone_PauseAudio has no play counterpart.
        /// </summary>
        public class Music {
            /// <summary>
            /// 開啟場景時播放音樂
            /// </summary>
            public M4EventData EnableScene_PlayAudio(string path) {
                M4EventData temp = InitEventData;
                temp.註解 = "開啟場景時撥放音樂";
                M4ConditionData tempCondition = Condition.Enable_Scene();
                temp.conditions.Add(tempCondition);
                M4CommandData tempCommandData = Command.Play_Audio(path);
                temp.commands.Add(tempCommandData);
                return temp;
            }
            /// <summary>
            /// 關閉場景時暫停音樂
            /// </summary>
            public M4EventData DisableScene_PauseAudio(string path) {
                // Counterpart of EnableScene_PlayAudio: Disable_Scene with Pause_Audio on the
                // given path.
                M4EventData temp = InitEventData;
                temp.註解 = "離開場景時關閉音樂";
                M4ConditionData tempCondition = Condition.Disable_Scene();
                temp.conditions.Add(tempCondition);
                M4CommandData tempCommandData = Command.Pause_Audio(path);
                temp.commands.Add(tempCommandData);
                return temp;
            }

            /// <summary>
            /// 當拍照框處於Idle時啟動音樂
            /// </summary>
            public M4EventData OnTakePhotoIdle_PlayAudio(string path) {
                M4EventData temp = InitEventData;
                temp.註解 = "預備拍照時,撥放音樂";
                M4ConditionData tempCondition = Condition.On_Take_Photo_Idle();
                temp.conditions.Add(tempCondition);
                M4CommandData tempCommandData = Command.Play_Audio(path);
                temp.commands.Add(tempCommandData);
                return temp;
            }
            /// <summary>
            /// 當拍完照暫停音樂
            /// </summary>
            public M4EventData OnTakePhotoDone_PauseAudio(string path) {
                M4EventData temp = InitEventData;
                temp.註解 = "拍完照時,暫停音樂";
                M4ConditionData tempCondition = Condition.On_Take_Photo_Done();
                temp.conditions.Add(tempCondition);
                M4CommandData tempCommandData = Command.Pause_Audio(path);
                temp.commands.Add(tempCommandData);
                return temp;
            }

            /// <summary>
            /// 當錄影狀態為停止時暫停音樂
            /// </summary>
            public M4EventData OnRecordVideoDone_PauseAudio(string path) {
                // Triggered by On_Record_Video_Done and only pauses; no builder here plays audio
                // on a recording trigger.
                M4EventData temp = InitEventData;
                temp.註解 = "當按下停止錄影時,暫停音樂";
                M4ConditionData tempCondition = Condition.On_Record_Video_Done();
                temp.conditions.Add(tempCondition);
                M4CommandData tempCommandData = Command.Pause_Audio(path);
                temp.commands.Add(tempCommandData);
                return temp;
            }

            /// <summary>
            /// 追蹤到時播放音樂
            /// </summary>
            public M4EventData OnScanTarget_PlayAudio(string Target, string AudioPath) {
                M4EventData temp = InitEventData;
                temp.註解 = "追蹤到時撥放音樂";
                M4ConditionData tempCondition = Condition.On_Scan_Target("", true);
                temp.conditions.Add(tempCondition);
                // Uses PlayPaused_Audio instead of Play_Audio, the only builder in this file that
                // does, and passes AudioPath.
                M4CommandData tempCommandData = Command.PlayPaused_Audio(AudioPath);
                temp.commands.Add(tempCommandData);
                return temp;
            }
            /// <summary>
            /// 未追蹤到時暫停音樂
            /// </summary>
            public M4EventData OnScanTarget_PauseAudio(string Target, string AudioPath) {
                M4EventData temp = InitEventData;
                temp.註解 = "未追蹤到時暫停音樂";
                M4ConditionData tempCondition = Condition.On_Scan_Target("", false);
                temp.conditions.Add(tempCondition);
                // Counterpart of OnScanTarget_PlayAudio: the same empty-target scan condition with
                // false, pausing AudioPath.
                M4CommandData tempCommandData = Command.Pause_Audio(AudioPath);
                temp.commands.Add(tempCommandData);
                return temp;
            }
            public M4EventData OnResumeApp_PlayAudio(string path) {
                // Pairs with OnPauseApp_PauseAudio: On_Resume_App plays the path and On_Pause_App
                // pauses it.
                M4EventData temp = InitEventData;
                temp.註解 = "當APP恢復時呼叫開啟音樂";
                M4ConditionData tempCondition = Condition.On_Resume_App();
                temp.conditions.Add(tempCondition);
                M4CommandData tempCommandData = Command.Play_Audio(path);
                temp.commands.Add(tempCommandData);
                return temp;
            }

            public M4EventData OnPauseApp_PauseAudio(string path) {
                M4EventData temp = InitEventData;
                temp.註解 = "當App被使用者暫停時關閉音樂";
                M4ConditionData tempCondition = Condition.On_Pause_App();
                temp.conditions.Add(tempCondition);
                M4CommandData tempCommandData = Command.Pause_Audio(path);
                temp.commands.Add(tempCommandData);
                return temp;
            }
        }
        /// <summary>
        /// Builders that toggle an object through Command.Set_Active on a scene or photo trigger.
        /// </summary>
        public class Object {
            /// <summary>
            /// 控制物件啟用或關閉
            /// </summary>
            public M4EventData EnableScene_SetActive(bool IsActive, string target = "") {
                M4EventData temp = InitEventData;
                temp.註解 = "當進入場景時,是否要顯示前鏡頭按鈕";
                M4ConditionData tempCondition = Condition.Enable_Scene();
                temp.conditions.Add(tempCondition);
                // Set_Active takes the target first and the flag second; target is an empty string
                // when omitted.
                M4CommandData tempCommandData = Command.Set_Active(target, IsActive);
                temp.commands.Add(tempCommandData);
                return temp;
            }
            public M4EventData OnTakePhotoIdle_SetActive(bool IsActive, string target = "") {
                M4EventData temp = InitEventData;
                temp.註解 = "當拍照框狀態為Idle時,是否要顯示前鏡頭按鈕";
                M4ConditionData tempCondition = Condition.On_Take_Photo_Idle();
                temp.conditions.Add(tempCondition);
                // The same Set_Active command as EnableScene_SetActive, but under the photo-idle
                // condition.
                M4CommandData tempCommandData = Command.Set_Active(target, IsActive);
                temp.commands.Add(tempCommandData);
                return temp;
            }

        }
        /// <summary>
        /// Click-driven builders. Most of them add a single Click condition followed by one
        /// command.
        /// </summary>
        public class Click {
            /// <summary>
            /// 點擊時撥放、暫停影片 其他用法
            /// PlayVideo(clickTarget,clickTarget);
            /// PlayVideo("","videoTarget");
            /// </summary>
            public M4EventData PlayVideo(string clickTarget, string target) {
                // Adds two conditions in order, Click(clickTarget) and then
                // Is_Video_Playing(target, false), so the clicked object and the video can be
                // different objects.
                M4EventData temp = InitEventData;
                temp.註解 = "若影片暫停,點擊撥放影片";
                temp.conditions.Add(Condition.Click(clickTarget));
                temp.conditions.Add(Condition.Is_Video_Playing(target, false));
                temp.commands.Add(Command.Play_Video(target));
                return temp;
            }
            public M4EventData PauseVideo(string clickTarget, string target) {
                // Mirror of PlayVideo: same click condition, playing flag true instead of false,
                // and Pause_Video instead of Play_Video, so the two events for the same targets
                // carry opposite video-state conditions.
                M4EventData temp = InitEventData;
                temp.註解 = "若影片正在撥放,點擊暫停影片";
                temp.conditions.Add(Condition.Click(clickTarget));
                temp.conditions.Add(Condition.Is_Video_Playing(target, true));
                temp.commands.Add(Command.Pause_Video(target));
                return temp;
            }

            public M4EventData Play_Sound_Animation(string Target, string PlayAni, string SoundPath) {
                M4EventData temp = InitEventData;
                temp.註解 = "點擊撥放動畫[" + PlayAni + "] 音樂[" + SoundPath + "]";
                // The click condition has an empty target. The animation command is always added
                // first, and Play_Audio follows only when SoundPath is neither null nor empty: ""
                // yields one command, while any non-empty path yields two.
                M4ConditionData tempCondition = Condition.Click("");
                temp.conditions.Add(tempCondition);
                M4CommandData tempCommandData = Command.Play_Animation(Target, PlayAni);
                temp.commands.Add(tempCommandData);
                if (!string.IsNullOrEmpty(SoundPath)) {
                    M4CommandData tempCommandData_Audio = Command.Play_Audio(SoundPath);
                    temp.commands.Add(tempCommandData_Audio);
                }
                return temp;
            }
            /// <summary>
            /// 開啟場景時自動執行目標按鈕
            /// </summary>
            public M4EventData EnableScene_AutoClickBtn(string target = "") {
                // Click_Btn receives target, which is an empty string when omitted.
                M4EventData temp = InitEventData;
                temp.註解 = "開啟場景自動點擊目標";
                M4ConditionData tempCondition = Condition.Enable_Scene();
                temp.conditions.Add(tempCondition);
                M4CommandData tempCommandData = Command.Click_Btn(target);
                temp.commands.Add(tempCommandData);
                return temp;
            }

            public M4EventData ChangeScene(string target) {
                M4EventData temp = InitEventData;
                temp.註解 = "點擊 轉換場景";
                // From here to the end of Click, Condition.Click() is called with no argument,
                // unlike the Click("") and Click(clickTarget) calls above.
                M4ConditionData tempCondition = Condition.Click();
                temp.conditions.Add(tempCondition);
                M4CommandData tempCommandData = Command.Change_Scene(target);
                temp.commands.Add(tempCommandData);
                return temp;
            }
            public M4EventData OpenWebSite(Command.OpenWebSite openWebSite, string url) {
                M4EventData temp = InitEventData;
                // The label includes the enum name from ToString, such as web_view or web_browser,
                // so events that open pages in different modes get different labels.
                temp.註解 = "點擊 開啟網頁型態[" + openWebSite.ToString() + "]";
                M4ConditionData tempCondition = Condition.Click();
                temp.conditions.Add(tempCondition);
                M4CommandData tempCommandData = Command.Open_Web_Site(openWebSite, url);
                temp.commands.Add(tempCommandData);
                return temp;
            }
            public M4EventData Play_Audio(string Path) {
                // Play_Audio, Pause_Audio and Stop_Audio are built the same way and differ only in
                // which audio command wraps Path.
                M4EventData temp = InitEventData;
                temp.註解 = "點擊 播放Audio";
                M4ConditionData tempCondition = Condition.Click();
                temp.conditions.Add(tempCondition);
                M4CommandData tempCommandData = Command.Play_Audio(Path);
                temp.commands.Add(tempCommandData);
                return temp;
            }
            public M4EventData Pause_Audio(string Path) {
                M4EventData temp = InitEventData;
                temp.註解 = "點擊 暫停Audio";
                M4ConditionData tempCondition = Condition.Click();
                temp.conditions.Add(tempCondition);
                M4CommandData tempCommandData = Command.Pause_Audio(Path);
                temp.commands.Add(tempCommandData);
                return temp;
            }
            public M4EventData Stop_Audio(string Path) {
                M4EventData temp = InitEventData;
                temp.註解 = "點擊 停止Audio";
                M4ConditionData tempCondition = Condition.Click();
                temp.conditions.Add(tempCondition);
                M4CommandData tempCommandData = Command.Stop_Audio(Path);
                temp.commands.Add(tempCommandData);
                return temp;
            }
            public M4EventData Open_Email(string email) {
                // The email string is passed unchanged to Command.Open_Email.
                M4EventData temp = InitEventData;
                temp.註解 = "點擊 開啟Email";
                M4ConditionData tempCondition = Condition.Click();
                temp.conditions.Add(tempCondition);
                M4CommandData tempCommandData = Command.Open_Email(email);
                temp.commands.Add(tempCommandData);
                return temp;
            }
            public M4EventData Open_Scratch(string Path_Foreground, string Path_Background) {
                // Both paths go to Command.Open_Scratch in the order foreground, then background.
                M4EventData temp = InitEventData;
                temp.註解 = "點擊 開啟NATIVE刮刮卡功能";
                M4ConditionData tempCondition = Condition.Click();
                temp.conditions.Add(tempCondition);
                M4CommandData tempCommandData = Command.Open_Scratch(Path_Foreground, Path_Background);
                temp.commands.Add(tempCommandData);
                return temp;
            }
            public M4EventData Open_Phone(string TelephoneNumber) {
                // TelephoneNumber is passed unchanged as a string to Command.Open_Phone.
                M4EventData temp = InitEventData;
                temp.註解 = "點擊 開啟NATIVE電話功能";
                M4ConditionData tempCondition = Condition.Click();
                temp.conditions.Add(tempCondition);
                M4CommandData tempCommandData = Command.Open_Phone(TelephoneNumber);
                temp.commands.Add(tempCommandData);
                return temp;
            }
            public M4EventData Open_Map(double lng, double lat, string text) {
                // Command.Open_Map receives longitude before latitude, in the same order as this
                // method's parameters, followed by the text.
                M4EventData temp = InitEventData;
                temp.註解 = "點擊 開啟地圖";
                M4ConditionData tempCondition = Condition.Click();
                temp.conditions.Add(tempCondition);
                M4CommandData tempCommandData = Command.Open_Map(lng, lat, text);
                temp.commands.Add(tempCommandData);
                return temp;
            }
            public M4EventData Form(string url) {
                M4EventData temp = InitEventData;
                temp.註解 = "點擊 開啟Form";
                M4ConditionData tempCondition = Condition.Click();
                temp.conditions.Add(tempCondition);
                // Form and livingtext differ only in the open mode: web_view here and web_browser
                // in livingtext.
                M4CommandData tempCommandData = Command.Open_Web_Site(Command.OpenWebSite.web_view, url);
                temp.commands.Add(tempCommandData);
                return temp;
            }
            /// <summary>
            /// 開啟\ex.M1M3影片專用
            /// </summary>
            public M4EventData Set_Earpiece_Mode(bool isEarpiece) {
                M4EventData temp = InitEventData;
                temp.註解 = "點擊 開啟聽筒功能";
                M4ConditionData tempCondition = Condition.Click();
                temp.conditions.Add(tempCondition);
                // Three commands in order: the earpiece mode, then Set_Active("listen",
                // !isEarpiece) and Set_Active("speaker", isEarpiece). For example, true gives mode
                // true, listen false and speaker true.
                M4CommandData tempCommand_mode = Command.Set_Earpiece_Mode(isEarpiece);
                M4CommandData tempCommand_listen = Command.Set_Active("listen", !isEarpiece);
                M4CommandData tempCommand_speaker = Command.Set_Active("speaker", isEarpiece);
                temp.commands.Add(tempCommand_mode);
                temp.commands.Add(tempCommand_listen);
                temp.commands.Add(tempCommand_speaker);

                return temp;
            }
            public M4EventData livingtext(string url) {
                // Uses Open_Web_Site with web_browser and the given url under a plain click
                // condition.
                M4EventData temp = InitEventData;
                temp.註解 = "點擊 開啟livingtext";
                M4ConditionData tempCondition = Condition.Click();
                temp.conditions.Add(tempCondition);
                M4CommandData tempCommandData = Command.Open_Web_Site(Command.OpenWebSite.web_browser, url);
                temp.commands.Add(tempCommandData);
                return temp;
            }

        }


    }
}
