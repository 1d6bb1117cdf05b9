#pragma warning disable CS0649, CS0169 // the fields are filled by the stand-in, as Unity fills them
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// Engine stand-in rules the NGUI helpers rely on: Unity fills a new script's serialized fields, and audio keeps its time.
public class SerializedFieldTests : StandInWorld
{
    [Serializable] public class Settings { public string Label; public int[] Steps; public Settings Inner; }
    [Serializable] public abstract class Shape { }
    [Serializable] public class NoDefault { public float Size; public NoDefault(float size) { Size = size; } }

    class Holder : MonoBehaviour
    {
        public string Text;
        public GameObject[] Targets;
        public List<Settings> List;
        public Settings Settings;
        public NoDefault Other;
        public Shape Shape;
        public GameObject Target;
        [SerializeField] Settings hidden;
        Settings notSerialized;
        [NonSerialized] public Settings Skipped;
        public Settings Hidden => hidden;
        public Settings NotSerialized => notSerialized;
    }

    [Fact]
    public void NewScriptsGetTheirSerializedFieldsFilledAsUnityDoes()
    {
        var h = new GameObject("Holder").AddComponent<Holder>();
        Assert.Equal("", h.Text);
        Assert.Empty(h.Targets);
        Assert.Empty(h.List);
        Assert.Equal("", h.Settings.Label);
        Assert.Empty(h.Settings.Steps);
        Assert.NotNull(h.Settings.Inner.Inner);
        Assert.Equal(0f, h.Other.Size);
        Assert.NotNull(h.Hidden);
        Assert.Null(h.Shape);
        Assert.Null(h.Target);
        Assert.Null(h.NotSerialized);
        Assert.Null(h.Skipped);
    }

    [Fact]
    public void AudioSourceResumesFromPauseRestartsWhenPlayingAndEndsWithItsClip()
    {
        var source = new GameObject("Speaker").AddComponent<AudioSource>();
        source.clip = AudioClip.Create("tone", 44100, 1, 44100, false);
        source.time = 0.25f;
        source.Play();
        Player.RunFor(0.25f);
        Assert.InRange(source.time, 0.49f, 0.51f);
        source.Pause();
        source.Play();
        Assert.InRange(source.time, 0.49f, 0.51f);
        source.Play();
        Assert.Equal(0f, source.time);
        Player.RunFor(1.1f);
        Assert.False(source.isPlaying);
    }
}
