// Stand-in for the Unity engine: a plain host for the scripts, with only the members they call.
// Objects and components with their messages (by name, as the engine sends them), Invoke, coroutines,
// a frame driver that advances time, UI text and images, scene loading and prefs kept in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public struct Vector3 {
        public float x, y, z;
        public Vector3(float _x, float _y, float _z) { x = _x; y = _y; z = _z; }
        public static float Distance(Vector3 _a, Vector3 _b) =>
            (float)Math.Sqrt((_a.x - _b.x) * (_a.x - _b.x) + (_a.y - _b.y) * (_a.y - _b.y) + (_a.z - _b.z) * (_a.z - _b.z));
    }

    public struct Quaternion {
        public Vector3 eulerAngles;
        public static Quaternion Euler(float _x, float _y, float _z) => new Quaternion { eulerAngles = new Vector3(_x, _y, _z) };
    }

    public struct Color {
        public float r, g, b, a;
        public Color(float _r, float _g, float _b, float _a = 1) { r = _r; g = _g; b = _b; a = _a; }
        public static readonly Color white = new Color(1, 1, 1);
    }

    public static class Mathf {
        public static float Floor(float _f) => (float)Math.Floor(_f);
        public static float PingPong(float _t, float _length) => _length - Math.Abs(_t % (2 * _length) - _length);
    }

    public static class Time {
        public static float time, deltaTime;
    }

    public static class Debug {
        public static void Log(object _message) => Console.WriteLine(_message);
    }

    /// <summary>Saved prefs, kept in memory for the run.</summary>
    public static class PlayerPrefs {
        static readonly Dictionary<string, object> store = new Dictionary<string, object>();
        public static int GetInt(string _key) => store.TryGetValue(_key, out object _v) ? (int)_v : 0;
        public static string GetString(string _key) => store.TryGetValue(_key, out object _v) ? (string)_v : "";
        public static void SetInt(string _key, int _value) => store[_key] = _value;
        public static void SetString(string _key, string _value) => store[_key] = _value;
        public static void DeleteAll() => store.Clear();
    }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string _header) { } }
    public class HideInInspector : Attribute { }
    public class Sprite { }

    public class GameObject {
        public string name, tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public GameObject gameObject => this;

        public GameObject(string _name) {
            name = _name;
            transform = new Transform { gameObject = this };
            Frames.objects.Add(this);
        }

        public void SetActive(bool _value) {
            activeSelf = _value;
            Sync();
        }

        /// <summary>Sends OnEnable (Awake first, once) or OnDisable where a script's state changed.</summary>
        internal void Sync() {
            // Scripts get Awake and OnEnable only after Frames.Begin has set running, so
            // components added while the scene is built stay silent until then; Unity sends them
            // as soon as a script is added to an active object.
            bool _on = Frames.running && activeInHierarchy;
            foreach (MonoBehaviour _script in components.OfType<MonoBehaviour>().ToArray()) {
                _script.SetOn(_on);
            }
            foreach (Transform _child in transform.children.ToArray()) {
                _child.gameObject.Sync();
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new() {
            T _component = new T { gameObject = this };
            components.Add(_component);
            Sync();
            return _component;
        }

        /// <summary>
        /// A message that no script on the object has is dropped silently here, whereas Unity's
        /// default logs an error for a message with no receiver.
        /// </summary>
        public void SendMessage(string _method, object _arg = null) {
            foreach (MonoBehaviour _script in components.OfType<MonoBehaviour>().ToArray()) {
                _script.Send(_method, _arg);
            }
        }

        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string _tag) =>
            Frames.objects.FirstOrDefault(g => g.tag == _tag && g.activeInHierarchy);
    }

    public class Component {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component {
        /// <summary>
        /// Position is a plain field: moving a parent does not move its children, unlike Unity's
        /// transform hierarchy.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal readonly List<Transform> children = new List<Transform>();
        Transform mt_parent;
        public Transform parent {
            get => mt_parent;
            set { mt_parent?.children.Remove(this); mt_parent = value; value?.children.Add(this); }
        }
        public int childCount => children.Count;
    }

    public class PhysicMaterial {
        public float staticFriction = 0.6f, dynamicFriction = 0.6f;
    }

    public class Collider : Component {
        public PhysicMaterial material = new PhysicMaterial();
    }

    public class BoxCollider : Collider { }

    public class WaitForSeconds {
        internal readonly float seconds;
        public WaitForSeconds(float _seconds) { seconds = _seconds; }
    }

    public class MonoBehaviour : Component {
        internal bool on, awoken, started;

        internal void SetOn(bool _on) {
            if (on == _on) return;
            on = _on;
            if (_on && !awoken) {
                awoken = true;
                Send("Awake", null);
            }
            Send(_on ? "OnEnable" : "OnDisable", null);
        }

        /// <summary>Calls the named method, private ones too, as the engine's messages do.</summary>
        internal void Send(string _name, object _arg) {
            MethodInfo _method = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == _name && m.GetParameters().Length == (_arg == null ? 0 : 1));
            _method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, _arg == null ? null : new[] { _arg }, null);
        }

        public void Invoke(string _method, float _delay) => Frames.Later(_delay, () => Send(_method, null));

        /// <summary>Runs the routine up to its next yield; a WaitForSeconds resumes it that much later.</summary>
        public void StartCoroutine(IEnumerator _routine) {
            if (_routine.MoveNext()) {
                Frames.Later((_routine.Current as WaitForSeconds)?.seconds ?? 0, () => StartCoroutine(_routine));
            }
        }
    }

    /// <summary>
    /// The frame driver: wakes the built scene, then advances time in steps, running Start,
    /// Update, and the invokes and coroutines that have come due.
    /// </summary>
    public static class Frames {
        public const float step = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(float due, Action act)> later = new List<(float, Action)>();
        internal static bool running;

        internal static void Later(float _delay, Action _act) => later.Add((Time.time + _delay, _act));

        /// <summary>The scene is loaded: Awake and OnEnable on every active script.</summary>
        public static void Begin() {
            running = true;
            foreach (GameObject _obj in objects.ToArray()) _obj.Sync();
        }

        /// <summary>Tears the scene down: OnDisable on every script, then nothing is left.</summary>
        internal static void End() {
            running = false;
            foreach (GameObject _obj in objects.ToArray()) _obj.Sync();
            objects.Clear();
            later.Clear();
        }

        public static void Run(float _seconds) {
            for (int i = 0; i < Math.Round(_seconds / step); i++) {
                Time.deltaTime = step;
                Time.time += step;
                MonoBehaviour[] _scripts = objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray();
                foreach (MonoBehaviour _script in _scripts.Where(s => s.on && !s.started)) {
                    _script.started = true;
                    _script.Send("Start", null);
                }
                foreach (MonoBehaviour _script in _scripts.Where(s => s.on && s.started)) _script.Send("Update", null);
                foreach (var _item in later.ToArray()) {
                    if (_item.due <= Time.time + 0.0001f && later.Remove(_item)) _item.act();
                }
            }
        }
    }
}

namespace UnityEngine.UI {
    public class Text : Component { public string text = ""; }
    public class Image : Component { public Color color = Color.white; }
    public class Scrollbar : Component { }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        /// <summary>The name of the last scene loaded.</summary>
        public static string loadedScene;

        /// <summary>
        /// The old scene is torn down at once, sending OnDisable to every script, and nothing is
        /// loaded in its place; Unity loads the named scene's objects and completes the load in the
        /// next frame.
        /// </summary>
        public static void LoadScene(string _name) {
            Frames.End();
            loadedScene = _name;
        }
    }
}
