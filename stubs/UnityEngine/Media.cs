// Stand-in for the Unity engine, not Unity itself (see README): sound, camera, rendering and
// animation components. They keep the values set; what would play prints a line instead.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioResource : Object { }
    public class AudioClip : AudioResource { }
    public class Texture2D : Object { }
    public class Sprite : Object { }
    public class Collider : Component { }

    public class AudioSource : Behaviour
    {
        // The clip and the resource are one slot.
        public AudioResource resource;
        public AudioClip clip { get => resource as AudioClip; set => resource = value; }
        public float volume = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Engine.Print("played: " + resource?.name);
        }

        public void Pause() => isPlaying = false;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) => Engine.Print("played: " + clip?.name);
    }

    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectsOfType<Camera>(false).FirstOrDefault(c => c.enabled);
    }

    public class Renderer : Component
    {
        Material _material;
        public Material sharedMaterial;
        // The renderer's own copy of the shared material.
        public Material material { get => _material ??= new Material(sharedMaterial); set => _material = value; }
        // A unit mesh under the object's scale.
        public Bounds bounds => new(transform.position, transform.localScale);
    }

    public class MeshRenderer : Renderer { }

    public class Material : Object
    {
        readonly Dictionary<int, float> _floats = new();
        readonly Dictionary<int, Color> _colors = new();

        public Material(Material source = null)
        {
            if (source is null) return;
            name = source.name;
            _floats = new(source._floats);
            _colors = new(source._colors);
        }

        public void SetFloat(int nameID, float value) => _floats[nameID] = value;
        public float GetFloat(int nameID) => _floats.GetValueOrDefault(nameID);
        public void SetColor(int nameID, Color value) => _colors[nameID] = value;
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new();
        public static int PropertyToID(string name) => ids.TryGetValue(name, out var id) ? id : ids[name] = ids.Count + 1;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> _values = new();
        public void SetBool(string name, bool value) => _values[name] = value;
        public bool GetBool(string name) => _values.GetValueOrDefault(name);
        // A set trigger reads as true.
        public void SetTrigger(string name) => _values[name] = true;
    }

    // Editor drawing: does nothing here.
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static class RectTransformUtility
    {
        // The rect is sizeDelta around its position, in screen points.
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) =>
            Mathf.Abs(screenPoint.x - rect.position.x) <= rect.sizeDelta.x / 2f &&
            Mathf.Abs(screenPoint.y - rect.position.y) <= rect.sizeDelta.y / 2f;
    }
}
