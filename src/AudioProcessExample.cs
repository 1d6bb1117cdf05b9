using UnityEngine;

/// <summary>
/// Audio process example.
/// </summary>
public class AudioProcessExample : MonoBehaviour
{
    /// <summary>
    /// The sound index.
    /// </summary>
    public int SoundIndex;

    /// <summary>
    /// The sound list.
    /// </summary>
    public AudioClip[] Sound;

    /// <summary>
    /// The bgm list.
    /// </summary>
    public AudioClip[] BGM;

    /// <summary>
    /// Raises the button click event.
    /// </summary>
    /// <param name="btnName">Button name.</param>
    public void BtnClick(string btnName)
    {
        switch (btnName)
        {
            case "PlaySound":
                // SoundIndex must be inside the Sound array or this throws.
                SoundPlayer.Play(Sound[SoundIndex]);
                break;
            case "PauseSound":
                SoundPlayer.Pause(Sound[SoundIndex]);
                break;
            case "StopSound":
                SoundPlayer.Stop(Sound[SoundIndex]);
                break;
			case "OnPauseApp":
				OnPauseApp();
				break;
			case "OnResumeApp":
				OnResumeApp();
				break;
        }
    }

    /// <summary>
    /// Handles the AL pause mode.
    /// </summary>
    [ContextMenu("OnPauseApp")]
	public virtual void OnPauseApp()
	{
        // BGM and sound players are paused together so all game audio stops while the app is
        // suspended.
        BGMPlayer.ins._OnPauseApp();
        SoundPlayer.ins._OnPauseApp();
    }

    /// <summary>
    /// Handles the AL resume mode.
    /// </summary>
    [ContextMenu("OnResumeApp")]
	public virtual void OnResumeApp()
	{
        BGMPlayer.ins._OnResumeApp();
        SoundPlayer.ins._OnResumeApp();
    }
}
