using System.Collections;
using UnityEngine;
using System;

public class AudioElemenetCtrller : MonoBehaviour, IClearStruct
{
    #region enum

    /// <summary>
    /// The audio state.
    /// </summary>
    public enum State
    {
        /// <summary>
        /// Void means not yet started or already cleared; Init and Clear both set it.
        /// </summary>
        Void,
        Play,
        Pause,
        Stop,
    }

    #endregion

    #region field

    /// <summary>
    /// The current state.
    /// </summary>
    public State CurrentState;

    /// <summary>
    /// The is BGM.
    /// </summary>
    public bool IsBGM;

    /// <summary>
    /// The serial key.
    /// </summary>
    public string SerialKey;

    /// <summary>
    /// The audio.
    /// </summary>
    public AudioClip Audio;

    /// <summary>
    /// Is playing.
    /// </summary>
    public bool IsPlaying
    {
        get
        {
            return Player.isPlaying;
        }
    }

    /// <summary>
    /// Is active.
    /// </summary>
    public bool IsActive
    {
        get
        {
            // Counts as active only while the object is on in the hierarchy and has been played or
            // paused since Init.
            return this.gameObject.activeInHierarchy && CurrentState != State.Void;
        }
    }

    /// <summary>
    /// The player.
    /// </summary>
    public AudioSource Player;

    /// <summary>
    /// Resumes to play.
    /// </summary>
    protected bool ResumeToPlay;

    protected float ToValue;
    protected float AudioTime;
    protected float LeftDuration;
    protected float PausedAudioTime;

    /// <summary>
    /// The exe key.
    /// </summary>
    protected string ExeKey;

    /// <summary>
    /// The lerp exe key.
    /// </summary>
    protected string LerpExeKey;

    /// <summary>
    /// The manager.
    /// </summary>
    protected AudioPlayerBase Manager;

    /// <summary>
    /// The lerp done call back.
    /// </summary>
    protected Action LerpDoneCallBack;

    #endregion

    #region process method

    /// <summary>
    /// Init the specified manager, serialKey, audio and isBGM.
    /// </summary>
    /// <param name="manager">Manager.</param>
    /// <param name="serialKey">Serial key.</param>
    /// <param name="audio">Audio.</param>
    /// <param name="isBGM">If set to <c>true</c> is BGM.</param>
    public AudioElemenetCtrller Init(AudioPlayerBase manager, string serialKey, AudioClip audio, bool isBGM)
    {
        Manager = manager;
        SerialKey = serialKey;
        Audio = audio;
        IsBGM = isBGM;

        // Only BGM sets the source to loop; sound effects are cleared once they finish.
        Player.loop = IsBGM;
        Player.time = 0;
        PausedAudioTime = 0;
        // A null clip throws here, so Init must only be given a real clip.
        AudioTime = audio.length;
        ChangeState(State.Void);

        return this;
    }

    /// <summary>
    /// Clear.
    /// </summary>
    public void Clear()
    {
        // The finish watcher and any volume fade are stopped before the object is recycled, so
        // neither can run on a reused player.
        ExeMethod.Stop(ExeKey);
        ExeMethod.StopLerpValue(LerpExeKey);

        Audio = null;
        Player.clip = null;
        Player.time = 0;
        PausedAudioTime = 0;
        LerpExeKey = "";

        // Manager is still set at this point so the player can give itself back to its own pool,
        // and it is cleared after that.
        if (Manager != null)
            Manager.RecycleObj(gameObject);

        Manager = null;
        SerialKey = null;

        ChangeState(State.Void);
    }


    #region Player

    /// <summary>
    /// Plays from the paused time.
    /// </summary>
    public virtual void Play()
    {
        PlayByAssignTime(PausedAudioTime);
    }

    /// <summary>
    /// Plays by assign time.
    /// </summary>
    /// <param name="time">Time.</param>
    public virtual void PlayByAssignTime(float time)
    {
        if (Audio != null)
        {
            Player.clip = Audio;
            Player.time = time;
            PausedAudioTime = time;
            Player.Play();

            // A fade cut off by Pause picks up from the current volume toward the same target for
            // the time it had left.
            if (string.IsNullOrEmpty(LerpExeKey) == false && LeftDuration > 0)
            {
                LerpVolume(ToValue, LeftDuration, LerpDoneCallBack);
            }

            // Only one finish watcher runs at a time; the last one is stopped before the new one
            // starts.
            ExeMethod.Stop(ExeKey);
            ExeKey = ExeMethod.Exe(WaitForFinish());

            ChangeState(State.Play);
        }
        else
        {
            Debug.LogWarning("AudioClip = null");
            Clear();
        }
    }

    /// <summary>
    /// Waits for finish.
    /// </summary>
    protected IEnumerator WaitForFinish()
    {
        if (AudioTime > 0)
        {
            // Remaining time is counted from the paused position; for example a 10 s clip paused
            // at 4 s waits 6 s.
            float left_time = AudioTime - PausedAudioTime;
            while (left_time > 0)
            {
                left_time -= Time.deltaTime;
                yield return null;
            }
        }

        // BGM restarts from 0 when the time is up; other sounds are cleared and returned to the
        // pool.
        if (IsBGM)
        {
            PausedAudioTime = 0;
            PlayByAssignTime(0);
        }
        else
            Clear();
    }

    /// <summary>
    /// Pause this instance.
    /// </summary>
    public virtual void Pause()
    {
        if (IsPlaying)
            Player.Pause();

        // The position is saved so that Play resumes from it.
        PausedAudioTime = Player.time;

        ExeMethod.Stop(ExeKey);
        ExeMethod.StopLerpValue(LerpExeKey);
        ChangeState(State.Pause);
    }

    /// <summary>
    /// Stop this instance.
    /// </summary>
    public virtual void Stop()
    {
        if (IsPlaying)
            Player.Stop();

        // Clear is put off to the next frame, so the player stays findable by key until then.
        ExeMethod.DelayActionNextFrame(() =>
        {
            Clear();
        });
    }

    #endregion

    #region Fade

    /// <summary>
    /// Fades the out stop.
    /// </summary>
    public virtual void FadeOutStop(float fadeDuration, Action doneCallBack = null)
    {
        // The fade goes from the current volume to 0, then stops the player and calls
        // doneCallBack.
        LerpVolume(0, fadeDuration, () =>
        {
            Stop();

            if (doneCallBack != null)
                doneCallBack();
        });
    }

    /// <summary>
    /// Sets the mute.
    /// </summary>
    /// <param name="toMute">To mute.</param>
    public virtual void SetMute(bool toMute)
    {
        Player.mute = toMute;
    }

    /// <summary>
    /// Sets the volume.
    /// </summary>
    /// <param name="toVolume">To volume.</param>
    public virtual void SetVolume(float toVolume)
    {
        Player.volume = toVolume;
    }

    /// <summary>
    /// Lerps the volume.
    /// </summary>
    /// <param name="toValue">To value.</param>
    /// <param name="duration">Duration.</param>
    public virtual void LerpVolume(float toValue, float duration, Action doneCallBack = null)
    {
        LerpVolume(Player.volume, toValue, duration, doneCallBack);
    }

    /// <summary>
    /// Lerps the volume.
    /// </summary>
    /// <param name="fromValue">From value.</param>
    /// <param name="toValue">To value.</param>
    /// <param name="duration">Duration.</param>
    public virtual void LerpVolume(float fromValue, float toValue, float duration, Action doneCallBack = null)
    {
        LerpDoneCallBack = doneCallBack;
        ToValue = toValue;
        LeftDuration = duration;

        // Starting a fade stops the last one under the stored key, so only one fade runs per
        // player.
        LerpExeKey = ExeMethod.LerpValueAndStopLast(LerpExeKey, duration, fromValue, toValue, (value) =>
        {
            Player.volume = value;
            // LeftDuration is reduced per step so a fade stopped by Pause can resume for the time
            // it had left.
            LeftDuration -= Time.deltaTime;
        }, () =>
        {
            LerpExeKey = "";

            if (LerpDoneCallBack != null)
                LerpDoneCallBack();
        });
    }

    #endregion

    #region device pause mode

    [ContextMenu("OnPauseApp")]
    public virtual void OnPauseApp()
    {
        // Only players that were playing are marked, so players paused by the user stay paused on
        // resume.
        if (CurrentState == State.Play)
        {
            ResumeToPlay = true;
            Pause();
        }
    }

    /// <summary>
    /// Raises the app resume event.
    /// </summary>
    [ContextMenu("OnResumeApp")]
    public virtual void OnResumeApp()
    {
        if (ResumeToPlay)
        {
            ResumeToPlay = false;
            Play();
        }
    }

    #endregion

    #region method[protected]

    /// <summary>
    /// Changes the state.
    /// </summary>
    /// <param name="toState">To state.</param>
    protected virtual void ChangeState(State toState)
    {
        CurrentState = toState;
    }

    #endregion
    #endregion
}
