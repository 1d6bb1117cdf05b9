using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Shared pool of AudioElemenetCtrller players; subclasses only decide the key prefix through
/// GetPlayKey.
/// </summary>
public abstract class AudioPlayerBase : ObjectPoolBase
{
    #region override method

    /// <summary>
    /// Gets the play key.
    /// </summary>
    /// <returns>The play key.</returns>
    /// <param name="serialNum">Serial number.</param>
    protected abstract string GetPlayKey(int serialNum);

    /// <summary>
    /// Gets the audio listener.
    /// </summary>
    /// <value>The audio listener.</value>
    protected AudioListener AudioListener
    {
        get
        {
            // Uses the scene's existing AudioListener if there is one and adds one to this object
            // only when none is found, so only one listener exists.
            if (_AL == null)
            {
                _AL = FindObjectOfType<AudioListener>();
                if (_AL == null)
                    _AL = gameObject.AddComponent<AudioListener>();
            }

            return _AL;
        }
    }

    protected Transform AudioActiveParent
    {
        get
        {
            // Players are parented under the listener's transform unless ActiveParent was assigned
            // first.
            if (ActiveParent == null)
                ActiveParent = AudioListener.transform;

            return ActiveParent;
        }
    }
    #endregion

    #region Inspector

    public float Volume = 1;

    public List<AudioClip> DefaultAudios = new List<AudioClip>();

    #endregion

    #region field

    public bool AllowAutoExeAppPauseEvent;

    public bool Mute;

    protected int SerialNum = 0;

    protected AudioListener _AL;

    /// <summary>
    /// The audio element list.
    /// </summary>
    protected List<AudioElemenetCtrller> ActivePlayers = new List<AudioElemenetCtrller>();

    /// <summary>
    /// The delay action exe key.
    /// </summary>
    protected string DelayActionExeKey;
    #endregion

    #region device on pause

    /// <summary>
    /// Handles the AL pause mode.
    /// </summary>
    [ContextMenu("OnPauseApp")]
    public virtual void _OnPauseApp()
    {
        for (int i = 0, max = ActivePlayers.Count; i < max; i++)
            if (ActivePlayers[i] != null)
                ActivePlayers[i].OnPauseApp();
    }

    /// <summary>
    /// Handles the AL resume mode.
    /// </summary>
    [ContextMenu("OnResumeApp")]
    public virtual void _OnResumeApp()
    {
        for (int i = 0, max = ActivePlayers.Count; i < max; i++)
            if (ActivePlayers[i] != null)
                ActivePlayers[i].OnResumeApp();
    }

    /// <summary>
    /// Raises the application pause event.
    /// </summary>
    /// <param name="paused">If set to <c>true</c> paused.</param>
    protected virtual void OnApplicationPause(bool paused)
    {
        // The automatic pause and resume on app focus changes run only when this flag is set; the
        // manual _OnPauseApp and _OnResumeApp always work.
        if (AllowAutoExeAppPauseEvent == false)
            return;

        if (paused)
            _OnPauseApp();
        else
            _OnResumeApp();
    }

    #endregion

    #region control[protected]

    /// <summary>
    /// Gets the new player.
    /// </summary>
    /// <returns>The new player.</returns>
    /// <param name="audio">Audio.</param>
    /// <param name="isBGM">If set to <c>true</c> is BGM.</param>
    /// <param name="serialKey">Serial key.</param>
    public AudioElemenetCtrller _GetNewPlayer(AudioClip audio, bool isBGM, ref string serialKey)
    {
        // The template prefab is loaded from Resources on first use and reused after that.
        if (ElementTemplateObj == null)
            ElementTemplateObj = (GameObject)Resources.Load("AudioElement");

        AudioElemenetCtrller element_script = GetPoolObjScript<AudioElemenetCtrller>(AudioActiveParent);
        if (element_script != null)
        {
            // The serial number is bumped before the key is built, so keys start at 1 and never
            // repeat within a session; for example the first BGM key is "BGM_1".
            SerialNum++;
            serialKey = GetPlayKey(SerialNum);
            // Mute and volume are applied before Init so a pooled player does not keep settings
            // from its last use.
            element_script.SetMute(Mute);
            element_script.SetVolume(Volume);
            element_script.Init(this, serialKey, audio, isBGM);

            // A player taken from the pool may already be listed; the check keeps one entry per
            // player.
            if (ActivePlayers.Contains(element_script) == false)
                ActivePlayers.Add(element_script);
        }

        return element_script;
    }

    /// <summary>
    /// Gets the active player.
    /// </summary>
    /// <returns>The active player.</returns>
    /// <param name="audio">Audio.</param>
    public AudioElemenetCtrller _GetActivePlayer(AudioClip audio)
    {
        // Returns the first match only; when several players share a clip, the others are not
        // returned.
        for (int i = 0, max = ActivePlayers.Count; i < max; i++)
            if (ActivePlayers[i] != null && ActivePlayers[i].Audio == audio)
                return ActivePlayers[i];

        return null;
    }

    /// <summary>
    /// Gets the active player.
    /// </summary>
    /// <returns>The active player.</returns>
    /// <param name="serialKey">Serial key.</param>
    public AudioElemenetCtrller _GetActivePlayer(string serialKey)
    {
        for (int i = 0, max = ActivePlayers.Count; i < max; i++)
            if (ActivePlayers[i] != null && ActivePlayers[i].SerialKey == serialKey)
                return ActivePlayers[i];

        return null;
    }

    /// <summary>
    /// Recycles the object.
    /// </summary>
    /// <param name="targetObj">Target object.</param>
    public override void RecycleObj(GameObject targetObj)
    {
        // The player leaves ActivePlayers before it goes back to the pool, so lookups never find a
        // recycled player.
        AudioElemenetCtrller element_script = targetObj.GetComponent<AudioElemenetCtrller>();
        if (element_script != null && ActivePlayers.Contains(element_script))
            ActivePlayers.Remove(element_script);

        base.RecycleObj(targetObj);
    }

    #endregion

    #region control[public]

    #region Playing

    /// <summary>
    /// Is the playing.
    /// </summary>
    /// <returns><c>true</c>, if playing was ised, <c>false</c> otherwise.</returns>
    /// <param name="serialKey">Serial key.</param>
    public bool _IsPlaying(string serialKey)
    {
        AudioElemenetCtrller element_script = _GetActivePlayer(serialKey);
        if (element_script == null)
            return false;

        return element_script.IsPlaying;
    }

    /// <summary>
    /// Is the playing.
    /// </summary>
    /// <returns><c>true</c>, if playing was ised, <c>false</c> otherwise.</returns>
    /// <param name="audio">Audio.</param>
    public bool _IsPlaying(AudioClip audio)
    {
        for (int i = 0, max = ActivePlayers.Count; i < max; i++)
            if (ActivePlayers[i] != null && ActivePlayers[i].Audio == audio)
                return ActivePlayers[i].IsPlaying;

        return false;
    }

    #endregion

    #region Play, Pause, Stop

    /// <summary>
    /// Play the specified audio, isBGM and serialKey.
    /// </summary>
    /// <param name="audio">Audio.</param>
    /// <param name="isBGM">If set to <c>true</c> is BGM.</param>
    /// <param name="serialKey">Serial key.</param>
    public AudioElemenetCtrller _Play(AudioClip audio, bool isBGM, ref string serialKey)
    {
        AudioElemenetCtrller player = null;
        // The key is reset to empty first, so a null clip hands back an empty key and a null
        // player.
        serialKey = "";

        if (audio != null)
        {
            player = _GetNewPlayer(audio, isBGM, ref serialKey);
            // Play is called right after _GetNewPlayer, which returns null when the pool gives no
            // player.
            player.Play();
        }

        return player;
    }

    /// <summary>
    /// Play the specified serialKey.
    /// </summary>
    /// <param name="serialKey">Serial key.</param>
    public AudioElemenetCtrller _Play(string serialKey)
    {
        AudioElemenetCtrller player = _GetActivePlayer(serialKey);
        if (player != null)
            player.Play();

        return player;
    }

    /// <summary>
    /// Plays the paused audio.
    /// </summary>
    /// <param name="audio">Audio.</param>
    public void _PlayPausedAudio(AudioClip audio)
    {
        for (int i = 0, max = ActivePlayers.Count; i < max; i++)
            if (ActivePlayers[i] != null && ActivePlayers[i].Audio == audio)
                ActivePlayers[i].Play();
    }

    /// <summary>
    /// Pause the specified serialKey.
    /// </summary>
    /// <param name="serialKey">Serial key.</param>
    public void _Pause(string serialKey)
    {
        AudioElemenetCtrller player = _GetActivePlayer(serialKey);
        if (player != null)
            player.Pause();
    }

    /// <summary>
    /// Pause the specified audio.
    /// </summary>
    /// <param name="audio">Audio.</param>
    public void _Pause(AudioClip audio)
    {
        for (int i = 0, max = ActivePlayers.Count; i < max; i++)
            if (ActivePlayers[i] != null && ActivePlayers[i].Audio == audio)
                ActivePlayers[i].Pause();
    }

    /// <summary>
    /// Stop the specified serialKey.
    /// </summary>
    /// <param name="serialKey">Serial key.</param>
    public void _Stop(string serialKey)
    {
        AudioElemenetCtrller player = _GetActivePlayer(serialKey);
        if (player != null)
            player.Stop();
    }

    /// <summary>
    /// Stop the specified audio.
    /// </summary>
    /// <param name="audio">Audio.</param>
    public void _Stop(AudioClip audio)
    {
        for (int i = 0, max = ActivePlayers.Count; i < max; i++)
            if (ActivePlayers[i] != null && ActivePlayers[i].Audio == audio)
                ActivePlayers[i].Stop();
    }

    #endregion

    #region Set

    /// <summary>
    /// Sets the volume.
    /// </summary>
    /// <param name="toVolume">To volume.</param>
    public void _SetVolume(float toVolume)
    {
        // The stored volume is also what new players and fade-ins use as their level.
        Volume = toVolume;

        for (int i = 0, max = ActivePlayers.Count; i < max; i++)
            if (ActivePlayers[i] != null)
                ActivePlayers[i].SetVolume(Volume);
    }

    /// <summary>
    /// Sets the mute.
    /// </summary>
    /// <param name="toMute">To mute.</param>
    public void _SetMute(bool toMute)
    {
        Mute = toMute;

        for (int i = 0, max = ActivePlayers.Count; i < max; i++)
            if (ActivePlayers[i] != null)
                ActivePlayers[i].SetMute(Mute);
    }

    /// <summary>
    /// Stops all.
    /// </summary>
    public void _StopAll()
    {
        for (int i = 0, max = ActivePlayers.Count; i < max; i++)
            if (ActivePlayers[i] != null)
                ActivePlayers[i].Stop();
    }

    #endregion

    #region Default

    /// <summary>
    /// Gets the default music.
    /// </summary>
    /// <returns>The default music.</returns>
    /// <param name="audioName">Music name.</param>
    public AudioClip _GetDefaultAudio(string audioName)
    {
        for (int i = 0, max = DefaultAudios.Count; i < max; i++)
            if (DefaultAudios[i] != null && DefaultAudios[i].name == audioName)
                return DefaultAudios[i];

        return null;
    }

    /// <summary>
    /// Plaies the default music.
    /// </summary>
    public AudioElemenetCtrller _PlayDefaultAudio(string audioName, bool isBGM, ref string key)
    {
        return _Play(_GetDefaultAudio(audioName), isBGM, ref key);
    }

    /// <summary>
    /// Pauses the default music.
    /// </summary>
    /// <param name="audioName">Music name.</param>
    public void _PauseDefaultAudio(string audioName)
    {
        _Pause(_GetDefaultAudio(audioName));
    }

    /// <summary>
    /// Stops the default music.
    /// </summary>
    /// <param name="audioName">Music name.</param>
    public void _StopDefaultAudio(string audioName)
    {
        _Stop(_GetDefaultAudio(audioName));
    }

    #endregion

    #region Fade

    /// <summary>
    /// Fades the in play.
    /// </summary>
    /// <returns>The in play.</returns>
    /// <param name="audio">Audio.</param>
    /// <param name="isBGM">If set to <c>true</c> is BGM.</param>
    /// <param name="fadeDuration">Fade duration.</param>
    /// <param name="serialKey">Serial key.</param>
    public AudioElemenetCtrller _FadeInPlay(AudioClip audio, bool isBGM, float fadeDuration, ref string serialKey)
    {
        AudioElemenetCtrller player = null;
        serialKey = "";

        if (audio != null)
        {
            player = _GetNewPlayer(audio, isBGM, ref serialKey);
            player.Play();
            // The fade starts at 0 and rises to the manager volume, for example 0 to 0.8 over
            // fadeDuration seconds.
            player.LerpVolume(0, Volume, fadeDuration, null);
        }

        return player;
    }

    /// <summary>
    /// Fades the out stop.
    /// </summary>
    /// <param name="serialKey">Serial key.</param>
    /// <param name="fadeDuration">Fade duration.</param>
    /// <param name="doneCallBack">Done call back.</param>
    public void _FadeOutStop(string serialKey, float fadeDuration, Action doneCallBack = null)
    {
        AudioElemenetCtrller player = _GetActivePlayer(serialKey);
        if (player != null)
            player.FadeOutStop(fadeDuration, doneCallBack);
    }

    /// <summary>
    /// Fades the out stop.
    /// </summary>
    /// <param name="audio">Audio.</param>
    /// <param name="fadeDuration">Fade duration.</param>
    /// <param name="doneCallBack">Done call back.</param>
    public void _FadeOutStop(AudioClip audio, float fadeDuration, Action doneCallBack = null)
    {
        for (int i = 0, max = ActivePlayers.Count; i < max; i++)
        {
            if (ActivePlayers[i] != null && ActivePlayers[i].Audio == audio)
                ActivePlayers[i].FadeOutStop(fadeDuration, doneCallBack);
        }
    }

    /// <summary>
    /// Fades the out stop.
    /// </summary>
    /// <param name="fadeDuration">Fade duration.</param>
    /// <param name="doneCallBack">Done call back.</param>
    public void _FadeOutStopAll(float fadeDuration, Action doneCallBack = null)
    {
        for (int i = 0, max = ActivePlayers.Count; i < max; i++)
        {
            if (ActivePlayers[i] != null)
                ActivePlayers[i].FadeOutStop(fadeDuration);
        }

        if (doneCallBack == null)
            return;

        // The previous pending callback is cancelled, so only the latest FadeOutStopAll callback
        // runs.
        ExeMethod.StopDelayAction(DelayActionExeKey);
        // The callback fires after fadeDuration whether or not any player was fading.
        DelayActionExeKey = ExeMethod.DelayAction(fadeDuration, () =>
        {
            doneCallBack();
        });
    }

    #endregion

    #endregion
}
