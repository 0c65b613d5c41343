// Stand-in for the Unity engine's built-in components (UnityEngine): camera, audio, renderers,
// particles and 2D physics. They keep the state the start shows; nothing is drawn or heard.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Color backgroundColor;
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
    }

    public class Sprite : Object { }

    public class AudioClip : Object
    {
        public float length = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        public float pitch = 1;
        bool playing;
        double start;

        public void Play() => PlayDelayed(0);
        public void PlayDelayed(float delay) { playing = true; start = Engine.time + delay; }
        public void Pause() => playing = false;
        public void Stop() => playing = false;
        // A clip that does not loop ends after its length.
        public bool isPlaying => playing && enabled && gameObject.activeInHierarchy && clip && (loop || Engine.time < start + clip.length);
        internal override void EnabledChanged() { if (!enabled) playing = false; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class TrailRenderer : Behaviour { }
    public class Canvas : Behaviour { }
    public class CanvasGroup : Component { public float alpha = 1; }
    public class TextMesh : Component { public string text = ""; }
    public class Rigidbody2D : Component { }

    public class ParticleSystem : Component
    {
        [SerializeField] Color m_StartColor = Color.white;
        public int emitted;
        public void Emit(int count) => emitted += count;
        public MainModule main => new MainModule { system = this };

        public struct MainModule
        {
            internal ParticleSystem system;
            public Color startColor { get => system.m_StartColor; set => system.m_StartColor = value; }
        }
    }

    public abstract class Collider2D : Behaviour
    {
        // Distance along the ray (direction of length 1) where it first meets the collider, or -1.
        internal abstract float Cast(Vector3 origin, Vector3 dir, float distance);
        internal static float Cross(Vector3 a, Vector3 b) => a.x * b.y - a.y * b.x;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override float Cast(Vector3 o, Vector3 d, float distance)
        {
            var c = transform.position;
            var s = transform.LossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            float fx = o.x - c.x, fy = o.y - c.y, b = fx * d.x + fy * d.y, k = fx * fx + fy * fy - r * r;
            if (k <= 0) return 0;
            float disc = b * b - k;
            if (disc < 0) return -1;
            float t = -b - MathF.Sqrt(disc);
            return t >= 0 && t <= distance ? t : -1;
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];

        internal override float Cast(Vector3 o, Vector3 d, float distance)
        {
            var w = points.Select(p => transform.TransformPoint(new Vector3(p.x, p.y))).ToArray();
            bool inside = false;
            float best = -1;
            var ray = d * distance;
            for (int i = 0, j = w.Length - 1; i < w.Length; j = i++)
            {
                Vector3 a = w[j], b = w[i];
                if ((a.y > o.y) != (b.y > o.y) && o.x < a.x + (o.y - a.y) * (b.x - a.x) / (b.y - a.y)) inside = !inside;
                float den = Cross(ray, b - a);
                if (den == 0) continue;
                float t = Cross(a - o, b - a) / den, u = Cross(a - o, ray) / den;
                if (t >= 0 && t <= 1 && u >= 0 && u <= 1 && (best < 0 || t * distance < best)) best = t * distance;
            }
            return inside ? 0 : best;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    public static class Physics2D
    {
        // Every enabled collider on an active object that the segment crosses or starts in,
        // nearest first.
        public static RaycastHit2D[] RaycastAll(Vector3 origin, Vector3 direction, float distance)
        {
            var m = new Vector3(direction.x, direction.y).magnitude;
            if (m == 0) return new RaycastHit2D[0];
            var d = new Vector3(direction.x / m, direction.y / m);
            return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled)
                .Select(c => new RaycastHit2D { collider = c, distance = c.Cast(origin, d, distance) })
                .Where(h => h.distance >= 0).OrderBy(h => h.distance).ToArray();
        }
    }
}
