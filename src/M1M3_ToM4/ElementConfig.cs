/*
 * Preset writers that fill one group of fields in an M4ElementData passed by ref: the display
 * flags, the transform used off target or on target, text, image, or collider. The nested structs
 * have no fields, so a default instance is all a caller needs before calling a preset. Each method
 * writes only its own fields and leaves the rest of the data alone, so presets from different
 * groups can be combined. The NGUI constants link the groups: ChangeNGUI_Pos scales x by the
 * width/height ratio, on-target NGUI sizes are multiplied by NGUIScale, and NGUI collider sizes
 * are multiplied by width and height.
 */
using UnityEngine;

namespace M1M3_ToM4 {
    /// <summary>
    /// 這是元件統一的預設設定
    /// 如果覺得功能只是個改參數的,可以來這邊加
    /// 
    /// transform:擺放元件專用
    /// text:文字
    /// image:圖片
    /// col:Box Col 碰撞器
    /// 
    /// </summary>
    public struct ElementConfig {
        /// <summary>
        /// Read-only getters that return fixed values; NGUIScale multiplies the on-target scale in
        /// Transform_On_Target._3OnNGUI.
        /// </summary>
        public static float NGUIScale { get { return 0.001960784f; } }
        /// <summary>
        /// NGUIWidth / NGUIHeight = 768 / 1024 = 0.75 is the x ratio in ChangeNGUI_Pos, and both
        /// values multiply collider x and y in Col._2NGUI_Btn.
        /// </summary>
        public static float NGUIHeight { get { return 1024f; } }
        public static float NGUIWidth { get { return 768f; } }

        //擺放元件專用
        public struct Transform {
            /// <summary>
            /// Multiplies x by NGUIWidth / NGUIHeight, keeps y, and forces z to 0; for example (1,
            /// 2, 5) becomes (0.75, 2, 0). Both _3OnNGUI presets pass their position through here.
            /// </summary>
            public static Vector3 ChangeNGUI_Pos(Vector3 pos) { return new Vector3(pos.x * 1 * (NGUIWidth / NGUIHeight), pos.y * 1, 0); }
            /// <summary>
            /// Every preset in Setting writes default_display, allow_on_target and display_on_lost
            /// together, so whichever preset is called last decides all three flags.
            /// </summary>
            public struct Setting {
                /// <summary>
                /// Differs from _2Track_AlwaysDisplay only in leaving allow_on_target false.
                /// </summary>
                public void _1Default(ref M4ElementData m4ElementData) {
                    m4ElementData.transform_settings.default_display = true;
                    m4ElementData.transform_settings.allow_on_target = false;
                    m4ElementData.transform_settings.display_on_lost = true;
                }
                /// <summary>
                /// 永遠TRUE,追蹤到時顯示
                /// </summary>
                public void _2Track_AlwaysDisplay(ref M4ElementData m4ElementData) {
                    m4ElementData.transform_settings.default_display = true;
                    m4ElementData.transform_settings.allow_on_target = true;
                    m4ElementData.transform_settings.display_on_lost = true;
                }
                /// <summary>
                /// 永遠TRUE,追蹤到時Hide
                /// </summary>
                public void _3Track_LostHide(ref M4ElementData m4ElementData) {
                    m4ElementData.transform_settings.default_display = true;
                    m4ElementData.transform_settings.allow_on_target = true;
                    m4ElementData.transform_settings.display_on_lost = false;
                }
                /// <summary>
                /// 永遠FALSE,不追蹤都會顯示
                /// </summary>
                public void _4UI_Hide(ref M4ElementData m4ElementData) {
                    // The only preset that sets default_display to false; its other two flags
                    // match _1Default.
                    m4ElementData.transform_settings.default_display = false;
                    m4ElementData.transform_settings.allow_on_target = false;
                    m4ElementData.transform_settings.display_on_lost = true;
                }
            }
            /// <summary>
            /// Presets for the off-target position, rotation and scale; each one resets rotation to
            /// zero, so any rotation written earlier is replaced.
            /// </summary>
            public struct Transform_Un_Target {
                public void _1Default(ref M4ElementData m4ElementData) {
                    m4ElementData.transform_settings.position = Vector3.zero;
                    m4ElementData.transform_settings.rotation = Vector3.zero;
                    m4ElementData.transform_settings.scale = Vector3.one;
                }
                public void _2Manual(ref M4ElementData m4ElementData, Vector3 pos, Vector3 size) {
                    m4ElementData.transform_settings.position = pos;
                    m4ElementData.transform_settings.rotation = Vector3.zero;
                    m4ElementData.transform_settings.scale = size;
                }
                public void _3OnNGUI(ref M4ElementData m4ElementData, Vector3 pos, Vector3 size) {
                    // Only the position goes through ChangeNGUI_Pos; size is stored exactly as
                    // given, with no NGUIScale factor.
                    m4ElementData.transform_settings.position = ChangeNGUI_Pos(pos);
                    m4ElementData.transform_settings.rotation = Vector3.zero;
                    m4ElementData.transform_settings.scale = size;
                }
            }
            /// <summary>
            /// Same shape as Transform_Un_Target but writes the *_on_target fields, so the
            /// on-target and off-target transforms are set by separate calls.
            /// </summary>
            public struct Transform_On_Target {
                public void _1Default(ref M4ElementData m4ElementData) {
                    m4ElementData.transform_settings.position_on_target = Vector3.zero;
                    m4ElementData.transform_settings.rotation_on_target = Vector3.zero;
                    m4ElementData.transform_settings.scale_on_target = Vector3.one;
                }
                public void _2Manual(ref M4ElementData m4ElementData, Vector3 pos, Vector3 size) {
                    m4ElementData.transform_settings.position_on_target = pos;
                    m4ElementData.transform_settings.rotation_on_target = Vector3.zero;
                    m4ElementData.transform_settings.scale_on_target = size;
                }
                public void _3OnNGUI(ref M4ElementData m4ElementData, Vector3 pos, Vector3 size) {
                    m4ElementData.transform_settings.position_on_target = ChangeNGUI_Pos(pos);
                    m4ElementData.transform_settings.rotation_on_target = Vector3.zero;
                    // The size is multiplied by NGUIScale; for example (100, 100, 1) becomes about
                    // (0.196, 0.196, 0.00196).
                    m4ElementData.transform_settings.scale_on_target = size * NGUIScale;
                }
                public void _4Model3D_Btn(ref M4ElementData m4ElementData, Vector3 pos, Vector3 size) {
                    m4ElementData.transform_settings.position_on_target = pos;
                    m4ElementData.transform_settings.rotation_on_target = Vector3.zero;
                    // Divides size by 510, the same number Col._2Model3D_Btn stores as
                    // scale_ratio; for example (255, 51, 0) becomes (0.5, 0.1, 0).
                    m4ElementData.transform_settings.scale_on_target = size / 510f;
                }

            }
        }
        /// <summary>
        /// Text presets write only text.enable and, in _2Default, text.text; _0Unused and _1Null
        /// leave any text already stored untouched.
        /// </summary>
        public struct Text {
            /// <summary>
            /// FALSE,預設無文字
            /// </summary>
            public void _0Unused(ref M4ElementData m4ElementData) {
                m4ElementData.text.enable = false;
            }
            /// <summary>
            /// TRUE,預設無文字
            /// </summary>
            public void _1Null(ref M4ElementData m4ElementData) {
                m4ElementData.text.enable = true;
            }
            /// <summary>
            /// TRUE,預設有文字
            /// </summary>
            public void _2Default(ref M4ElementData m4ElementData, string mString) {
                m4ElementData.text.enable = true;
                m4ElementData.text.text = mString;
            }
        }
        /// <summary>
        /// 放置圖片一律設定TRUE
        /// </summary>
        public struct Image {
            /// <summary>
            /// FALSE,
            /// </summary>
            public void _0Unused(ref M4ElementData m4ElementData) {
                // Image presets change only image.enable and write nothing else in m4ElementData.
                m4ElementData.image.enable = false;
            }
            /// <summary>
            /// TRUE,
            /// </summary>
            public void _1Default(ref M4ElementData m4ElementData) {
                m4ElementData.image.enable = true;
            }
        }
        /// <summary>
        /// 手勢觸碰的預設碰撞器,ScreenCol
        /// </summary>
        public struct Col {
            /// <summary>
            /// 無碰撞器,一般用在Animation,Audio,Video,等內層物件
            /// </summary>
            public void _0Unused(ref M4ElementData m4ElementData) {
                // Every Col preset writes the same four fields, so the last call decides the whole
                // collider. Here only enable differs from _1Default, and every preset sets
                // cor_size_target to by_self_define.
                m4ElementData.col.enable = false;
                m4ElementData.col.scale_ratio = 1;
                m4ElementData.col.cor_size_target = ColCorSize.by_self_define;
                m4ElementData.col.size = Vector3.one;
            }
            /// <summary>
            /// 預設，使用1,Scanner意識碰撞器
            /// </summary>
            public void _1Default(ref M4ElementData m4ElementData) {
                m4ElementData.col.enable = true;
                m4ElementData.col.scale_ratio = 1;
                m4ElementData.col.cor_size_target = ColCorSize.by_self_define;
                m4ElementData.col.size = Vector3.one;
            }
            /// <summary>
            /// 手動埚,UI碰撞器
            /// </summary>
            public void _1Manual(ref M4ElementData m4ElementData, Vector3 ColSize) {
                // Same as _1Default except that the size comes from ColSize instead of
                // Vector3.one.
                m4ElementData.col.enable = true;
                m4ElementData.col.scale_ratio = 1;
                m4ElementData.col.cor_size_target = ColCorSize.by_self_define;
                m4ElementData.col.size = ColSize;
            }
            /// <summary>
            /// FUN3D碰撞器
            /// </summary>
            public void _2Model3D_Btn(ref M4ElementData m4ElementData, Vector3 ColSize) {
                m4ElementData.col.enable = true;
                // scale_ratio 510 matches the divisor in Transform_On_Target._4Model3D_Btn; every
                // other Col preset stores 1.
                m4ElementData.col.scale_ratio = 510;
                m4ElementData.col.cor_size_target = ColCorSize.by_self_define;
                m4ElementData.col.size = ColSize;
            }
            /// <summary>
            /// 一般UGUI碰撞器
            /// </summary>
            public void _2NGUI_Btn(ref M4ElementData m4ElementData, Vector3 ColSize) {
                m4ElementData.col.enable = true;
                m4ElementData.col.scale_ratio = 1;
                m4ElementData.col.cor_size_target = ColCorSize.by_self_define;
                // x and y of ColSize are multiplied by NGUIWidth and NGUIHeight, and z is fixed at
                // 10 whatever ColSize.z is; for example (0.5, 0.25, 3) becomes (384, 256, 10).
                m4ElementData.col.size = new Vector3(ColSize.x * NGUIWidth, ColSize.y * NGUIHeight, 10);
            }
        }
    }

}
