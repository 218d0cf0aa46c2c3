/*
 * Checks timed and persistent game behaviour: the intro sequence, the music manager's playlists
 * and a hint timer. It also checks the FullSerializer converters for Bounds and AnimationCurve,
 * and a DataColumn uniqueness extension. Scene tests step the game by waits in seconds and bracket
 * each timed event between two assertions. The music test relies on the AudioSource time, which
 * keeps advancing with Engine time, so waiting a clip's length plus a margin lets the manager move
 * on to another clip.
 */
using System.Data;
using System.Linq;
using FullSerializer;
using FullSerializer.Internal.DirectConverters;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class EngineJobsTests : GameTest
{
    [Fact]
    public void IntroShowsTheVideoThenLoadsTitleScreen()
    {
        // Cumulative waits place the video's appearance between 0.2 and 0.3 s, and the TitleScreen
        // load between 8.1 and 8.4 s.
        Run("scene Intro", "wait 0.2");
        Assert.False(Active("Canvas/IntroVideo"));
        Run("wait 0.1");
        Assert.True(Active("Canvas/IntroVideo"));
        Run("wait 7.8");
        Assert.Equal("Intro", SceneManager.GetActiveScene().name);
        Run("wait 0.3");
        Assert.Equal("TitleScreen", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MusicFollowsItsListsAndStaysOneAcrossScenes()
    {
        Run("scene TitleScreen");
        MusicManager music = MusicManager.Instance;
        AudioSource source = music.musicSource;
        Assert.Contains(source.clip, music.introMusicList);
        // Loading MainMenu twice checks that the music manager and the SFX manager each survive
        // scene loads as exactly one instance.
        Run("scene MainMenu", "scene MainMenu");
        Assert.Same(music, Object.FindObjectsOfType<MusicManager>().Single());
        Assert.Single(Object.FindObjectsOfType<ObjectSFXManager>());

        Run("wait " + (source.clip.length + 0.5f));
        Assert.Contains(source.clip, music.musicListTwo);
        Run("click Canvas/Music/Next");
        // Next from the clip reached after the wait gives index 2, and two Previous clicks give
        // index 0, so the index moves one step per click.
        Assert.Same(music.musicListTwo[2], source.clip);
        Run("click Canvas/Music/Previous", "click Canvas/Music/Previous");
        Assert.Same(music.musicListTwo[0], source.clip);
        // A paused source does not advance even past the clip's length; Resume continues the same
        // clip, and when it ends index 1 follows.
        Run("click Canvas/Music/Pause", "wait " + (source.clip.length + 1));
        Assert.False(source.isPlaying);
        Assert.Same(music.musicListTwo[0], source.clip);
        Run("click Canvas/Music/Resume");
        Assert.True(source.isPlaying);
        Run("wait " + (source.clip.length + 0.5f));
        Assert.Same(music.musicListTwo[1], source.clip);

        // Previous on TitleScreen with the counter left past the intro list by a longer second list.
        music.musicListTwo.Add(AudioClip.Create("FastTheme", 44100, 1, 44100, false));
        // Two Next clicks from index 1 reach index 3, the added clip, so the counter is 3 when
        // TitleScreen loads with its two-clip intro list expected.
        Run("click Canvas/Music/Next", "click Canvas/Music/Next", "scene TitleScreen");
        music.PreviousSong();
        Assert.Same(music.introMusicList[1], source.clip);
    }

    [Fact]
    public void HintHidesItselfAfterItsTime()
    {
        Run("scene TitleScreen", "wait 4.8");
        Assert.True(Active("Canvas/Hint"));
        Run("wait 0.2");
        Assert.False(Active("Canvas/Hint"));
    }

    [Fact]
    public void ConvertersRoundTripBoundsAndCurves()
    {
        var bounds = new Bounds(new Vector3(1, 2, 3), new Vector3(4, 5, 6));
        var boundsConverter = new Bounds_DirectConverter();
        // Bounds go to fsData and come back through CreateInstance followed by TryDeserialize; the
        // struct then compares equal field by field.
        Assert.True(boundsConverter.TrySerialize(bounds, out fsData data, typeof(Bounds)).Succeeded);
        object back = boundsConverter.CreateInstance(data, typeof(Bounds));
        Assert.True(boundsConverter.TryDeserialize(data, ref back, typeof(Bounds)).Succeeded);
        Assert.Equal(bounds, back);

        var curve = new AnimationCurve(new Keyframe(0, 1, 0.5f, -0.5f), new Keyframe(2, 3)) { preWrapMode = WrapMode.PingPong, postWrapMode = WrapMode.Loop };
        var curveConverter = new AnimationCurve_DirectConverter();
        // Non-zero tangents and non-default wrap modes show that each of these fields is written,
        // not only time and value.
        curveConverter.TrySerialize(curve, out data, typeof(AnimationCurve));
        back = curveConverter.CreateInstance(data, typeof(AnimationCurve));
        Assert.True(curveConverter.TryDeserialize(data, ref back, typeof(AnimationCurve)).Succeeded);
        var copy = (AnimationCurve)back;
        Assert.Equal(curve.keys, copy.keys);
        Assert.Equal(WrapMode.PingPong, copy.preWrapMode);
        Assert.Equal(WrapMode.Loop, copy.postWrapMode);

        // With its keys entry removed, the serialized curve must report failure on deserializing.
        data.AsDictionary.Remove("keys");
        Assert.True(curveConverter.TryDeserialize(data, ref back, typeof(AnimationCurve)).Failed);
    }

    [Fact]
    public void ColumnIsUniqueUntilAValueRepeats()
    {
        var table = new DataTable();
        DataColumn column = table.Columns.Add("username");
        table.Rows.Add("ann");
        table.Rows.Add("bob");
        // IsUnique holds while no value appears twice in the column and turns false at the first
        // repeat.
        Assert.True(column.IsUnique());
        table.Rows.Add("ann");
        Assert.False(column.IsUnique());
    }
}
