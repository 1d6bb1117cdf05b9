using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// Music and sound on the pooled players.
public class AudioTests : NguiWorld
{
    /// <summary>
    /// Clip lengths follow from samples over rate: 44100 * 4 samples at 44100 Hz gives a 4-second
    /// song, and 22050 samples gives a 0.5-second beep.
    /// </summary>
    readonly AudioClip song = AudioClip.Create("song", 44100 * 4, 1, 44100, false);
    readonly AudioClip beep = AudioClip.Create("beep", 22050, 1, 44100, false);

    public AudioTests()
    {
        // What Resources.Load("AudioElement") gives: the player prefab, an AudioSource driven by AudioElemenetCtrller.
        var element = Obj("AudioElement", Prefabs.transform);
        var source = element.AddComponent<AudioSource>();
        source.playOnAwake = false;
        // The tests read playback through Player, so the controller must hold this same source.
        element.AddComponent<AudioElemenetCtrller>().Player = source;
        Resources.StandInRegister("AudioElement", element);
    }

    [Fact]
    public void MusicPlaysPausesResumesFadesAndSoundsEndOnTheirOwn()
    {
        string key = "";
        var bgm = BGMPlayer.Play(song, ref key);
        Assert.Equal("BGM_1", key);
        Seconds(1f);
        Assert.True(BGMPlayer.IsPlaying(key));
        // After 1 second of play, the time is about 1.0, with slack for frame steps.
        Assert.InRange(bgm.Player.time, 0.95f, 1.05f);

        BGMPlayer.Pause(key);
        Seconds(1f);
        Assert.False(BGMPlayer.IsPlaying(key));
        Assert.Equal(AudioElemenetCtrller.State.Pause, bgm.CurrentState);
        BGMPlayer.Play(key);
        Seconds(0.5f);
        // The paused second added nothing, so the time is 1 + 0.5 = 1.5.
        Assert.InRange(bgm.Player.time, 1.45f, 1.55f);

        BGMPlayer.SetVolume(0.5f);
        BGMPlayer.SetMute(true);
        Assert.Equal(0.5f, bgm.Player.volume);
        Assert.True(bgm.Player.mute);

        string soundKey = "";
        var sound = SoundPlayer.Play(beep, ref soundKey);
        Assert.True(sound.Player.loop == false && sound.IsActive);
        // The 0.5-second beep has ended by 0.6 s, and its player goes inactive.
        Seconds(0.6f);
        Assert.False(sound.IsActive);
        Assert.False(SoundPlayer.IsPlaying(soundKey));

        bool faded = false;
        BGMPlayer.FadeOutStop(key, 0.5f, () => faded = true);
        Seconds(0.25f);
        // The fade goes from 0.5 over 0.5 s, so at the halfway point the volume is about 0.25.
        Assert.InRange(bgm.Player.volume, 0.15f, 0.35f);
        Seconds(0.4f);
        Assert.True(faded);
        Assert.False(BGMPlayer.IsPlaying(key));
        Assert.Null(BGMPlayer.ins._GetActivePlayer(key));
    }

    [Fact]
    public void MusicLoopsPastItsLengthAndPlayersAreReused()
    {
        string key = "";
        var first = BGMPlayer.Play(song, ref key);
        Seconds(5f);
        Assert.True(BGMPlayer.IsPlaying(key));
        // The 4-second song, after 5 s of play, has looped back to about 1.0.
        Assert.InRange(first.Player.time, 0.9f, 1.1f);
        BGMPlayer.Stop(key);
        Player.Frames(3);
        Assert.Null(BGMPlayer.ins._GetActivePlayer(key));

        string again = "";
        var second = BGMPlayer.Play(song, ref again);
        // The key counter keeps rising even though the same pooled player is handed out again.
        Assert.Equal("BGM_2", again);
        Assert.Same(first, second);
    }

    [Fact]
    public void FadeInRisesToTheManagerVolumeAndAppPauseResumesOnlyPlayingOnes()
    {
        SoundPlayer.SetVolume(0.8f);
        string a = "", b = "";
        var fading = SoundPlayer.FadeInPlay(song, 1f, ref a);
        var paused = SoundPlayer.Play(song, ref b);
        SoundPlayer.Pause(b);
        Seconds(0.5f);
        // Halfway through the 1 s fade to 0.8, the volume is about 0.4.
        Assert.InRange(fading.Player.volume, 0.3f, 0.5f);

        var example = Obj("Example").AddComponent<AudioProcessExample>();
        example.BtnClick("OnPauseApp");
        Assert.False(fading.IsPlaying);
        Seconds(1f);
        example.BtnClick("OnResumeApp");
        Seconds(0.6f);
        Assert.True(fading.IsPlaying);
        Assert.Equal(0.8f, fading.Player.volume, 3);
        Assert.False(paused.IsPlaying);
    }

    [Fact]
    public void ANullClipGivesNoPlayerAndAnEmptyKey()
    {
        string key = "old";
        Assert.Null(SoundPlayer.Play(null, ref key));
        // A null clip clears the incoming key to empty.
        Assert.Equal("", key);
        Assert.False(SoundPlayer.IsPlaying("Sound_1"));
        var example = Obj("Example").AddComponent<AudioProcessExample>();
        example.Sound = new[] { beep };
        example.BtnClick("PlaySound");
        Assert.True(SoundPlayer.ins._IsPlaying(beep));
        example.BtnClick("StopSound");
        Player.Frames(2);
        Assert.False(SoundPlayer.ins._IsPlaying(beep));
    }
}
