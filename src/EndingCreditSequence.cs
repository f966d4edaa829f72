/*
 * Runs the ending as a timed coroutine chain. A cutscene shows for _cutsceneDuration, then the
 * credit object appears while a full-screen image fades in, and finally the credits slide from the
 * _from marker to the _to marker. All waits and timers use unscaled time, so the sequence still
 * advances when Time.timeScale is zero.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class EndingCreditSequence : MonoBehaviour
{
    [Header("Cutscene")]
    [SerializeField] private GameObject _cutSceneObj;

    [Header("Credit")]
    [SerializeField] private GameObject _creditObj;
    [SerializeField] private RectTransform _credit;
    [SerializeField] private RectTransform _from;
    [SerializeField] private RectTransform _to;
    [SerializeField] private Image _fadeImg;
    [SerializeField] private float _cutsceneDuration = 2f;
    [SerializeField] private float _creditMoveDuration = 3f;
    [SerializeField] private float _fadeInDuration = 2f;

    /// <summary>
    /// Unity runs this Start as a coroutine. It first sets the starting state, with credits hidden
    /// and the fade image transparent, so nothing shows before the first wait.
    /// </summary>
    private IEnumerator Start()
    {
        _cutSceneObj.SetActive(true);
        _creditObj.SetActive(false);
        _credit.gameObject.SetActive(false);
        SetColorAlpha(0f);

        yield return new WaitForSecondsRealtime(_cutsceneDuration);

        _creditObj.SetActive(true);
        // Not awaited; the wait below lasts as long as the fade.
        StartCoroutine(Fade(0f, 1f));

        yield return new WaitForSecondsRealtime(_fadeInDuration);
        yield return MoveCreditsRoutine();
    }

    private IEnumerator MoveCreditsRoutine()
    {
        _credit.gameObject.SetActive(true);
        _credit.anchoredPosition = _from.anchoredPosition;
        float timer = 0f;

        // On the last frame t passes 1: a duration of 3 and a timer of 3.02 give t of about 1.007.
        // Vector2.Lerp clamps t, and the line after the loop snaps the credits to the exact end.
        while (timer < _creditMoveDuration)
        {
            timer += Time.unscaledDeltaTime;
            float t = timer / _creditMoveDuration;

            _credit.anchoredPosition = Vector2.Lerp(_from.anchoredPosition, _to.anchoredPosition, t);
            yield return null;
        }

        _credit.anchoredPosition = _to.anchoredPosition;
    }

    private IEnumerator Fade(float startAlpha, float endAlpha)
    {
        float timer = 0;

        while (timer < _fadeInDuration)
        {
            timer += Time.unscaledDeltaTime;
            float a = Mathf.Lerp(startAlpha, endAlpha, (timer / _fadeInDuration));
            SetColorAlpha(a);

            yield return null;
        }
        SetColorAlpha(endAlpha);
    }

    private void SetColorAlpha(float alpha)
    {
        var color = _fadeImg.color;
        color.a = alpha;

        _fadeImg.color = color;
    }


    public enum Sequence
    {
        Cutscene, Credit
    }
}
