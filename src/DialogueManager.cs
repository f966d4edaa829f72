/*
 * Plays a DialogueSO one entry per call to ShowNextText, which the button click and the sequence
 * scripts drive. Each call writes the entry's text, and it shows or hides the character and
 * background images depending on whether the entry has a sprite. It also swaps in the entry's
 * audio clip when there is one. The call after the last entry pauses audio, raises DialogueEnd and
 * sets IsEnd, which callers poll.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DialogueManager : MonoBehaviour
{
    [SerializeField] private DialogueSO _dialogue;
    [SerializeField] private AudioSource _audioSource;

    [Header("UI")]
    [SerializeField] private GameObject _canvas;
    [SerializeField] private TMP_Text _text;
    [SerializeField] private Button _button;
    [SerializeField] private Image _image;
    [SerializeField] private Image _bgimage;

    /// <summary>
    /// Index of the next entry to show. SetDialogue does not reset it or IsEnd, so a newly set
    /// dialogue continues from this count.
    /// </summary>
    private int _curIndex;

    public event Action DialogueEnd;

    private void Awake()
    {
        _button.onClick.AddListener(() => ShowNextText());
    }
    public void SetDialogue(DialogueSO dialogue) => _dialogue = dialogue;

    public void Show() => _canvas.SetActive(true);
    public void Hide()
    {
        if (_audioSource != null)
        {
            _audioSource.Pause();
        }
        _canvas.SetActive(false);
    }
    public bool IsEnd { get; private set; }

    public void ShowNextText()
    {
        // With 3 entries, the fourth call reaches this branch with _curIndex 3 and ends the
        // dialogue instead of reading an entry.
        if (_curIndex >= _dialogue.Count)
        {
            if (_audioSource != null) // dialogue 끝났을 때 audio 정지
            {
                _audioSource.Pause();
            }
            DialogueEnd?.Invoke();
            IsEnd = true;
            return;
        }

        if (_text != null)
        {
            _text.text = _dialogue.GetText(_curIndex);
        }

        Sprite sprite = _dialogue.GetSprite(_curIndex);

        if (sprite != null && _image != null)
        {
            _image.sprite = sprite;
            _image.gameObject.SetActive(true);
        }
        else if (_image != null)
        {
            _image.gameObject.SetActive(false);
        }

        Sprite bg = _dialogue.GetBG(_curIndex);

        if(_bgimage != null)
        {
            if (bg != null)
            {
                _bgimage.sprite = bg;
                _bgimage.gameObject.SetActive(true);
            }
            else
            {
                _bgimage.gameObject.SetActive(false);
            }
        }

        if(_audioSource != null)
        {
            AudioClip clip = _dialogue.GetClip(_curIndex);

            // An entry without a clip leaves the previous clip playing.
            if(clip != null)
            {
                _audioSource.Pause();
                _audioSource.clip = clip;
                _audioSource.Play();
            }
        }

        _curIndex += 1;
    }
}
