using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// 宣告KeyPoint 轉成結構
/// </summary>
[System.Serializable]
[StructLayout(LayoutKind.Sequential)]
public struct KeyPoint
{
    /// <summary>
    /// Sequential layout with pt first matches KeyPoint2 field for field, so the two structs share
    /// one memory layout for the compute buffers and the native library.
    /// </summary>
    public Float2 pt;
    public float size;
    public float angle;
    public float response;
    public int octave;
    public int class_id;

    /// <summary>
    /// Copies every field from the flat KeyPoint2; pt.x and pt.y take x and y.
    /// </summary>
    public void Set(KeyPoint2 kp)
    {
        pt.x = kp.x;
        pt.y = kp.y;
        size = kp.size;
        angle = kp.angle;
        response = kp.response;
        octave = kp.octave;
        class_id = kp.class_id;
    }
}

/// <summary>
/// 宣告KeyPoint 轉成結構
/// </summary>
[System.Serializable]
[StructLayout(LayoutKind.Sequential)]
public struct KeyPoint2 {
    public float x;
    public float y;
    public float size;
    public float angle;
    public float response;
    public int octave;
    public int class_id;

    public KeyPoint2(KeyPoint kp) {
        x = kp.pt.x;
        y = kp.pt.y;
        size = kp.size;
        angle = kp.angle;
        response = kp.response;
        octave = kp.octave;
        class_id = kp.class_id;
    }
}

/// <summary>
/// Values that represent PatternPoint constants are converted into structures
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct PatternPoint {
    public float x;
    public float y;
    public float sigma;

    /// <summary>
    /// Return Vector3(x, y, sigma)
    /// </summary>
    public Vector3 ToVector3() {
        return new Vector3(x, y, sigma);
    }
}

/// <summary>
/// Values that represent DescriptionPair are converted to structure
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct DescriptionPair
{
    public int i;
    public int j;
    /// <summary>
    /// Return vector2(i, j)
    /// </summary>
    public Vector2 ToVector2()
    {
        return new Vector2(i, j);
    }
}

/// <summary>
/// Values that represent oriention pair constants are converted to structures
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct OrientationPair
{
    public int i;
    public int j;
    public int weight_dx;
    public int weight_dy;

    /// <summary>
    /// Return Vector4(i, j, weight_dx, weight_dy)
    /// </summary>
    public Vector4 ToVector4()
    {
        return new Vector4(i, j, weight_dx, weight_dy);
    }
}
