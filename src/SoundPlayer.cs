/*
 * Provides a static front over the AudioPlayerBase behaviour of a single SoundPlayer component:
 * each static method forwards to the matching underscore method of ins. Calls whose base method
 * takes a bool pass false for it. Overloads without a ref serialKey pass a local empty string, so
 * any key the base writes back is discarded.
 */
using System;
using UnityEngine;

public class SoundPlayer : AudioPlayerBase
{
    private static SoundPlayer g_Instance;
    /// <summary>
    /// Cached after the first Method.GetInstance lookup, with true passed. A destroyed Unity object
    /// compares equal to null, so the lookup repeats in that case.
    /// </summary>
    public static SoundPlayer ins
    {
        get
        {
            if (g_Instance == null)
            {
                g_Instance = Method.GetInstance<SoundPlayer>(true);
            }
            return g_Instance;
        }
    }
    /// <summary>
    /// Keys for this player are built by Method.CombineString from the "Sound_" prefix and
    /// serialNum.
    /// </summary>
    protected override string GetPlayKey(int serialNum)
    {
        return Method.CombineString("Sound_", serialNum);
    }
    public static void OnPauseApp()
    {
        ins._OnPauseApp();
    }
    public static void OnResumeApp()
    {
        ins._OnResumeApp();
    }
    public static AudioElemenetCtrller GetNewPlayer(AudioClip audio)
    {
        string serialKey = "";
        return ins._GetNewPlayer(audio, false, ref serialKey);
    }
    /// <summary>
    /// The ref overloads pass the caller's own serialKey variable to the base method, so any key
    /// written there reaches the caller for later calls by key, such as IsPlaying, Pause, Stop or
    /// FadeOutStop.
    /// </summary>
    public static AudioElemenetCtrller GetNewPlayer(AudioClip audio, ref string serialKey)
    {
        return ins._GetNewPlayer(audio, false, ref serialKey);
    }
    public static bool IsPlaying(string serialKey)
    {
        return ins._IsPlaying(serialKey);
    }
    public static void SetMute(bool toMute)
    {
        ins._SetMute(toMute);
    }
    public static void SetVolume(float toVolume)
    {
        ins._SetVolume(toVolume);
    }
    public static AudioElemenetCtrller Play(AudioClip audio)
    {
        string serialKey = "";
        return ins._Play(audio, false, ref serialKey);
    }
    public static AudioElemenetCtrller Play(AudioClip audio, ref string serialKey)
    {
        return ins._Play(audio, false, ref serialKey);
    }
    public static AudioElemenetCtrller Play(string serialKey)
    {
        return ins._Play(serialKey);
    }
    public static void PlayPausedAudio(AudioClip audio)
    {
        ins._PlayPausedAudio(audio);
    }
    public static void Pause(string serialKey)
    {
        ins._Pause(serialKey);
    }
    public static void Pause(AudioClip audio)
    {
        ins._Pause(audio);
    }
    public static void Stop(string serialKey)
    {
        ins._Stop(serialKey);
    }
    public static void Stop(AudioClip audio)
    {
        ins._Stop(audio);
    }
    public static void StopAll()
    {
        ins._StopAll();
    }
    /// <summary>
    /// Looking up a default clip by name is left entirely to the base method.
    /// </summary>
    public static AudioClip GetDefaultAudio(string audioName)
    {
        return ins._GetDefaultAudio(audioName);
    }
    public static AudioElemenetCtrller PlayDefaultAudio(string audioName)
    {
        string serialKey = "";
        return ins._PlayDefaultAudio(audioName, false, ref serialKey);
    }
    public static AudioElemenetCtrller PlayDefaultAudio(string audioName, ref string serialKey)
    {
        return ins._PlayDefaultAudio(audioName, false, ref serialKey);
    }
    public static void PauseDefaultAudio(string audioName)
    {
        ins._PauseDefaultAudio(audioName);
    }
    public static void StopDefaultAudio(string audioName)
    {
        ins._StopDefaultAudio(audioName);
    }
    public static AudioElemenetCtrller FadeInPlay(AudioClip audio, float fadeDuration)
    {
        string serialKey = "";
        return ins._FadeInPlay(audio, false, fadeDuration, ref serialKey);
    }
    public static AudioElemenetCtrller FadeInPlay(AudioClip audio, float fadeDuration, ref string serialKey)
    {
        return ins._FadeInPlay(audio, false, fadeDuration, ref serialKey);
    }
    /// <summary>
    /// doneCallBack is passed through to the base fade-out unchanged, and the default allows null.
    /// </summary>
    public static void FadeOutStop(string serialKey, float fadeDuration, Action doneCallBack = null)
    {
        ins._FadeOutStop(serialKey, fadeDuration, doneCallBack);
    }
    public static void FadeOutStop(AudioClip audio, float fadeDuration, Action doneCallBack = null)
    {
        ins._FadeOutStop(audio, fadeDuration, doneCallBack);
    }
    public static void FadeOutStopAll(float fadeDuration, Action doneCallBack = null)
    {
        ins._FadeOutStopAll(fadeDuration, doneCallBack);
    }
}
