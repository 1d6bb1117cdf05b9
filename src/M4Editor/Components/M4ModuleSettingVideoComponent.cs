/*
 * Adds the video playback options shared by the video module settings. video_slem does not keep
 * its own flag. Under the AR_Foundation engine it works by switching the module's type between a
 * plain video type and its slam counterpart, and it reads back from that type. The other
 * properties store their value in ModuleSettingData and then call DoUpdataData.
 */
using UnityEngine;

namespace M4Editor.Components
{
    public class M4ModuleSettingVideoComponent : M4ModuleSettingBaseComponent
    {
        #region 設定及取得的值
        public bool video_btn_control
        {
            set
            {
                ModuleSettingData.video_btn_control = value;
                DoUpdataData();
            }
            get
            {
                return ModuleSettingData.video_btn_control;
            }
        }
        public bool video_auto_scale
        {
            set
            {
                ModuleSettingData.video_auto_scale = value;
                DoUpdataData();
            }
            get
            {
                return ModuleSettingData.video_auto_scale;
            }
        }
        public int video_repeat_time
        {
            set
            {
                ModuleSettingData.video_repeat_time = value;
                DoUpdataData();
            }
            get
            {
                return ModuleSettingData.video_repeat_time;
            }
        }
        public bool video_slem
        {
            set
            {
                // Under any other AR engine, the setter changes nothing and only calls
                // DoUpdataData.
                if (DataManager.ins.EditM4.arEngine == M4AREngine.AR_Foundation)
                {
                    if (value)
                    {
                        // Setting true maps videoplayback→slamvideo, vr360video→slam360video and
                        // keyframevideo→slamkeyframevideo; other types are left as they are.
                        // Reading Component.Data also runs the sibling
                        // M4TransformSettingComponent's UpdateTransformData when one is present.
                        switch (Component.Data.type)
                        {
                            case M4ModuleType.videoplayback:
                                Component.Data.type = M4ModuleType.slamvideo;
                                break;
                            case M4ModuleType.vr360video:
                                Component.Data.type = M4ModuleType.slam360video;
                                break;
                            case M4ModuleType.keyframevideo:
                                Component.Data.type = M4ModuleType.slamkeyframevideo;
                                break;
                        }
                    }
                    else
                    {
                        // Setting false reverses the same three mappings; for example,
                        // slam360video goes back to vr360video.
                        switch (Component.Data.type)
                        {
                            case M4ModuleType.slamvideo:
                                Component.Data.type = M4ModuleType.videoplayback;
                                break;
                            case M4ModuleType.slam360video:
                                Component.Data.type = M4ModuleType.vr360video;
                                break;
                            case M4ModuleType.slamkeyframevideo:
                                Component.Data.type = M4ModuleType.keyframevideo;
                                break;
                        }
                    }
                }
                DoUpdataData();
            }
            get
            {
                // True only for the three slam types under AR_Foundation; every other type, and
                // every other engine, gives false. So after setting true on an audio module, the
                // getter still returns false.
                if (DataManager.ins.EditM4.arEngine == M4AREngine.AR_Foundation)
                {
                    switch (Component.Data.type)
                    {
                        case M4ModuleType.audio:
                        case M4ModuleType.model:
                        case M4ModuleType.imagetracking:
                        case M4ModuleType.gif:
                            return false;
                        case M4ModuleType.videoplayback:
                        case M4ModuleType.vr360video:
                        case M4ModuleType.keyframevideo:
                            return false;
                        case M4ModuleType.slamvideo:
                        case M4ModuleType.slam360video:
                        case M4ModuleType.slamkeyframevideo:
                            return true;
                    }
                }
                return false;
            }
        }
        #endregion
    }
}
