/*
 * Shakes a camera by random offsets that fade along _shakeCurve, then restores its local position.
 * EventPlay falls back to Camera.main when no camera is assigned, plays the sound and starts
 * CameraShakeCoroutine, which clears IsGimmicking when done.
 */
using System.Collections;
using UnityEngine;

public class Gimmick_9 : GimmicEventBase
{
    [Header("Camera Shake")]
    [SerializeField] private Transform _cameraTransform;
    [SerializeField] private float _shakeDuration = 0.5f;
    [SerializeField] private float _shakeMagnitude = 0.2f;
    [SerializeField] private AnimationCurve _shakeCurve = AnimationCurve.Linear(0, 1, 1, 0);

    [Header("SFX 관련")]
    [SerializeField] private AudioClip SFX;
    [Range(0.1f, 2.0f)]
    [SerializeField] float SFXVolume = 1f;
    private AudioSource SFXPlayer;

    void Awake()
    {
        SFXPlayer = GetComponent<AudioSource>();

        if (SFXPlayer == null)
        {
            SFXPlayer = gameObject.AddComponent<AudioSource>();
        }
    }
    
    public override void EventPlay()
    {
        Debug.Log("Gimmick_9 : Active");
        
        EventManager.Instance.IsGimmicking = true;
        
        if (_cameraTransform == null && Camera.main != null)
        {
            _cameraTransform = Camera.main.transform;
        }

        // With no camera the shake never starts, so IsGimmicking is cleared again.
        if (_cameraTransform != null)
        {
            if (SFX != null && SFXPlayer != null)
            {
                SFXPlayer.PlayOneShot(SFX, SFXVolume);
            }
            
            StartCoroutine(CameraShakeCoroutine());
        }
        else
        {
            Debug.LogWarning("Gimmick_9: Camera is not assigned!");
            EventManager.Instance.IsGimmicking = false;
        }
    }

    private IEnumerator CameraShakeCoroutine()
    {
        // Offsets are added to this saved local position, so the shake never drifts and ends
        // exactly where it began.
        Vector3 originalPos = _cameraTransform.localPosition;
        float elapsed = 0f;

        while (elapsed < _shakeDuration)
        {
            float normalizedTime = elapsed / _shakeDuration;
            // With the default curve running from 1 to 0, strength is 0.5 halfway through, so a
            // magnitude of 0.2 gives offsets up to ±0.1 on X and Y.
            float strength = _shakeCurve.Evaluate(normalizedTime);
            float shakeAmount = _shakeMagnitude * strength;

            float x = Random.Range(-1f, 1f) * shakeAmount;
            float y = Random.Range(-1f, 1f) * shakeAmount;

            _cameraTransform.localPosition = originalPos + new Vector3(x, y, 0);

            // Time advances after sampling, so the first frame uses full strength at normalized
            // time 0.
            elapsed += Time.deltaTime;
            yield return null;
        }

        _cameraTransform.localPosition = originalPos;
        
        EventManager.Instance.IsGimmicking = false;
    }

}
