// A plain stand-in for the part of UnityEngine that the scripts call; the engine itself is not rebuilt.
// The host plays frames on a simulated clock with Engine.Frame; no rendering, no physics but velocity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> Scene = new();
        public static double Time;
        static readonly List<(MonoBehaviour owner, IEnumerator routine, double due)> Coroutines = new();

        public static void Frame(float seconds)
        {
            // Only velocity moves bodies here; unlike Unity, there is no gravity or collision.
            foreach (var body in All<Rigidbody>()) body.transform.position += body.velocity * seconds;
            Coroutines.RemoveAll(c => !Scene.Contains(c.owner.gameObject));
            foreach (var c in Coroutines.FindAll(c => c.due <= Time + 1e-4)) Step(c);
            foreach (var m in Scripts(0)) { m.state = 1; m.Send("Awake"); }
            foreach (var m in Scripts(1)) { m.state = 2; m.Send("Start"); }
            foreach (var m in Scripts(2)) m.Send("Update");
            Scene.RemoveAll(g => g.destroyed);
            Time += seconds;
        }

        static List<T> All<T>() => Scene.SelectMany(g => g.components).OfType<T>().ToList();

        static List<MonoBehaviour> Scripts(int state) => All<MonoBehaviour>().FindAll(m => m.state == state);

        // Resumes a coroutine until it yields a WaitForSeconds, or null for the next frame.
        internal static void Step((MonoBehaviour owner, IEnumerator routine, double due) c)
        {
            Coroutines.Remove(c);
            var more = false;
            Run(() => more = c.routine.MoveNext());
            if (more) Coroutines.Add((c.owner, c.routine, Time + (c.routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
        }

        // A throw from script code is printed and play goes on.
        internal static void Run(Action action)
        {
            try { action(); }
            catch (Exception e) { Console.WriteLine($"{Time:0.00}s {e.InnerException ?? e}"); }
        }

        internal static void Log(string what, GameObject g) => Console.WriteLine($"{Time:0.00}s {what} {g.name} at {g.transform.position}");
    }

    public class Object
    {
        public string name;

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var prefab = (GameObject)original;
            var g = new GameObject(prefab.name + "(Clone)") { tag = prefab.tag };
            g.transform.position = position;
            g.transform.rotation = rotation;
            foreach (var c in prefab.components) g.components.Add(c.Copy(g));
            Engine.Log("Instantiate", g);
            return g;
        }

        public static void Destroy(Object obj)
        {
            Engine.Log("Destroy", (GameObject)obj);
            ((GameObject)obj).destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        /// <summary>
        /// Only a flag here, so inactive objects still get Awake, Start and Update, which Unity
        /// skips.
        /// </summary>
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; } = new();
        internal readonly List<Component> components = new();
        internal bool kept, destroyed;

        public GameObject(string name) { this.name = name; Engine.Scene.Add(this); }

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Any tag string works here and inactive objects match; Unity throws for a tag that is not
        /// defined and finds only active objects.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Scene.Find(g => g.tag == tag);

        /// <summary>
        /// A message that no component has is silently dropped here, whereas Unity by default logs
        /// an error.
        /// </summary>
        public void SendMessage(string methodName, object value) => components.OfType<MonoBehaviour>().ToList().ForEach(m => m.Send(methodName, value));
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Copy(GameObject g)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = g;
            if (c is Renderer r) r.material = new() { shader = r.material.shader };
            return c;
        }
    }

    public class MonoBehaviour : Component
    {
        internal int state;

        // A message that returns IEnumerator runs as a coroutine.
        internal void Send(string methodName, params object[] args) => Engine.Run(() =>
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method?.Invoke(this, args) is IEnumerator routine) Engine.Step((this, routine, 0));
        });

        public void StartCoroutine(string methodName) => Send(methodName);
    }

    public class Transform
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 forward => new(2 * (rotation.x * rotation.z + rotation.w * rotation.y),
            2 * (rotation.y * rotation.z - rotation.w * rotation.x), 1 - 2 * (rotation.x * rotation.x + rotation.y * rotation.y));
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        // One default fixed step of 0.02 s on a mass of 1.
        public void AddForce(Vector3 force) => velocity += force * 0.02f;
    }

    public class Renderer : Component { public bool enabled = true; public Material material = new(); }

    public class SkinnedMeshRenderer : Renderer { }

    public class Material : Object { public Shader shader; }

    /// <summary>
    /// Always gives a new shader with the name, whereas Unity gives null for a shader it cannot
    /// find.
    /// </summary>
    public class Shader : Object { public static Shader Find(string name) => new() { name = name }; }

    public class Collision { public GameObject gameObject; }

    public static class Random
    {
        static readonly System.Random random = new();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Resources
    {
        static readonly Dictionary<string, GameObject> prefabs = new();

        // The host's side: registers a prefab, out of the scene.
        public static void Add(string path, GameObject prefab) { Engine.Scene.Remove(prefab); prefabs[path] = prefab; }

        public static Object Load(string path) => prefabs.GetValueOrDefault(path);
    }

    public class WaitForSeconds(float seconds) { internal readonly float seconds = seconds; }

    public struct Vector3(float x, float y, float z)
    {
        public float x = x, y = y, z = z;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity => new() { w = 1 };
    }

    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    /// <summary>
    /// Ignored here; in Unity, AddComponent also adds the required component.
    /// </summary>
    public class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Removes the unkept objects at once and ignores the name; Unity loads the named scene and
        /// completes the load in the next frame.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.Scene.RemoveAll(g => !g.kept);
    }
}
