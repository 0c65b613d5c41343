using UnityEngine;

/// <summary>
/// Turns its object about z every frame; a game-dependent rotator stands still while the game is
/// paused.
/// </summary>
public class Rotator : MonoBehaviour
{
    public float rotationSpeed;
    public bool gameDepended;

    void Update()
    {
        if (gameDepended && GameManager.GamePaused)
            return;
        // Scaled as PlayerController scales its revolve: x 50 x deltaTime.
        transform.eulerAngles += Vector3.forward * rotationSpeed * 50f * Time.deltaTime;
    }
}
