using UnityEngine;

public class MoveZombie : MonoBehaviour
{
	public float moveSpeed = 1.0f; // how fast to move forward

    /// <summary>
    /// Scaling by deltaTime makes moveSpeed units per second along the local forward axis.
    /// </summary>
    void Update()
    {
        // move Zombie
        transform.Translate(Vector3.forward * moveSpeed * Time.deltaTime);
    }
}
