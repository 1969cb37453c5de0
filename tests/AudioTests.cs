using UnityEngine;
using Xunit;

public class AudioTests : SceneTest
{
    static AudioClip Clip(string name, float seconds = 1) => AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);

    [Fact]
    public void IsMusicPlaying_is_true_when_any_music_source_holds_the_clip()
    {
        var audio = AudioManager.GetManager();
        var first = Clip("First");
        audio.PlayMusic(first);
        audio.PlayMusic(Clip("Second"));

        Assert.True(audio.IsMusicPlaying(first));
        Assert.False(audio.IsMusicPlaying(Clip("Other")));
    }
}
