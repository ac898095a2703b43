// Stand-in for Unity's UnityEngine sound, animation and drawing components: they keep and give back their state and
// advance their time each frame; nothing is heard or drawn. Not Unity's code: written from what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
        {
            return new AudioClip { name = name, length = lengthSamples / (float)frequency };
        }

        internal static AudioClip FromWav(string path)
        {
            using (BinaryReader r = new BinaryReader(File.OpenRead(path)))
            {
                if (new string(r.ReadChars(4)) != "RIFF") return null;
                r.ReadBytes(8);
                int byteRate = 0;
                while (r.BaseStream.Position + 8 <= r.BaseStream.Length)
                {
                    string id = new string(r.ReadChars(4));
                    int size = r.ReadInt32();
                    if (id == "data" && byteRate > 0)
                        return new AudioClip { name = Path.GetFileNameWithoutExtension(path), length = size / (float)byteRate };
                    if (id == "fmt ") { r.ReadBytes(8); byteRate = r.ReadInt32(); size -= 12; }
                    r.BaseStream.Position += size + (size & 1);
                }
                return null;
            }
        }
    }

    public static class Resources
    {
        /// <summary>Loads an AudioClip from a WAV file at a path under the project folder (the parent of Application.dataPath).</summary>
        public static Object LoadAssetAtPath(string assetPath, Type type)
        {
            string path = Path.Combine(Path.GetDirectoryName(Application.dataPath), assetPath);
            // Any type other than AudioClip gives null here, unlike Unity's editor loader, which
            // loads assets of any type at the path.
            return type == typeof(AudioClip) && File.Exists(path) ? AudioClip.FromWav(path) : null;
        }
    }

    public class AudioSource : Behaviour
    {
        private float volumeLevel = 1f;
        public AudioClip clip;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool bypassEffects;
        public int priority = 128;
        public float time;

        public float volume { get { return volumeLevel; } set { volumeLevel = Mathf.Clamp(value, 0f, 1f); } }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            time = 0;
            isPlaying = clip != null;
        }

        public void Stop()
        {
            time = 0;
            isPlaying = false;
        }

        internal void Advance(float dt)
        {
            if (!isPlaying || clip == null) return;
            time += dt;
            if (time < clip.length) return;
            if (loop && clip.length > 0) time %= clip.length;
            else Stop();
        }
    }

    public class AudioListener : Behaviour { }

    public class Camera : Behaviour
    {
        public static Camera mainCamera
        {
            get
            {
                foreach (Camera c in Host.Components<Camera>())
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }
    }

    public enum PlayMode { StopSameLayer, StopAll }

    public enum WrapMode { Default, Once, Loop }

    public class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode;
    }

    public class AnimationState
    {
        public AnimationClip clip { get; private set; }
        public string name { get; private set; }
        public bool enabled;
        public float weight;
        public float speed = 1f;
        public float time;

        public float length { get { return clip.length; } }

        internal AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; }
    }

    /// <summary>All states play in one layer.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        private readonly List<AnimationState> states = new List<AnimationState>();
        public AnimationClip clip;

        public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }

        public void AddClip(AnimationClip clip, string newName) { states.Add(new AnimationState(clip, newName)); }

        public AnimationClip GetClip(string name)
        {
            AnimationState state = this[name];
            return state == null ? null : state.clip;
        }

        public bool Play() { return clip != null && Play(clip.name); }

        public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
        {
            AnimationState state = this[animation];
            if (state == null) return false;
            Stop();
            state.enabled = true;
            state.weight = 1;
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState s in states)
            {
                s.enabled = false;
                s.time = 0;
                s.weight = 0;
            }
        }

        public IEnumerator GetEnumerator() { return states.GetEnumerator(); }

        internal void Advance(float dt)
        {
            foreach (AnimationState s in states)
            {
                if (!s.enabled) continue;
                s.time += dt * s.speed;
                if (s.clip.wrapMode == WrapMode.Loop && s.length > 0) s.time %= s.length;
                else if (s.time >= s.length) { s.enabled = false; s.time = 0; }
            }
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public void SetFloat(string propertyName, float value) { values[propertyName] = value; }
        public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
        public void SetVector(string propertyName, Vector4 vector) { values[propertyName] = vector; }
        public Vector4 GetVector(string propertyName) { return Get(propertyName, new Vector4()); }
        public void SetColor(string propertyName, Color color) { values[propertyName] = color; }
        public Color GetColor(string propertyName) { return Get(propertyName, Color.white); }

        private T Get<T>(string propertyName, T unset)
        {
            object value;
            return values.TryGetValue(propertyName, out value) ? (T)value : unset;
        }
    }

    public class Renderer : Component
    {
        /// <summary>
        /// Reading material returns this one Material every time, unlike Unity, which copies the
        /// shared material for the renderer on first access.
        /// </summary>
        public Material material = new Material();

        internal override Component Clone()
        {
            Renderer copy = (Renderer)base.Clone();
            copy.material = new Material();
            copy.material.color = material.color;
            return copy;
        }
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        private Vector3[] positions = new Vector3[0];

        public Color startColor { get; private set; }
        public Color endColor { get; private set; }
        public float startWidth { get; private set; }
        public float endWidth { get; private set; }
        public int positionCount { get { return positions.Length; } }

        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// particleCount only grows with Emit, and Stop leaves it as it is, since no particle ever
        /// dies here. In Unity, particles expire after their lifetime.
        /// </summary>
        public int particleCount { get; private set; }
        public bool isStopped { get; private set; }

        public void Emit(int count) { particleCount += count; }
        public void Stop() { isStopped = true; }
    }
}
