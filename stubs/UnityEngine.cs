// Stand-in for the Unity engine (its 4.x scripting API), not the engine itself: only the members
// that the game's scripts call, plus Engine, the frame step that a host part drives. A scene of
// GameObjects with components and a transform hierarchy, the engine's messages called by name,
// coroutines, a fixed frame step, in-memory PlayerPrefs, prefabs registered by path.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public struct Vector2 {
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
}

public struct Vector3 {
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
    public static Vector3 one { get { return new Vector3(1, 1, 1); } }
    public static Vector3 up { get { return new Vector3(0, 1, 0); } }
    public static Vector3 right { get { return new Vector3(1, 0, 0); } }
    public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
    public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
    public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    public static Vector3 operator *(float d, Vector3 a) { return a * d; }
    public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
    public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
    public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
    public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
    public static float Angle(Vector3 a, Vector3 b) {
        return (float)(Math.Acos(Mathf.Clamp(Dot(a.normalized, b.normalized), -1, 1)) * Mathf.Rad2Deg);
    }
    public static Vector3 MoveTowards(Vector3 from, Vector3 to, float maxStep) {
        Vector3 d = to - from;
        return d.magnitude <= maxStep ? to : from + d.normalized * maxStep;
    }
    public override string ToString() { return string.Format("({0:0.0}, {1:0.0}, {2:0.0})", x, y, z); }
}

public struct Quaternion {
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

    static Quaternion Axis(Vector3 axis, float degrees) {
        float h = degrees * Mathf.Deg2Rad / 2, s = (float)Math.Sin(h);
        return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
    }
    /// <summary>As the engine: about z, then x, then y.</summary>
    public static Quaternion Euler(float x, float y, float z) {
        return Axis(Vector3.up, y) * Axis(Vector3.right, x) * Axis(Vector3.forward, z);
    }
    public static Quaternion Euler(Vector3 e) { return Euler(e.x, e.y, e.z); }

    /// <summary>Euler angles of Euler(x, y, z), each in [0, 360).</summary>
    public Vector3 eulerAngles { get {
        float sx = Mathf.Clamp(2 * (w * x - y * z), -1, 1);
        float ax = (float)Math.Asin(sx);
        float ay = (float)Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
        float az = (float)Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
        return new Vector3(Wrap(ax * Mathf.Rad2Deg), Wrap(ay * Mathf.Rad2Deg), Wrap(az * Mathf.Rad2Deg));
    } }
    static float Wrap(float a) { a %= 360; if (a < 0) a += 360; return a >= 359.9995f ? 0 : a; }

    public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
    public static Quaternion operator *(Quaternion a, Quaternion b) {
        return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                              a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                              a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                              a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }
    public static Vector3 operator *(Quaternion q, Vector3 v) {
        Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
        return new Vector3(r.x, r.y, r.z);
    }
    public static Quaternion Lerp(Quaternion a, Quaternion b, float t) {
        t = Mathf.Clamp01(t);
        if (a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0) b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
        Quaternion q = new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t);
        float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
        return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
    }
}

public struct Color {
    public float r, g, b, a;
    public Color(float r, float g, float b) : this(r, g, b, 1) { }
    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public static Color white { get { return new Color(1, 1, 1); } }
    public static Color red { get { return new Color(1, 0, 0); } }
    public static Color green { get { return new Color(0, 1, 0); } }
    public static Color blue { get { return new Color(0, 0, 1); } }
}

public static class Mathf {
    public const float Infinity = float.PositiveInfinity;
    public const float Deg2Rad = (float)(Math.PI / 180), Rad2Deg = (float)(180 / Math.PI);
    public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
    public static float Clamp01(float v) { return Clamp(v, 0, 1); }
    public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
    public static float MoveTowards(float from, float to, float maxStep) {
        return Math.Abs(to - from) <= maxStep ? to : from + Math.Sign(to - from) * maxStep;
    }
    public static float DeltaAngle(float from, float to) { return ((to - from) % 360 + 540) % 360 - 180; }
    public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
}

public static class Time {
    public static float fixedDeltaTime = 0.02f;
    public static float timeScale = 1f;
    public static float deltaTime = 0.02f;
}

public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
public enum KeyCode { Escape }
public enum ForceMode { Force, Impulse, VelocityChange }

public struct Touch {
    public TouchPhase phase;
    public Vector2 deltaPosition;
}

/// <summary>Touches, tilt and keys of the current frame; the host part sets them.</summary>
public static class Input {
    public static List<Touch> touches = new List<Touch>();
    public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
    public static Vector3 acceleration;
    public static int touchCount { get { return touches.Count; } }
    public static Touch GetTouch(int i) { return touches[i]; }
    public static bool GetKeyDown(KeyCode k) { return keysDown.Contains(k); }
}

public class HideInInspector : Attribute { }

public class Object {
    public virtual string name { get; set; }
    internal bool destroyed;
    internal virtual bool dead { get { return destroyed; } }
    static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.dead; }
    public static implicit operator bool(Object o) { return !IsNull(o); }
    public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || (IsNull(a) && IsNull(b)); }
    public static bool operator !=(Object a, Object b) { return !(a == b); }
    public override bool Equals(object o) { return ReferenceEquals(this, o); }
    public override int GetHashCode() { return base.GetHashCode(); }
    public override string ToString() { return name; }

    /// <summary>
    /// Only a GameObject can be copied here: any other Object fails the cast, whereas Unity also
    /// copies a component along with its object and returns the copy's component.
    /// </summary>
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
        GameObject go = ((GameObject)original).Clone(null, new Dictionary<Object, Object>());
        go.transform.position = position;
        go.transform.rotation = rotation;
        if (go.activeSelf) go.Activate();
        return go;
    }
    /// <summary>Takes effect at the end of the frame.</summary>
    public static void Destroy(Object o) { if (o) Engine.toDestroy.Add(o); }
}

public class Component : Object {
    public GameObject gameObject;
    public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
    internal override bool dead { get { return destroyed || gameObject.destroyed; } }
    public Transform transform { get { return gameObject.transform; } }
    public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
    public Collider collider { get { return GetComponent<Collider>(); } }
    public Camera camera { get { return GetComponent<Camera>(); } }
    public Component GetComponent(Type t) { return gameObject.GetComponent(t); }
    public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    internal Component CloneFor(GameObject owner) {
        Component c = (Component)MemberwiseClone();
        c.gameObject = owner;
        return c;
    }
}

public class Behaviour : Component {
    /// <summary>
    /// A plain field in this stub: changing it sends no OnEnable or OnDisable, unlike Unity.
    /// </summary>
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour {
    internal bool awoken, started;
    internal List<IEnumerator> coroutines = new List<IEnumerator>();
    static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();

    /// <summary>Runs to its first yield now, then one step a frame after Update.</summary>
    public void StartCoroutine(IEnumerator routine) {
        // Whatever the routine yields, it resumes the next frame, so a WaitForSeconds lasts one
        // frame here, unlike Unity.
        if (routine.MoveNext()) coroutines.Add(routine);
    }

    /// <summary>Calls the message by name, as the engine does: with the arguments that the method takes.</summary>
    internal void Call(string message, params object[] args) {
        string key = GetType().FullName + "." + message;
        if (!methods.TryGetValue(key, out MethodInfo[] found)) {
            found = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(m => m.Name == message).ToArray();
            methods[key] = found;
        }
        foreach (MethodInfo m in found) {
            int n = m.GetParameters().Length;
            if (n == args.Length || n == 0) {
                m.Invoke(this, n == 0 ? null : args);
                return;
            }
        }
    }
}

public class GameObject : Object {
    public string tag = "Untagged";
    public int layer;
    public readonly Transform transform;
    internal List<Component> components = new List<Component>();
    bool active = true;

    /// <summary>A new object is a root of the scene.</summary>
    public GameObject(string name) {
        this.name = name;
        transform = new Transform { gameObject = this };
        Engine.roots.Add(this);
    }

    public GameObject gameObject { get { return this; } }
    public bool activeSelf { get { return active; } }
    public bool activeInHierarchy {
        get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
    }
    public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

    /// <summary>Awake and OnEnable run when the object becomes active in the scene.</summary>
    public void SetActive(bool value) {
        // Turning an object off sends nothing here; Unity sends OnDisable to its enabled scripts.
        bool was = activeInHierarchy;
        active = value;
        if (!was && activeInHierarchy) Activate();
    }

    internal void Activate() {
        foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) {
            if (!b.awoken) { b.awoken = true; b.Call("Awake"); }
            if (b.enabled) b.Call("OnEnable");
        }
        foreach (Transform child in transform.children.ToList())
            if (child.gameObject.activeSelf) child.gameObject.Activate();
    }

    public T AddComponent<T>() where T : Component, new() {
        T c = new T { gameObject = this };
        components.Add(c);
        MonoBehaviour b = c as MonoBehaviour;
        if (b != null && activeInHierarchy) { b.awoken = true; b.Call("Awake"); b.Call("OnEnable"); }
        return c;
    }
    public Component GetComponent(Type t) { return components.FirstOrDefault(c => t.IsInstanceOfType(c)); }
    public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

    /// <summary>Sends the message to every script of the object, while it is active.</summary>
    public void SendMessage(string message, params object[] args) {
        if (!activeInHierarchy) return;
        // A message that no script takes is dropped silently; Unity's default SendMessage logs an
        // error for it.
        foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) b.Call(message, args);
    }

    public static GameObject Find(string name) { return Engine.Active().FirstOrDefault(g => g.name == name); }
    /// <summary>
    /// Any tag string matches here; Unity throws for a tag that is not defined.
    /// </summary>
    public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Active().Where(g => g.tag == tag).ToArray(); }

    /// <summary>Copies the hierarchy and its components; references inside it point at the copies.</summary>
    internal GameObject Clone(Transform parent, Dictionary<Object, Object> map) {
        GameObject go = new GameObject(parent == null ? name + "(Clone)" : name) { tag = tag, layer = layer, active = active };
        map[this] = go;
        map[transform] = go.transform;
        if (parent != null) go.transform.parent = parent;
        go.transform.localPosition = transform.localPosition;
        go.transform.localRotation = transform.localRotation;
        go.transform.localScale = transform.localScale;
        foreach (Component c in components) {
            Component copy = c.CloneFor(go);
            MonoBehaviour b = copy as MonoBehaviour;
            if (b != null) { b.awoken = b.started = false; b.coroutines = new List<IEnumerator>(); }
            map[c] = copy;
            go.components.Add(copy);
        }
        foreach (Transform child in transform.children) child.gameObject.Clone(go.transform, map);
        if (parent == null) foreach (GameObject g in map.Values.OfType<GameObject>()) foreach (Component c in g.components) Remap(c, map);
        return go;
    }

    static void Remap(Component c, Dictionary<Object, Object> map) {
        for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                object v = f.GetValue(c);
                if (v is Object o && map.ContainsKey(o)) f.SetValue(c, map[o]);
                else if (v is Object[] a) {
                    Array copy = Array.CreateInstance(f.FieldType.GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) copy.SetValue(a[i] != null && map.ContainsKey(a[i]) ? map[a[i]] : a[i], i);
                    f.SetValue(c, copy);
                }
            }
    }
}

public class Transform : Component {
    internal List<Transform> children = new List<Transform>();
    Transform parentT;
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;

    /// <summary>Keeps the world position and rotation, as the engine does.</summary>
    public Transform parent {
        get { return parentT; }
        set {
            Vector3 p = position; Quaternion r = rotation;
            if (parentT != null) parentT.children.Remove(this); else Engine.roots.Remove(gameObject);
            parentT = value;
            if (value != null) value.children.Add(this); else Engine.roots.Add(gameObject);
            // World position and rotation are kept but localScale is left as it was, whereas Unity
            // also keeps the world scale.
            position = p; rotation = r;
        }
    }
    public int childCount { get { return children.Count; } }
    public Transform GetChild(int i) { return children[i]; }

    public Vector3 TransformPoint(Vector3 p) {
        Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
        return parentT == null ? local : parentT.TransformPoint(local);
    }
    public Vector3 InverseTransformPoint(Vector3 p) {
        Vector3 q = Quaternion.Inverse(localRotation) * ((parentT == null ? p : parentT.InverseTransformPoint(p)) - localPosition);
        return new Vector3(q.x / localScale.x, q.y / localScale.y, q.z / localScale.z);
    }
    public Vector3 position {
        get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
        set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
    }
    public Quaternion rotation {
        get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
        set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
    }
    public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
    public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
    public Vector3 up { get { return rotation * Vector3.up; } }
    public Vector3 right { get { return rotation * Vector3.right; } }
    public Vector3 forward { get { return rotation * Vector3.forward; } }
    /// <summary>About the local axes.</summary>
    public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
}

/// <summary>A box, centred on its object, of the given size in local units.</summary>
public class Collider : Component {
    /// <summary>
    /// This stub sends no trigger or collision messages; in Unity the physics engine sends
    /// OnTriggerEnter itself.
    /// </summary>
    public Vector3 size = Vector3.one;
}

/// <summary>No physics engine: the velocity moves the object each fixed step.</summary>
public class Rigidbody : Component {
    public Vector3 velocity;
    /// <summary>
    /// The force is added straight to velocity, with mode and mass ignored; Unity scales a Force by
    /// mass and the time step.
    /// </summary>
    public void AddRelativeForce(Vector3 force, ForceMode mode) { velocity = velocity + transform.rotation * force; }
}

public struct Ray {
    public Vector3 origin, direction;
    public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
}

public struct RaycastHit {
    public Vector3 point;
    public Collider collider;
}

public static class Physics {
    /// <summary>Nearest hit of the ray on the box colliders of the layers in the mask.</summary>
    public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) {
        hit = new RaycastHit();
        float best = maxDistance;
        foreach (GameObject g in Engine.Active().Where(g => (layerMask & (1 << g.layer)) != 0))
            foreach (Collider c in g.components.OfType<Collider>()) {
                Transform t = c.transform;
                Vector3 o = t.InverseTransformPoint(ray.origin);
                Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
                float near = 0, far = float.MaxValue;
                for (int i = 0; i < 3; i++) {
                    float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                    float h = (i == 0 ? c.size.x : i == 1 ? c.size.y : c.size.z) / 2;
                    if (Math.Abs(di) < 1e-9) { if (Math.Abs(oi) > h) far = -1; continue; }
                    float a = (-h - oi) / di, b = (h - oi) / di;
                    near = Math.Max(near, Math.Min(a, b)); far = Math.Min(far, Math.Max(a, b));
                }
                // near starts at 0, so a ray that starts inside a box hits it at its origin; Unity
                // does not report a collider that the ray starts inside.
                if (near <= far && near < best) {
                    best = near;
                    hit = new RaycastHit { point = ray.origin + ray.direction * near, collider = c };
                }
            }
        return hit.collider != null;
    }
}

/// <summary>A perspective camera looking along its forward axis; screen points in pixels.</summary>
public class Camera : Behaviour {
    public float[] layerCullDistances = new float[32];
    public float fieldOfView = 60f;
    /// <summary>
    /// A fixed pixel size here; Unity's follows the screen.
    /// </summary>
    public int pixelWidth = 800, pixelHeight = 480;
    public Ray ScreenPointToRay(Vector3 p) {
        float k = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) / (pixelHeight / 2f);
        Vector3 dir = new Vector3((p.x - pixelWidth / 2f) * k, (p.y - pixelHeight / 2f) * k, 1);
        return new Ray(transform.position, transform.rotation * dir);
    }
}

public class Light : Behaviour {
    public Color color = Color.white;
    public float intensity = 1f;
}

public class Material : Object { }

public class ResourceRequest {
    public Object asset;
    public int priority;
}

/// <summary>Prefabs that the host part registers by path; they stay out of the scene.</summary>
public static class Resources {
    static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
    public static void Register(string path, GameObject prefab) {
        Engine.roots.Remove(prefab);
        assets[path] = prefab;
    }
    public static Object Load(string path) { return assets.TryGetValue(path, out Object o) ? o : null; }
    /// <summary>
    /// Loaded at once with the priority ignored; in Unity the request completes asynchronously.
    /// </summary>
    public static ResourceRequest LoadAsync(string path) { return new ResourceRequest { asset = Load(path) }; }
}

public static class RenderSettings {
    public static Material skybox;
    public static bool fog;
    public static float fogDensity;
    public static Color fogColor, ambientLight;
}

public static class AudioListener {
    public static float volume = 1f;
}

public static class Application {
    /// <summary>The scene last asked for; the host part carries it out and clears it.</summary>
    public static string requestedLevel;
    /// <summary>
    /// This only records the name, whereas Unity loads the scene itself; OpenURL prints the address
    /// instead of opening it.
    /// </summary>
    public static void LoadLevel(string name) { requestedLevel = name; }
    public static void OpenURL(string url) { Console.WriteLine("[open url] " + url); }
}

public static class PlayerPrefs {
    static readonly Dictionary<string, object> values = new Dictionary<string, object>();
    public static int GetInt(string key, int d = 0) { return values.TryGetValue(key, out object v) ? (int)v : d; }
    public static float GetFloat(string key, float d = 0) { return values.TryGetValue(key, out object v) ? (float)v : d; }
    public static void SetInt(string key, int v) { values[key] = v; }
    public static void SetFloat(string key, float v) { values[key] = v; }
    public static void DeleteAll() { values.Clear(); }
}

public static class Debug {
    public static void Log(object message) { Console.WriteLine("[log] " + message); }
}

/// <summary>The engine's part: the scene's roots and one frame step.</summary>
public static class Engine {
    internal static List<GameObject> roots = new List<GameObject>();
    internal static List<Object> toDestroy = new List<Object>();

    internal static IEnumerable<GameObject> Active() {
        Stack<GameObject> open = new Stack<GameObject>(roots.AsEnumerable().Reverse());
        while (open.Count > 0) {
            GameObject g = open.Pop();
            if (!g.activeSelf) continue;
            yield return g;
            for (int i = g.transform.children.Count - 1; i >= 0; i--) open.Push(g.transform.children[i].gameObject);
        }
    }

    static List<MonoBehaviour> Running() {
        return Active().ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
    }
    static bool Live(MonoBehaviour b) { return b.enabled && b.gameObject.activeInHierarchy && !b.dead; }
    static void Each(string message) {
        foreach (MonoBehaviour b in Running())
            if (b.started && Live(b)) b.Call(message);
    }

    /// <summary>One frame: Start, FixedUpdate and the bodies' moves, Update, coroutines, LateUpdate, destroys.</summary>
    public static void Step() {
        foreach (MonoBehaviour b in Running())
            if (!b.started && Live(b)) { b.started = true; b.Call("Start"); }
        Time.deltaTime = Time.fixedDeltaTime;
        if (Time.timeScale > 0) {
            // Exactly one FixedUpdate pass a frame with a fixed delta time, unlike Unity, where
            // both follow real time.
            Each("FixedUpdate");
            foreach (Rigidbody r in Active().ToList().SelectMany(g => g.components.OfType<Rigidbody>()))
                r.transform.position = r.transform.position + r.velocity * Time.fixedDeltaTime;
        }
        Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
        Each("Update");
        // Scripts on inactive objects keep their coroutines and resume them when shown again;
        // Unity stops them when the object is deactivated.
        foreach (MonoBehaviour b in Running())
            foreach (IEnumerator c in b.coroutines.ToList())
                if (b.dead || !c.MoveNext()) b.coroutines.Remove(c);
        Each("LateUpdate");
        // Destroying sends no OnDisable or OnDestroy here, and neither does Clear, unlike Unity.
        foreach (Object o in toDestroy.ToList()) {
            GameObject g = o as GameObject;
            if (g == null) { ((Component)o).gameObject.components.Remove((Component)o); o.destroyed = true; continue; }
            Transform p = g.transform.parent;
            if (p != null) p.children.Remove(g.transform); else roots.Remove(g);
            Kill(g);
        }
        toDestroy.Clear();
        Input.keysDown.Clear();
        Input.touches.Clear();
    }

    static void Kill(GameObject g) {
        g.destroyed = true;
        foreach (Transform child in g.transform.children) Kill(child.gameObject);
    }

    /// <summary>Unloads the scene, as loading another one does.</summary>
    public static void Clear() {
        foreach (GameObject g in roots) Kill(g);
        roots.Clear();
        toDestroy.Clear();
    }
}
}
