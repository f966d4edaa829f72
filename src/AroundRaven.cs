/*
 * Flies a raven from its start position to an orbit point, circles it for a set time, then flies
 * back and resets. Start records the starting pose and draws a random phase, orbit radius and turn
 * speed for this bird, then deactivates the object, so other code must activate it and set
 * CurrentState to start a flight. Update runs a state machine from None through Approtch, Orbit
 * and Return and back to None. ResetObject restores the pose, zeroes the orbit timer and clears
 * EventManager's IsGimmicking flag.
 */
using UnityEngine;

public class AroundRaven : MonoBehaviour
{
    [SerializeField] Transform _orbitPoint;
    [SerializeField] float _moveSpeed = 10f;
    [SerializeField] float _orbitPointDistance = 15f;
    [SerializeField] float _orbitTime = 10f;

    public RavenState CurrentState;
    Vector3 _startPosition;
    Quaternion _startRotation;

    /// <summary>
    /// Random phase from 0 to 30 fed to the Perlin noise and sine in OrbitAround, so birds with
    /// different values wander and bob out of step.
    /// </summary>
    float IndividualOffset;
    float RotationSpeed;
    float OrbitRadius;
    float Timer;

    void Start()
    {
        _startPosition = transform.position;
        _startRotation = transform.rotation;

        IndividualOffset = Random.Range(0f, 30f);
        OrbitRadius = Random.Range(5f, 15f);
        RotationSpeed = Random.Range(20f, 40f);

        gameObject.SetActive(false);
    }

    void Update()
    {
        switch (CurrentState)
        {
            case RavenState.None:
                break;
            case RavenState.Approtch:
                transform.position = Vector3.MoveTowards(transform.position, _orbitPoint.transform.position, _moveSpeed * Time.deltaTime);
                // Orbiting starts at _orbitPointDistance (15 by default) from the center, well
                // before MoveTowards would reach it.
                if (Vector3.Distance(transform.position, _orbitPoint.position) < _orbitPointDistance)
                {
                    CurrentState = RavenState.Orbit;
                }
                break;
            case RavenState.Orbit:
                OrbitAround(_orbitPoint.transform.position);

                // Timer only grows inside OrbitAround, so this counts orbiting time alone;
                // ResetObject sets it back to zero for the next flight.
                if (Timer > _orbitTime)
                    CurrentState = RavenState.Return;
                break;
            case RavenState.Return:
                transform.position = Vector3.MoveTowards(transform.position, _startPosition, _moveSpeed * Time.deltaTime);
                Vector3 direction = (_startPosition - transform.position).normalized;

                // normalized gives zero once the bird sits on the start point, and LookForward
                // can't use a zero vector.
                if (direction != Vector3.zero)
                {
                    // The Slerp factor is RotationSpeed * deltaTime, e.g. 30 * 0.016 = 0.48 per
                    // frame, so the bird turns most of the way toward home each frame.
                    transform.forward = Vector3.Slerp(transform.forward, direction, RotationSpeed * Time.deltaTime);
                }

                // The 0.1 tolerance ends the return just before MoveTowards lands exactly;
                // ResetObject then snaps to the start pose.
                if (Vector3.Distance(transform.position, _startPosition) < 0.1f)
                {
                    ResetObject();
                }

                break;
        }


    }

    void OrbitAround(Vector3 center)
    {
        Timer += Time.deltaTime;

        // RotateAround carries the bird along the circle; the lines below then pull its distance
        // and height toward a moving target.
        transform.RotateAround(center, Vector3.up, RotationSpeed * Time.deltaTime);

        Vector3 toBird = transform.position - center;
        // Flattening to the XZ plane keeps the radius horizontal, so height is set separately
        // below.
        toBird.y = 0;
        Vector3 orbitDir = toBird.normalized;

        float noiseRadius = Mathf.PerlinNoise(Timer * 0.5f, IndividualOffset);
        // Perlin output of about 0 to 1 is mapped to about -1 to 1, so the radius wanders about
        // one unit either way, e.g. OrbitRadius 10 with noise 0.75 gives 10.5.
        float dynamicRadius = OrbitRadius + (noiseRadius * 2f - 1f);

        // Height bobs between one unit below and above the center.
        float heightOffset = Mathf.Sin(Timer + IndividualOffset);

        Vector3 targetPos = center + orbitDir * dynamicRadius;
        targetPos.y = center.y + heightOffset;

        // A factor of 5 * deltaTime eases the bird toward the target rather than snapping it
        // there.
        transform.position = Vector3.Lerp(transform.position, targetPos, Time.deltaTime * 5f);

        // Cross(up, orbitDir) is the horizontal tangent, e.g. orbitDir (1,0,0) gives (0,0,-1), the
        // way RotateAround moves the bird for a positive speed.
        Vector3 lookForward = Vector3.Cross(Vector3.up, orbitDir);

        if (RotationSpeed < 0f)
        {
            lookForward = -lookForward;
        }

        // The tangent is zero when the bird is exactly above or below the center.
        if (lookForward != Vector3.zero)
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(lookForward), Time.deltaTime * 10f);
        }
    }

    private void ResetObject()
    {
        Timer = 0;
        transform.position = _startPosition;
        transform.rotation = _startRotation;
        CurrentState = RavenState.None;
        gameObject.SetActive(false);

        EventManager.Instance.IsGimmicking = false;
    }
}
