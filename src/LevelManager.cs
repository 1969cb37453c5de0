/*
 * Reads the player's position through GameManager's current instance.
 */
using UnityEngine;

public static class LevelManager
{
    public static Vector3 PlayerWorldPos { get { return GameManager.Player.transform.position; } }
}
