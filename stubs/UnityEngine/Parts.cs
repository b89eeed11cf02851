/*
 * Stand-in for the Unity engine (not Unity itself): the camera, audio, and the drawing-only parts
 * (renderers, materials, particles, texts, animators, legacy animation), which keep the values set
 * on them and draw nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera of an active object.</summary>
        public static Camera main => Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Camera>()).FirstOrDefault(c => c.enabled);
    }

    public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public AudioDataLoadState loadState { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }

        public bool LoadAudioData()
        {
            loadState = AudioDataLoadState.Loaded;
            return true;
        }
    }

    /// <summary>Plays from Play or PlayDelayed until Stop or until the clip has run out; a looping source goes on.</summary>
    public class AudioSource : Behaviour
    {
        float endsAt;
        bool playing;

        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        public bool mute { get; set; }

        public float time { get; set; }

        public bool isPlaying => playing && (loop || Time.time < endsAt);

        public void Play() => PlayDelayed(0);

        public void PlayDelayed(float delay)
        {
            playing = true;
            endsAt = Time.time + delay + clip.length - time;
        }

        public void Stop()
        {
            playing = false;
            time = 0;
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name yields a new shader, while Unity's Find returns null for a shader it does not
        /// know.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Material(Shader shader) => this.shader = shader;

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            color = source.color;
        }

        public Color color { get; set; } = Color.white;

        public Shader shader { get; set; }
    }

    public class Renderer : Component
    {
        Material instance;

        public Material sharedMaterial { get; set; }

        /// <summary>This renderer's own copy of its material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (instance == null || instance != sharedMaterial) sharedMaterial = instance = new Material(sharedMaterial);
                return instance;
            }
        }

        public Material[] materials => new[] { material };

        internal override Component CloneFor(GameObject owner)
        {
            var copy = (Renderer)base.CloneFor(owner);
            copy.instance = null;
            return copy;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    public class CanvasRenderer : Component
    {
        float alpha = 1;

        public void SetAlpha(float alpha) => this.alpha = alpha;

        public float GetAlpha() => alpha;
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
    }

    public class Font : Object
    {
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public bool enableEmission { get; set; } = true;

        /// <summary>
        /// Only this system starts, and Stop below likewise touches only this one, while Unity's
        /// parameterless Play and Stop also reach the child systems.
        /// </summary>
        public void Play() => isPlaying = true;

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem system in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }) system.Play();
        }

        public void Stop() => isPlaying = false;
    }

    public class Animator : Behaviour
    {
        public string lastTrigger { get; private set; }

        public void SetTrigger(string name) => lastTrigger = name;
    }

    public enum WrapMode { PingPong = 4 }

    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value) : this()
        {
            this.time = time;
            this.value = value;
        }
    }

    public class AnimationCurve
    {
        readonly List<Keyframe> keys = new List<Keyframe>();

        public Keyframe this[int index] => keys[index];

        /// <summary>Keys stay sorted by time; returns the new key's index.</summary>
        public int AddKey(float time, float value) => MoveKey(-1, new Keyframe(time, value));

        /// <summary>
        /// AddKey passes index -1 here; a key at the same time as an existing one is put ahead of
        /// it, while Unity's AddKey refuses such a key and returns -1.
        /// </summary>
        public int MoveKey(int index, Keyframe key)
        {
            if (index >= 0) keys.RemoveAt(index);
            int moved = keys.Count(k => k.time < key.time);
            keys.Insert(moved, key);
            return moved;
        }
    }

    public class AnimationClip : Object
    {
        public AnimationClip() => name = "";

        public bool legacy { get; set; }

        public WrapMode wrapMode { get; set; }

        /// <summary>
        /// The curve is ignored, so a clip carries no animated properties and playing it moves
        /// nothing.
        /// </summary>
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) { }
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();

        public string playing { get; private set; }

        public void AddClip(AnimationClip clip, string newName) => clips[newName] = clip;

        public bool Play(string animation)
        {
            playing = clips.ContainsKey(animation) ? animation : null;
            return playing != null;
        }
    }
}
