/*
 * Draws a full-screen colored overlay that fades between clear and covered, with every setting
 * kept in static fields. Fade, FadeIn, FadeOut and FillColor only store the color, duration and a
 * requested state, after making sure one FadeTool component exists in the scene. Update turns a
 * requested state into the process state, then steps Alpha a little each frame until the remaining
 * duration runs out. OnGUI draws the tinted texture whenever Alpha is above zero.
 */
using UnityEngine;
using System;
/// <summary>
/// 攝影機淡入/淡出
/// </summary>
public class FadeTool : MonoBehaviour {
    /// <summary>
    /// Here FadeIn means going from covered to clear, and FadeOut from clear to covered; process is
    /// the state in which Alpha is changing.
    /// </summary>
    public enum FadeState
    {
        idle = 0,
        FadeIn = 1,
        FadeOut = 2,
        process = 4
    }
    /// <summary>
    /// Instance copy of the static state, written at the end of each Update.
    /// </summary>
    public FadeState CurrentState;
    public static FadeState CurrentFadeState;
    /// <summary>
    /// Time left in the current fade, counted down in Update.
    /// </summary>
    private static float FadeDuration;          // 時間
    private static Color FadeColor;             // 顏色

    /// <summary>
    /// 淡入淡出枚舉
    /// </summary>
    public enum FadeType { FadeIn = 1, FadeOut = 2 }
    public Color GUI_Color = new Color(0f, 0f, 0f, 0f);

    private static float alpha;

    /// <summary>
    /// 取得Alpha值
    /// </summary>
    public static float Alpha
    {
        get { return alpha; }
        // Clamping keeps per-frame steps from going past 0 or 1.
        set { alpha = Mathf.Clamp01(value); }
    }
    /// <summary>
    /// 是否已經塗滿
    /// </summary>
    public static bool IsFilled
    {
        get { return Alpha >= 1f ? true : false; }
    }
    /// <summary>
    /// 淡入
    /// </summary>
    public static void FadeIn()
    {
        Fade(FadeType.FadeIn, 1);
    }
    /// <summary>
    /// 淡入
    /// </summary>
    /// <param name="EffectDuration">持續時間</param>
    public static void FadeIn(float EffectDuration)
    {
        Fade(FadeType.FadeIn, EffectDuration);
    }
    /// <summary>
    /// 淡入
    /// </summary>
    /// <param name="EffectDuration">持續時間</param>
    /// <param name="fadeColor">塗滿初始的顏色(透過此郎alpha初始值為1)</param>
    public static void FadeIn(float EffectDuration,Color fadeColor)
    {
        Fade(FadeType.FadeIn, EffectDuration,fadeColor);
    }
    /// <summary>
    /// 淡出
    /// </summary>
    public static void FadeOut()
    {
        Fade(FadeType.FadeOut, 1);
    }
    /// <summary>
    /// 淡出
    /// </summary>
    /// <param name="EffectDuration">持續時間</param>
    public static void FadeOut(float EffectDuration)
    {
        Fade(FadeType.FadeOut, EffectDuration);
    }
    /// <summary>
    /// 淡出
    /// </summary>
    /// <param name="EffectDuration">持續時間</param>
    /// <param name="fadeColor">塗滿結束的顏色(透過此郎alpha初始值為0)</param>
    public static void FadeOut(float EffectDuration,Color fadeColor)
    {
        Fade(FadeType.FadeOut, EffectDuration, fadeColor);
    }
    /// <summary>
    /// 淡入淡出
    /// </summary>
    /// <param name="targetType">淡入/淡出</param>
    /// <param name="EffectDuration">持續時間</param>
    public static void Fade(FadeType targetType, float EffectDuration)
    {
        Fade(targetType, EffectDuration, Color.black);
    }
    public static void Fade(FadeType targetType, float EffectDuration, Color fadeColor)
    {
        // Fading in when already clear, or out when already covered, changes nothing.
        if (targetType == FadeType.FadeIn && Alpha == 0f) return;
        else if (targetType == FadeType.FadeOut && Alpha == 1f) return;
        CheckScriptExists();
        FadeColor = fadeColor;
        // Maps a FadeType to the FadeState with the same name, so both enums must keep matching
        // names.
        CurrentFadeState=StringToEnum<FadeState>(targetType.ToString());
        FadeDuration = EffectDuration;
    }
    /// <summary>
    /// 塗滿
    /// 預設檢查Script存在
    /// </summary>
    public static void FillColor()
    {
        FillColor(Color.black);
    }
    /// <summary>
    /// 塗滿
    /// 預設檢查Script存在
    /// </summary>
    /// <param name="fillColor"></param>
    public static void FillColor(Color fillColor)
    {
        CheckScriptExists();
        // Sets Alpha to full and the state to idle, so the overlay stays drawn in fillColor until
        // the next fade.
        Alpha = 1;
        FadeDuration = 0;
        FadeColor = fillColor;
        CurrentFadeState = FadeState.idle;
    }
    /// <summary>
    /// 檢查Script存在
    /// </summary>
    static void CheckScriptExists()
    {
        if (script == null)
        {//若無script值
            // Reuses a FadeTool already in the scene before creating a new GameObject for it.
            script = FindObjectOfType(typeof(FadeTool)) as FadeTool;//找看看是否場景上已經有此Script，若無則進行一下動作
            if (script == null)
            {
                script = new GameObject("FadeInOutBehaviour").AddComponent<FadeTool>();//直接添加一個script
            }
        }
    }
    //--textures
    /// <summary>
    /// 塗層圖
    /// </summary>
    public Texture2D FadeInOutTexture;//--The active texture to fade
    private int Sign;//--For fading thru screen
    private float OriFadeDuration;//--For keeping original duration value
    private Rect TextureRect;//--Rectangle to display fading texture in, should cover entire screen

    private static FadeTool script;
    private static T StringToEnum<T>(string enumString) where T : struct
    {
        if (!typeof(T).IsEnum)
        {
            throw new ArgumentException("丟入Type必須為列舉Type");
        }

        try
        {
            return (T)System.Enum.Parse(typeof(T), enumString);
        }
        catch (Exception e)
        {
            throw e;
        }
    }
    /// <summary>
    /// 在此做初始化相當於Start就直接做了
    /// 為了避免alpha == 0 不執行 Onguigui不畫圖
    /// </summary>
    void Awake()
    {
        if(script==null)
        {
            script = this;
        }
        if (FadeInOutTexture==null)
        {
            // A white 1x1 texture takes its whole color from GUI.color, so GUI_Color alone decides
            // the tint.
            FadeInOutTexture = new Texture2D(1, 1);
            FadeInOutTexture.SetPixel(0, 0, Color.white);
            FadeInOutTexture.Apply();
        }
        // Sized slightly larger than the screen so the overlay has no uncovered edge; this size is
        // computed only here.
        TextureRect = new Rect(0, 0, Screen.width + 10, Screen.height + 10);
    }
    void Update()
    {
        switch (CurrentFadeState)
        {
            case FadeState.idle://--Do nothing
                // While idle the tint is the full fade color; after a fade-in Alpha is near 0, so
                // OnGUI draws nothing.
                GUI_Color = FadeColor; 
                break;
            // --Start Fadein
            case FadeState.FadeIn://--Start Fadein
                GUI_Color = FadeColor; 
                // Fade-in starts fully covered and Sign -1 lowers Alpha from there.
                Alpha = 1;
                Sign = -1;
                OriFadeDuration = FadeDuration;//--Keeping value
                CurrentFadeState = FadeState.process;
                break;
           
            case FadeState.FadeOut://--Start Fade Out
                // Fade-out starts from a clear tint, and Sign 1 raises Alpha toward 1.
                GUI_Color = new Color(FadeColor.r, FadeColor.g, FadeColor.b, 0);
                Alpha = 0;
                Sign = 1;
                OriFadeDuration = FadeDuration;
                CurrentFadeState = FadeState.process;
                break;

            case FadeState.process:
                // The tint takes the Alpha from before this frame's step, so the drawn value
                // trails by one frame.
                GUI_Color.a = Alpha;
                if (FadeDuration > 0)//--Animating
                {
                    // Alpha changes by deltaTime/OriFadeDuration per frame, so a 2 s fade at 0.02
                    // s per frame moves 0.01 each frame and needs about 100 frames.
                    Alpha += Sign * Time.deltaTime / OriFadeDuration;
                    FadeDuration -= Time.deltaTime;//計時
                }
                else
                {
                    // With a duration of zero this branch runs on the first process frame, so
                    // Alpha keeps its starting value.
                    FadeDuration = 0;
                    CurrentFadeState = FadeState.idle;
                }
                break;
        }
        CurrentState = CurrentFadeState;
    }

    void OnGUI()
    {
        // Skips drawing entirely once the overlay is fully clear.
        if (alpha <= 0) return;
        GUI.depth = 0;
        GUI.color = GUI_Color;
        GUI.DrawTexture(TextureRect, FadeInOutTexture);
    }
}
