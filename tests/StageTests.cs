/*
 * Plays MainScene stages through the helpers LoadMain, StartStage, Until and Do. The facts check
 * the start screen, the beat clock and its sounds, hit and miss rules, HP and its vignette, the
 * flow between clear, game over and the ending, and a beat-window indicator. Times are measured
 * from the value StartStage returns, which the beat log treats as zero.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.VFX;
using Xunit;

public class StageTests : GameTest
{
    /// <summary>
    /// These are looked up on every read because the facts reload scenes, sometimes more than once
    /// within one fact.
    /// </summary>
    static AudioSource Music => GameManager.Instance.GetComponent<AudioSource>();
    static float Hp => Find<Player>()._hp;

    [Fact]
    public void StageStartsAfterItsDialogueOrAtOnceWithoutOne()
    {
        LoadMain();
        var startUi = Find<GameStartUI>();
        Assert.True(Field<GameObject>(startUi, "_ui").activeSelf);
        Assert.False(GameManager.Instance._start || Music.isPlaying);

        float start = StartStage();
        Assert.False(Field<GameObject>(startUi, "_ui").activeSelf);
        Assert.True(GameManager.Instance._start);
        Assert.Equal("Stage1BGM", Music.resource.name);
        Assert.True(Music.isPlaying);
        var beats = Find<BeatSystem>();
        int played = 0;
        beats.OnBeat += () => played++;
        // The first beat comes one second after start, so exactly one OnBeat has fired by 1.05 s.
        Until(start + 1.05f);
        Assert.Equal(1, played);

        // After the engine is reset and the scenes re-registered, the stage loads with an empty
        // dialogue list. The game then starts and the music plays without StartStage being called.
        Engine.Reset();
        Scenes.Register();
        LoadMain(() => Find<GameStartUI>().Set("_stageDialogues", new DialogueSO[0]));
        Assert.True(GameManager.Instance._start);
        Assert.True(Music.isPlaying);
    }

    [Fact]
    public void BeatsFollowTheIntervalAndOffsetsWithWeakAndStrongSoundsAndACountIn()
    {
        LoadMain();
        float start = StartStage();
        var beats = Find<BeatSystem>();
        var sources = Field<List<AudioSource>>(beats, "_beatAudios");
        var heard = new List<(float, string)>();
        beats.OnBeat += () =>
        {
            // Time since start is rounded to 0.1 s, and the sound is classed by whether the first
            // beat source is playing. Pausing every source after each beat keeps the next reading
            // from seeing the previous sound.
            heard.Add(((float)System.Math.Round(Time.time - start, 1), sources[0].isPlaying ? "weak" : "strong"));
            sources.ForEach(s => s.Pause());
        };
        var notes = Field<GameObject>(Find<BornFireCampController>(), "NoteFxSpawner").GetComponent<VisualEffect>();
        int count = Shader.PropertyToID("CountNote");

        // Input in the count-in is ignored: no hit, no damage.
        Until(start + 1f);
        Do("left");
        Until(start + 5.4f);
        Assert.False(beats.HitBeatCheck());
        Assert.Equal(0, notes.GetInt(count));
        Assert.Equal(3f, Hp);

        // By 5.55 s the first scored beat window is open, so HitBeatCheck reports true.
        Until(start + 5.55f);
        Assert.True(beats.HitBeatCheck());
        Until(start + 10f);
        // Beats fall every 0.5 s from 1 s to 9.5 s, weak on whole seconds and strong on half
        // seconds, eighteen in all.
        var expected = Enumerable.Range(1, 9).SelectMany(s => new[] { ((float)s, "weak"), (s + 0.5f, "strong") });
        Assert.Equal(expected, heard);
    }

    [Fact]
    public void RightButtonInTimeHitsAndEveryKindOfMissCostsHp()
    {
        // The delay is set before the stage starts, so the misses below, a quarter second apart,
        // each lower HP.
        LoadMain(() => Find<Player>().Set("_damageDelay", 0.02f));
        float start = StartStage();
        var camera = Camera.main.transform;
        var rest = camera.localPosition;
        var notes = Field<GameObject>(Find<BornFireCampController>(), "NoteFxSpawner").GetComponent<VisualEffect>();
        int count = Shader.PropertyToID("CountNote");

        Until(start + 5.6f);
        Do("right");
        Wait(0.02f);
        // A right press at 5.6 s, near the strong 5.5 beat, hits: CountNote becomes 8 and the
        // camera moves. Left on the weak 6 s beat gives 4, and the camera is back at rest 0.3 s
        // later with HP untouched.
        Assert.Equal(8, notes.GetInt(count));
        Assert.NotEqual(rest, camera.localPosition);
        Until(start + 6f);
        Do("left");
        Wait(0.02f);
        Assert.Equal(4, notes.GetInt(count));
        Wait(0.3f);
        Assert.Equal(rest, camera.localPosition);
        Assert.Equal(3f, Hp);

        // A weak click on a strong beat misses, and the beat is then lost too.
        Until(start + 6.5f);
        // Left at 6.5 s is the wrong button and costs 1 HP. By 6.75 s the unanswered beat costs
        // another.
        Do("left");
        Wait(0.05f);
        Assert.Equal(2f, Hp);
        Until(start + 6.75f);
        Assert.Equal(1f, Hp);

        // Early, outside the window.
        Do("left");
        Wait(0.05f);
        Assert.Equal(0f, Hp);

        // At 0 HP the game still runs after a right press; only the move ends it, and HP stays at
        // 0.
        Until(start + 7.5f);
        Do("right");
        Wait(0.05f);
        Assert.True(GameManager.Instance._start);
        Do("move", "40", "0");
        Wait(0.05f);
        Assert.Equal(0f, Hp);
        Assert.False(GameManager.Instance._start);
    }

    [Fact]
    public void HpFallsOncePerCooldownDrivesTheVignetteAndEndsTheGameBelowZero()
    {
        LoadMain();
        float start = StartStage();
        Find<Volume>().profile.TryGet(out Vignette vignette);
        var smoothnesses = Field<List<float>>(Find<DamageEffect>(), "Smoothnesses");
        var hps = new List<float>();
        // Every HP change is recorded in order, so the list shows how many times each drop
        // happens.
        Find<Player>().OnHpChanged += hp => hps.Add(hp);
        Until(start + 5.6f);
        // At 3 HP the vignette intensity equals smoothnesses[2]. After one hit it turns reddish
        // and stronger, then within 0.3 s settles at smoothnesses[1] in black.
        Assert.Equal(smoothnesses[2], vignette.intensity.value);
        Do("move", "40", "0");
        Wait(0.05f);
        // Two moves 0.05 s apart cost only one HP.
        Do("move", "80", "0");
        Wait(0.15f);
        Assert.Equal(new[] { 2f }, hps);
        Assert.True(vignette.color.value.r > 0.5f && vignette.intensity.value > smoothnesses[2]);
        Wait(0.3f);
        Assert.Equal(smoothnesses[1], vignette.intensity.value);
        Assert.Equal(Color.black, vignette.color.value);

        // Moving every frame costs one HP a second; below zero the game is over before the last beat.
        for (int x = 0; GameManager.Instance._start && Time.time < start + 9.6f; x += 10)
        {
            Do("move", x.ToString(), "0");
            Wait(0.01f);
        }
        // HP goes 2, 1, 0, and then a further change is reported as 0. The loop stops once _start
        // is false, which happens before 8.7 s, and the vignette ends at smoothnesses[0].
        Assert.Equal(new[] { 2f, 1f, 0f, 0f }, hps);
        Assert.True(Time.time < start + 8.7f);
        Assert.Equal(smoothnesses[0], vignette.intensity.value);
    }

    [Fact]
    public void ClearFailureAndLastClearEachLeadWhereTheyShould()
    {
        LoadMain();
        var end = Find<GameEndUI>();
        // Hitting every beat through 10 s clears the first stage. Stage then reads 1, and the
        // clear UI appears only after one more second.
        HitAll(StartStage(), 10f);
        Assert.Equal(1, GameManager.Instance.Stage);
        Assert.False(Field<GameObject>(end, "_clearUI").activeSelf);
        Wait(1f);
        Assert.True(Field<GameObject>(end, "_clearUI").activeSelf);
        Assert.False(Field<GameObject>(end, "_gameoverUI").activeSelf);
        // Clicking the clear screen loads the Stage2 dialogue.
        Do("click");
        Wait(1.2f);
        Assert.Equal("Stage2", Field<DialogueSO>(Find<DialogueManager>(), "_dialogue").name);

        // Stage 2 fails: no input at all.
        float start = StartStage();
        end = Find<GameEndUI>();
        var flare = Find<DoggabiController>().GetComponent<Renderer>().material;
        int intensity = Shader.PropertyToID("_Intensity");
        // With no input the second stage is over by 8.5 s, with the flare material's _Intensity at
        // 15.
        Until(start + 8.5f);
        Assert.False(GameManager.Instance._start);
        Assert.Equal(15f, flare.GetFloat(intensity));
        Wait(1f);
        Assert.True(Field<GameObject>(end, "_gameoverUI").activeSelf);
        Assert.False(Field<GameObject>(end, "_clearUI").activeSelf);
        // After game over a click retries: Stage is still 1 and the Stage2 dialogue is loaded
        // again.
        Do("click");
        Wait(1.2f);
        Assert.Equal(1, GameManager.Instance.Stage);
        Assert.Equal("Stage2", Field<DialogueSO>(Find<DialogueManager>(), "_dialogue").name);

        // Stage 2 fails too when its last beat is pressed early, outside its window.
        start = StartStage();
        HitAll(start, 7.5f);
        Until(start + 7.2f);
        Do("right");
        Until(start + 8f);
        Assert.False(GameManager.Instance._start);
        Wait(1f);
        Assert.True(Field<GameObject>(Find<GameEndUI>(), "_gameoverUI").activeSelf);
        Do("click");
        Wait(1.2f);

        // Clearing the second stage by hitting through 8 s leads to EndingCreditScene within 1.1
        // s.
        HitAll(StartStage(), 8f);
        Wait(1.1f);
        Assert.Equal("EndingCreditScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void BeatWindowIndicatorIsGreenInsideTheWindowAndRedOutside()
    {
        LoadMain();
        float start = StartStage();
        // The indicator is red at 0.5 s, green at the 1 s beat and red again by 1.25 s, so the
        // window closes less than a quarter second after the beat.
        var image = new GameObject("Indicator", typeof(RectTransform)).AddComponent<Image>();
        new GameObject("BeatSystemTest").AddComponent<BeatSystemTest>().Set("_beatSystem", Find<BeatSystem>()).Set("_image", image);
        Until(start + 0.5f);
        Assert.Equal(Color.red, image.color);
        Until(start + 1f);
        Assert.Equal(Color.green, image.color);
        Until(start + 1.25f);
        Assert.Equal(Color.red, image.color);
    }
}
