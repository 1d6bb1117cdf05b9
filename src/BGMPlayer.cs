using System;
using UnityEngine;

/// <summary>
/// BGM front end: every player it makes loops, and keys look like "BGM_n".
/// </summary>
public class BGMPlayer : AudioPlayerBase
{
    #region static field

    private static BGMPlayer g_Instance = null;

    #endregion

    #region static method

    public static BGMPlayer ins
    {
        get
        {
            // The singleton is created on first access to ins.
            if (g_Instance == null)
                g_Instance = Method.GetInstance<BGMPlayer>(true);

            return g_Instance;
        }
    }

    #region override method

    protected override string GetPlayKey(int serialNum)
    {
        return Method.CombineString("BGM_", serialNum);
    }

    #endregion

    #region device pause mode

    public static void OnPauseApp()
    {
        ins._OnPauseApp();
    }

    /// <summary>
    /// Handles the AL resume mode.
    /// </summary>
    public static void OnResumeApp()
    {
        ins._OnResumeApp();
    }

    #endregion

    #region control

    /// <summary>
    /// Gets the new player.
    /// </summary>
    /// <returns>The new player.</returns>
    /// <param name="audio">Audio.</param>
    public static AudioElemenetCtrller GetNewPlayer(AudioClip audio)
    {
        string key = "";
        return ins._GetNewPlayer(audio, true, ref key);
    }

    /// <summary>
    /// Gets the new player.
    /// </summary>
    /// <returns>The new player.</returns>
    /// <param name="audio">Audio.</param>
    /// <param name="serialKey">Serial key.</param>
    public static AudioElemenetCtrller GetNewPlayer(AudioClip audio, ref string serialKey)
    {
        return ins._GetNewPlayer(audio, true, ref serialKey);
    }

    /// <summary>
    /// Is the playing.
    /// </summary>
    /// <returns><c>true</c>, if playing was ised, <c>false</c> otherwise.</returns>
    /// <param name="serialKey">Serial key.</param>
    public static bool IsPlaying(string serialKey)
    {
        return ins._IsPlaying(serialKey);
    }

    /// <summary>
    /// Is the playing.
    /// </summary>
    /// <returns><c>true</c>, if playing was ised, <c>false</c> otherwise.</returns>
    /// <param name="audio">Audio.</param>
    public static bool IsPlaying(AudioClip audio)
    {
        return ins._IsPlaying(audio);
    }

    /// <summary>
    /// Sets the mute.
    /// </summary>
    /// <param name="toMute">If set to <c>true</c> to mute.</param>
    public static void SetMute(bool toMute)
    {
        ins._SetMute(toMute);
    }

    /// <summary>
    /// Sets the volume.
    /// </summary>
    /// <param name="toVolume">To volume.</param>
    public static void SetVolume(float toVolume)
    {
        ins._SetVolume(toVolume);
    }

    #region Play

    /// <summary>
    /// Play the specified audio.
    /// </summary>
    /// <param name="audio">Audio.</param>
    public static AudioElemenetCtrller Play(AudioClip audio)
    {
        string key = "";
        return Play(audio, ref key);
    }

    /// <summary>
    /// Play the specified audio and serialKey.
    /// </summary>
    /// <param name="audio">Audio.</param>
    /// <param name="serialKey">Serial key.</param>
    public static AudioElemenetCtrller Play(AudioClip audio, ref string serialKey)
    {
        // One player per clip: if the clip already has a player, it is resumed and its key
        // returned instead of starting a second copy.
        AudioElemenetCtrller player = ins._GetActivePlayer(audio);
        if (player != null)
        {
            serialKey = player.SerialKey;
            // A player that is already playing is left as is so it does not restart.
            if (player.IsPlaying == false)
                player.Play();

            return player;
        }

        // The BGM flag is fixed to true here, so new BGM players loop.
        return ins._Play(audio, true, ref serialKey);
    }

    /// <summary>
    /// Play the specified serialKey.
    /// </summary>
    /// <param name="serialKey">Serial key.</param>
    public static AudioElemenetCtrller Play(string serialKey)
    {
        return ins._Play(serialKey);
    }

    #endregion

    #region Pause

    /// <summary>
    /// Pause the specified serialKey.
    /// </summary>
    /// <param name="serialKey">Serial key.</param>
    public static void Pause(string serialKey)
    {
        ins._Pause(serialKey);
    }

    /// <summary>
    /// Pause the specified audio.
    /// </summary>
    /// <param name="audio">Audio.</param>
    public static void Pause(AudioClip audio)
    {
        ins._Pause(audio);
    }

    #endregion

    #region Stop

    /// <summary>
    /// Stop the specified serialKey.
    /// </summary>
    /// <param name="serialKey">Serial key.</param>
    public static void Stop(string serialKey)
    {
        ins._Stop(serialKey);
    }

    /// <summary>
    /// Stop the specified audio.
    /// </summary>
    /// <param name="audio">Audio.</param>
    public static void Stop(AudioClip audio)
    {
        ins._Stop(audio);
    }

    /// <summary>
    /// Stops all.
    /// </summary>
    public static void StopAll()
    {
        ins._StopAll();
    }

    #endregion

    #region Default music

    /// <summary>
    /// Gets the default audio.
    /// </summary>
    /// <returns>The default audio.</returns>
    /// <param name="audioName">Audio name.</param>
    public static AudioClip GetDefaultAudio(string audioName)
    {
        return ins._GetDefaultAudio(audioName);
    }

    /// <summary>
    /// Plays the default audio.
    /// </summary>
    /// <param name="audioName">Audio name.</param>
    public static AudioElemenetCtrller PlayDefaultAudio(string audioName)
    {
        string key = "";
        // An unknown name gives a null clip, which leads to no player and an empty key.
        return ins._PlayDefaultAudio(audioName, true, ref key);
    }

    /// <summary>
    /// Plays the default audio.
    /// </summary>
    /// <param name="audioName">Audio name.</param>
    /// <param name="serialKey">Serial key.</param>
    public static AudioElemenetCtrller PlayDefaultAudio(string audioName, ref string serialKey)
    {
        return ins._PlayDefaultAudio(audioName, true, ref serialKey);
    }

    /// <summary>
    /// Pauses the default audio.
    /// </summary>
    /// <param name="audioName">Audio name.</param>
    public static void PauseDefaultAudio(string audioName)
    {
        ins._PauseDefaultAudio(audioName);
    }

    /// <summary>
    /// Stops the default audio.
    /// </summary>
    /// <param name="audioName">Audio name.</param>
    public static void StopDefaultAudio(string audioName)
    {
        ins._StopDefaultAudio(audioName);
    }

    #endregion

    #region Fade

    /// <summary>
    /// Fades the in play.
    /// </summary>
    /// <returns>The in play.</returns>
    /// <param name="audio">Audio.</param>
    /// <param name="fadeDuration">Fade duration.</param>
    public static AudioElemenetCtrller FadeInPlay(AudioClip audio, float fadeDuration)
    {
        string key = "";
        return ins._FadeInPlay(audio, true, fadeDuration, ref key);
    }

    /// <summary>
    /// Fades the in play.
    /// </summary>
    /// <returns>The in play.</returns>
    /// <param name="audio">Audio.</param>
    /// <param name="fadeDuration">Fade duration.</param>
    /// <param name="serialKey">Serial key.</param>
    public static AudioElemenetCtrller FadeInPlay(AudioClip audio, float fadeDuration, ref string serialKey)
    {
        return ins._FadeInPlay(audio, true, fadeDuration, ref serialKey);
    }

    /// <summary>
    /// Fades the out stop.
    /// </summary>
    /// <param name="serialKey">Serial key.</param>
    /// <param name="fadeDuration">Fade duration.</param>
    /// <param name="doneCallBack">Done call back.</param>
    public static void FadeOutStop(string serialKey, float fadeDuration, Action doneCallBack = null)
    {
        ins._FadeOutStop(serialKey, fadeDuration, doneCallBack);
    }

    /// <summary>
    /// Fades the out stop.
    /// </summary>
    /// <param name="audio">Audio.</param>
    /// <param name="fadeDuration">Fade duration.</param>
    /// <param name="doneCallBack">Done call back.</param>
    public static void FadeOutStop(AudioClip audio, float fadeDuration, Action doneCallBack = null)
    {
        ins._FadeOutStop(audio, fadeDuration, doneCallBack);
    }

    /// <summary>
    /// Fades the out stop.
    /// </summary>
    /// <param name="fadeDuration">Fade duration.</param>
    /// <param name="doneCallBack">Done call back.</param>
    public static void FadeOutStopAll(float fadeDuration, Action doneCallBack = null)
    {
        // doneCallBack runs once after fadeDuration, not once per player.
        ins._FadeOutStopAll(fadeDuration, doneCallBack);
    }

    #endregion

    #endregion

    #endregion
}
