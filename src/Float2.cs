using System.Runtime.InteropServices;

/// <summary>
/// Two floats in sequence, laid out as KeyPoint2's x and y.
/// </summary>
[System.Serializable]
[StructLayout(LayoutKind.Sequential)]
public struct Float2
{
    public float x;
    public float y;
}
