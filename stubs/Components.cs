// Stand-in for the Unity engine's built-in components: Camera, colliders and raycasts, sound,
// particles, animation and renderers. Art and sound are absent, so each component that shows or
// sounds prints one line when it acts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f, farClipPlane = 1000f;

        public static Camera main
        {
            get
            {
                return Engine.AllObjects().Where(g => g.activeInHierarchy && g.tag == "MainCamera")
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        public float aspect { get { return (float)Engine.ScreenWidth / Engine.ScreenHeight; } }

        public Matrix4x4 projectionMatrix
        {
            get
            {
                float depth = farClipPlane - nearClipPlane;
                return new Matrix4x4 { m00 = 1f / (aspect * orthographicSize), m11 = 1f / orthographicSize, m22 = -2f / depth, m23 = -(farClipPlane + nearClipPlane) / depth, m33 = 1f };
            }
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 p = transform.position;
            // Ignores the camera's rotation and its orthographic flag, mapping as an unrotated
            // orthographic camera looking along +z, where Unity uses the camera's full view and
            // projection.
            return new Vector3(p.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2 * orthographicSize, p.z + v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            return ViewportToWorldPoint(new Vector3(s.x / Engine.ScreenWidth, s.y / Engine.ScreenHeight, s.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 p = transform.position;
            return new Vector3(((w.x - p.x) / (2 * orthographicSize * aspect) + 0.5f) * Engine.ScreenWidth,
                ((w.y - p.y) / (2 * orthographicSize) + 0.5f) * Engine.ScreenHeight, w.z - p.z);
        }

        /// <summary>The camera looks along +z.</summary>
        public Ray ScreenPointToRay(Vector3 s)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane)), new Vector3(0, 0, 1));
        }
    }

    public class Collider : Behaviour { }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);
    }

    public struct RaycastHit
    {
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Collider collider { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Collider2D collider { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>The nearest enabled box of an active object that the ray (along +z) enters.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = new RaycastHit();
            float best = float.MaxValue;
            foreach (BoxCollider c in Colliders<BoxCollider>())
            {
                Vector3 centre = c.transform.TransformPoint(c.center);
                Vector3 half = Vector3.Scale(c.transform.lossyScale, c.size) / 2;
                // The box's rotation is ignored, and a ray that starts inside a box hits it at
                // distance 0, whereas Unity skips colliders that contain the ray's origin.
                float d = Math.Max(0, centre.z - Math.Abs(half.z) - ray.origin.z);
                if (Math.Abs(ray.origin.x - centre.x) <= Math.Abs(half.x) && Math.Abs(ray.origin.y - centre.y) <= Math.Abs(half.y)
                    && centre.z + Math.Abs(half.z) >= ray.origin.z && d <= maxDistance && d < best)
                {
                    best = d;
                    hit = new RaycastHit { collider = c };
                }
            }
            return hit.collider != null;
        }

        internal static IEnumerable<T> Colliders<T>() where T : Behaviour
        {
            return Engine.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).Where(c => c.enabled);
        }
    }

    public static class Physics2D
    {
        /// <summary>With a zero direction: the box collider that contains the point.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            // The direction is never read, so a non-zero one still tests only the origin, unlike
            // Unity, which casts along it.
            foreach (BoxCollider2D c in Physics.Colliders<BoxCollider2D>().Reverse())
            {
                Vector3 centre = c.transform.TransformPoint(c.offset);
                Vector3 scale = c.transform.lossyScale;
                if (Math.Abs(origin.x - centre.x) <= Math.Abs(scale.x * c.size.x) / 2 && Math.Abs(origin.y - centre.y) <= Math.Abs(scale.y * c.size.y) / 2)
                    return new RaycastHit2D { collider = c };
            }
            return new RaycastHit2D();
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;

        string Pitch() { return Math.Abs(pitch - 1f) < 1e-4f ? "" : " at pitch " + pitch.ToString("0.##"); }

        public void Play() { Engine.Print("sound", this, "play" + Pitch()); }
        /// <summary>
        /// The clip argument is ignored; Unity plays that clip.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { Engine.Print("sound", this, "play one shot" + Pitch()); }
        public void PlayDelayed(float delay) { Engine.Print("sound", this, "play after " + delay.ToString("0.##") + " s" + Pitch()); }
    }

    public class ParticleSystem : Component
    {
        public float playbackSpeed = 1f;

        public void Play()
        {
            Engine.Print("particles", this, "play" + (Math.Abs(playbackSpeed - 1f) < 1e-4f ? "" : " at speed " + playbackSpeed.ToString("0.##")));
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        void Set(string name, object value)
        {
            parameters[name] = value;
            Engine.Print("animator", this, name + " = " + value.ToString().ToLowerInvariant());
        }

        object Get(string name, object defaultValue)
        {
            object value;
            return parameters.TryGetValue(name, out value) ? value : defaultValue;
        }

        public void SetBool(string name, bool value) { Set(name, value); }
        public void SetInteger(string name, int value) { Set(name, value); }
        public bool GetBool(string name) { return (bool)Get(name, false); }
        public int GetInteger(string name) { return (int)Get(name, 0); }
    }

    public class AnimationState
    {
        public float time;
        public float speed = 1f;
        public float length;
    }

    /// <summary>Clips are absent; a state's length is what the host gives it.</summary>
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        AnimationState playing;
        float startedAt;

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                // Any unknown name gets a new empty state here, where Unity gives null.
                if (!states.TryGetValue(name, out state))
                    states[name] = state = new AnimationState();
                return state;
            }
        }

        public bool isPlaying
        {
            get { return playing != null && playing.time + (Time.time - startedAt) * playing.speed < playing.length; }
        }

        public bool Play(string name)
        {
            playing = this[name];
            startedAt = Time.time;
            Engine.Print("animation", this, "play " + name);
            // Always true here; Unity returns false when no such clip exists.
            return true;
        }

        public void Stop()
        {
            if (playing != null)
                playing.time = 0;
            playing = null;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class MeshRenderer : Renderer { }

    public class Texture2D : Object { }

    public class Sprite : Object
    {
        public Texture2D texture;
    }
}
