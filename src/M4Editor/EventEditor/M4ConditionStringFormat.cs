/*
 * Turns an M4ConditionData into the Chinese label shown for it in the event editor. A static
 * dictionary maps each M4ConditionType to a formatter that receives the condition's target and
 * values list and builds the text by string concatenation. LabelFormat looks up the condition's
 * type. A type with no entry logs a warning and falls back to the enum name, so it still shows
 * something. Formatters that read values[0] need at least one value, while others leave target or
 * values unused.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace M4Editor.EventEditor
{
    /// <summary>
    /// 用條件來自動格式化文字
    /// </summary>
    public static class M4ConditionStringFormat
    {
        //前一個string參數為target
        private static Dictionary<M4ConditionType, Func<string,List<string>,string>> format = new Dictionary<M4ConditionType, Func<string, List<string>, string>>
        {
            { M4ConditionType.none, (target,values)=>
            {
                // The none type yields a fixed placeholder label and reads neither argument.
                return "未設定";
            } },
            
            { M4ConditionType.enable_scene, (target,values)=>
            {
                return "場景開啟時";
            } },
            
            { M4ConditionType.click, (target,values)=>
            {
                // Here target follows the action text, while video_finish below puts target first.
                return "點擊"+target;
            } },
            
            { M4ConditionType.video_finish, (target,values)=>
            {
                return target+"影片播放完畢";
            } },
            
            { M4ConditionType.ani_start, (target,values)=>
            {
                // values[0] is shown as the animation name: target "Cube" with values ["Idle"]
                // gives Cube動畫Idle播放開始. An empty values list throws ArgumentOutOfRangeException,
                // and a null list throws NullReferenceException.
                return target+"動畫"+values[0]+"播放開始";
            } },
            
            { M4ConditionType.ani_finish, (target,values)=>
            {
                return target+"動畫"+values[0]+"播放完畢";
            } },
            
            { M4ConditionType.on_change_scene, (target,values)=>
            {
                // Only values[0] appears in this label; target is ignored.
                return "切換"+values[0]+"場景";
            } },
            
            { M4ConditionType.value_more_than, (target,values)=>
            {
                // Numeric comparisons read as target, operator, value: target "score" with values
                // ["10"] gives "score > 10". Nothing is parsed, so the value is shown exactly as
                // stored.
                return target+" > "+values[0];
            } },

            { M4ConditionType.value_less_than, (target,values)=>
            {
                return target+" < "+values[0];
            } },
            
            { M4ConditionType.value_equal, (target,values)=>
            {
                return target+" = "+values[0];
            } },
            
            { M4ConditionType.value_not_equal, (target,values)=>
            {
                return target+" ≠ "+values[0];
            } },

            { M4ConditionType.value_is_ratio, (target,values)=>
            {
                // With target "score" and values ["5"] this gives score是5的倍率, and the not-ratio
                // case below inserts 不是 instead.
                return target+"是"+values[0]+"的倍率";
            } },

            { M4ConditionType.value_is_not_ratio, (target,values)=>
            {
                return target+"不是"+values[0]+"的倍率";
            } },

            { M4ConditionType.is_object_active, (target,values)=>
            {
                // Boolean-style values are compared with the exact lowercase string "true". Any
                // other value, including "True", selects the second wording.
                return target+(values[0]=="true"?"顯示":"隱藏");
            } },
            
            { M4ConditionType.is_event_active, (target,values)=>
            {
                return target+(values[0]=="true"?"啟用":"關閉");
            } },
            
            { M4ConditionType.is_ani_playing, (target,values)=>
            {
                return target+"動畫"+values[0]+"正在播放";
            } },
            
            { M4ConditionType.probability, (target,values)=>
            {
                // values[0] is followed by a percent sign, so ["30"] gives 30%機率; target is
                // unused.
                return values[0]+"%機率";
            } },
            
            { M4ConditionType.video_play, (target,values)=>
            {
                return target+"播放"+values[0]+"影片";
            } },
            
            { M4ConditionType.video_pause, (target,values)=>
            {
                return target+"影片暫停";
            } },
            
            { M4ConditionType.video_stop, (target,values)=>
            {
                return target+"影片停止";
            } },
            
            { M4ConditionType.on_take_photo_idle, (target,values)=>
            {
                return "進入等待拍照畫面";
            } },
            
            { M4ConditionType.on_take_photo_done, (target,values)=>
            {
                return "進入預覽照片畫面";
            } },
            
            { M4ConditionType.on_take_photo_instant, (target,values)=>
            {
                return "按下拍照按鈕時";
            } },
            
            { M4ConditionType.disable_scene, (target,values)=>
            {
                return "場景關閉";
            } },
            
            { M4ConditionType.on_scan_target, (target,values)=>
            {
                // Here the true/false wording comes before target rather than after it.
                return (values[0]=="true"?"掃到":"沒掃到")+target+"辨識物";
            } },
            { M4ConditionType.on_object_enable, (target,values)=>
            {
                return target+(values[0]=="true"?"開啟":"關閉");
            } },
            { M4ConditionType.is_video_playing, (target,values)=>
            {
                return target+(values[0]=="true"?"播放時":"停止時");
            } },
            { M4ConditionType.photo_frame_state, (target,values)=>
            {
                // Known state names map to fixed labels. "Void" and any unknown name fall through
                // to default and show values[0] unchanged.
                switch (values[0])
                {
                    case "Init":
                        return "拍照框初始化中";
                    case "Idle":
                        return "拍照框準備拍照狀態";
                    case "Done":
                        return "拍照框完成拍照狀態";
                    case "Rec":
                        return "拍照框錄影狀態";
                    case "Void":
                    default:
                        return values[0];
                }
            } },
            { M4ConditionType.on_record_video_done, (target,values)=>
            {
                return "按下結束錄影時";
            } },
            { M4ConditionType.on_pause_app, (target,values)=>
            {
                return "當APP被使用者暫停時呼叫";
            } },
            { M4ConditionType.on_resume_app, (target,values)=>
            {
                return "當APP恢復時呼叫";
            } },
            { M4ConditionType.on_retake_photo , (target,values)=>
            {
                return "當按下重新拍照時";
            } },
            { M4ConditionType.xray_mask_touching, (target,values)=>
            {
                // Like several other entries, this returns fixed text and ignores both target and
                // values.
                return "是否點擊到遮罩內範圍";
            } },
            { M4ConditionType.is_bg_download_finish, (target,values)=>
            {
                return "背景下載的檔案下載是否完成";
            } },
            { M4ConditionType.string_value_equal, (target,values)=>
            {
                // String and time comparisons reuse the same operator symbols as the numeric ones.
                // Their labels therefore cannot be told apart from value_equal and its siblings by
                // text alone.
                return target+" = "+values[0];
            } },
            {  M4ConditionType.string_value_not_equal, (target,values)=>
            {
                return target+" ≠ "+values[0];
            } },
            { M4ConditionType.time_value_equal, (target,values)=>
            {
                return target+" = "+values[0];
            } },
            { M4ConditionType.time_value_not_equal, (target,values)=>
            {
                return target+" ≠ "+values[0];
            } },
            { M4ConditionType.time_value_more_than, (target,values)=>
            {
                return target+" > "+values[0];
            } },
            { M4ConditionType.time_value_less_than, (target,values)=>
            {
                return target+" < "+values[0];
            } },
            { M4ConditionType.time_value_equal_now, (target,values)=>
            {
                // The _now variants compare against the current time and never read values, so
                // they also work with an empty values list.
                return target+" = 當前時間";
            } },
            { M4ConditionType.time_value_not_equal_now, (target,values)=>
            {
                return target+" ≠ 當前時間";
            } },
            { M4ConditionType.time_value_more_than_now, (target,values)=>
            {
                return target+" > 當前時間";
            } },
            { M4ConditionType.time_value_less_than_now, (target,values)=>
            {
                return target+" < 當前時間";
            } },
            { M4ConditionType.on_trigger_enter, (target,values)=>
            {
                // The trigger enter and exit labels name target as the thing entering or leaving
                // the collider of the condition's own object.
                return target+"進入自己的碰撞器";
            } },
            { M4ConditionType.on_trigger_exit, (target,values)=>
            {
                return target+"離開自己的碰撞器";
            } },
            { M4ConditionType.on_proximity_open, (target,values)=>
            {
                // Only values[0] is read, and it picks the on or off wording; target is unused.
                return "當近場感應狀態"+(values[0]=="true"?"開啟時":"關閉時");
            } },
            { M4ConditionType.longtap, (target,values)=>
            {
                // Long press uses the same word order as click: the action text first, then
                // target.
                return "長按"+target;
            } },
            { M4ConditionType.on_img_library_created, (target,values)=>
            {
                return "校正圖庫建立完成";
            } },
            { M4ConditionType.end_m4_obj_select, (target,values)=>
            {
                return "確認變更旋轉縮放狀態時";
            } },
        };

        /// <summary>
        /// 格式化編輯器中的條件對應的文字
        /// </summary>
        /// <param name="conditionData"></param>
        /// <returns></returns>
        public static string LabelFormat(M4ConditionData conditionData)
        {
            // The key is checked first so that an unmapped type logs a warning and returns its
            // enum name instead of throwing KeyNotFoundException. A mapped formatter can still
            // throw when it reads values[0] from an empty list.
            if (format.ContainsKey(conditionData.condition))
            {
                return format[conditionData.condition](conditionData.target,conditionData.values);
            }
            else
            {
                Debug.LogWarning(conditionData.condition + "缺少文字提示");
                return conditionData.condition.ToString();
            }
        }
    }
}
