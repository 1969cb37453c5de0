/*
 * Tracks the game state and the kill count. Awake makes this object the static instance and resets
 * the state to Menu. Pause and Resume switch CurrentState, which PlayerControl checks every frame.
 * AwardZKill adds to the running total and pushes it to the HUD when one is set.
 */
using ALLATRO;
using UnityEngine;

/// <summary>
/// Holds the game state and the player. Static access goes through the instance that woke last.
/// </summary>
public class GameManager : GameManagerBase
{
    public enum GameState { Menu, Playing, Paused }

    public static GameState CurrentState;

    private static GameManager _instance;

    public bool ForceLowQuality;

    [SerializeField] private PlayerControl _player;
    [SerializeField] private HudManager _hudManager;

    private int _kills;

    public static GameManager Instance { get { return _instance; } }

    /// <summary>
    /// This reads through _instance, so it throws NullReferenceException if it is called before any
    /// GameManager has woken.
    /// </summary>
    public static PlayerControl Player { get { return _instance._player; } }

    void Awake()
    {
        _instance = this;
        CurrentState = GameState.Menu;
    }

    public void AwardZKill(int amount)
    {
        _kills += amount;
        if (_hudManager != null)
        {
            _hudManager.SetKills(_kills);
        }
    }

    public static void ShowInfo(string text)
    {
        G2_Manager.ShowMessage(text);
    }

    public override void Reset()
    {
        CurrentState = GameState.Menu;
    }

    public override void Pause()
    {
        CurrentState = GameState.Paused;
    }

    public override void Resume()
    {
        CurrentState = GameState.Playing;
    }
}
