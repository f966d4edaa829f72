/*
 * Listens for GameManager.GameOver while enabled and, one second later, shows either the clear
 * panel or the game-over panel. ReloadScene restarts the current scene through SceneLoader.
 */
using System.Collections;
using UnityEngine;

public class GameEndUI : MonoBehaviour
{
    [SerializeField] private GameObject _clearUI;
    [SerializeField] private GameObject _gameoverUI;

    private void Awake()
    {
        _clearUI.SetActive(false);
        _gameoverUI.SetActive(false);
    }
    private void OnEnable()
    {
        GameManager.GameOver += OnGameOver;
    }
    private void OnDisable()
    {
        GameManager.GameOver -= OnGameOver;
    }

    private void OnGameOver(bool clear)
    {
        StartCoroutine(GameOverCoroutine(clear));
    }

    private IEnumerator GameOverCoroutine(bool clear)
    {
        // WaitForSeconds uses scaled time, so a Time.timeScale of zero holds this delay.
        yield return new WaitForSeconds(1f);
        _clearUI.SetActive(clear);
        _gameoverUI.SetActive(!clear);
    }

    public void ReloadScene()
    {
        Debug.Log("GameEndUI");
        SceneLoader.Instance.RestartScene();
    }
}
