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
    readonly RaceScene _race;
    readonly List<string> _events = new List<string>();

    public RaceTests()
    {
        Application.LoadLevel("Track");
        Host.Step();
        _race = new RaceScene().Load();
        Host.Step();
    }

    void Listen(params string[] keys)
    {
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
        Host.TriggerContact(_race.PlayerCollider, _race.Finish.GetComponent<Collider>());
        Host.Run(1);

        Assert.Equal("Track", Find("ScoreBoardHeader").text);
    }

    [Fact]
    public void Collecting_a_win_trigger_pays_a_slot_pull_and_pops_it_over_the_trigger()
    {
        Host.TriggerContact(_race.PlayerCollider, _race.WinTrigger.GetComponent<Collider>());
        Host.Step();

        Assert.Contains(G2_Manager.Kills, new[] { 1, 10, 50 });
        var pop = Object.FindObjectOfType<Ui_PopText>();
        Assert.Equal("+" + G2_Manager.Kills, pop.GetComponentInChildren<Text>().text);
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

        Assert.Equal(2, _events.Count);
    }

    [Fact]
    public void The_hud_tabs_show_their_names_and_the_live_scores()
    {
        G2_Manager.AddSkillPoints(7, Vector3.zero);
        _race.Manager.AddWinPoints(3, Vector3.zero);
        Host.Step();

        Assert.Equal(new[] { "POINTS", "7", "WINS", "3" }, new[] { "TabALabel", "TabAScore", "TabBLabel", "TabBScore" }.Select(n => Find(n).text));
    }

    [Fact]
    public void Score_sprites_fly_from_the_world_point_to_their_tab_then_complete()
    {
        var done = 0;
        Host.Run(1.2f);
        _race.Ui.AnimateCoinToWin(new Vector3(0, 0, 10), () => done++);
        _race.Ui.AnimatePointToSkill(new Vector3(0, 0, 10), () => done++);
        Host.Step();
        var coin = GameObject.Find("CoinSprite(Clone)").transform;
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
        var header = GameObject.Find("ScoreBoardHeader");
        G2_Manager.HideScoreboard();
        Host.Run(1.5f);

        Assert.False(header.activeSelf);
    }
}
