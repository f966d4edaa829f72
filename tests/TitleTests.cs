/*
 * Walks TitleScene from the start screen with StartBGM, through the prologue dialogue, the rule
 * screen with non-looping RuleBGM and the tutorial dialogue, to the fade into MainScene. A second
 * fact checks that a dialogue shows each line's text, portrait, background and voice and raises
 * DialogueEnd once. Both facts open the prologue with a key press and advance dialogues by
 * clicking.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TitleTests : GameTest
{
    [Fact]
    public void TitleSequenceLeadsFromStartScreenThroughDialoguesToMainScene()
    {
        SceneManager.LoadScene("TitleScene");
        Wait(0.1f);
        var title = Find<TitleSequence>();
        var source = Field<AudioSource>(title, "_source");
        var prologue = Field<DialogueManager>(title, "_prologueDialogue");
        var tutorial = Field<DialogueManager>(title, "_tutorialDialogue");
        Assert.True(Field<GameObject>(title, "_startScreen").activeSelf);
        Assert.False(Field<GameObject>(prologue, "_canvas").activeSelf);
        Assert.Equal("StartBGM", source.clip.name);
        Assert.True(source.isPlaying);

        Do("key");
        Wait(0.1f);
        Assert.False(Field<GameObject>(title, "_startScreen").activeSelf);
        Assert.True(Field<GameObject>(prologue, "_canvas").activeSelf);
        while (!prologue.IsEnd) Do("click");
        Assert.False(Field<GameObject>(title, "_rule").activeSelf);

        Wait(0.1f);
        Assert.False(Field<GameObject>(prologue, "_canvas").activeSelf);
        Assert.True(Field<GameObject>(title, "_rule").activeSelf);
        Assert.Equal("RuleBGM", source.clip.name);
        Assert.True(source.isPlaying && !source.loop);

        // A key press on the rule screen opens the tutorial.
        Do("key");
        Wait(0.1f);
        Assert.True(Field<GameObject>(tutorial, "_canvas").activeSelf);
        while (!tutorial.IsEnd) Do("click");
        // Finishing the tutorial starts the loader's fade while TitleScene is still active. Within
        // one more second MainScene is active and the fade is off.
        Wait(0.1f);
        var fade = Field<Image>(SceneLoader.Instance, "_fadeImg");
        Assert.True(SceneLoader.IsTransitioning && fade.enabled);
        Assert.Equal("TitleScene", SceneManager.GetActiveScene().name);

        Wait(1f);
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        Assert.False(SceneLoader.IsTransitioning || fade.enabled);
    }

    [Fact]
    public void DialogueShowsEachLinesTextPortraitBackgroundAndVoiceThenEnds()
    {
        SceneManager.LoadScene("TitleScene");
        Wait(0.1f);
        var dialogue = Field<DialogueManager>(Find<TitleSequence>(), "_prologueDialogue");
        // The DialogueSO supplies text, sprite, background and clip by line index, and each check
        // compares the UI against these.
        var lines = Field<DialogueSO>(dialogue, "_dialogue");
        var text = Field<TMP_Text>(dialogue, "_text");
        var portrait = Field<Image>(dialogue, "_image");
        var background = Field<Image>(dialogue, "_bgimage");
        var voice = Field<AudioSource>(dialogue, "_audioSource");
        int ended = 0;
        dialogue.DialogueEnd += () => ended++;

        Do("key");
        Wait(0.1f);
        Assert.Equal(lines.GetText(0), text.text);
        Assert.True(portrait.gameObject.activeSelf && background.gameObject.activeSelf);
        Assert.Same(lines.GetSprite(0), portrait.sprite);
        Assert.Same(lines.GetBG(0), background.sprite);
        Assert.Same(lines.GetClip(0), voice.clip);
        Assert.True(voice.isPlaying);

        // The second line has no portrait, background or voice: both images hide, the voice carries on.
        Do("click");
        Assert.Equal(lines.GetText(1), text.text);
        Assert.False(portrait.gameObject.activeSelf || background.gameObject.activeSelf);
        Assert.Same(lines.GetClip(0), voice.clip);

        // The third line, index 2, brings back a portrait; IsEnd stays false until the click after
        // the last line.
        Do("click");
        Assert.Equal(lines.GetText(2), text.text);
        Assert.Same(lines.GetSprite(2), portrait.sprite);
        Assert.False(dialogue.IsEnd);

        // The click past the last line ends the dialogue: DialogueEnd fires once, the voice stops,
        // and the last text stays shown.
        Do("click");
        Assert.True(dialogue.IsEnd);
        Assert.Equal(1, ended);
        Assert.False(voice.isPlaying);
        Assert.Equal(lines.GetText(2), text.text);
    }
}
