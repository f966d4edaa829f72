/*
 * Moves a platform at a fixed speed around the Positions waypoints in a loop and carries a player
 * standing on it. Start snaps the platform to the first waypoint. Each Update steps toward the
 * current target and, on arrival, advances the index, wrapping back to 0. Entering the trigger
 * from above the top surface registers the player, whose ExternalMovement then receives each
 * frame's step until the player leaves.
 */
#region using

using UnityEngine;

#endregion

public class MovingPlatform : MonoBehaviour {
    public float Speed = 1.5f;
    private int mCurrentIndex;
    public Transform[] Positions;

    private PlayerController mPlayer;

    void Start ()
    {
        mCurrentIndex = 0;
        transform.position = GetCurrentTarget();
    }

    private Vector3 GetCurrentTarget()
    {
        // With no waypoints the target is the current position, so the platform stays where it is.
        if (Positions.Length == 0)
        {
            return transform.position;
        }

        return Positions[mCurrentIndex].position;
    }
	
	void Update ()
    {
        Vector3 target = GetCurrentTarget();
        Vector3 difference = target - transform.position;
        Vector3 frameMovement = difference.normalized * Speed * Time.deltaTime;

        // The platform has arrived when it is within 0.05 units or when this frame's step would
        // overshoot. The remaining difference then becomes the step, so it lands exactly on the
        // waypoint. For example, at 0.02 away with a 0.03 step it moves 0.02.
        if (difference.magnitude < 0.05f ||
            (frameMovement.magnitude > difference.magnitude))
        {
            mCurrentIndex++;

            // check if last index
            if (mCurrentIndex == Positions.Length)
            {
                mCurrentIndex = 0;
            }

            frameMovement = difference;
        }

        if (mPlayer != null)
        {
            // The player receives the same step the platform takes this frame, so it moves along
            // with the platform.
            mPlayer.ExternalMovement = frameMovement;
        }
        transform.position += frameMovement;
	}

    private void OnTriggerEnter(Collider other)
    {
        PlayerController player = other.GetComponent<PlayerController>();

        if (player != null)
        {
            MeshRenderer mesh = transform.GetComponent<MeshRenderer>();
            float halfHeight = mesh.bounds.extents.y;
            // The player counts only if its origin is above the top minus 0.1. For a platform at y
            // 2 with half-height 0.5, that means above 2.4.
            float topPosition = transform.position.y + halfHeight - 0.1f;

            if (other.transform.position.y > topPosition)
            {
                mPlayer = player;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        PlayerController player = other.GetComponent<PlayerController>();

        if (player != null && mPlayer != null)
        {
            // The external movement is cleared so the player stops drifting with the platform once
            // off it.
            mPlayer.ExternalMovement = Vector3.zero;
            mPlayer = null;
        }
    }
}
