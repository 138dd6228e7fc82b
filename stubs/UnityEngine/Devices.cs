// Stand-in for the Unity engine (not the engine): sprites, sound and UI, kept as plain values; sound is printed.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Animator : Behaviour { }
    public class Canvas : Behaviour { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool flipX;
        public int sortingOrder;
        public Color color = Color.white;
    }

    /// <summary>Plays nothing: prints "sound: CLIP", so what the game plays can be read.</summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip, float volumeScale) => Debug.Log("sound: " + clip?.name);
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Debug.Log("sound: " + clip?.name);
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();
        public void AddListener(Action call) => listeners.Add(call);
        public void Invoke() => listeners.ForEach(Engine.Try);
    }
}

namespace UnityEngine.UI
{
    public class Text : UIBehaviour
    {
        public string text;
    }

    public class Image : UIBehaviour
    {
        public Sprite sprite;
    }

    public class Button : UIBehaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    /// <summary>The value stays between 0 and maxValue.</summary>
    public class Slider : UIBehaviour
    {
        [SerializeField] float current;
        [SerializeField] float max = 1;

        public float maxValue { get => max; set { max = value; this.value = current; } }
        public float value { get => current; set => current = Math.Min(Math.Max(value, 0), max); }
    }
}
