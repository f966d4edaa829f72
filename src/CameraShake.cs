using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes the camera's local position briefly on every hit, then puts it back where it rested.
/// </summary>
public class CameraShake : MonoBehaviour
{
    public static CameraShake Instance;

    [SerializeField] private float _duration = 0.1f;
    [SerializeField] private float _magnitude = 0.05f;

    private Vector3 _restPosition;
    private Coroutine _shakeCoroutine;

    void Awake()
    {
        Instance = this;
    }

    public void Shake()
    {
        // A shake that is still running is cut off at its rest point, so offsets never pile up.
        if (_shakeCoroutine != null)
        {
            StopCoroutine(_shakeCoroutine);
            transform.localPosition = _restPosition;
        }
        _shakeCoroutine = StartCoroutine(ShakeCoroutine());
    }

    IEnumerator ShakeCoroutine()
    {
        _restPosition = transform.localPosition;

        for (float f = 0; f < _duration; f += Time.deltaTime)
        {
            transform.localPosition = _restPosition + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) * _magnitude;
            yield return null;
        }

        transform.localPosition = _restPosition;
        _shakeCoroutine = null;
    }
}
