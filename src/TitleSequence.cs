/*
 * Drives the title scene as a state machine polled in Update. It moves from the start screen to
 * the prologue dialogue, the rule screen, the tutorial dialogue and then a load of mainSceneName.
 * Key presses advance the start and rule screens, while the dialogue stages advance when their
 * DialogueManager reports IsEnd. Each stage switches or pauses the music on the shared
 * AudioSource.
 */
using TMPro;
using UnityEngine;

public class TitleSequence : MonoBehaviour
{
    public enum Sequence
    {
        StartScreen, Prologue, Rule, Tutorial, End
    }

    [SerializeField]
    private string mainSceneName;

    [Header("Start")]
    [SerializeField] private GameObject _startScreen;
    [SerializeField] private AudioSource _source;
    [SerializeField] private AudioClip _startBGM;
    [SerializeField] private float _startVolume = 0.5f;

    [Header("Prologue")]
    [SerializeField] private DialogueManager _prologueDialogue;

    [Header("Rule")]
    [SerializeField] GameObject _rule;
    [SerializeField] private AudioClip _ruleBGM;
    [SerializeField] private float _ruleVolume = 1.0f;

    [Header("Tutorial")]
    [SerializeField] private GameObject _tutorial;
    [SerializeField] private DialogueManager _tutorialDialogue;

    private Sequence _curSequence;
    /// <summary>
    /// Set once the main scene load is requested, so Update stops before LoadScene can be called
    /// again.
    /// </summary>
    private bool end;

    private void Start()
    {
        _prologueDialogue.Hide();
        _rule.SetActive(false);
        _tutorialDialogue.Hide();

        _startScreen.SetActive(true);

        _source.clip = _startBGM;
        _source.volume = _startVolume;
        _source.Play();
    }
    private void Update()
    {
        if (end)
        { return; }

        // Stages are checked in an else-if chain, so at most one transition happens per frame.
        if(_curSequence == Sequence.StartScreen && Input.anyKeyDown)
        {
            _startScreen.SetActive(false);
            _source.Pause();
            _prologueDialogue.Show();
            _prologueDialogue.ShowNextText();
            _curSequence = Sequence.Prologue;
            return;
        }
        else if(_curSequence == Sequence.Prologue && _prologueDialogue.IsEnd)
        {
            _prologueDialogue.Hide();
            _rule.SetActive(true);
            _source.clip = _ruleBGM;
            // The rule music plays once rather than looping.
            _source.loop = false;
            _source.volume = _ruleVolume;
            _source.Play();

            _curSequence = Sequence.Rule;
            return;
        }
        else if(_curSequence == Sequence.Rule && Input.anyKeyDown)
        {
            _rule.SetActive(false);
            _source.Pause();
            _tutorialDialogue.Show();
            _tutorialDialogue.ShowNextText();
            _curSequence = Sequence.Tutorial;
        }
        else if (_curSequence == Sequence.Tutorial && _tutorialDialogue.IsEnd)
        {
            SceneLoader.Instance.LoadScene(mainSceneName);
            end = true;
        }
    }
}
