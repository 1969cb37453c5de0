// Stand-in for the Rewired input package: one Player per id, its joysticks and its actions by name.
// The device is a stand-in too: the host's part sets a joystick's raw axes and presses a player's
// buttons; a button is down on the frame after it is pressed. Written from the game's calls.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public static class ReInput
    {
        public static PlayerManager players { get; private set; } = new PlayerManager();

        static ReInput()
        {
            Engine.Resetting += () => players = new PlayerManager();
        }
    }

    public sealed class PlayerManager
    {
        readonly Dictionary<int, Player> m_Players = new Dictionary<int, Player>();

        public Player GetPlayer(int playerId)
        {
            if (!m_Players.TryGetValue(playerId, out var player)) m_Players[playerId] = player = new Player();
            return player;
        }
    }

    public sealed class Player
    {
        readonly Dictionary<string, float> m_Axes = new Dictionary<string, float>();
        readonly HashSet<string> m_Held = new HashSet<string>();
        readonly Dictionary<string, int> m_DownFrame = new Dictionary<string, int>();

        public ControllerHelper controllers { get; } = new ControllerHelper();

        public bool GetButton(string actionName) => m_Held.Contains(actionName);
        public bool GetButtonDown(string actionName) => m_DownFrame.TryGetValue(actionName, out var f) && f == Time.frameCount;
        public float GetAxisRaw(string actionName) => m_Axes.TryGetValue(actionName, out var v) ? v : 0;
        public float GetAxis(string actionName) => GetAxisRaw(actionName);

        /// <summary>Device stand-in: holds or lets go of the button that an action reads.</summary>
        public void SetButton(string actionName, bool held)
        {
            if (held && m_Held.Add(actionName)) m_DownFrame[actionName] = Time.frameCount + 1;
            if (!held) m_Held.Remove(actionName);
        }

        /// <summary>Device stand-in: sets the value that an axis action reads.</summary>
        public void SetAxis(string actionName, float value) => m_Axes[actionName] = value;
    }

    public sealed class ControllerHelper
    {
        readonly List<Joystick> m_Joysticks = new List<Joystick>();

        /// <summary>Empty until a joystick is attached.</summary>
        public IList<Joystick> Joysticks => m_Joysticks.AsReadOnly();

        /// <summary>Device stand-in: plugs a joystick into this player.</summary>
        public void AddJoystick(Joystick joystick) => m_Joysticks.Add(joystick);
    }

    public sealed class Joystick
    {
        readonly Dictionary<int, float> m_Axes = new Dictionary<int, float>();

        public float GetAxisRawById(int elementId) => m_Axes.TryGetValue(elementId, out var v) ? v : 0;

        /// <summary>Device stand-in: moves an axis of the stick.</summary>
        public void SetAxisRawById(int elementId, float value) => m_Axes[elementId] = value;
    }
}
