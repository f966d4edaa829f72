// Stand-in for the Unity engine and its packages, not Unity itself (see README): UI, events, visual
// effects, post-processing volumes and text. They keep the values set; what would show prints a line.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> _calls = new();
        public void AddListener(Action call) => _calls.Add(call);
        public void Invoke() { foreach (var call in _calls.ToList()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new();
        public class ButtonClickedEvent : Events.UnityEvent { }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public GameObject pointerDrag;
    }

    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler { void OnDrop(PointerEventData eventData); }
}

namespace UnityEngine.VFX
{
    public class VisualEffect : Behaviour
    {
        readonly Dictionary<int, int> _ints = new();
        readonly Dictionary<int, Vector2> _vectors = new();
        public void SetInt(int nameID, int i) => _ints[nameID] = i;
        public int GetInt(int nameID) => _ints.GetValueOrDefault(nameID);
        public void SetVector2(int nameID, Vector2 v) => _vectors[nameID] = v;
        public void Play() => Engine.Print("effect played: " + name);
    }
}

namespace UnityEngine.Rendering
{
    public class Volume : Behaviour
    {
        public VolumeProfile profile;
    }

    public class VolumeProfile : ScriptableObject
    {
        public List<VolumeComponent> components = new();

        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            component = components.OfType<T>().FirstOrDefault();
            return component != null;
        }
    }

    public class VolumeComponent : ScriptableObject { }

    public class VolumeParameter<T>
    {
        public T value;
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class Vignette : VolumeComponent
    {
        public VolumeParameter<float> intensity = new();
        public VolumeParameter<Color> color = new();
    }
}

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute : Attribute
    {
        /// <summary>
        /// The old name is ignored in this stub. In Unity it lets a renamed field load values that
        /// were saved under the old name.
        /// </summary>
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        string _text;
        public string text
        {
            get => _text;
            set { _text = value; UnityEngine.Engine.Print("text: " + value); }
        }
    }
}
