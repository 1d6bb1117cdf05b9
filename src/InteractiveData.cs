/// <summary>
/// 包含目標物API定義 & 虛擬物件API定義
/// </summary>
[System.Serializable]
public class InteractiveData : APIResponseDataBase
{
    /// <summary>
    /// Starts true while every other flag starts false, so it stays on unless the parsed reply sets
    /// it.
    /// </summary>
    public bool unfocus_display = true;
    public bool front_camera;
    public bool record_video;
    public bool take_photo;
    public bool countdown;
    public bool flash;
    public bool close_module;
    public bool is_m4;
    public bool big_screen;    //大小螢幕模式
    public bool extend_enable;
    public string track_id;
    public string event_id;
    public string event_title;
    public string interactive_id;
    public string interactive_title;
    public string badgepoint_id;
    public string badgepoint_stamp_id;
    public string badgepoint_status;
    public string badgepoint_stamp_status;
    public bool vuforia_slam;
    public float angle_x;
    public float angle_x_on_target;
    /// <summary>
    /// Each entry describes one module with its type, data, optional 3D model data and buttons.
    /// </summary>
    public ModuleClass[] contents;
}
