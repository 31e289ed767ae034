// Stand-in for the Unity engine (UnityEngine): camera, sound, particles, renderers and assets, as state only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A plain screen mapping: one world unit a pixel across the camera's view, the screen's
    /// centre on the camera's axis.</summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// This is a fixed 1.6 that ignores Screen.width and Screen.height, unlike Unity, whose
        /// default aspect follows the screen's size.
        /// </summary>
        public float aspect = 1.6f;
        public float farClipPlane = 1000;
        float[] cullDistances = new float[32];

        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        /// <summary>Copied in and out, as in Unity.</summary>
        public float[] layerCullDistances
        {
            get { return (float[])cullDistances.Clone(); }
            set { cullDistances = (float[])value.Clone(); }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(v.x + pixelWidth / 2f, v.y + pixelHeight / 2f, v.z);
        }

        public Ray ScreenPointToRay(Vector3 position) =>
            new Ray(transform.position + transform.rotation * new Vector3(position.x - pixelWidth / 2f, position.y - pixelHeight / 2f, 0), transform.forward);
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool mute;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play only sets the flag, so no sound plays and isPlaying stays true until Stop; Unity
        /// clears it when a non-looping clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        public float startSpeed = 5;
        public float startLifetime = 5;
        public float emissionRate = 10;
        public int maxParticles = 1000;
        public bool isPlaying { get; private set; }
        public bool isStopped => !isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>(), offsets = new Dictionary<string, Vector2>();

        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 GetTextureScale(string property) => scales.TryGetValue(property, out Vector2 v) ? v : Vector2.one;
        public void SetTextureScale(string property, Vector2 scale) => scales[property] = scale;
        public Vector2 GetTextureOffset(string property) => offsets.TryGetValue(property, out Vector2 v) ? v : Vector2.zero;
        public void SetTextureOffset(string property, Vector2 offset) => offsets[property] = offset;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        /// <summary>
        /// This is one plain shared array, whereas Unity's materials getter returns a new array of
        /// per-renderer material copies on each read.
        /// </summary>
        public Material[] materials = new Material[0];
        public bool isPartOfStaticBatch { get; internal set; }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public float speed = 1;
        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public enum LightShadows
    {
        None, Hard, Soft,
    }

    public class Light : Behaviour
    {
    }

    public static class StaticBatchingUtility
    {
        /// <summary>Marks the renderers under the root as one static batch.</summary>
        public static void Combine(GameObject staticBatchRoot)
        {
            Renderer[] renderers = staticBatchRoot.GetComponentsInChildren<Renderer>();
            foreach (Renderer r in renderers)
            {
                r.isPartOfStaticBatch = true;
            }
            Debug.Log("StaticBatchingUtility.Combine " + staticBatchRoot.name + ": " + renderers.Length + " renderers");
        }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// Every sprite reports 100 by 100 pixels unless set, while Unity gives the area the sprite
        /// takes on its texture.
        /// </summary>
        public Rect rect = new Rect(0, 0, 100, 100);
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }
}
