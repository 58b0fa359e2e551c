// A plain stand-in for Unity's cameras, sound, animation, meshes, lines and effects, written for this project: not Unity.
// Nothing is rendered or heard: what is played is kept in Engine.Heard, the rest is plain data.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The first active camera tagged MainCamera
        public static Camera main
        {
            get
            {
                foreach (Camera c in Engine.Live<Camera>())
                    if (c.gameObject.tag == "MainCamera" && Engine.Awake(c))
                        return c;
                return null;
            }
        }

        public int pixelWidth { get { return Engine.ScreenWidth; } }
        public int pixelHeight { get { return Engine.ScreenHeight; } }
    }

    public class AudioClip : Object
    {
        public float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, rolloffFactor = 1f;
        [NonSerialized] float endTime = -1f;

        /// <summary>
        /// Ends after the clip's length, ignoring pitch, unlike Unity, where pitch changes the
        /// playback speed and so how long the clip plays.
        /// </summary>
        public bool isPlaying { get { return Time.time < endTime; } }

        public void Play()
        {
            if (clip == null)
                return;
            endTime = Time.time + clip.length;
            Engine.Heard.Add(new Heard { Clip = clip.name, Source = gameObject.name });
        }

        public void Stop() { endTime = -1f; }
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        [NonSerialized] float endTime = -1f;

        public bool isPlaying { get { return Time.time < endTime; } }

        /// <summary>
        /// Returns nothing, unlike Unity's Animation.Play, which returns whether it started.
        /// </summary>
        public void Play() { endTime = Time.time + (clip == null ? 0f : clip.length); }
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Material : Object
    {
        public Color color;

        // Every material here is a plain coloured one
        public bool HasProperty(string propertyName) { return propertyName == "_Color"; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = new Material[0];

        // The first of its materials
        public Material material
        {
            // Returns the first material itself, unlike Unity, whose getter gives this renderer
            // its own copy of the material.
            get { return materials.Length > 0 ? materials[0] : null; }
            set { materials = new[] { value }; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Mesh : Object
    {
        public Vector3[] vertices, normals;
        public Vector2[] uv;
        public int[] triangles;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class LineRenderer : Renderer
    {
        public bool useWorldSpace = true;
        public float startWidth, endWidth;
        public Vector3[] positions = new Vector3[0];

        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;
        // When the trail's points were laid: one each frame the object moved, each gone after time seconds
        [NonSerialized] readonly List<float> laid = new List<float>();
        [NonSerialized] Vector3 last;

        public int positionCount { get { return laid.Count; } }

        internal void Lay()
        {
            laid.RemoveAll(t => t <= Time.time - time);
            if ((transform.position - last).sqrMagnitude > 0)
                laid.Add(Time.time);
            last = transform.position;
        }
    }

    public class Light : Behaviour
    {
        public bool attenuate;
        public Color color;
        public float intensity = 1f;
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true;
        public Vector3 worldVelocity;
    }
}
