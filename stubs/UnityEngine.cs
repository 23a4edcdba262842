// A stand-in for the Unity engine and TextMeshPro, not Unity: only what the scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    /// <summary>
    /// Removes the object from the scene at once; Unity destroys it only after the current Update
    /// loop.
    /// </summary>
    public class Object { public static void Destroy(GameObject obj) => Engine.scene.Remove(obj); }

    public class GameObject : Object {
        public string tag;
        public int layer;
        public Transform transform = new Transform();
        internal List<Component> components = new();

        public GameObject() {
            transform.gameObject = this;
            Engine.scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new() {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        /// <summary>
        /// Transform is not in components, so GetComponent&lt;Transform&gt;() gives null here,
        /// unlike Unity.
        /// </summary>
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component { }

    public class Transform : Component {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
    }

    public class Camera : Component {
        public float orthographicSize = 5;

        public Vector3 WorldToScreenPoint(Vector3 p) =>
            (p - transform.position) * (Screen.height / (2 * orthographicSize)) + new Vector3(Screen.width / 2f, Screen.height / 2f);
    }

    public class Animator : Component {
        Dictionary<string, bool> bools = new();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component {
        public Vector2 velocity;
        /// <summary>
        /// Force mode ignores mass, as if it were 1, and scales by the fixed deltaTime; Unity
        /// divides by the body's mass.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += mode == ForceMode2D.Impulse ? force : force * Time.deltaTime;
    }

    /// <summary>
    /// Unity's Collider2D is abstract with no size; here it is used directly as a box.
    /// </summary>
    public class Collider2D : Component { public Vector2 size = new Vector2(1, 1); }

    public class Collision2D { public ContactPoint2D[] contacts; }

    public struct ContactPoint2D { public Collider2D collider; }

    public struct RaycastHit2D { public Collider2D collider; public float distance; }

    public static class Physics2D {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
            var hit = new RaycastHit2D();
            foreach (var box in Engine.Find<Collider2D>().Where(b => (layerMask >> b.gameObject.layer & 1) == 1)) {
                var (x0, x1) = Span(origin.x, direction.x, box.transform.position.x, box.size.x / 2);
                var (y0, y1) = Span(origin.y, direction.y, box.transform.position.y, box.size.y / 2);
                float near = Math.Max(0, Math.Max(x0, y0));
                if (near <= Math.Min(distance, Math.Min(x1, y1)) && (hit.collider == null || near < hit.distance))
                    hit = new RaycastHit2D { collider = box, distance = near };
            }
            return hit;
        }

        // Where along the ray it is within the box on one axis.
        static (float, float) Span(float origin, float direction, float centre, float half) {
            if (direction == 0) return Mathf.Abs(origin - centre) > half ? (1, 0) : (0, float.MaxValue);
            float t0 = (centre - half - origin) / direction, t1 = (centre + half - origin) / direction;
            return (Math.Min(t0, t1), Math.Max(t0, t1));
        }
    }

    public struct LayerMask {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct Vector2 {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float magnitude => MathF.Sqrt(x * x + y * y);
        public static Vector2 ClampMagnitude(Vector2 v, float max) => v.magnitude > max ? v * (max / v.magnitude) : v;
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);
        public static Vector2 operator *(float f, Vector2 v) => v * f;
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
    }

    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        /// <summary>
        /// A zero vector gives NaN here, where Unity returns a zero vector.
        /// </summary>
        public Vector3 normalized => this * (1 / MathF.Sqrt(x * x + y * y + z * z));
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
        public static Vector3 operator -(Vector3 v) => v * -1;
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Rect {
        public float xMin, yMin, xMax, yMax;
        public Rect(float x, float y, float width, float height) { xMin = x; yMin = y; xMax = x + width; yMax = y + height; }
    }

    public static class Mathf {
        public static float Abs(float f) => Math.Abs(f);
        public static float Sign(float f) => f < 0 ? -1 : 1;
    }

    public static class Screen { public static int width = 800, height = 600; }

    /// <summary>
    /// Fixed at 1/60 s, where Unity measures each frame.
    /// </summary>
    public static class Time { public static float deltaTime = 1 / 60f; }

    public enum KeyCode { A, D, W }

    public static class Input {
        public static bool GetKey(KeyCode key) => Engine.keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => GetKey(key) && !Engine.lastKeys.Contains(key);
    }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    /// <summary>
    /// Does nothing here; Unity adds the named component.
    /// </summary>
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    // Not Unity's API: the host's player loop over the live scene.
    public static class Engine {
        public static List<GameObject> scene = new List<GameObject>();
        internal static KeyCode[] keys = { }, lastKeys = { };
        static HashSet<(Collider2D, Collider2D)> touching = new();
        static HashSet<Component> started = new();

        internal static List<T> Find<T>() => scene.Select(o => o.GetComponent<T>()).Where(c => c != null).ToList();

        // Calls a script method by name, private ones too; Start only once per component.
        static void Call(GameObject obj, string method, params object[] args) {
            foreach (var c in obj.components.ToArray().Where(c => scene.Contains(obj) && (method != "Start" || started.Add(c))))
                c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, args);
        }

        // How deep two boxes overlap on each axis: 0 where they touch, below 0 apart.
        static Vector3 Overlap(Collider2D a, Collider2D b) {
            Vector3 d = a.transform.position - b.transform.position;
            return new Vector3((a.size.x + b.size.x) / 2 - Mathf.Abs(d.x), (a.size.y + b.size.y) / 2 - Mathf.Abs(d.y));
        }

        public static void Frame(params KeyCode[] held) {
            lastKeys = keys;
            keys = held;
            foreach (var obj in scene.ToArray()) {
                Call(obj, "Start");
                Call(obj, "Update");
            }
            var boxes = Find<Collider2D>();
            foreach (var body in Find<Rigidbody2D>()) {
                body.velocity.y -= 9.81f * Time.deltaTime;
                Transform t = body.transform;
                t.position += (Vector3)(body.velocity * Time.deltaTime);
                var box = body.GetComponent<Collider2D>();
                foreach (var solid in boxes.Where(s => box != null && s.GetComponent<Rigidbody2D>() == null)) {
                    Vector3 o = Overlap(box, solid), d = t.position - solid.transform.position;
                    if (o.x <= 0 || o.y <= 0) continue;
                    if (o.x < o.y) {
                        t.position.x += Mathf.Sign(d.x) * o.x;
                        body.velocity.x = 0;
                    } else {
                        t.position.y += Mathf.Sign(d.y) * o.y;
                        body.velocity.y = 0;
                    }
                }
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (var a in boxes)
                foreach (var b in boxes) {
                    Vector3 o = Overlap(a, b);
                    // Any two overlapping or touching colliders get the message, even two without
                    // a Rigidbody2D, which Unity never reports.
                    if (a != b && o.x > -0.001f && o.y > -0.001f && now.Add((a, b)) && !touching.Contains((a, b)))
                        Call(a.gameObject, "OnCollisionEnter2D", new Collision2D { contacts = new[] { new ContactPoint2D { collider = b } } });
                }
            touching = now;
        }
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        public static Dictionary<int, Action> builders = new();

        public static void LoadScene(int sceneBuildIndex) {
            // Clears and rebuilds the scene at once, inside the calling frame; Unity loads the
            // scene on the next frame.
            Engine.scene.Clear();
            builders[sceneBuildIndex]();
        }
    }
}

namespace TMPro {
    public class TextMeshProUGUI : UnityEngine.Component { public string text; }
}
