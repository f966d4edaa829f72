/*
 * Plays a note visual effect at a strong or weak preset and caches a fire effect beside it. Awake
 * takes the VisualEffect component from each spawner object and sets the note count to zero.
 * PlayStrong and PlayWeak each pass their serialized scale range and note count to PlayNoteVFX.
 * PlayNoteVFX writes both values into the note effect before calling Play, so Awake must have run
 * first.
 */
using UnityEngine;

using UnityEngine.VFX;

public class BornFireCampController : MonoBehaviour
{
    [SerializeField] GameObject FireFxSpawner;
    [SerializeField] GameObject NoteFxSpawner;

    VisualEffect _FireFx;
    VisualEffect _NoteFx;

    [Header("User Parameters")]
    [SerializeField] Vector2 scaleMinMaxStrong;
    [SerializeField] Vector2 scaleMinMaxWeak;

    [SerializeField] int noteCountStrong;
    [SerializeField] int noteCountWeak;

    readonly int ScaleMinMaxID = Shader.PropertyToID("ScaleMinMax");
    readonly int CountNoteID = Shader.PropertyToID("CountNote");
    private void Awake()
    {
        _FireFx = FireFxSpawner.GetComponent<VisualEffect>();
        _NoteFx = NoteFxSpawner.GetComponent<VisualEffect>();
        // The note count holds zero until one of the presets is played.
        _NoteFx.SetInt(CountNoteID, 0);
    }

    void PlayNoteVFX(Vector2 scaleMinMax, int spawnCount)
    {
        _NoteFx.SetVector2(ScaleMinMaxID, scaleMinMax);
        _NoteFx.SetInt(CountNoteID, spawnCount);
        _NoteFx.Play();
    }

    public void PlayStrong()
    {
        PlayNoteVFX(scaleMinMaxStrong, noteCountStrong);
    }

    public void PlayWeak()
    {
        PlayNoteVFX(scaleMinMaxWeak, noteCountWeak);
    }
}
