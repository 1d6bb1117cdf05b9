/*
 * Per-module settings parsed from the API, with the download handling it inherits. Three settings
 * arrive as strings and are exposed through properties that map them onto enums, with a fallback
 * for unknown text. Callers read those properties rather than comparing raw strings.
 */
using System;

[System.Serializable]
public class ModuleDataClass : DataDonwloadBase
{
    public enum VR360Mode
    {
        /// <summary>
        /// normal is -1, so the three other modes keep the values 0, 1 and 2.
        /// </summary>
        normal = -1,
        ball = 0,
        anywhere_door = 1,
        quantum_door = 2
    }
    /// <summary>How a web link opens: none in the browser, enable in a web view, test in the mobile browser.</summary>
    public enum FullScreen
    {
        none,
        enable,
        test
    }
    public enum VR360Type
    {
        photo,
        video,
        model3d,
    }

    #region API data
    public ModuleType module_type = ModuleType.Unknown;
    public bool front_camera;
    public int repeat_time;
    /// <summary>
    /// Each colour channel is a byte and holds 0 to 255.
    /// </summary>
    public byte color_r, color_g, color_b;
    public FullScreen fullscreen;
    public float sensitive;
    public float cutoff;
    public float angle;
    public string url;
    public string intro;
    public string camera_mask;
    public string help;
    public string image_url;
    public string bg_url;
    public string help_url;
    public string xray_url;
    public string mask_url;
    public string play_url;
    public string pause_url;
    public string listen_url;
    public string speaker_url;
    public string schedule_time;
    public string text;
    public string lat;
    public string lng;
    public string mode;
    public string tryout_mode;
    public ModuleBtnType type;
    public AudioOutputOption output;
    public string[] photo_masks;
    public string[] photo_icons;
    public LivingDataClass[] data;
    public string vr360_mode;
    public string vr360_type;
    public string vr360_image_url;
    public string vr360_video_url;
    public string vr360_ios_model_url;
    public string vr360_android_model_url;
    public int id;
    public string background_music_url;
    public string video_filename_url;
    public string keyframevideo_filename_url;

    /// <summary>
    /// Derived from mode rather than tryout_mode: drag gives only_icon, static gives only_frame,
    /// and static_drag, any other text or null give both.
    /// </summary>
    public M4TryoutMode M4TryoutMode
    {
        get
        {
            switch (mode)
            {
                case "drag":
                    return M4TryoutMode.only_icon;
                case "static":
                    return M4TryoutMode.only_frame;
                case "static_drag":
                    return M4TryoutMode.both;
                default:
                    return M4TryoutMode.both;
            }
        }
    }
    public VR360Mode GetVR360_mode
    {
        get
        {
            // Text matching an enum name maps to that member; any other value, null included,
            // falls back to normal.
            switch (vr360_mode)
            {
                case "normal": return VR360Mode.normal;
                case "ball": return VR360Mode.ball;
                case "anywhere_door": return VR360Mode.anywhere_door;
                case "quantum_door": return VR360Mode.quantum_door;
                default: return VR360Mode.normal;
            }
        }
    }
    public VR360Type GetVR360_Type
    {
        get
        {
            // Unknown text or null falls back to photo.
            switch (vr360_type)
            {
                case "photo": return VR360Type.photo;
                case "video": return VR360Type.video;
                case "model3d": return VR360Type.model3d;
                default: return VR360Type.photo;
            }
        }
    }
    #endregion
}

#region 3DModule
/// <summary>
/// List item with a link and an image URL, downloadable through the inherited handling.
/// </summary>
[System.Serializable]
public class LivingDataClass : DataDonwloadBase
{
    public string link;
    public string image_url;
}
#endregion
