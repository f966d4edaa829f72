/*
 * Keeps a single persistent loader across scenes and loads scenes behind a full-screen fade. It
 * fades the image in, loads the scene asynchronously, fades back out, then raises SceneLoaded. The
 * _isTransitioning flag drops load requests made while a load is running, and other scripts read
 * it through IsTransitioning at startup.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[DefaultExecutionOrder(-10)] // 다른 스크립트들보다 Awake 실행 순서를 앞당김
public class SceneLoader : MonoBehaviour
{
    public static SceneLoader Instance {  get; private set; }
    public static bool IsTransitioning => Instance != null && Instance._isTransitioning;

    [SerializeField] private Image _fadeImg;
    [SerializeField] private float _fadeDuration = 0.5f;

    public event Action SceneLoaded;

    private bool _isTransitioning;

    private void Awake()
    {
        // A second copy, such as one placed in a reloaded scene, destroys itself so the first
        // stays as Instance.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;

        DontDestroyOnLoad(gameObject);

        _fadeImg.enabled = false;
    }

    public void RestartScene()
    {
        LoadScene(SceneManager.GetActiveScene().name);
    }

    public void LoadScene(string sceneName)
    {
        if (_isTransitioning) return;

        _isTransitioning = true;
        // The image is enabled only for the length of a transition and disabled again once the
        // fade-out ends.
        _fadeImg.enabled = true;

        StartCoroutine(LoadSceneImpl(sceneName));
    }

    private IEnumerator LoadSceneImpl(string sceneName)
    {
        yield return Fade(0f, 1f);
        yield return SceneManager.LoadSceneAsync(sceneName);
        yield return Fade(1f, 0f);

        _isTransitioning = false;
        _fadeImg.enabled = false;
        SceneLoaded?.Invoke();
    }

    private IEnumerator Fade(float startAlpha, float endAlpha)
    {
        float timer = 0f;

        // With _fadeDuration 0.5 and 0.02 s frames, alpha changes by about 0.04 per frame. The
        // final SetColorAlpha sets the exact end value after the timer overshoots.
        while (timer < _fadeDuration)
        {
            timer += Time.unscaledDeltaTime;
            float a = Mathf.Lerp(startAlpha, endAlpha, timer / _fadeDuration);
            SetColorAlpha(a);

            yield return null;
        }

        SetColorAlpha(endAlpha);
    }

    private void SetColorAlpha(float alpha)
    {
        var col = _fadeImg.color;
        col.a = alpha;

        _fadeImg.color = col;
    }
}
