/*
 * Keeps a billboard in front of the main camera and, when the game-over event reports a result
 * that is not clear, plays a timed animation on it. Awake caches the camera, a material instance
 * and the shader property IDs, then hides the effect through its opacity and clip values. Start
 * subscribes Play to GameManager.GameOver and OnDestroy unsubscribes it. LerpRoutine passes
 * progress from 0 to 1 to OnFrame, which derives opacity, clip, intensity, colors, scale and
 * camera distance from it. Finished then raises the clip threshold back to 1, and Update faces and
 * places the object every frame.
 */
using System.Collections;
using UnityEngine;

public class DoggabiController : MonoBehaviour
{
    [SerializeField] private float distance = 10;

    [Space(10), Header("Effect Settings")]
    [SerializeField] private float duration = 0.5f;

    [SerializeField] private float MaxIntensity = 15;
    [SerializeField] private Color ColorA0 = new Color32(201, 34, 0, 255);
    [SerializeField] private Color ColorA1 = new Color32(201, 34, 0, 255);
    [SerializeField] private Color ColorB0 = new Color32(255, 157, 216,255);
    [SerializeField] private Color ColorB1 = new Color32(255, 157, 216,255);

    [Space(5), Header("Effect Times")]
    [SerializeField] private float earlyKeyTime = 0.25f;
    [SerializeField] private float lateKeyTime = 0.5f;
    [SerializeField] private float upKeyTime = 0.75f;
    [SerializeField] private float downKeyTime = 0.25f;

    Camera Cam;
    GameObject cameraObject;

    Renderer _renderer;
    Material _material;

    float distancehalf;
    float distanceLerp;
    int OpacityAddSub;
    int OpacityMul;
    int AlphaClipThreshold;
    int ColorA;
    int ColorB;
    int Intensity;

    private void Awake()
    {
        Cam = Camera.main;
        cameraObject = Cam.gameObject;

        _renderer = GetComponent<Renderer>();
        // Reading Renderer.material gives this renderer its own material instance, so the property
        // writes below leave the shared asset unchanged.
        _material = _renderer.material;
        // The property IDs must be filled in before SetMat, which writes through them.
        InitializedMaterial();
        SetMat();
        // The object starts at the full distance, and the animation pulls it in to half that
        // distance, for example from 10 to 5.
        distancehalf = distance * 0.5f;
        distanceLerp = distance;
    }

    void Start()
    {
        GameManager.GameOver += Play;
    }

    // Update is called once per frame
    void Update()
    {
        RotationBilboard();
        PositionCameraZ();
    }

    private void OnDestroy()
    {
        GameManager.GameOver -= Play;
    }

    private void InitializedMaterial()
    {
        OpacityAddSub = Shader.PropertyToID("_OpacityAddSub");
        OpacityMul = Shader.PropertyToID("_OpacityMul");
        AlphaClipThreshold = Shader.PropertyToID("_Alphaa_Clip_Threshold");
        ColorA = Shader.PropertyToID("_ColorA");
        ColorB = Shader.PropertyToID("_ColorB");
        Intensity = Shader.PropertyToID("_Intensity");
        
    }

    private void SetMat()
    {
        _material.SetFloat(OpacityAddSub, 0.0f);
        _material.SetFloat(OpacityMul, 0.0f);
        _material.SetFloat(AlphaClipThreshold, 1f);

        Debug.Log(_material.GetFloat(OpacityAddSub) + " " + _material.GetFloat(OpacityMul) + " " + _material.GetFloat(AlphaClipThreshold));
    }

    /// <summary>
    /// A true flag leaves the effect hidden; otherwise an animation lasting the serialized duration
    /// starts.
    /// </summary>
    public void Play(bool clear)
    {
        if (clear)
        {
            return;
        }
        StartCoroutine(LerpRoutine(duration));
    }

    private IEnumerator LerpRoutine(float time)
    {
        float t = 0;
        // OnFrame(0) shows the start state before the first yield, and the OnFrame(1) after the
        // loop makes sure the exact end state is applied; with a time of 0 the loop is skipped and
        // the routine jumps from 0 to 1.
        OnFrame(0);
        while (t < time) 
        {
            t = t + Time.deltaTime;
            float lerpPercentage = Mathf.Clamp01(t / time);
            OnFrame(lerpPercentage);
            yield return null;
        }
        OnFrame(1);
        Finished();
    }

    protected virtual void OnFrame(float value01)
    {
        // With the defaults, early reaches 1 at progress 0.25, so the clip threshold falls from 1
        // to 0 during the first quarter. Late starts at 0.5, so at 0.75 opacity is 1 - 0.5 = 0.5,
        // and it reaches 0 at the end.
        float ValueLerpEarly = Mathf.Clamp01(value01 / earlyKeyTime);
        float ValueLerpLate = Mathf.Clamp01((value01- lateKeyTime)/ (1- lateKeyTime));

        // The up curve grows from 0.4 to 1.8 by upKeyTime. The down curve shrinks from 1.8 to 1
        // between downKeyTime and the end.
        float ValueLerpUp = Mathf.Lerp(0.4f, 1.8f, Mathf.Clamp01(value01 / upKeyTime));
        float ValueLerpDown = Mathf.Lerp(1.8f, 1, Mathf.Clamp01((value01 - downKeyTime) / (1 - downKeyTime)));

        // v is a smoothstep weight from downKeyTime to 1 that blends the two curves. At 0.625, v
        // is 0.5, up is about 1.57 and down is 1.4, giving a scale of about 1.48. At 1 the scale
        // settles at 1.
        float v = Mathf.SmoothStep(0, 1, Mathf.Clamp01((value01 - downKeyTime) / (1 - downKeyTime)));
        float scaleLerp = Mathf.Lerp(ValueLerpUp, ValueLerpDown, v);

        _material.SetFloat(OpacityAddSub, 1 - ValueLerpLate);
        _material.SetFloat(OpacityMul, 1 - ValueLerpLate);
        _material.SetFloat(AlphaClipThreshold, 1 - ValueLerpEarly);
        // Intensity rises linearly, for example to 7.5 at the halfway point with a maximum of 15.
        _material.SetFloat(Intensity, value01 * MaxIntensity);

        // With the default pairs equal, both colors stay fixed unless the inspector values differ.
        Color alarmA = Color.Lerp(ColorA0, ColorA1, value01);
        Color alarmB = Color.Lerp(ColorB0, ColorB1, value01);
        _material.SetColor(ColorA, alarmA);
        _material.SetColor(ColorB, alarmB);

        transform.localScale = Vector3.one * scaleLerp;
        // The same v weight shrinks the camera distance, and PositionCameraZ reads it on the next
        // Update.
        distanceLerp = Mathf.Lerp(distance, distancehalf, v);
    }

    protected virtual void Finished()
    {
        Debug.Log("Finished");
        StartCoroutine(Lerp01_025());
    }

    private IEnumerator Lerp01_025()
    {
        // This local value shadows the serialized duration, so the fade back always takes a
        // quarter second.
        float duration = 0.25f;
        float time = 0;
        float lerpPercentage = 0;
        while (time < duration)
        {
            time = time + Time.deltaTime;
            lerpPercentage = Mathf.Clamp01(time / duration);
            _material.SetFloat(AlphaClipThreshold, lerpPercentage);
            yield return null;
        }
        // The final write sets the threshold to exactly 1, the hidden value that SetMat starts
        // from.
        lerpPercentage = 1;
        _material.SetFloat(AlphaClipThreshold, lerpPercentage);
    }

    private void RotationBilboard()
    {
        transform.LookAt(cameraObject.transform.position);
        // Multiplying on the right turns the object half round its own up axis after LookAt, which
        // leaves its forward axis pointing away from the camera.
        transform.rotation *= Quaternion.Euler(0, 180, 0);
    }

    private void PositionCameraZ()
    {
        // The object is placed distanceLerp units along the camera's forward direction, so it
        // stays centered in view as the camera moves.
        Vector3 handOffset = cameraObject.transform.forward * distanceLerp;
        transform.position = cameraObject.transform.position + handOffset;
    }
}
