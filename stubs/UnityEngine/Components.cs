// Stand-in for Unity's built-in components: Camera (orthographic, with screen/world mapping),
// Physics.Raycast against 3D box colliders, Physics2D.OverlapAreaAll against 2D collider bounds,
// Animator (a clip lasts one second of scaled time), AudioSource (prints what it plays),
// SpriteRenderer, Sprite, Texture2D, TextMesh. Nothing is drawn: art is blank placeholders.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public enum TransparencySortMode { Default, Perspective, Orthographic }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public TransparencySortMode transparencySortMode;

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        /// <summary>
        /// Always maps as an orthographic camera: the view spans orthographicSize on each side of
        /// centre vertically, and that times the screen aspect horizontally, and every ray points
        /// along the camera's forward axis. Unity uses the camera's projection, and a camera is
        /// perspective unless it is set to orthographic.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p)
        {
            float lx = (p.x / Screen.width - 0.5f) * 2f * HalfWidth;
            float ly = (p.y / Screen.height - 0.5f) * 2f * orthographicSize;
            Quaternion r = transform.rotation;
            Vector3 origin = transform.position + r * new Vector3(lx, ly, 0);
            return new Ray(origin, r * Vector3.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            return new Vector3((local.x / (2f * HalfWidth) + 0.5f) * Screen.width, (local.y / (2f * orthographicSize) + 0.5f) * Screen.height, local.z);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public override Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(size, Abs(transform.lossyScale))); } }

        internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        /// <summary>The nearest enabled 3D collider of an active object that the ray enters.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float best = float.MaxValue;
            foreach (GameObject go in Engine.objects)
            {
                if (!go.activeInHierarchy) continue;
                Collider c = go.GetComponent<Collider>();
                if (c == null || !c.enabled) continue;
                float d;
                if (Enter(ray, c.bounds, out d) && d < best)
                {
                    best = d;
                    hit.collider = c;
                    hit.distance = d;
                }
            }
            return hit.collider != null;
        }

        static bool Enter(Ray ray, Bounds b, out float distance)
        {
            float tmin = float.MinValue, tmax = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { b.min.x, b.min.y, b.min.z };
            float[] hi = { b.max.x, b.max.y, b.max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-6f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) { distance = 0; return false; }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            // A ray that starts inside a box gives a hit at distance 0 in this stub, while Unity's
            // Raycast does not report colliders that contain the ray's origin.
            distance = Math.Max(tmin, 0);
            return tmax >= Math.Max(tmin, 0);
        }
    }

    public class Collider2D : Behaviour
    {
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        public override Bounds bounds
        {
            get
            {
                Vector3 s = BoxCollider.Abs(transform.lossyScale);
                // A circle is reduced to the square around it, so OverlapAreaAll can report a
                // circle when only a corner of that square touches the area, unlike Unity, which
                // tests the circle itself.
                float r = radius * Math.Max(s.x, s.y);
                return new Bounds(new Vector3(transform.position.x, transform.position.y, 0), new Vector3(2 * r, 2 * r, 0));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public override Bounds bounds
        {
            get
            {
                Vector3 s = BoxCollider.Abs(transform.lossyScale);
                return new Bounds(new Vector3(transform.position.x, transform.position.y, 0), new Vector3(size.x * s.x, size.y * s.y, 0));
            }
        }
    }

    public static class Physics2D
    {
        /// <summary>Every enabled 2D collider of an active object whose bounds overlap the area.</summary>
        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB)
        {
            float x0 = Math.Min(pointA.x, pointB.x), x1 = Math.Max(pointA.x, pointB.x);
            float y0 = Math.Min(pointA.y, pointB.y), y1 = Math.Max(pointA.y, pointB.y);
            List<Collider2D> found = new List<Collider2D>();
            foreach (GameObject go in Engine.objects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.ComponentsArray())
                {
                    Collider2D col = c as Collider2D;
                    if (col == null || !col.enabled) continue;
                    Bounds b = col.bounds;
                    if (b.max.x > x0 && b.min.x < x1 && b.max.y > y0 && b.min.y < y1) found.Add(col);
                }
            }
            return found.ToArray();
        }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    /// <summary>Play restarts a clip; its normalizedTime grows with scaled time, a clip lasting one second.</summary>
    public class Animator : Behaviour
    {
        float startedAt;
        public string currentClip;

        public void Play(string stateName, int layer, float normalizedTime)
        {
            currentClip = stateName;
            startedAt = Time.time - normalizedTime;
        }

        internal void Rebind() { startedAt = Time.time; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo info = new AnimatorStateInfo();
            info.normalizedTime = Time.time - startedAt;
            return info;
        }

        /// <summary>
        /// Always false in this stub, while Unity reports true while a transition between states is
        /// under way.
        /// </summary>
        public bool IsInTransition(int layerIndex) { return false; }
    }

    public class AudioClip : Object
    {
        public float length = 1f;

        public AudioClip(string name) { this.name = name; }
    }

    /// <summary>Plays for a clip's length of unscaled time and prints the sound the device makes.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float endsAt = -1f;

        public bool isPlaying { get { return Time.unscaledTime < endsAt; } }

        public void Play()
        {
            Engine.Print("sound: " + (clip != null ? clip.name : name));
            endsAt = Time.unscaledTime + (clip != null ? clip.length : 1f);
        }

        public void PlayOneShot(AudioClip c)
        {
            if (c == null) return;
            Engine.Print("sound: " + c.name);
            endsAt = Math.Max(endsAt, Time.unscaledTime + c.length);
        }

        public void Stop() { endsAt = -1f; }
    }

    public class Texture2D : Object
    {
        public int width, height;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;
        public float pixelsPerUnit = 100f;

        /// <summary>
        /// Bounds are centred on zero whatever the pivot, while in Unity the centre moves with the
        /// sprite's pivot.
        /// </summary>
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0)); } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite s = new Sprite();
            s.texture = texture;
            s.rect = rect;
            s.pivot = pivot;
            s.name = texture != null ? texture.name : "sprite";
            return s;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public int sortingOrder;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
    }
}
