using System.Runtime.InteropServices;
using UnityEngine;


/// <summary>
/// dll Api Wrapper
/// </summary>
public class NativeCVWrapper
{
    /// <summary>
    /// Dll Name
    /// </summary>
    private const string Name = "NativeCVWrapper";
    /// <summary>
    /// Native side passes a pointer to ANSI text, a color index and the byte length of the text.
    /// </summary>
    public delegate void debugCallback(System.IntPtr request, int color, int size);

    /// <summary>
    /// Names the color indices the native debug callback may send.
    /// </summary>
    private enum Color {
        red,
        green,
        blue,
        black,
        white,
        yellow,
        orange
    }

    /// <summary>
    /// The delegate passed here must stay referenced on the managed side while native code may call
    /// it, or the collector can free it.
    /// </summary>
    [DllImport(Name, EntryPoint = "RegisterDebugCallback")]
    public static extern void RegisterDebugCallback(debugCallback cb);

    /// <summary>
    /// Called from OrbCal.Initialize before any other native call there.
    /// </summary>
    [DllImport(Name, EntryPoint = "Initial")]
    public static extern void Initial();

    /// <summary>
    /// Paired with Initial; OrbCal.Dispose calls it.
    /// </summary>
    [DllImport(Name, EntryPoint = "Release")]
    /// <summary>
    /// call release in window
    /// </summary>
    public static extern void Release();

    /// <summary>
    /// Both pointers must point to pinned or unmanaged memory sized for width by height, since only
    /// the dimensions are passed.
    /// </summary>
    [DllImport(Name, EntryPoint = "GetCVIntegral")]
    /// <summary>
    /// 計算影像的積分映射
    /// 影像 > 積分映射
    /// </summary> 
    /// <returns>The CV integral.</returns>
    /// <param name="colorData">Color data.</param>
    /// <param name="Integral">Integral.</param>
    /// <param name="width">Width.</param>
    /// <param name="height">Height.</param>
    public static extern void GetCVIntegral(System.IntPtr colorData, System.IntPtr Integral, int width, int height);

    /// <summary>
    /// Receives a pinned KeyPoint array of length entries and returns how many it kept, at most
    /// nLength; OrbCal shrinks the array to that return value, so only the first entries are valid
    /// afterwards.
    /// </summary>
    [DllImport(Name, EntryPoint = "Nth_ElememtExt")]
    /// <summary>
    /// First Nth Element Extracter,將KeyPoint陣列中，依照資料取得，切換得到最大的值；nThNumber是第幾個。
    /// </summary>
    /// <returns>The nth elemetn ext.</returns>
    /// <param name="kpArray">Kp array.</param>
    /// <param name="length">Length.</param>
    /// <param name="nLength">N length.</param>
    public static extern long Nth_ElememtExt(System.IntPtr kpArray, int length, int nLength);

    /// <summary>
    /// Each array pointer must hold at least its matching length entries; the int result comes back
    /// from the native side unchanged.
    /// </summary>
    [DllImport(Name, EntryPoint = "StartTracking")]
    /// <summary>
    /// 開始離線計算的地方
    /// </summary>
    /// <returns>The tracking.</returns>
    /// <param name="trainArray">Train array.</param>
    /// <param name="queryArray">Query array.</param>
    /// <param name="matchers">Matchers.</param>
    /// <param name="trainLength">Train length.</param>
    /// <param name="queryLength">Query length.</param>
    /// <param name="matcherLength">Matcher length.</param>
    public static extern int StartTracking(System.IntPtr trainArray,
                                           System.IntPtr queryArray,
                                           System.IntPtr matchers,
                                           int trainLength,
                                           int queryLength,
                                           int matcherLength);

    [DllImport(Name, EntryPoint = "SetColor")]
    /// <summary>
    /// 呈現影像畫面之抓取
    /// </summary>
    /// <param name="colorData">Color data.</param>
    /// <param name="width">Width.</param>
    /// <param name="height">Height.</param>
    public static extern void SetColor(System.IntPtr colorData, int width, int height);

    /// <summary>
    /// The homography comes back as a Matrix4x4 by value; dst receives output points, so it must be
    /// sized by the caller.
    /// </summary>
    [DllImport(Name, EntryPoint = "CalHomography")]
    /// <summary>
    /// 計算 Homograph 矩陣
    /// </summary>
    /// <returns>The homograph.</returns>
    /// <param name="trainArray">Train array.</param>
    /// <param name="queryArray">Query array.</param>
    /// <param name="matchers">Matchers.</param>
    /// <param name="dst">Dst.</param>
    /// <param name="trainLength">Train length.</param>
    /// <param name="queryLength">Query length.</param>
    /// <param name="matcherLength">Matcher length.</param>
    public static extern Matrix4x4 CalHomography(System.IntPtr trainArray,
                                          System.IntPtr queryArray,
                                          System.IntPtr matchers,
                                          System.IntPtr dst,
                                          int trainLength,
                                          int queryLength,
                                          int matcherLength);

    /// <summary>
    /// src and dst are point buffers of matching length; m is the matrix returned by CalHomography.
    /// </summary>
    [DllImport(Name, EntryPoint = "PerspectiveTransform")]
    /// <summary>
    /// 進行 透視轉換
    /// </summary>
    /// <param name="src">Source.</param>
    /// <param name="dst">Dst.</param>
    /// <param name="m">M.</param>
    public static extern void PerspectiveTransform(System.IntPtr src,
                                                   System.IntPtr dst,
                                                   Matrix4x4 m);

    /// <summary>
    /// Passes the frame size used for later native calls.
    /// </summary>
    [DllImport(Name, EntryPoint = "SetResolution")]
    /// <summary>
    /// 檢查手機解析度 是否符合模型影像
    /// </summary>
    /// <param name="width">Width.</param>
    /// <param name="height">Height.</param>
    public static extern void SetResolution(int width, int height);


    /// <summary>
    /// Used for printing messages in native environment at MonoPInvokeCallback
    /// </summary>
    /// <param name="request">request</param>
    /// <param name="color">color it</param>
    /// <param name="size">string length</param>
    public static void OnDebugCallback(System.IntPtr request, int color, int size) {
        // Reads exactly size bytes, so the native text need not be null terminated.
        string str = Marshal.PtrToStringAnsi(request, size);
        // color is the raw integer from native code and goes into the rich text tag as a number.
        Debug.Log($"<color={color}>{str}</color>");
    }

}
