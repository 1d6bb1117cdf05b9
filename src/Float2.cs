using System.Runtime.InteropServices;

/// <summary>
/// The point of a KeyPoint: two floats in order, so KeyPoint keeps KeyPoint2's layout.
/// </summary>
[System.Serializable]
[StructLayout(LayoutKind.Sequential)]
public struct Float2
{
    public float x;
    public float y;
}
