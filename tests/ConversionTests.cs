/*
 * Fetches a track's interactive data from the local API server through ServerConnector, runs it
 * through ModuleToM4Format and checks the scenes, frame types, commands and cor data that come
 * out. The constructor starts the server, adds a ServerConnector on a new GameObject and runs one
 * frame before any test fetches. Fetch picks a track by appending a two-digit suffix to Track and
 * pumps frames until the callback has filled the result. Commands flattens the events of a scene's
 * elements into the values of one command type, which most assertions compare against.
 */
using System.Globalization;
using System.Linq;
using M1M3_ToM4;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// The server's M1/M3 content of a track converted to M4 scenes, elements, events and cor-data URLs.
public class ConversionTests : StandInWorld
{
    public ConversionTests()
    {
        ApiServerRunner.Start();
        new GameObject("ServerConnector").AddComponent<ServerConnector>();
        Player.Frame();
    }

    /// <summary>
    /// Shared prefix of the fetched track ids. Scene ids for track 01 are built as index, module
    /// type and Poster joined by underscores, e.g. "2_photoframe_" + Poster.
    /// </summary>
    const string Track = "5b3e0c1a9d2f4e6b8a7c1d0e2f3a4b";
    const string Poster = "Poster AR_" + Track + "01";

    /// <summary>
    /// The parameter is only the two-digit suffix. RunUntil keeps running frames until the callback
    /// has set data, and the assertion fails the test if the limit of 600 is reached first.
    /// </summary>
    static InteractiveData Fetch(string track)
    {
        InteractiveData data = null;
        ServerConnector.ins.GetInteractiveInfo(Track + track, r => data = r);
        Assert.True(Player.RunUntil(() => data != null, 600));
        return data;
    }

    /// <summary>
    /// Elements whose events are null are skipped so SelectMany does not meet a null list. Each
    /// command's values are joined with commas, so an open_map command becomes one string such as
    /// "121.5606,25.0438,Songshan Cultural Park".
    /// </summary>
    static string[] Commands(M4SceneData scene, M4CmdType cmd) =>
        scene.elements.Where(e => e.events != null).SelectMany(e => e.events).SelectMany(e => e.commands)
            .Where(c => c.cmd == cmd).Select(c => string.Join(",", c.values)).ToArray();

    [Fact]
    public void AnImageOverlayBecomesAMainSceneWithAScenePerButtonModule()
    {
        var m4 = new ModuleToM4Format().ChangeToM4Format(Fetch("01"));
        // The main scene comes first with index 1, and each button module gets its own scene,
        // numbered in button order.
        Assert.Equal(new[] { "1_" + Poster, "2_photoframe_" + Poster, "3_tryout_" + Poster, "4_videoplayback_" + Poster }, m4.scenes.Select(s => s.scene_id));
        var main = m4.scenes[0];
        Assert.Equal(main.scene_id, m4.default_scene_id);
        Assert.Equal(M4FrameType.normal_frame, main.frame.type);
        // Every button scene is reached from the main scene through a change_scene command whose
        // value is that scene's id, in scene order.
        Assert.Equal(m4.scenes.Skip(1).Select(s => s.scene_id), Commands(main, M4CmdType.change_scene));
        // Button images are listed in the main scene's cor data, not in the button scenes.
        Assert.Contains("https://api.service.example/files/images/btn_mail.png", m4.GetCorData(main.scene_id).image_urls);
        Assert.Equal(M4FrameType.tryout, m4.scenes[2].frame.type);
    }

    [Fact]
    public void AnAddressButtonsMapCoordinatesKeepTheirDotsOnACommaDecimalCulture()
    {
        var culture = CultureInfo.CurrentCulture;
        try
        {
            // Under de-DE the decimal separator is a comma. Coordinates written with the current
            // culture would read "121,5606" and split into extra comma-joined values, so the
            // expected string keeps dots. The finally block restores the culture for the tests
            // that run after this one.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            var m4 = new ModuleToM4Format().ChangeToM4Format(Fetch("01"));
            // Exactly one open_map command exists across all converted scenes.
            Assert.Equal(new[] { "121.5606,25.0438,Songshan Cultural Park" }, m4.scenes.SelectMany(s => Commands(s, M4CmdType.open_map)));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void AnOverlaysMusicPlaysInItsMainSceneAndEachButtonSceneKeepsItsOwnVideo()
    {
        var m4 = new ModuleToM4Format().ChangeToM4Format(Fetch("01"));
        var main = m4.scenes[0];
        // The music element points into its scene's cor data by path: scene id, then the first
        // entry of bgm_urls.
        Assert.Equal(main.scene_id + "/bgm_urls[0]", main.elements.Single(e => e.object_id == "BackgroundMusic").cor_data_id);
        // The tryout scene must not pick up the videoplayback button's video, while the
        // videoplayback scene keeps it.
        Assert.DoesNotContain("promo.mp4", m4.GetCorData("3_tryout_" + Poster).video_url);
        Assert.EndsWith("promo.mp4", m4.GetCorData("4_videoplayback_" + Poster).video_url);
    }

    [Fact]
    public void AnXRayButtonBuildsItsInnerModuleAndItsMusicOnceInItsOwnScene()
    {
        var data = Fetch("01");
        // The second button becomes an xray whose inner module is a videoplayback with its own
        // music. Its scene therefore takes index 3 and "xray" in its id, and it gets the xray
        // frame type.
        data.contents[0].buttons[1].type = ModuleType.xray;
        data.contents[0].buttons[1].data.module_type = ModuleType.videoplayback;
        data.contents[0].buttons[1].data.background_music_url = "https://api.service.example/files/audio/bgm_spring.mp3";
        var m4 = new ModuleToM4Format().ChangeToM4Format(data);
        Assert.Equal(new[] { "1_" + Poster, "2_photoframe_" + Poster, "3_xray_" + Poster, "4_videoplayback_" + Poster }, m4.scenes.Select(s => s.scene_id));
        Assert.Equal(M4ModuleType.imageoverlay, m4.scenes[0].modules[0].type);
        Assert.Equal(M4FrameType.xray, m4.scenes[2].frame.type);
        // The music is built once: one BackgroundMusic element and one bgm url. The inner module
        // does not add a second.
        Assert.Single(m4.scenes[2].elements, e => e.object_id == "BackgroundMusic");
        Assert.Single(m4.GetCorData(m4.scenes[2].scene_id).bgm_urls);
    }

    [Fact]
    public void EachModelClickPlaysItsOwnSound()
    {
        // Track 06 has two clickable models. Both sounds land in the single cor data entry, and
        // each play_audio command refers to its sound by index. The filter on "sound" leaves out
        // other play_audio values.
        var m4 = new ModuleToM4Format().ChangeToM4Format(Fetch("06"));
        Assert.Single(m4.cor_data);
        Assert.Equal(2, m4.cor_data[0].sound_urls.Count);
        Assert.Equal(new[] { "Robot showcase_" + Track + "06/sound_urls[0]", "Robot showcase_" + Track + "06/sound_urls[1]" }, Commands(m4.scenes[0], M4CmdType.play_audio).Where(v => v.Contains("sound")).ToArray());
    }

    [Fact]
    public void AModuleTypeWithoutAConverterGivesNoScenes()
    {
        // Email has no converter. The track id is still copied into InteractiveData.trackID, while
        // scenes stays null rather than becoming an empty list.
        var data = new InteractiveData { track_id = "t", contents = new[] { new ModuleClass { type = ModuleType.email } } };
        var m4 = new ModuleToM4Format().ChangeToM4Format(data);
        Assert.Equal("t", m4.InteractiveData.trackID);
        Assert.Null(m4.scenes);
    }
}
