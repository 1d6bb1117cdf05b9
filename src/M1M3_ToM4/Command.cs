using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace M1M3_ToM4
{
    /// <summary>
    /// Factories for M4CommandData. The values list is positional, so keep its order and count in
    /// step with each command's documented slots.
    /// </summary>
    public static class Command
    {
        /// <summary>
        /// 整個畫面的淡入淡出效果
        /// </summary>
        /// <param name="values_0">0為淡入/1為淡出</param>
        /// <param name="values_1">0為黑色/1為白色</param>
        /// <param name="values_2">持續時間</param>
        /// <param name="values_3">生命時間</param>
        /// <param name="values_4">淡入/淡出的色彩FF0000FF</param>
        public static M4CommandData Global_Fade(string values_0, int values_1, float values_2, float values_3 = 0,
            string values_4 = "") =>
            new M4CommandData
            {
                註解 = "整個畫面的淡入淡出效果",
                cmd = M4CmdType.global_fade,
                values = new List<string> {values_0, values_1.ToString(), values_2.ToString(), values_3.ToString(), values_4}
            };

        /// <summary>
        /// 跳轉場景
        /// </summary>
        /// <param name="values_0">場景ID</param>
        public static M4CommandData Change_Scene(string values_0) => new M4CommandData
        {
            註解 = "跳轉場景", cmd = M4CmdType.change_scene, values = new List<string> {values_0}
        };

        #region Transform

        /// <summary>
        /// 移動物件
        /// </summary>
        /// <param name="values_0">起始位置</param>
        /// <param name="values_1">終點位置</param>
        /// <param name="values_2">持續時間</param>
        /// <param name="values_3">生命時間</param>
        public static M4CommandData Move_object(Vector3 values_0, Vector3 values_1, float values_2,
            float values_3 = 0) =>
            Move_object(null, values_0, values_1, values_2, values_3);

        /// <summary>
        /// 移動物件
        /// </summary>
        /// <param name="target">選定物品 (可不填)</param>
        /// <param name="values_0">起始位置</param>
        /// <param name="values_1">終點位置</param>
        /// <param name="values_2">持續時間</param>
        /// <param name="values_3">生命時間</param>
        public static M4CommandData Move_object(string target, Vector3 values_0, Vector3 values_1, float values_2,
            float values_3 = 0)
        {
            var obj = new M4CommandData();
            obj.註解 = "移動物件";
            obj.cmd = M4CmdType.move_object;
            if (!string.IsNullOrEmpty(target)) obj.targets = new List<string> {target};

            // Vector3.ToString uses Unity's default format, which has parentheses and limited
            // decimals. Any reader must parse that exact text.
            obj.values = new List<string>
            {
                values_0.ToString(), values_1.ToString(), values_2.ToString(), values_3.ToString()
            };
            return obj;
        }

        /// <summary>
        /// 旋轉物件
        /// </summary>
        /// <param name="values_0">起始位置</param>
        /// <param name="values_1">終點位置</param>
        /// <param name="values_2">持續時間</param>
        /// <param name="values_3">生命時間</param>
        public static M4CommandData Rotate_object(Vector3 values_0, Vector3 values_1, float values_2,
            float values_3 = 0) => Rotate_object(null, values_0, values_1, values_2, values_3);

        /// <summary>
        /// 旋轉物件
        /// </summary>
        /// <param name="target">選定物品 (可不填)</param>
        /// <param name="values_0">起始位置</param>
        /// <param name="values_1">終點位置</param>
        /// <param name="values_2">持續時間</param>
        /// <param name="values_3">生命時間</param>
        public static M4CommandData Rotate_object(string target, Vector3 values_0, Vector3 values_1, float values_2,
            float values_3 = 0)
        {
            var obj = new M4CommandData();
            obj.註解 = "旋轉物件";
            obj.cmd = M4CmdType.rotate_object;
            if (!string.IsNullOrEmpty(target)) obj.targets = new List<string> {target};

            obj.values = new List<string>
            {
                values_0.ToString(), values_1.ToString(), values_2.ToString(), values_3.ToString()
            };
            return obj;
        }

        /// <summary>
        /// 縮放物件
        /// </summary>
        /// <param name="values_0">起始位置</param>
        /// <param name="values_1">終點位置</param>
        /// <param name="values_2">持續時間</param>
        /// <param name="values_3">生命時間</param>
        public static M4CommandData Scale_object(float values_0, float values_1, float values_2,
            float values_3 = 0) => Scale_object(null, values_0, values_1, values_2, values_3);

        /// <summary>
        /// 縮放物件
        /// </summary>
        /// <param name="target">選定物品 (可不填)</param>
        /// <param name="values_0">起始位置</param>
        /// <param name="values_1">終點位置</param>
        /// <param name="values_2">持續時間</param>
        /// <param name="values_3">生命時間</param>
        public static M4CommandData Scale_object(string target, float values_0, float values_1, float values_2,
            float values_3 = 0)
        {
            var obj = new M4CommandData();
            obj.註解 = "縮放物件";
            obj.cmd = M4CmdType.scale_object;
            if (!string.IsNullOrEmpty(target)) obj.targets = new List<string> {target};

            obj.values = new List<string>
            {
                values_0.ToString(), values_1.ToString(), values_2.ToString(), values_3.ToString()
            };
            return obj;
        }

        /// <summary>
        /// 淡入淡出效果 -- 需要有UI Panel
        /// </summary>
        /// <param name="values_0">起始位置</param>
        /// <param name="values_1">終點位置</param>
        /// <param name="values_2">持續時間</param>
        /// <param name="values_3">生命時間</param>
        public static M4CommandData Fade_object(int values_0, int values_1, float values_2, float values_3 = 0) =>
            Fade_object(null, values_0, values_1, values_2, values_3);

        /// <summary>
        /// 淡入淡出效果 -- 需要有UI Panel
        /// </summary>
        /// <param name="target">選定物品 (可不填)</param>
        /// <param name="values_0">起始位置</param>
        /// <param name="values_1">終點位置</param>
        /// <param name="values_2">持續時間</param>
        /// <param name="values_3">生命時間</param>
        public static M4CommandData Fade_object(string target, int values_0, int values_1, float values_2,
            float values_3 = 0)
        {
            var obj = new M4CommandData();
            obj.註解 = "";
            obj.cmd = M4CmdType.fade_object;
            if (!string.IsNullOrEmpty(target)) obj.targets = new List<string> {target};

            obj.values = new List<string>
            {
                values_0.ToString(), values_1.ToString(), values_2.ToString(), values_3.ToString()
            };
            return obj;
        }

        /// <summary>
        /// 顯示/隱藏 任意物件
        /// </summary>
        /// <param name="values_0">true/false</param>
        public static M4CommandData Set_Active(bool values_0) => Set_Active(null, values_0);

        /// <summary>
        /// 顯示/隱藏 任意物件
        /// </summary>
        /// <param name="values_0">true/false</param>
        public static M4CommandData Set_Active(string target, bool values_0)
        {
            var obj = new M4CommandData();
            obj.註解 = "顯示/隱藏 任意物件";
            obj.cmd = M4CmdType.set_active;
            if (!string.IsNullOrEmpty(target)) obj.targets = new List<string> {target};

            obj.values = new List<string> {values_0.ToString()};
            return obj;
        }

        #endregion

        #region Audio

        /// <summary>
        /// 播放Audio
        /// </summary>
        public static M4CommandData Play_Audio(string values_0) => new M4CommandData
        {
            註解 = "播放Audio", cmd = M4CmdType.play_audio, values = new List<string> {values_0}
        };


        /// <summary>
        /// 暫停Audio
        /// </summary>
        public static M4CommandData Pause_Audio(string values_0) => new M4CommandData
        {
            註解 = "暫停Audio", cmd = M4CmdType.pause_audio, values = new List<string> {values_0}
        };

        /// <summary>
        /// 停止Audio
        /// </summary>
        public static M4CommandData Stop_Audio(string values_0) => new M4CommandData
        {
            註解 = "停止Audio", cmd = M4CmdType.stop_audio, values = new List<string> {values_0}
        };

        /// <summary>
        /// 停止所有音效
        /// </summary>
        public static M4CommandData Stop_All_Sounds() => new M4CommandData {註解 = "停止所有音效", cmd = M4CmdType.stop_all_sounds};

        /// <summary>
        /// 停止所有音樂
        /// </summary>
        public static M4CommandData Stop_All_BGMs() => new M4CommandData { 註解 = "停止所有音樂", cmd = M4CmdType.stop_all_bgms };

        #endregion

        #region PhotoFrame

        /// <summary>
        /// 切換拍照框狀態到拍照前/後 狀態
        /// </summary>
        /// <param name="ChangeToIdle">[true]拍照前 , [false]拍照後 </param>
        public static M4CommandData Set_Take_Photo_State(bool ChangeToIdle) => Set_Take_Photo_State(null, ChangeToIdle);

        /// <summary>
        /// 切換拍照框狀態到拍照前/後 狀態
        /// </summary>
        /// <param name="ChangeToIdle">[true]拍照前 , [false]拍照後 </param>
        public static M4CommandData Set_Take_Photo_State(string target, bool ChangeToIdle)
        {
            var obj = new M4CommandData();
            obj.註解 = "切換拍照框狀態到拍照前/後 狀態";
            obj.cmd = M4CmdType.set_take_photo_state;
            if (!string.IsNullOrEmpty(target)) obj.targets = new List<string> {target};

            // The state is sent as the literal text "before" or "after", not as a bool.
            obj.values = new List<string> {ChangeToIdle ? "before" : "after"};
            return obj;
        }

        #endregion

        #region Animation

        /// <summary>
        /// 播放暫停/停止中的動畫
        /// </summary>
        public static M4CommandData Play_Animation() => new M4CommandData { 註解 = "播放暫停/停止中的動畫", cmd = M4CmdType.play_animation };

        /// <summary>
        /// 播放動畫
        /// </summary>
        /// <param name="target">動畫物件</param>
        /// <param name="values_0">動畫名稱 (注: 這邊為動畫名字 非url!!)</param>
        /// <param name="values_1">父結點物件(不填寫時 , 會以 動畫物件 為 父結點物件)</param>
        /// <param name="values_2">動畫起始播放時間/偏移時間 (單位:秒)</param>
        public static M4CommandData Play_Animation(string target, string values_0, string values_1 = "",
            float values_2 = 0)
        {
            var obj = new M4CommandData();
            obj.註解 = "播放動畫";
            obj.cmd = M4CmdType.play_animation;
            if (!string.IsNullOrEmpty(target)) obj.targets = new List<string> {target};

            // The first branch sends only the animation name, or no values at all when the name is
            // empty. When a parent, or a name with a nonzero offset, is given, all three slots are sent, including the offset.
            if (string.IsNullOrEmpty(values_1) && (values_2 == 0 || string.IsNullOrEmpty(values_0)))
            {
                if (!string.IsNullOrEmpty(values_0))
                    obj.values = new List<string> {values_0};
            }
            else
            {
                obj.values = new List<string> {values_0, values_1, values_2.ToString()};
            }

            return obj;
        }

        /// <summary>
        /// 暫停動畫
        /// </summary>
        /// <param name="target">動畫物件</param>
        public static M4CommandData Pause_Animation(string target)
        {
            var obj = new M4CommandData();
            obj.註解 = "暫停動畫";
            obj.cmd = M4CmdType.pause_animation;
            if (!string.IsNullOrEmpty(target)) obj.targets = new List<string> {target};

            return obj;
        }

        /// <summary>
        /// 停止動畫
        /// </summary>
        /// <param name="target">動畫物件</param>
        public static M4CommandData Stop_Animation(string target) => new M4CommandData
        {
            註解 = "停止動畫", cmd = M4CmdType.stop_animation, targets = new List<string> {target}
        };

        #endregion

        #region Video

        /// <summary>
        /// [取消用法,可用 Play_Target_Video 統一替代]
        /// 播放暫停/停止中的影片
        /// </summary>
        /// <param name="values_0">播放時間 (單位:秒)</param>
        public static M4CommandData Play_Video(string target = "", float values_0 = 0) => new M4CommandData
        {
            註解 = "播放暫停/停止中的影片",
            cmd = M4CmdType.play_video,
            targets = new List<string> {target},
            values = new List<string> {values_0.ToString()},
        };

        /// <summary>
        /// 播放指定影片
        /// </summary>
        /// <param name="values_0">影片視訊網址</param>
        /// <param name="values_1">播放時間開始 (單位:秒)</param>
        public static M4CommandData Play_Target_Video(string values_0, float values_1 = 0) =>
            Play_Target_Video(null, values_0, values_1);

        /// <summary>
        /// 播放指定影片
        /// </summary>
        /// 
        ///<param name="target">影片物件</param>
        /// <param name="values_0">影片視訊網址</param>
        /// <param name="values_1">播放時間開始 (單位:秒)</param>
        public static M4CommandData Play_Target_Video(string target, string values_0, float values_1 = 0)
        {
            var obj = new M4CommandData();
            obj.註解 = "播放指定影片";
            obj.cmd = M4CmdType.play_target_video;
            if (!string.IsNullOrEmpty(target)) obj.targets = new List<string> {target};

            obj.values = new List<string> {values_0, values_1.ToString()};
            return obj;
        }

        /// <summary>
        /// 暫停影片
        /// </summary>
        /// <param name="target">影片來源</param>
        public static M4CommandData Pause_Video(string target)
        {
            var obj = new M4CommandData();
            obj.註解 = "暫停影片";
            obj.cmd = M4CmdType.pause_video;
            if (!string.IsNullOrEmpty(target)) obj.targets = new List<string> {target};

            return obj;
        }

        /// <summary>
        /// 停止影片
        /// </summary>
        /// <param name="target">影片來源</param>
        public static M4CommandData Stop_Video(string target) => new M4CommandData
        {
            註解 = "停止影片", cmd = M4CmdType.stop_video, targets = new List<string> {target}
        };

        /// <summary>
        /// 影片全螢幕
        /// </summary>
        /// <param name="target">影片物件</param>
        public static M4CommandData Set_Video_Full_Screen(string target = "") => new M4CommandData
        {
            註解 = "影片全螢幕", cmd = M4CmdType.set_video_full_screen, targets = new List<string> {target}
        };

        #endregion

        #region 玩家可操作指令

        /// <summary>
        /// 開啟網站
        /// </summary>
        /// <param name="values_0">開啟方式</param>
        /// <param name="values_1">網址</param>
        public static M4CommandData Open_Web_Site(OpenWebSite values_0, string values_1)
        {
            var obj = new M4CommandData();
            switch (values_0)
            {
                case OpenWebSite.web_browser:
                    obj.註解 = "內嵌有上下Bar的網頁";
                    break;
                case OpenWebSite.web_view:
                    obj.註解 = "內嵌有全版網頁";
                    break;
                case OpenWebSite.mobile_browser:
                    obj.註解 = "手機瀏覽器";
                    break;
                default:
                    obj.註解 = "未註解,請新增";
                    break;
            }

            // The enum value is sent by name, for example "web_view". Renaming an OpenWebSite
            // member changes the data that is sent.
            obj.cmd = M4CmdType.open_web_side;
            obj.values = new List<string> {values_0.ToString(), values_1};
            return obj;
        }

        /// <summary>
        /// 開啟對話框
        /// </summary>
        /// <param name="values_0">one_btn/two_btn</param>
        /// <param name="values_1">title</param>
        /// <param name="values_2">message</param>
        /// <param name="values_3">[選填] Button A</param>
        /// <param name="values_4">[選填] Button B</param>
        /// <param name="values_5">[選填] 補捉/分支 網址</param>
        public static M4CommandData Open_Dialogue(ButtonType values_0, string values_1, string values_2 = "",
            string values_3 = "", string values_4 = "", string values_5 = "") => new M4CommandData
        {
            註解 = "開啟對話框",
            cmd = M4CmdType.open_dialogue,
            values = new List<string> {values_0.ToString(), values_1, values_2, values_3, values_4, values_5}
        };

        /// <summary>
        /// 開啟有對應語言的對話框
        /// </summary>
        /// <param name="values_0">one_btn/two_btn</param>
        /// <param name="values_1">title</param>
        /// <param name="values_2">message</param>
        /// <param name="values_3">[選填] Button A</param>
        /// <param name="values_4">[選填] Button B</param>
        /// <param name="values_5">[選填] 補捉/分支 網址</param>
        public static M4CommandData Open_Lang_Dialogue(ButtonType values_0, string values_1, string values_2 = "",
            string values_3 = "", string values_4 = "", string values_5 = "") => new M4CommandData
        {
            註解 = "開啟有對應語言的對話框",
            cmd = M4CmdType.open_lang_dialogue,
            values = new List<string> {values_0.ToString(), values_1, values_2, values_3, values_4, values_5}
        };

        /// <summary>
        /// [由 Add_Example 做範例 自己實作其他相似Command]
        /// 全域變數 = 指定數值 (整數或字串都可)
        /// </summary>
        /// <param name="target">全域變數 名稱</param>
        /// <param name="values_0">數值 (整數或字串都可)</param>
        public static M4CommandData Set_Global_Value(string target, string values_0) => new M4CommandData
        {
            註解 = "全域變數 = 指定數值 (整數或字串都可)",
            cmd = M4CmdType.set_global_value,
            targets = new List<string> {target},
            values = new List<string> {values_0}
        };

        /// <summary>
        /// [由 Add_Example 做範例 自己實作其他相似Command]
        /// 增加/減少全域變數數值
        /// </summary>
        /// <param name="target">全域變數 名稱</param>
        /// <param name="values_0">[Target全域變數]值+(指定數值)</param>
        public static M4CommandData Add_Global_Value(string target, string values_0) => new M4CommandData
        {
            註解 = "增加/減少全域變數數值",
            cmd = M4CmdType.add_global_value,
            targets = new List<string> {target},
            values = new List<string> {values_0}
        };

        /// <summary>
        /// 模擬點擊指定按鈕
        /// </summary>
        /// <param name="target">物件</param>
        public static M4CommandData Click_Btn(string target = "")
        {
            var obj = new M4CommandData();
            obj.註解 = "模擬點擊指定按鈕";
            obj.cmd = M4CmdType.click_btn;
            if (!string.IsNullOrEmpty(target)) obj.targets = new List<string> {target};

            return obj;
        }

        /// <summary>
        /// 開啟掃一掃功能/定位 等其他非M4模式頁面
        /// </summary>
        public static M4CommandData Go_To_Page(AppActiveStatus values_0) => new M4CommandData
        {
            註解 = "切到其他非M4模式頁面",
            cmd = M4CmdType.go_to_page,
            values = new List<string> {values_0.ToString()},
        };


        /// <summary>
        /// 開啟系統預設電話撥號介面
        /// </summary>
        /// <param name="values_0">電話號碼</param>
        public static M4CommandData Open_Phone(string values_0) => new M4CommandData
        {
            註解 = "開啟NATIVE電話功能", cmd = M4CmdType.open_phone, values = new List<string> {values_0}
        };

        /// <summary>
        /// 開啟email應用程式
        /// </summary>
        /// <param name="values_0">email地址</param>
        public static M4CommandData Open_Email(string values_0) => new M4CommandData
        {
            註解 = "開啟NATIVE Email功能", cmd = M4CmdType.open_email, values = new List<string> {values_0}
        };


        /// <summary>
        /// 開啟NATIVE地圖功能
        /// </summary>
        /// <param name="values_0">經度</param>
        /// <param name="values_1">緯度</param>
        /// <param name="values_2">店名或地址</param>
        public static M4CommandData Open_Map(double values_0, double values_1, string values_2) => new M4CommandData
        {
            註解 = "開啟NATIVE地圖功能",
            cmd = M4CmdType.open_map,
            values = new List<string> {values_0.ToString(CultureInfo.InvariantCulture), values_1.ToString(CultureInfo.InvariantCulture), values_2},
        };


        /// <summary>
        /// 開啟NATIVE刮刮卡功能
        /// </summary>
        /// <param name="values_0">刮卡圖和被刮的圖二合一後的圖網址</param>
        /// <param name="values_1">原本被刮的圖網址(用來判斷回傳的結果值)</param>
        public static M4CommandData Open_Scratch(string values_0, string values_1) => new M4CommandData
        {
            註解 = "開啟NATIVE刮刮卡功能",
            cmd = M4CmdType.open_scratch,
            values = new List<string> {values_0, values_1}
        };


        /// <summary>
        /// 開啟NATIVE聽筒功能
        /// </summary>
        /// <param name="values_0">開啟/關閉聽筒功能</param>
        public static M4CommandData Set_Earpiece_Mode(bool values_0) => new M4CommandData
        {
            註解 = "開啟NATIVE聽筒功能",
            cmd = M4CmdType.set_earpiece_mode,
            values = new List<string> {values_0.ToString()},
        };

        /// <summary>
        /// 播放/暫停Audio
        /// </summary>
        public static M4CommandData PlayPaused_Audio(string values_0) => new M4CommandData
        {
            註解 = "播放/暫停Audio", cmd = M4CmdType.play_paused_audio, values = new List<string> {values_0}
        };

        public enum OpenWebSite
        {
            //內嵌有上下Bar的網頁
            web_browser,

            //內嵌有全版網頁
            web_view,

            //手機瀏覽器
            mobile_browser
        }

        /// <summary>
        /// The order matters because the member name is sent as values[0].
        /// </summary>
        public enum ButtonType
        {
            //只有單一按鈕
            one_btn,

            //左按鈕，右按鈕。順序為 OK/Cancel
            two_btn
        }

        /// <summary>
        /// Go_To_Page sends the member name, not its number.
        /// </summary>
        public enum AppActiveStatus
        {
            scan = 0, //0 = 打開掃描
            lbs, //1 = LBS定位
        }


        #endregion
    }
}
