/*
 * Tints and intensifies the URP vignette whenever the Player's HP changes. Awake finds the
 * Volume's Vignette override and subscribes to Player.OnHpChanged. Each change picks an intensity
 * from Smoothnesses by HP, then TransitionVignetteEffect blends to it and DamageColor and chains
 * ReturnColorToDefault, which fades only the color back. The two coroutine handles are shared so a
 * new hit can cancel whichever blend is running.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using System.Collections.Generic;

public class DamageEffect : MonoBehaviour
{
    private Volume _volume;
    
    [Header("비네트 Intensity 설정")]
    [SerializeField] private List<float> Smoothnesses;
    
    [Header("비네트 색상 설정")]
    [SerializeField] private Color DamageColor = Color.red;
    [SerializeField] private Color DefaultColor = Color.black;

    [Header("비네트 전환 설정")]
    [SerializeField] private float TransitionDuration = 0.25f;
    [SerializeField] private float ColorReturnDuration = 0.2f;

    private Player _player;
    private Vignette _vignette;
    private Coroutine _currentTransition;
    private Coroutine _colorReturnCoroutine;

    void Awake()
    {
        _volume = GetComponent<Volume>();
        
        _player = FindAnyObjectByType<Player>();
        
        // Without a Player there is no event to listen to, so the component turns itself off and
        // skips the subscription.
        if (_player == null)
        {
            enabled = false;
            return;
        }

        if (_volume != null)
        {
            // TryGet leaves _vignette null when the profile has no Vignette override;
            // UpdateVignetteEffect then ignores every HP change.
            _volume.profile.TryGet(out _vignette);
        }

        _player.OnHpChanged += UpdateVignetteEffect;
    }

    void OnDestroy()
    {
        if (_player != null)
        {
            _player.OnHpChanged -= UpdateVignetteEffect;
        }
    }

    private void UpdateVignetteEffect(float hp)
    {
        if (_vignette == null || _player == null)
        {
            return;
        }

        if (hp == 0)
        {
            return;
        }

        // HP maps to a 1-based slot: hp 3 reads Smoothnesses[2], hp 1 reads Smoothnesses[0];
        // fractional HP is truncated first.
        int index = (int)hp - 1;
        
        float targetIntensity = Smoothnesses[index];

        // Stopping both running blends first keeps an older fade from writing over the new one
        // midway.
        if (_currentTransition != null)
        {
            StopCoroutine(_currentTransition);
        }
        
        if (_colorReturnCoroutine != null)
        {
            StopCoroutine(_colorReturnCoroutine);
        }

        _currentTransition = StartCoroutine(TransitionVignetteEffect(targetIntensity, DamageColor));
    }

    private IEnumerator TransitionVignetteEffect(float targetIntensity, Color targetColor)
    {
        float startIntensity = _vignette.intensity.value;
        Color startColor = _vignette.color.value;
        float elapsedTime = 0f;

        while (elapsedTime < TransitionDuration)
        {
            elapsedTime += Time.deltaTime;
            float t = elapsedTime / TransitionDuration;

            _vignette.intensity.value = Mathf.Lerp(startIntensity, targetIntensity, t);
            _vignette.color.value = Color.Lerp(startColor, targetColor, t);

            yield return null;
        }

        // On the last frame t can pass 1, so these set the exact targets; intensity stays here and
        // only the color returns afterwards.
        _vignette.intensity.value = targetIntensity;
        _vignette.color.value = targetColor;

        _currentTransition = null;

        _colorReturnCoroutine = StartCoroutine(ReturnColorToDefault());
    }

    private IEnumerator ReturnColorToDefault()
    {
        Color startColor = _vignette.color.value;
        float elapsedTime = 0f;

        while (elapsedTime < ColorReturnDuration)
        {
            elapsedTime += Time.deltaTime;
            float t = elapsedTime / ColorReturnDuration;

            _vignette.color.value = Color.Lerp(startColor, DefaultColor, t);

            yield return null;
        }

        _vignette.color.value = DefaultColor;
        _colorReturnCoroutine = null;
    }
}
