// Stand-in for the Unity engine, which cannot run here: no rendering, physics, sound output or animation
// playback, only the state that the scripts set and read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material _material;

        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; }
        public int sortingOrder { get; set; }
        public Material material => _material ??= new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1, 1, 1);
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
        public Vector2 mainTextureScale { get; set; }
        public Vector2 mainTextureOffset { get; set; }
    }

    /// <summary>
    /// A blank placeholder for a picture, known by its name.
    /// </summary>
    public class Sprite : Object
    {
    }

    /// <summary>
    /// A blank placeholder for a sound, known by its name.
    /// </summary>
    public class AudioClip : Object
    {
    }

    public class BoxCollider2D : Behaviour
    {
    }

    /// <summary>
    /// An orthographic camera at the origin whose screen units are world units.
    /// </summary>
    public class Camera : Behaviour
    {
        public static Camera main { get; } = new Camera();

        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    /// <summary>
    /// Keeps its parameters and the state that was last played; it plays nothing by itself.
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        public string stateName { get; private set; }
        public float normalizedTime { get; private set; }

        public void SetFloat(string name, float value) => _floats[name] = value;
        public float GetFloat(string name) => _floats.GetValueOrDefault(name);
        public void SetBool(string name, bool value) => _bools[name] = value;
        public bool GetBool(string name) => _bools.GetValueOrDefault(name);

        public void Play(string stateName, int layer, float normalizedTime)
        {
            this.stateName = stateName;
            this.normalizedTime = normalizedTime;
        }
    }

    /// <summary>
    /// Keeps what it was told to play; the last one-shot clip stays so that it can be seen.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        public AudioClip lastOneShotClip { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => lastOneShotClip = clip;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}
