/*
 * Exercises the audio manager singleton from the outside: helpers find its child AudioSources by
 * clip, and each test plays clips as music or sounds, advances time and checks which sources play,
 * loop, mute or get created. Playing counts sources rather than calls, so a test can tell whether
 * a replay reused a source or took another one. The mute test relies on PlayerPrefs surviving
 * Host.Reset, and the last test drives a separate event-triggered music component instead of the
 * manager.
 */
using System.Linq;
using ALLATRO;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class AudioTests : SceneTest
{
    /// <summary>
    /// Read fresh on every call, so sources the pools add after a test starts are included in the
    /// counts.
    /// </summary>
    static AudioSource[] Sources => AudioManager.GetManager().GetComponentsInChildren<AudioSource>();
    /// <summary>
    /// Single throws unless exactly one source holds the clip, so this is only used where each clip
    /// sits on one source.
    /// </summary>
    static AudioSource Source(AudioClip clip) => Sources.Single(s => s.clip == clip);
    static int Playing(AudioClip clip) => Sources.Count(s => s.clip == clip && s.isPlaying);

    /// <summary>
    /// Lets a theory run one body against either pool; music is played unlooped so that it stops
    /// when its clip ends.
    /// </summary>
    static void Play(AudioClip clip, bool music)
    {
        if (music) AudioManager.GetManager().PlayMusic(clip, looping: false);
        else AudioManager.GetManager().PlaySound(clip);
    }

    [Fact]
    public void IsMusicPlaying_is_true_while_any_music_source_plays_the_clip()
    {
        var audio = AudioManager.GetManager();
        var first = Clip("First");
        audio.PlayMusic(first, looping: false);
        audio.PlayMusic(Clip("Second"));

        Assert.True(audio.IsMusicPlaying(first));
        Assert.False(audio.IsMusicPlaying(Clip("Other")));
        // The clips made here are expected to have ended after 1.1 seconds, so the unlooped first
        // track no longer counts as playing.
        Host.Run(1.1f);
        Assert.False(audio.IsMusicPlaying(first));
    }

    [Fact]
    public void Sounds_and_music_play_as_asked_and_stop_by_loop_clip_or_all()
    {
        AudioManager.GetManager();
        // Loading another level and fetching the manager again checks that it is still there
        // afterwards; Assert.True on a UnityEngine.Object uses its implicit bool, which is false
        // for a destroyed object.
        Application.LoadLevel("Next");
        Host.Step();
        var audio = AudioManager.GetManager();
        Assert.True(audio);
        AudioClip hit = Clip("Hit"), engine = Clip("Engine"), horn = Clip("Horn"), late = Clip("Late"), theme = Clip("Theme", 60);
        audio.PlaySound(hit);
        audio.PlayLooping(engine);
        audio.PlayLooping(horn);
        audio.PlaySound(late, delay: 1);
        audio.PlayMusic(theme, volumeOverride: 0.5f);
        // Source maps each clip to its single source, so this line also asserts that every clip
        // went to a different source.
        var sources = new[] { hit, engine, horn, late, theme }.Select(Source).ToArray();
        bool[] On() => sources.Select(s => s.isPlaying).ToArray();

        // Expects the plain sound at volume 0.75 and unlooped, and the music at its 0.5 override
        // and looping when no looping argument is given.
        Assert.Equal((0.75f, false, 0.5f, true), (sources[0].volume, sources[0].loop, sources[4].volume, sources[4].loop));
        Host.Run(1.5f);
        // After 1.5 seconds only the one-shot hit has ended; late, delayed by one second, is now
        // playing, and the 60-second theme still runs.
        Assert.Equal(new[] { false, true, true, true, true }, On());
        audio.StopLooping(engine);
        // Each stop touches only its named clip: horn keeps looping and late keeps playing while
        // engine and the theme stop.
        audio.StopSound(theme, true);
        Assert.Equal(new[] { false, false, true, true, false }, On());
        audio.StopAllAudio();
        Assert.DoesNotContain(true, On());
    }

    [Fact]
    public void Button_and_toggle_clicks_play_their_clips()
    {
        AudioClip click = Clip("Click"), flick = Clip("Flick");
        var button = Make("Button").AddComponent<Button>();
        Host.Set(button.gameObject.AddComponent<PlayButtonSound>(), "_buttonClickClip", click);
        var toggle = Make("Toggle").AddComponent<Toggle>();
        Host.Set(toggle.gameObject.AddComponent<PlayToggleSound>(), "_toggleClickClip", flick);
        button.gameObject.SetActive(true);
        toggle.gameObject.SetActive(true);

        button.onClick.Invoke();
        toggle.isOn = true;
        toggle.isOn = false;

        // One click plays click once; the toggle changed twice plays flick twice, each on its own
        // sound source.
        Assert.Equal((1, 2), (Playing(click), Playing(flick)));
    }

    [Theory]
    [InlineData(false, 8)]
    [InlineData(true, 4)]
    public void A_busy_pool_grows_and_keeps_its_new_sources(bool music, int poolSize)
    {
        // Two more clips than the pool's starting size, so the pool must add two sources to play
        // them all at once.
        var clips = Enumerable.Range(0, poolSize + 2).Select(i => Clip("Clip" + i)).ToArray();
        foreach (var clip in clips) Play(clip, music);
        Assert.All(clips, clip => Assert.Equal(1, Playing(clip)));
        // After the clips end, replaying the same clips must reuse the sources already made
        // instead of growing again.
        Host.Run(1.1f);
        foreach (var clip in clips) Play(clip, music);

        Assert.All(clips, clip => Assert.Equal(1, Playing(clip)));
        // Both rows end at 14: sounds 8 + 2 plus music 4, or music 4 + 2 plus sounds 8.
        Assert.Equal(14, Sources.Length);
    }

    [Theory]
    [InlineData(true, 1)]
    [InlineData(false, 2)]
    public void The_same_clip_twice_plays_once_as_music_and_twice_as_a_sound(bool music, int playing)
    {
        var clip = Clip("Same");
        Play(clip, music);
        Play(clip, music);

        // Music keeps one source for a clip that is already playing, while sounds play duplicates
        // side by side.
        Assert.Equal(playing, Playing(clip));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void A_mute_silences_its_own_pool_and_is_remembered_next_run(bool music)
    {
        AudioClip tune = Clip("Tune"), hit = Clip("Hit");
        // Both pools get a source first, so the check can show that a mute leaves the other pool
        // unmuted.
        Play(tune, true);
        Play(hit, false);
        if (music) AudioManager.GetManager().MuteMusic = true;
        else AudioManager.GetManager().MuteSounds = true;
        Assert.Equal((music, !music), (Source(tune).mute, Source(hit).mute));
        // Saving before Host.Reset lets the flag be read back after the reset, and the new sources
        // must pick the mute up as they are made.
        PlayerPrefs.Save();
        Host.Reset();
        Play(tune, true);
        Play(hit, false);

        Assert.Equal((music, !music), (Source(tune).mute, Source(hit).mute));
    }

    [Fact]
    public void The_bank_clip_plays_on_its_event_and_FaidOut_fades_it_out_until_the_next()
    {
        var hub = Make("Events");
        hub.AddComponent<G2_EventManager>();
        hub.SetActive(true);
        var go = Make("Music");
        var race = Clip("Race", 60);
        var bank = go.AddComponent<G2_AudioBank>();
        bank.SoundBank.Add("G2_CountdownComplete", race);
        var music = go.AddComponent<G2_MusicManager>();
        go.SetActive(true);
        // One step after activation lets the bank and the music manager run their startup before
        // the event fires.
        Host.Step();

        G2_EventManager.TriggerEvent("G2_CountdownComplete");
        var source = go.GetComponent<AudioSource>();
        Assert.True(source.clip == race && source.isPlaying);
        // FaidOut(1) is expected to lower the volume over one second: about half after 0.5 s, and
        // stopped after 1.1 s.
        music.FaidOut(1);
        Host.Run(0.5f);
        Assert.InRange(source.volume, 0.4f, 0.6f);
        Host.Run(0.6f);
        Assert.False(source.isPlaying);
        G2_EventManager.TriggerEvent("G2_CountdownComplete");
        // A new trigger restarts the clip at full volume, so the earlier fade does not carry over.
        Assert.Equal((1f, true), (source.volume, source.isPlaying));
    }
}
