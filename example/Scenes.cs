/*
 * Registers three named scene builders with the engine, and in each one creates the game objects,
 * adds the game's components and fills their private fields by name through Set, wiring the
 * components to one another. Small helpers make plain or UI objects, named blank clips, dialogue
 * assets and fully wired dialogue managers, which the scene methods combine. The ending scene also
 * stores its credits transform in Credit, the static field the host reads while frames run. Each
 * builder runs while the engine is building a scene, so every Awake waits until all fields are
 * set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using UnityEngine.VFX;

/// <summary>
/// The host's part that the engine's scene files play in Unity: each scene's objects are built in
/// code from the project's classes and their serialized fields set. Sprites, clips and materials are
/// blank, named placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The moving credits of the last ending scene built, for the host to report.
    /// </summary>
    public static RectTransform Credit;

    /// <summary>
    /// Must run before any of these scenes is loaded; the names have to match the strings passed to
    /// loads, such as "MainScene", which TitleScene also gives to TitleSequence's mainSceneName.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("TitleScene", TitleScene);
        Engine.RegisterScene("MainScene", MainScene);
        Engine.RegisterScene("EndingCreditScene", EndingCreditScene);
    }

    /// <summary>
    /// The parent is set before localPosition, so x, y and z are relative to the parent, or world
    /// coordinates when parent is null.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// A RectTransform is given at creation, so the object is a UI element; no position is set.
    /// </summary>
    static GameObject Ui(string name, Transform parent = null)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.parent = parent;
        return go;
    }

    static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>
    /// Even lines have a portrait, a background and a voice; odd lines have none.
    /// </summary>
    static DialogueSO Lines(string name, params string[] texts)
    {
        var dialogue = ScriptableObject.CreateInstance<DialogueSO>();
        dialogue.name = name;
        // For three texts, as in the prologue, indices 0 and 2 get assets named like
        // ProloguePortrait0 and PrologueVoice2, and index 1 gets only its text.
        return dialogue.Set("_list", texts.Select((text, i) => new Dialogue
        {
            text = text,
            sprite = i % 2 == 0 ? new Sprite { name = $"{name}Portrait{i}" } : null,
            bg = i % 2 == 0 ? new Sprite { name = $"{name}Background{i}" } : null,
            clip = i % 2 == 0 ? Clip($"{name}Voice{i}") : null,
        }).ToList());
    }

    /// <summary>
    /// The manager object sits at the origin with its own AudioSource, while background, portrait,
    /// text and Next button become UI children of the given canvas; lines may be null, as for the
    /// stage dialogue below, and each Set throws MissingFieldException if the field name does not
    /// exist.
    /// </summary>
    static DialogueManager Dialogue(string name, GameObject canvas, DialogueSO lines)
    {
        var manager = Make(name);
        return manager.AddComponent<DialogueManager>()
            .Set("_dialogue", lines)
            .Set("_audioSource", manager.AddComponent<AudioSource>())
            .Set("_canvas", canvas)
            .Set("_bgimage", Ui(name + "Background", canvas.transform).AddComponent<Image>())
            .Set("_image", Ui(name + "Portrait", canvas.transform).AddComponent<Image>())
            .Set("_text", Ui(name + "Text", canvas.transform).AddComponent<TMP_Text>())
            .Set("_button", Ui(name + "Next", canvas.transform).AddComponent<Button>());
    }

    /// <summary>
    /// The prologue and the tutorial each get their own canvas and manager; the start screen, rule
    /// and tutorial panels are root UI objects.
    /// </summary>
    static void TitleScene()
    {
        var loader = Ui("SceneLoader");
        loader.AddComponent<SceneLoader>().Set("_fadeImg", Ui("Fade", loader.transform).AddComponent<Image>());

        var title = Make("TitleSequence");
        title.AddComponent<TitleSequence>()
            .Set("mainSceneName", "MainScene")
            .Set("_startScreen", Ui("StartScreen"))
            .Set("_source", title.AddComponent<AudioSource>())
            .Set("_startBGM", Clip("StartBGM"))
            .Set("_ruleBGM", Clip("RuleBGM"))
            .Set("_rule", Ui("RulePanel"))
            .Set("_tutorial", Ui("TutorialPanel"))
            .Set("_prologueDialogue", Dialogue("Prologue", Ui("PrologueCanvas"),
                Lines("Prologue", "The night is long.", "Keep the fire burning.", "Something watches from the dark.")))
            .Set("_tutorialDialogue", Dialogue("Tutorial", Ui("TutorialCanvas"),
                Lines("Tutorial", "Left click on a weak beat, right click on a strong one.", "Keep the mouse still.")));
    }

    /// <summary>
    /// Both stages share this pattern, a weak start interval of 1 s with one strong offset of 0.5
    /// s, and differ only in music and play time.
    /// </summary>
    static StageInfo Stage(string bgm, float playTime) => new StageInfo
    {
        Bgm = Clip(bgm),
        PlayTime = playTime,
        BeatInfo = new IntervalInfo
        {
            StartInterval = new BeatInfo { Time = 1f, Type = BeatType.Weak },
            IntervalOffset = new List<BeatInfo> { new BeatInfo { Time = 0.5f, Type = BeatType.Strong } },
        },
    };

    static void MainScene()
    {
        // The camera sits at (0, 3, -10) and carries CameraShake and Gimmick_9, which is given the
        // camera's own transform.
        var camera = Make("Main Camera", null, 0, 3, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraShake>();
        camera.AddComponent<Gimmick_9>().Set("_cameraTransform", camera.transform).Set("SFX", Clip("ShakeSFX"));

        var manager = Make("GameManager");
        manager.AddComponent<AudioSource>();
        // Two stages, playing for 10 s and 8 s.
        manager.AddComponent<GameManager>().Set("_stageInfos", new List<StageInfo> { Stage("Stage1BGM", 10f), Stage("Stage2BGM", 8f) });
        Make("EventManager").AddComponent<EventManager>().Set("_minInterval", 2f).Set("_maxInterval", 3f);

        var bonfire = Make("Bonfire");
        var fire = Make("FireFx", bonfire.transform);
        fire.AddComponent<VisualEffect>();
        var notes = Make("NoteFx", bonfire.transform);
        notes.AddComponent<VisualEffect>();
        // The two VisualEffect children are passed to the controller as its fire and note
        // spawners, with separate scale ranges and note counts for strong and weak beats.
        bonfire.AddComponent<BornFireCampController>()
            .Set("FireFxSpawner", fire).Set("NoteFxSpawner", notes)
            .Set("scaleMinMaxStrong", new Vector2(1f, 2f)).Set("scaleMinMaxWeak", new Vector2(0.5f, 1f))
            .Set("noteCountStrong", 8).Set("noteCountWeak", 4);

        var player = Make("Player", null, 0, 0, -6);
        var beats = Make("BeatSystem", player.transform);
        var weak = beats.AddComponent<AudioSource>();
        weak.clip = Clip("WeakBeat");
        var strong = beats.AddComponent<AudioSource>();
        strong.clip = Clip("StrongBeat");
        // The list holds the weak source at index 0 and the strong one at 1, the same order as
        // BeatType's values Weak = 0 and Strong = 1.
        beats.AddComponent<BeatSystem>().Set("_beatAudios", new List<AudioSource> { weak, strong });
        // Set returns the Player, so the handler subscribes on that same component and logs each
        // HP value it reports.
        player.AddComponent<Player>().Set("_maxHp", 3f).OnHpChanged += hp => Debug.Log("HP " + hp);
        player.AddComponent<InputComponent>().Set("_mouseMovedThreshold", 5f);

        var shaman = Make("Shaman", null, 3, 0, 0);
        // The shaman starts 3 units along x from the origin; AroundShaman anchors it on the
        // bonfire, and the three gimmicks that follow all target the camera.
        shaman.AddComponent<AroundShaman>().Set("_anchor", bonfire.transform).Set("_moveSpeed", 60f);
        shaman.AddComponent<Gimmick_1>().Set("_target", camera.transform).Set("SFX", Clip("RushSFX"));
        shaman.AddComponent<Gimmick_3>().Set("_target", camera.transform).Set("_gimmickTime", 2f).Set("SFX", Clip("StareSFX"));
        shaman.AddComponent<Gimmick_6>().Set("_target", camera.transform).Set("_gimmickTime", 2f).Set("SFX", Clip("FreezeSFX"));

        var hanging = Make("HangingDoll", null, 0, 8, 2);
        // The doll hangs upside down, turned 180° about x, 8 units above the ground.
        hanging.transform.rotation = Quaternion.Euler(180f, 0f, 0f);
        hanging.AddComponent<Gimmick_2>().Set("_moveSpeed", 4f).Set("_dropDownTime", 1f).Set("SFX", Clip("DropSFX"));
        Make("Totem", null, -3, 0, 3).AddComponent<Gimmick_5>().Set("_gimmickTime", 2f).Set("_yOffset", 2f);
        Make("Ghost", null, 0, 0, 15).AddComponent<Gimmick_7>()
            .Set("_target", camera.transform).Set("_gimmickTime", 2f).Set("_moveSpeed", 2f).Set("SFX", Clip("GhostSFX"));

        // Two ravens mirrored at x = ±20 both orbit the bonfire, and the same list is handed to
        // Gimmick_8.
        var ravens = new List<GameObject> { Make("Raven1", null, 20, 10, 20), Make("Raven2", null, -20, 10, 20) };
        foreach (var raven in ravens)
        {
            raven.AddComponent<AroundRaven>().Set("_orbitPoint", bonfire.transform).Set("_orbitTime", 3f);
        }
        Make("RavenFlock").AddComponent<Gimmick_8>().Set("Ravens", ravens);

        var stagePanel = Ui("StagePanel");
        // The stage dialogue manager gets no lines here; the array holds two DialogueSO, as many
        // as the stages above.
        Make("GameStartUI").AddComponent<GameStartUI>()
            .Set("_ui", stagePanel)
            .Set("_dialogueManger", Dialogue("StageDialogue", stagePanel, null))
            .Set("_stageDialogues", new[]
            {
                Lines("Stage1", "The first night begins.", "Follow the drum."),
                Lines("Stage2", "The shaman grows restless.", "Do not look away."),
            });

        GameObject clearPanel = Ui("ClearPanel"), gameOverPanel = Ui("GameOverPanel");
        var end = Make("GameEndUI").AddComponent<GameEndUI>().Set("_clearUI", clearPanel).Set("_gameoverUI", gameOverPanel);
        // Both the next-stage and retry buttons call the same ReloadScene.
        Ui("NextStageButton", clearPanel.transform).AddComponent<Button>().onClick.AddListener(end.ReloadScene);
        Ui("RetryButton", gameOverPanel.transform).AddComponent<Button>().onClick.AddListener(end.ReloadScene);

        var postProcess = Make("PostProcess");
        // The profile holds a single Vignette, and DamageEffect is given three smoothness values.
        var profile = ScriptableObject.CreateInstance<VolumeProfile>();
        profile.components.Add(ScriptableObject.CreateInstance<Vignette>());
        postProcess.AddComponent<Volume>().profile = profile;
        postProcess.AddComponent<DamageEffect>().Set("Smoothnesses", new List<float> { 0.5f, 0.35f, 0.2f });

        var doggabi = Make("Doggabi");
        doggabi.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "DoggabiFlare" };
        doggabi.AddComponent<DoggabiController>();
    }

    static void EndingCreditScene()
    {
        var creditPanel = Ui("CreditPanel");
        var credit = Ui("Credits", creditPanel.transform);
        // The credit endpoints are root UI objects 600 below and 600 above the anchor, while the
        // credits themselves are a child of the panel.
        GameObject from = Ui("CreditFrom"), to = Ui("CreditTo");
        ((RectTransform)from.transform).anchoredPosition = new Vector2(0, -600);
        ((RectTransform)to.transform).anchoredPosition = new Vector2(0, 600);
        // Set here so Program.RunUntil can log the credits' position while they are active.
        Credit = (RectTransform)credit.transform;

        Make("EndingCreditSequence").AddComponent<EndingCreditSequence>()
            .Set("_cutSceneObj", Ui("Cutscene"))
            .Set("_creditObj", creditPanel)
            .Set("_credit", Credit)
            .Set("_from", from.transform)
            .Set("_to", to.transform)
            .Set("_fadeImg", Ui("CreditFade", creditPanel.transform).AddComponent<Image>());
    }
}
