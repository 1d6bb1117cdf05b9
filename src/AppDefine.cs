using UnityEngine;

public class AppDefine
{
    public static float UIHeight = 1024.0f;
    private static float _UIWidth = 0;
    public static float UIWidth
    {
        get
        {
            if (_UIWidth == 0)
                _UIWidth = UIHeight * WSlashHRatio;
            return _UIWidth;
        }
    }
    public static float WSlashHRatio { get { return (float)Screen.width / (float)Screen.height; } }

    public static float ModelFixScale { get { return 510f; } }
    public static Vector3 ModelFixAngle { get { return Vector3.up * 180f; } }

    public static AppPlatform Platform
    {
        get
        {
#if UNITY_EDITOR
            return AppPlatform.others;
#elif UNITY_ANDROID
            return AppPlatform.android;
#elif UNITY_IOS
            return AppPlatform.iOS;
#else
            return AppPlatform.others;
#endif
        }
    }
}
