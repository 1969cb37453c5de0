/*
 * Loads the race level, wraps it in RaceScene and drives the race UI through G2_Manager's static
 * calls, collider contacts and the event hub, then checks Text contents, panel objects, scores and
 * the event keys raised. xUnit builds a new class instance for each test, so the constructor runs
 * every time and each test starts from a freshly loaded level with an empty event log. Listen
 * records only keys, which lets tests check the order in which events were raised. Most Host.Run
 * spans are chosen to end just past the panel transitions they wait for.
 */
using System.Collections.Generic;
using System.Linq;
using ALLATRO;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

/// <summary>The race UI, driven through G2_Manager on the example's race scene.</summary>
public class RaceTests : SceneTest
{
    /// <summary>
    /// Handles to the scene's colliders, tabs, labels and UI root, shared by the tests.
    /// </summary>
    readonly RaceScene _race;
    readonly List<string> _events = new List<string>();

    public RaceTests()
    {
        // The level is loaded and stepped before RaceScene.Load so its objects exist to be found,
        // and stepped again so their startup has run.
        Application.LoadLevel("Track");
        Host.Step();
        _race = new RaceScene().Load();
        Host.Step();
    }

    void Listen(params string[] keys)
    {
        // Each listener records the key it heard; the lambdas are not kept, so they stay
        // registered for the rest of the test.
        foreach (var key in keys) G2_EventManager.StartListening(key, e => _events.Add(e.Key));
    }

    static Text Find(string name) => GameObject.Find(name).GetComponent<Text>();

    [Fact]
    public void Entering_a_spawn_point_shows_the_checkpoint_message()
    {
        Host.TriggerContact(_race.PlayerCollider, _race.SpawnPoint.GetComponent<Collider>());
        Host.Step();

        Assert.Equal("Checkpoint", Find("MessageText").text);
    }

    [Fact]
    public void Crossing_the_finish_shows_the_scoreboard_headed_by_the_level_name()
    {
        // One second after the finish is crossed, the scoreboard is up with the loaded level's
        // name as its header.
        Host.TriggerContact(_race.PlayerCollider, _race.Finish.GetComponent<Collider>());
        Host.Run(1);

        Assert.Equal("Track", Find("ScoreBoardHeader").text);
    }

    [Fact]
    public void Collecting_a_win_trigger_pays_a_slot_pull_and_pops_it_over_the_trigger()
    {
        Host.TriggerContact(_race.PlayerCollider, _race.WinTrigger.GetComponent<Collider>());
        Host.Step();

        // A win trigger may pay 1, 10 or 50, so any of the three is accepted; the trigger object
        // is deactivated once collected.
        Assert.Contains(G2_Manager.Kills, new[] { 1, 10, 50 });
        var pop = Object.FindObjectOfType<Ui_PopText>();
        Assert.Equal("+" + G2_Manager.Kills, pop.GetComponentInChildren<Text>().text);
        // The trigger is expected at world (0, 0, 40), and the pop text is placed where that point
        // falls on the canvas.
        Near(pop.GetComponentInParent<Canvas>().WorldToCanvas(new Vector3(0, 0, 40)), ((RectTransform)pop.transform).anchoredPosition);
        Assert.False(_race.WinTrigger.gameObject.activeSelf);
    }

    [Fact]
    public void Every_timer_start_raises_timer_started()
    {
        Listen("G2_TimerStarted");

        G2_Manager.StartTimer();
        G2_Manager.StopTimer();
        G2_Manager.StartTimer();

        // A stop between the two starts does not suppress the second start event.
        Assert.Equal(2, _events.Count);
    }

    [Fact]
    public void The_hud_tabs_show_their_names_and_the_live_scores()
    {
        G2_Manager.AddSkillPoints(7, Vector3.zero);
        _race.Manager.AddWinPoints(3, Vector3.zero);
        Host.Step();

        // Tab A shows skill points and tab B shows wins.
        Assert.Equal(new[] { "POINTS", "7", "WINS", "3" }, new[] { "TabALabel", "TabAScore", "TabBLabel", "TabBScore" }.Select(n => Find(n).text));
    }

    [Fact]
    public void Score_sprites_fly_from_the_world_point_to_their_tab_then_complete()
    {
        var done = 0;
        // The flights are started 1.2 seconds into the level.
        Host.Run(1.2f);
        _race.Ui.AnimateCoinToWin(new Vector3(0, 0, 10), () => done++);
        _race.Ui.AnimatePointToSkill(new Vector3(0, 0, 10), () => done++);
        Host.Step();
        var coin = GameObject.Find("CoinSprite(Clone)").transform;
        // One frame in, the coin has not yet reached its tab; after another 0.5 s both callbacks
        // have run and both sprites sit on their tabs.
        Assert.False(_race.Tabs[1].TargetTransform.position == coin.position);

        Host.Run(0.5f);

        Assert.Equal(2, done);
        Near(_race.Tabs[1].TargetTransform.position, coin.position);
        Near(_race.Tabs[0].TargetTransform.position, GameObject.Find("SkillSprite(Clone)").transform.position);
    }

    [Fact]
    public void Hiding_the_scoreboard_hides_its_header()
    {
        G2_Manager.ShowScoreboard("Results");
        Host.Run(1.5f);
        // The header is looked up while the scoreboard is shown, because Find can no longer see it
        // once it is inactive.
        var header = GameObject.Find("ScoreBoardHeader");
        G2_Manager.HideScoreboard();
        Host.Run(1.5f);

        Assert.False(header.activeSelf);
    }

    /// <summary>
    /// GameObject.Find skips inactive objects, so a null result means the panel has finished
    /// hiding.
    /// </summary>
    static GameObject Panel(string name) => GameObject.Find(name);

    [Fact]
    public void The_race_timer_counts_down_in_race_time_with_its_events()
    {
        Listen("G2_TimerStarted", "G2_TimerWarning", "G2_TimerExpired");
        // The timer starts at 10 seconds; SetTimer(3.5) shows 00:03:30 because the last field
        // counts sixtieths.
        Assert.Equal("00:10:00", Find("TimerText").text);
        G2_Manager.SetTimer(3.5f);
        Assert.Equal("00:03:30", Find("TimerText").text);

        G2_Manager.StartTimer();
        // After 1.6 s of 3.5 the warning has fired, so it comes with 1.9 s or more still left; 2.1
        // s more passes zero and expiry follows.
        Host.Run(1.6f);
        Assert.Equal(new[] { "G2_TimerStarted", "G2_TimerWarning" }, _events);
        Host.Run(2.1f);

        Assert.Equal("G2_TimerExpired", _events.Last());
        Assert.Equal("00:00:00", Find("TimerText").text);
    }

    [Fact]
    public void StopTimer_halts_the_timer_and_raises_TimerStopped()
    {
        Listen("TimerStopped", "G2_TimerExpired");
        G2_Manager.SetTimer(1);
        G2_Manager.StartTimer();
        Host.Run(0.5f);
        G2_Manager.StopTimer();
        var shown = Find("TimerText").text;
        // The shown time must not change and no expiry may fire, even though the one-second timer
        // would have run out by now.
        Host.Run(1);

        Assert.Equal(new[] { "TimerStopped" }, _events);
        Assert.Equal(shown, Find("TimerText").text);
    }

    [Fact]
    public void The_countdown_shows_3_2_1_a_second_apart_then_go_and_hides()
    {
        Listen("G2_CountdownTick", "G2_CountdownComplete");
        var shown = new List<string>();
        var completed = 0;
        G2_Manager.StartCountdown(3, null, () => completed++);
        // Stepping one frame at a time catches every digit shown on any frame; by frame 150, 3, 2
        // and 1 must have appeared in that order.
        for (var frame = 0; frame < 200; frame++)
        {
            Host.Step();
            var text = Find("CountdownText");
            if (text != null && text.enabled && shown.LastOrDefault() != text.text) shown.Add(text.text);
            if (frame == 150) Assert.Equal(new[] { "3", "2", "1" }, shown);
        }

        Assert.Equal(new[] { "G2_CountdownTick", "G2_CountdownTick", "G2_CountdownTick", "G2_CountdownComplete" }, _events);
        Assert.Equal(1, completed);
        // Go is fully visible right after completion, and the countdown panel is gone 2.1 s later.
        Assert.Equal(1, GameObject.Find("GoText").GetComponent<CanvasGroup>().alpha);
        Host.Run(2.1f);
        Assert.Null(Panel("Countdown"));
    }

    [Fact]
    public void Messages_set_their_labels_and_slide_in_and_out_with_panel_events()
    {
        Listen("G2_PanelShow", "G2_PanelHide");
        G2_Manager.ShowMessage("Lap 2");
        G2_Manager.ShowBigMessage("Best", "Lap");
        G2_Manager.ShowDemoMessage("Demo", "Mode");
        Host.Run(1.1f);
        Assert.Equal(new[] { "Lap 2", "Best", "Lap", "Demo", "Mode" },
            new[] { "MessageText", "BigMessageLine1", "BigMessageLine2", "DemoMessageLine1", "DemoMessageLine2" }.Select(n => Find(n).text));

        G2_Manager.HideBigMessage();
        G2_Manager.HideDemoMessage();
        Host.Run(2.1f);
        // The plain message is never hidden directly yet ends hidden, so it hides itself; one hide
        // event is raised for each of the three panels.
        Assert.Null(Panel("Message") ?? Panel("BigMessage") ?? Panel("DemoMessage"));
        Assert.Equal(new[] { "G2_PanelHide", "G2_PanelHide", "G2_PanelHide" }, _events);

        G2_Manager.ShowBigMessage("Again", "");
        // The show event is raised at once, before the panel slides in.
        Assert.Equal("G2_PanelShow", _events.Last());
    }

    [Fact]
    public void Score_rows_show_in_turn_counting_up_or_reading_live_then_hide()
    {
        var name = "Ann";
        G2_Manager.AddScorePanel("Points", () => 1000);
        G2_Manager.AddScorePanel("Rider", () => name);
        G2_Manager.ShowScoreboard("Results");
        Host.Run(1.2f);
        // Rows appear one at a time: at 1.2 s only the points row exists and is still counting;
        // 0.5 s later it reads 1000 and the rider row has joined.
        var rows = _race.Ui.ScoreList.GetComponentsInChildren<SlotPanel>();
        Assert.Single(rows);
        Assert.InRange(int.Parse(rows[0].GetComponentsInChildren<Text>()[1].text), 1, 999);

        Host.Run(0.5f);
        rows = _race.Ui.ScoreList.GetComponentsInChildren<SlotPanel>();
        Assert.Equal("1000", rows[0].GetComponentsInChildren<Text>()[1].text);
        name = "Bob";
        Host.Step();
        // The string row reads its getter live, so the new name shows on the next frame.
        Assert.Equal(new[] { "Rider", "Bob" }, rows[1].GetComponentsInChildren<Text>().Select(t => t.text));

        G2_Manager.HideScoreboard();
        Host.Run(1.1f);
        Assert.Empty(_race.Ui.ScoreList.GetComponentsInChildren<SlotPanel>());
    }

    [Fact]
    public void Points_add_up_wins_replace_kills_and_ResetAll_clears_both()
    {
        G2_Manager.AddSkillPoints(5, Vector3.zero);
        G2_Manager.AddSkillPoints(5, Vector3.zero);
        _race.Manager.AddWinPoints(3, Vector3.zero);
        _race.Manager.AddWinPoints(4, Vector3.zero);
        // Skill points add up (5 + 5 = 10), while each win amount replaces Kills, leaving the last
        // value, 4.
        Assert.Equal((10, 4), (G2_Manager.SkillPoints, G2_Manager.Kills));

        G2_Manager.ResetAll();
        Assert.Equal((0, 0), (G2_Manager.SkillPoints, G2_Manager.Kills));
    }

    /// <summary>
    /// For both kinds, 9 is Good, 10 is Normal and 50 is Excellent; the tiered key is raised before
    /// the plain one.
    /// </summary>
    [Theory]
    [InlineData(false, 9, "Good")]
    [InlineData(false, 10, "Normal")]
    [InlineData(false, 50, "Excellent")]
    [InlineData(true, 9, "Good")]
    [InlineData(true, 10, "Normal")]
    [InlineData(true, 50, "Excellent")]
    public void Collected_points_raise_their_tier_and_kick_their_tab(bool win, int amount, string tier)
    {
        var kind = win ? "G2_WinCollected" : "G2_SkillCollected";
        Listen(kind + "Good", kind + "Normal", kind + "Excellent", kind);
        if (win) G2_Manager.AddWinPoints(amount); else G2_Manager.AddSkillPoints(amount);
        Host.Run(0.1f);

        Assert.Equal(new[] { kind + tier, kind }, _events);
        // Only the tab of the collected kind kicks; the other tab keeps scale 1.
        Assert.True(_race.Tabs[win ? 1 : 0].transform.localScale.x > 1);
        Assert.Equal(1, _race.Tabs[win ? 0 : 1].transform.localScale.x);
    }

    [Fact]
    public void A_pop_text_rises_coloured_over_its_world_point_and_goes_when_faded()
    {
        var point = new Vector3(2, 1, 15);
        G2_Manager.AddSkillPoints(5, point);
        Host.Step();
        var pop = Object.FindObjectOfType<Ui_PopText>();
        var text = pop.GetComponentInChildren<Text>();

        // A skill pop shows the amount with a plus sign, in red.
        Assert.Equal(("+5", Color.red), (text.text, text.color));
        Near(_race.Ui.GetComponentInParent<Canvas>().WorldToCanvas(point), ((RectTransform)pop.transform).anchoredPosition);
        // After one frame, the label already sits more than 50 units up inside the pop.
        Assert.True(text.rectTransform.localPosition.y > 50);
        Host.Run(1.1f);
        // Unity's overloaded == treats the destroyed pop as null, which a plain null check through
        // Assert.Null would not see.
        Assert.True(pop == null);
    }

    [Fact]
    public void The_position_label_shows_ordinals_and_kicks_on_change()
    {
        G2_Manager.SetPosition(2);
        G2_Manager.ShowPosition();
        Host.Run(0.1f);
        Assert.Equal("2nd", Find("Position").text);
        Assert.True(_race.PositionLabel.transform.localScale.x > 1);

        G2_Manager.HidePosition();
        Host.Run(1.1f);
        Assert.Null(Panel("Position"));
    }

    [Fact]
    public void The_level_fades_in_on_load_and_fades_out_to_the_next_level_on_exit()
    {
        // The first fade panel's group: alpha 0 after the fade-in on load, 1 after FadeOut.
        var fade = _race.Ui.GetComponentsInChildren<G2_FadePanel>()[0].GetComponent<CanvasGroup>();
        Host.Run(1.1f);
        Assert.Equal(0, fade.alpha);
        G2_Manager.FadeOut();
        Host.Run(1.1f);
        Assert.Equal(1, fade.alpha);
        var ran = false;
        _race.Manager.DelayedInvoke(() => ran = true, 0.5f);

        // The exit event carries the next level's name; the level only changes 0.6 to 1.1 s later,
        // the invoke due at 0.5 s never runs, and the manager is destroyed with the old level.
        G2_EventManager.TriggerEvent("G2_LevelExit", "Desert");
        Host.Run(0.6f);
        Assert.InRange(fade.alpha, 0.5f, 0.7f);
        Assert.Equal("Track", Application.loadedLevelName);
        Host.Run(0.5f);

        Assert.Equal("Desert", Application.loadedLevelName);
        Assert.False(ran);
        Assert.True(_race.Manager == null);
    }

    [Fact]
    public void The_splash_and_hud_show_and_hide_and_HideAllHudPanels_hides_every_panel()
    {
        var logo = new Texture2D(4, 4);
        G2_Manager.ShowSplashScreen(logo, "Press fire");
        Host.Run(1.1f);
        // The splash shows the given logo; the one-argument overload only changes the continue
        // text.
        Assert.Same(logo, Object.FindObjectOfType<RawImage>().texture);
        G2_Manager.ShowSplashScreen("Ready");
        Assert.Equal("Ready", Find("SplashContinue").text);
        G2_Manager.HideSplashScreen();
        G2_Manager.HideHud();
        Host.Run(1.1f);
        Assert.Null(Panel("Splash") ?? Panel("Hud"));

        G2_Manager.ShowSplashScreen();
        G2_Manager.ShowHud();
        Host.Run(1.1f);
        Assert.NotNull(Panel("Splash"));
        Assert.NotNull(Panel("Hud"));
        G2_Manager.HideAllHudPanels();
        Host.Run(1.1f);
        // GetComponentsInChildren skips inactive objects by default, so an empty result means
        // every panel under the UI root has been deactivated.
        Assert.Empty(_race.Ui.GetComponentsInChildren<UiPanelBase>());
    }

    [Fact]
    public void The_cursor_is_hidden_and_locked_unless_the_remap_menu_shows()
    {
        // At level start the cursor is hidden and locked; setting the remap menu flag frees it on
        // the next frame.
        Assert.Equal((false, CursorLockMode.Locked), (Cursor.visible, Cursor.lockState));
        G2_ControllerRemap.showMenu = true;
        Host.Step();
        Assert.Equal((true, CursorLockMode.None), (Cursor.visible, Cursor.lockState));
    }
}
