/*
 * Holds an ordered list of dialogue entries, each pairing text with an optional background,
 * character sprite and audio clip, and returns their parts by index.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
class Dialogue
{
    [TextArea]
    public string text;
    public Sprite bg;
    public Sprite sprite;
    public AudioClip clip;
}

[CreateAssetMenu(fileName = "DialogueSO", menuName = "Scriptable Objects/DialogueSO")]
public class DialogueSO : ScriptableObject
{
    [SerializeField] private System.Collections.Generic.List<Dialogue> _list;

    public int Count => _list.Count;

    /// <summary>
    /// These getters do not check the index; DialogueManager keeps it below Count before calling
    /// them.
    /// </summary>
    public string GetText(int index) => _list[index].text;
    public Sprite GetSprite(int index) => _list[index].sprite;
    public Sprite GetBG(int index) => _list[index].bg;
    public AudioClip GetClip(int index) => _list[index].clip;
}
