using UnityEngine;

/// <summary>
/// Adds ExternalMovement to its position every frame, so a MovingPlatform under it carries it.
/// </summary>
public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Set by the platform each frame and cleared when the player leaves it.
    /// </summary>
    public Vector3 ExternalMovement;

    void Update()
    {
        transform.position += ExternalMovement;
    }
}
