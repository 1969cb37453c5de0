using System;
using System.Collections.Generic;
using System.Linq;
using ALLATRO;
using RalvoTor.Utilities.Events;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

/// <summary>
/// Plays the host's part for one race at 60 frames a second: the level loads and fades in, the
/// countdown starts the ride, the joystick steers, the player passes a spawn point, a win trigger
/// and a zombie, crosses the finish, and the level exits to the next one. It prints each G2_ event
/// as it is raised and each text the UI shows as it changes.
/// </summary>
public static class Program
{
    static readonly string[] Events =
    {
        "G2_LevelLoaded", "G2_LevelFinished", "G2_LevelExit", "G2_CountdownTick", "G2_CountdownComplete",
        "G2_TimerStarted", "G2_TimerWarning", "G2_TimerExpired", "TimerStopped", "G2_PanelShow", "G2_PanelHide",
        "G2_ScorePanelShow", "G2_ScorePanelHide", "G2_Checkpoint", "G2_WinTriggered", "G2_WinTriggerAdded",
        "G2_WinTriggerRemoved", "G2_WinCollected", "G2_WinCollectedGood", "G2_WinCollectedNormal", "G2_WinCollectedExcellent",
        "G2_SkillTriggered", "G2_SkillCollected", "G2_SkillCollectedGood", "G2_SkillCollectedNormal", "G2_SkillCollectedExcellent"
    };

    static RaceScene _scene;
    static readonly Dictionary<Text, string> _printed = new Dictionary<Text, string>();
    static readonly Dictionary<Text, string> _seen = new Dictionary<Text, string>();
    static readonly Dictionary<Text, float> _printedAt = new Dictionary<Text, float>();
    static readonly Dictionary<Text, float> _changedAt = new Dictionary<Text, float>();
    static readonly HashSet<Collider> _passed = new HashSet<Collider>();

    public static int Main()
    {
        Application.LoadLevel("Race");
        Host.Step();
        _scene = new RaceScene();
        _scene.Load();
        AddScoreRows();
        foreach (var key in Events) G2_EventManager.StartListening(key, e => Print("event " + e.Key + Payload(e)));

        Frames(1.5f);
        G2_Input.Axis0Min = G2_Input.Fix_Joystick_Value(0.5f);
        G2_Input.Axis0Max = G2_Input.Fix_Joystick_Value(1.5f);
        _scene.Joystick.SetAxisRawById(0, 1.0f);
        G2_Manager.StartCountdown(3, null, () =>
        {
            GameManager.Instance.Resume();
            G2_Manager.StartTimer();
        });
        Frames(4);
        Print("joystick pushed right");
        _scene.Joystick.SetAxisRawById(0, 1.25f);
        while (!_passed.Contains(_scene.Finish.GetComponent<Collider>())) Frames(1 / 60f);
        G2_Manager.StopTimer();
        GameManager.Instance.Pause();
        Frames(4);
        G2_EventManager.TriggerEvent("G2_LevelExit", "Level2");
        while (Application.loadedLevelName != "Level2") Frames(1 / 60f);
        Print("loaded level " + Application.loadedLevelName);
        return 0;
    }

    static void AddScoreRows()
    {
        G2_Manager.AddScorePanel("Distance", () => Mathf.CeilToInt(_scene.Player.transform.position.z * 25));
        G2_Manager.AddScorePanel("Wins", () => G2_Manager.Kills);
        G2_Manager.AddScorePanel("Level", () => Application.loadedLevelName);
    }

    static string Payload(UnityEventArgs<string> e) => e.obj.Length == 0 ? "" : " (" + string.Join(", ", e.obj.Select(o => o is UnityEngine.Object u ? u.name : o)) + ")";

    static void Print(string line) => Console.WriteLine("[{0,6:F2}s] {1}", Time.time, line);

    /// <summary>Steps frames, sending the contacts the player reaches and printing the texts that change.</summary>
    static void Frames(float seconds)
    {
        for (var frames = Mathf.CeilToInt(seconds * 60); frames > 0; frames--)
        {
            Host.Step(1 / 60f);
            if (!_scene.Root) return;
            var player = _scene.Player.transform.position.z;
            foreach (var trigger in _scene.Root.GetComponentsInChildren<Collider>())
                if (trigger.isTrigger && player >= trigger.transform.position.z && _passed.Add(trigger))
                {
                    Print("player reaches " + trigger.name + " at " + _scene.Player.transform.position);
                    Host.TriggerContact(_scene.PlayerCollider, trigger);
                }
            ShowTexts();
        }
    }

    /// <summary>
    /// A visible text is printed at once if it was last printed a second ago or more, else once it
    /// has stayed the same for a fifth of a second.
    /// </summary>
    static void ShowTexts()
    {
        foreach (var text in _scene.Root.GetComponentsInChildren<Text>().Where(Visible))
        {
            string printed;
            float printedAt, changedAt;
            _printed.TryGetValue(text, out printed);
            if (!_seen.TryGetValue(text, out var seen) || seen != text.text) _changedAt[text] = Time.time;
            _seen[text] = text.text;
            if (text.text == printed) continue;
            _changedAt.TryGetValue(text, out changedAt);
            if (_printedAt.TryGetValue(text, out printedAt) && Time.time - printedAt < 1 && Time.time - changedAt < 0.2f) continue;
            _printed[text] = text.text;
            _printedAt[text] = Time.time;
            var row = text.transform.parent.GetComponent<SlotPanel>();
            Print("text  " + (row != null ? row.LabelString + " row" : text.transform.parent.name) + "/" + text.name + ": \"" + text.text + "\"");
        }
    }

    static bool Visible(Text text)
    {
        if (!text.enabled) return false;
        for (var t = text.transform; t != null; t = t.parent)
        {
            var group = t.GetComponent<CanvasGroup>();
            if (group != null && group.alpha <= 0) return false;
        }
        return true;
    }
}
