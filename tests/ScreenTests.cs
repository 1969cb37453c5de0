/*
 * Drives the options, score and splash screens the way a loaded scene would. Each test builds an
 * inactive UI object, adds the manager, and fills its private fields with fresh child components
 * through Host.Set. It then activates the object and advances simulated time with Host.Run. The
 * options tests read choices back through PlayerPrefsX and check that they reach PlayerControl and
 * the AudioManager's music mute. OpenOptions must run before any options assertion, because it
 * creates every field the assertions read.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : SceneTest
{
    /// <summary>
    /// These stay null until OpenOptions fills them, so each options test calls it first.
    /// </summary>
    GameObject _screen;
    Toggle _tap, _tilt, _on, _off;
    Button _settings, _save, _cancel;
    PlayerControl _control;
    CanvasGroup _group;

    /// <summary>
    /// The child gets a RectTransform and is activated at once while its parent may still be
    /// inactive, so the component only wakes when the parent does.
    /// </summary>
    static T Child<T>(Component parent, string name) where T : Component
    {
        var go = Make(name, parent.transform, true);
        go.SetActive(true);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// The field string is both the child object's name and the private field on owner that
    /// Host.Set points at the new part.
    /// </summary>
    static T Part<T>(Component owner, string field) where T : Component
    {
        var part = Child<T>(owner, field);
        Host.Set(owner, field, part);
        return part;
    }

    /// <summary>
    /// Callers pass the opposite of the value they expect as the fallback, so a key that was never
    /// written fails the assertion instead of passing by default.
    /// </summary>
    static bool Stored(string key, bool fallback) => PlayerPrefsX.GetBool(key, fallback);

    /// <summary>
    /// Every part is assigned before _screen.SetActive(true), so the manager finds them when it
    /// wakes. Clicking the separate settings button opens the screen, and 1.1 seconds lets the
    /// fade-in reach alpha 1.
    /// </summary>
    void OpenOptions()
    {
        _screen = Make("Options", null, true);
        var options = _screen.AddComponent<OptionsScreenManager>();
        _group = Part<CanvasGroup>(options, "_canvasGroup");
        _tap = Part<Toggle>(options, "_inputTypeTapToggle");
        _tilt = Part<Toggle>(options, "_inputTypeTiltToggle");
        _on = Part<Toggle>(options, "_musicOnToggle");
        _off = Part<Toggle>(options, "_musicOffToggle");
        _save = Part<Button>(options, "_saveButton");
        _cancel = Part<Button>(options, "_cancelButton");
        _settings = Make("Settings").AddComponent<Button>();
        _control = Make("Player").AddComponent<PlayerControl>();
        // Host.Set returns its owner, which lets two field assignments chain.
        Host.Set(Host.Set(options, "_settingsButton", _settings), "_playerControl", _control);
        _screen.SetActive(true);
        _settings.onClick.Invoke();
        Host.Run(1.1f);
    }

    [Fact]
    public void Options_fade_in_the_stored_choices_apply_toggles_at_once_and_Save_keeps_them()
    {
        PlayerPrefsX.SetBool(PlayerPrefsKeys.InputModeTapKey, false);
        OpenOptions();
        // While the options are open the settings button stays non-interactable.
        Assert.Equal((1f, false), (_group.alpha, _settings.interactable));
        // The tap key is stored as false, so tilt is on. The music key is unset and comes up as
        // music on.
        Assert.Equal(new[] { false, true, true, false }, new[] { _tap, _tilt, _on, _off }.Select(t => t.isOn));
        Assert.Equal(PlayerControl.MobileInputMode.TILT, _control.InputMode);

        // Toggling applies at once, before Save: input switches to DIRECT and music becomes muted.
        _tap.isOn = true;
        _on.isOn = false;
        Assert.Equal((PlayerControl.MobileInputMode.DIRECT, true), (_control.InputMode, AudioManager.GetManager().MuteMusic));
        _save.onClick.Invoke();
        // After 0.6 seconds the fade-out has ended, the screen object is inactive and the settings
        // button works again.
        Host.Run(0.6f);
        Assert.Equal((0f, false, true), (_group.alpha, _screen.activeSelf, _settings.interactable));
        // Reading after Host.Reset shows the choices outlast a reset of the host, not only the
        // live objects.
        Host.Reset();
        Assert.Equal((true, false), (Stored(PlayerPrefsKeys.InputModeTapKey, false), Stored(PlayerPrefsKeys.MusicEnabledKey, true)));
    }

    /// <summary>
    /// Both stored states are covered. For tap=true and music=true, the toggles are flipped, and
    /// Cancel must leave tap true, music true, MuteMusic false and the input mode DIRECT.
    /// </summary>
    [Theory]
    [InlineData(true, true)]
    [InlineData(false, false)]
    public void Options_Cancel_restores_the_stored_choices_input_mode_and_music_mute(bool tap, bool music)
    {
        PlayerPrefsX.SetBool(PlayerPrefsKeys.InputModeTapKey, tap);
        PlayerPrefsX.SetBool(PlayerPrefsKeys.MusicEnabledKey, music);
        OpenOptions();
        _tap.isOn = !tap;
        _on.isOn = !music;
        _cancel.onClick.Invoke();
        Host.Run(0.6f);

        Assert.Equal((tap, music, !music, false),
            (Stored(PlayerPrefsKeys.InputModeTapKey, !tap), Stored(PlayerPrefsKeys.MusicEnabledKey, !music), AudioManager.GetManager().MuteMusic, _screen.activeSelf));
        Assert.Equal(tap ? PlayerControl.MobileInputMode.DIRECT : PlayerControl.MobileInputMode.TILT, _control.InputMode);
    }

    /// <summary>
    /// The button swaps between the last-round view and the ten-row table, and its label names the
    /// view it would switch to.
    /// </summary>
    [Fact]
    public void Score_button_swaps_the_last_round_for_the_top_ten_with_the_player_highlighted_and_back()
    {
        var go = Make("ScoreScreen", null, true);
        var score = go.AddComponent<ScoreScreenManager>();
        var shown = new[] { "_killsScore", "_killsCount", "_distanceScore", "_distanceGoals", "_distanceTraveled", "_playerCurrentScore" }
            .Select(f => Part<Text>(score, f)).ToArray();
        var label = Part<Text>(score, "_hiScoreButtonText");
        var message = Part<Text>(score, "_highScoresBottomMessageText");
        var button = Part<Button>(score, "_highScoreButton");
        var lastRound = Part<CanvasGroup>(score, "_lastRoundScoreCanvas");
        var table = Part<CanvasGroup>(score, "_highScoresCanvas");
        var badge = Make("Badge", go.transform, true);
        var rows = Enumerable.Range(0, 10).Select(i => Child<Text>(table, "Row" + i)).ToArray();
        Host.Set(Host.Set(score, "_highScoreBottomText", badge), "_highScoresText", rows);
        go.SetActive(true);

        // The last argument holds the ten stored scores 100 to 1000 in ascending order. The six
        // values before it fill the six shown texts in order.
        score.PopulateView(false, 30, 3, 40, 4, 1200, 500, 1000, Enumerable.Range(1, 10).Select(i => i * 100).ToArray());
        Assert.Equal(new[] { "30", "3", "40", "4", "1200", "500" }, shown.Select(t => t.text));
        Assert.True(badge.activeSelf);
        button.onClick.Invoke();
        // The player's score of 500 appears in the table's bottom message.
        Assert.Equal(("Last Round", 0f, 1f, "YOUR NEW HIGH SCORE : 500"), (label.text, lastRound.alpha, table.alpha, message.text));
        // Rows list the scores descending, 1000 down to 100.
        Assert.Equal(Enumerable.Range(1, 10).Reverse().Select(i => (i * 100).ToString()), rows.Select(r => r.text));
        // Counting down from 1000, row 5 holds 500, which matches the player's current score. It
        // is the only white row; every other row is green.
        Assert.Equal(new[] { 5 }, Enumerable.Range(0, 10).Where(i => rows[i].color.Equals(Color.white)));
        Assert.All(rows.Where((r, i) => i != 5), r => Assert.Equal(Color.green, r.color));
        button.onClick.Invoke();
        Assert.Equal(("High Scores", 1f, 0f), (label.text, lastRound.alpha, table.alpha));
        // A third click returns to the table, so the swap repeats without limit.
        button.onClick.Invoke();
        Assert.Equal(("Last Round", 1f), (label.text, table.alpha));
    }

    /// <summary>
    /// Host.Run takes durations, so the checks fall at 2.1, 5.8 and 11.1 seconds of total time.
    /// </summary>
    [Fact]
    public void Splash_fades_logo_then_loading_then_fades_out_and_switches_itself_off()
    {
        var go = Make("Splash", null, true);
        var splash = go.AddComponent<SplashScreenManager>();
        var camera = Part<Camera>(splash, "_splashScreenCamera");
        var logo = Part<CanvasGroup>(splash, "_talleraContent");
        var loading = Part<CanvasGroup>(splash, "_loadingContent");
        var background = Part<Image>(splash, "_background");
        // The camera starts disabled to show that waking the manager switches it on.
        camera.enabled = false;
        go.SetActive(true);
        Assert.Equal((true, 0f, 0f), (camera.enabled, logo.alpha, loading.alpha));

        Host.Run(2.1f);
        Assert.Equal((1f, 0f), (logo.alpha, loading.alpha));
        Host.Run(3.7f);
        Assert.Equal((0f, 1f), (logo.alpha, loading.alpha));
        Host.Run(5.3f);
        // At the end the manager has turned off its camera, deactivated its own object and cleared
        // the background.
        Assert.Equal((false, false, 0f), (camera.enabled, go.activeSelf, loading.alpha));
        Assert.Equal(Color.clear, background.color);
    }
}
