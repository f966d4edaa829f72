/*
 * Shows the current stage's intro dialogue when a scene starts or when SceneLoader finishes a
 * load, picking the DialogueSO by GameManager.Instance.Stage. Update polls the dialogue's IsEnd,
 * then hides the UI and raises the static UiDisabled event. Stages without a dialogue raise it at
 * once.
 */
using System;
using UnityEngine;

[DefaultExecutionOrder(1)] // Scene Manager보다 실행 순서를 늦춤

public class GameStartUI : MonoBehaviour
{
    public static Action UiDisabled;

    [SerializeField] private DialogueManager _dialogueManger;
    [SerializeField] private GameObject _ui;
    [SerializeField] private DialogueSO[] _stageDialogues;

    private bool _uiOn;
    private void Start()
    {
        // During a transition, SceneLoaded calls UiOn after the fade-out, so the UI stays hidden
        // until then.
        if (!SceneLoader.IsTransitioning) UiOn();

        else _ui.SetActive(false);
    }
    private void OnEnable()
    {
        SceneLoader.Instance.SceneLoaded += UiOn;
    }
    private void OnDisable()
    {
        if (SceneLoader.Instance != null) SceneLoader.Instance.SceneLoaded -= UiOn;
    }
    private void Update()
    {
        if (_uiOn && _dialogueManger.IsEnd) UiOff();
    }
    private void UiOn()
    {
        // A stage index past the array, such as stage 3 with three dialogues, skips straight to
        // UiOff.
        if (GameManager.Instance.Stage >= _stageDialogues.Length)
        {
            UiOff();
            return;
        }

        _uiOn = true;
        _ui.SetActive(true);
        _dialogueManger.SetDialogue(_stageDialogues[GameManager.Instance.Stage]);
        _dialogueManger.Show();
        _dialogueManger.ShowNextText();
    }
    private void UiOff()
    {
        
        _uiOn = false;
        _ui.SetActive(false);
        _dialogueManger.Hide();
        UiDisabled?.Invoke();
    }
}
