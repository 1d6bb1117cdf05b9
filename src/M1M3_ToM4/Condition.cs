/*
 * Each method here builds one M4ConditionData: a condition type, an optional target and its
 * arguments turned into strings in a values list. None of the methods evaluate anything. Methods
 * with no target parameter leave target unset, and methods with no argument leave values unset.
 * Booleans become "True" or "False" through bool.ToString, and ints use int.ToString. Elsewhere
 * these conditions are added to the conditions lists of events. For example, the background music
 * events in M4CommonMethod combine Value_Equal("Is_BGM_Playing", 1) with Photo_Frame_State("Idle")
 * or Photo_Frame_State("Rec").
 */
using UnityEngine;
using System.Collections.Generic;

namespace M1M3_ToM4
{
    /// <summary>
    /// The shorter overloads do not agree on what they pass as the missing target.
    /// Is_object_Active(value) passes an empty string, while Ani_Start(value) passes null, so code
    /// that reads target may see either. Video_Play(value) sets no target at all. Video_Pause and
    /// Video_Stop default to an empty string. Value_Is_Ratio, like the other Value_ methods, takes
    /// only an int, so the comparison value is always written as a whole number such as "3".
    /// Photo_Frame_State passes its state string through unchanged, so its spelling must match what
    /// the reader expects, such as "Idle" or "Rec".
    /// </summary>
    public static class Condition
    {
        /// <summary>
        /// 當VC被啟用時 執行
        /// </summary>
        public static M4ConditionData Enable_Scene() => new M4ConditionData {condition = M4ConditionType.enable_scene};

        /// <summary>
        /// 點擊條件
        /// </summary>
        public static M4ConditionData Click(string target = "") => new M4ConditionData
            {condition = M4ConditionType.click, target = target};

        /// <summary>
        /// 數值大於比較條件
        /// </summary>
        public static M4ConditionData Value_More_Than(string target, int value) => new M4ConditionData
            {condition = M4ConditionType.value_more_than, target = target, values = new List<string> {value.ToString()}};

        /// <summary>
        /// 數值小於比較條件
        /// </summary>
        public static M4ConditionData Value_Less_Than(string target, int value) => new M4ConditionData
            {condition = M4ConditionType.value_less_than, target = target, values = new List<string> {value.ToString()}};

        /// <summary>
        /// 數值等於比較條件
        /// </summary>
        public static M4ConditionData Value_Equal(string target, int value) => new M4ConditionData
            {condition = M4ConditionType.value_equal, target = target, values = new List<string> {value.ToString()}};

        /// <summary>
        /// 數值為 目標值的 N倍比較條件
        /// </summary>
        public static M4ConditionData Value_Is_Ratio(string target, int value) => new M4ConditionData
            {condition = M4ConditionType.value_is_ratio, target = target, values = new List<string> {value.ToString()}};

        /// <summary>
        /// 物件 是否處於啟用 条件
        /// </summary>
        public static M4ConditionData Is_object_Active(bool value) => Is_object_Active("", value);

        /// <summary>
        /// 物件 是否處於啟用 条件
        /// </summary>
        public static M4ConditionData Is_object_Active(string target, bool value) => new M4ConditionData
            {condition = M4ConditionType.is_object_active, target = target, values = new List<string> {value.ToString()}};

        /// <summary>
        /// 添加的event 是否已經被 觸發
        /// </summary>
        public static M4ConditionData Is_Event_Active(string target, bool value) => new M4ConditionData
            {condition = M4ConditionType.is_event_active, target = target, values = new List<string> {value.ToString()}};

        /// <summary>
        /// 影片是否已經播放完畢
        /// </summary>
        public static M4ConditionData VideoFinish(string target) =>
            new M4ConditionData {condition = M4ConditionType.video_finish, target = target};

        /// <summary>
        /// 動畫開始條件
        /// </summary>
        public static M4ConditionData Ani_Start(string value) => Ani_Start(null, value);

        /// <summary>
        /// 動畫開始條件
        /// </summary>
        public static M4ConditionData Ani_Start(string target, string value) => new M4ConditionData
            {condition = M4ConditionType.ani_start, target = target, values = new List<string> { value.ToString() }};

        /// <summary>
        /// 動畫結束條件
        /// </summary>
        public static M4ConditionData Ani_Finish(string target, string value) => new M4ConditionData
            {condition = M4ConditionType.ani_finish, target = target, values = new List<string> { value.ToString() }};

        /// <summary>
        /// 判斷動畫是否正在播放
        /// </summary>
        public static M4ConditionData Is_Ani_Playing(string target, string value) => new M4ConditionData
            {condition = M4ConditionType.is_ani_playing, target = target, values = new List<string> { value.ToString() }};

        /// <summary>
        /// 隨機執行條件
        /// </summary>
        /// <param name="value">以(機率%)執行</param>
        public static M4ConditionData Probability(int value = 100) => new M4ConditionData
            {condition = M4ConditionType.probability, values = new List<string> {value.ToString()}};

        /// <summary>
        /// 當切換場景前 執行
        /// </summary>
        public static M4ConditionData On_Change_Scene(string value) => new M4ConditionData
            {condition = M4ConditionType.on_change_scene, values = new List<string> { value.ToString() }};

        /// <summary>
        /// 播放指定影片時觸發
        /// </summary>
        public static M4ConditionData Video_Play(string value) => new M4ConditionData
            {condition = M4ConditionType.video_play, values = new List<string> { value.ToString() }};

        /// <summary>
        /// 播放指定影片時觸發
        /// </summary>
        public static M4ConditionData Video_Play(string target, string value) => new M4ConditionData
            {condition = M4ConditionType.video_play, target = target, values = new List<string> { value.ToString() }};

        /// <summary>
        /// 暫停影片時觸發
        /// </summary>
        public static M4ConditionData Video_Pause(string target = "") =>
            new M4ConditionData {condition = M4ConditionType.video_pause, target = target};

        /// <summary>
        /// 停止影片時觸發
        /// </summary>
        public static M4ConditionData Video_Stop(string target = "") =>
            new M4ConditionData {condition = M4ConditionType.video_stop, target = target};

        /// <summary>
        /// 在拍照之前,執行Callback。
        /// </summary>
        public static M4ConditionData On_Take_Photo_Idle() =>
            new M4ConditionData {condition = M4ConditionType.on_take_photo_idle};

        /// <summary>
        /// 在拍照結束,執行Callback。
        /// </summary>
        public static M4ConditionData On_Take_Photo_Done() =>
            new M4ConditionData {condition = M4ConditionType.on_take_photo_done};

        /// <summary>
        /// 在點擊Take Photo時Callback
        /// </summary>
        public static M4ConditionData On_Take_Photo_Instant() =>
            new M4ConditionData {condition = M4ConditionType.on_take_photo_instant};

        /// <summary>
        /// 當VC被關閉時 執行
        /// </summary>
        public static M4ConditionData Disable_Scene() => new M4ConditionData {condition = M4ConditionType.disable_scene};

        /// <summary>
        /// 是否掃描pass_target
        /// </summary>
        public static M4ConditionData On_Scan_Target(string target, bool value) => new M4ConditionData
            {condition = M4ConditionType.on_scan_target, target = target, values = new List<string> {value.ToString()}};

        /// <summary>
        /// 物件是否啟用
        /// </summary>
        public static M4ConditionData On_object_Enable(string target, bool value) => new M4ConditionData
            {condition = M4ConditionType.on_object_enable, target = target, values = new List<string> {value.ToString()}};

        /// <summary>
        /// 指定影片是否正在播放,true代表有在播放。
        /// </summary>
        public static M4ConditionData Is_Video_Playing(string target, bool value) => new M4ConditionData
            {condition = M4ConditionType.is_video_playing, target = target, values = new List<string> {value.ToString()}};

        /// <summary>
        /// 判斷拍照框狀態是否為拍照前/中/後
        /// </summary>
        public static M4ConditionData Photo_Frame_State(string state) => new M4ConditionData
            {condition = M4ConditionType.photo_frame_state, values = new List<string> {state}};

        /// <summary>
        /// 錄影結束時觸發
        /// </summary>
        public static M4ConditionData On_Record_Video_Done() =>
            new M4ConditionData {condition = M4ConditionType.on_record_video_done};

        /// <summary>
        /// app被暫停時觸發
        /// </summary>
        public static M4ConditionData On_Pause_App() =>
            new M4ConditionData {condition = M4ConditionType.on_pause_app};

        /// <summary>
        /// app從暫停恢復時觸發
        /// </summary>
        public static M4ConditionData On_Resume_App() => new M4ConditionData {condition = M4ConditionType.on_resume_app};

        /// <summary>
        /// X光遮罩是否觸碰到指定顏色
        /// </summary>
        public static M4ConditionData XrayMaskTouching(Color color)
        {
            // Unity's explicit Color to Vector4 conversion puts r, g, b and a into x, y, z and w,
            // keeping the 0 to 1 float range. For example, opaque red becomes (1, 0, 0, 1).
            var value = (Vector4) color;
            // The colour is sent as Unity's default Vector4 text, in parentheses with
            // comma-separated components, not as a hex string. Any parser on the other side must
            // read that form, and its precision is whatever Vector4.ToString gives.
            return new M4ConditionData
                {condition = M4ConditionType.xray_mask_touching, values = new List<string> {value.ToString()}};
        }
    }
}
