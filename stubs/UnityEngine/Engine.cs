// Stand-in for the Unity engine (UnityEngine): the engine's frame loop with the input of each
// frame, the trigger calls that its physics would make, PlayerPrefs in a small file, and
// Application. The start and the tests call Engine; the game's scripts never do.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// The running scene's root objects, in the order they came.
        /// </summary>
        public static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        /// <summary>
        /// Set by Application.Quit.
        /// </summary>
        public static bool quit;

        /// <summary>
        /// Empties the scene, as at a new start; PlayerPrefs are read again from their file.
        /// </summary>
        public static void Clear()
        {
            roots.Clear();
            destroys.Clear();
            touching.Clear();
            quit = false;
            Time.time = 0f;
            PlayerPrefs.values = null;
        }

        /// <summary>
        /// Takes an object out of the scene, as an asset that Instantiate copies from.
        /// </summary>
        public static GameObject Prefab(GameObject template)
        {
            roots.Remove(template);
            return template;
        }

        /// <summary>
        /// One frame: Awake then Start for new components, Update, due coroutines, LateUpdate,
        /// due Destroys, then OnTriggerEnter for colliders that began to overlap.
        /// </summary>
        public static void Frame(float deltaTime, KeyCode key = KeyCode.None, bool press = false, bool release = false, Vector3 pointer = default)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Input.key = key;
            Input.press = press;
            Input.release = release;
            Input.mousePosition = pointer;
            List<MonoBehaviour> behaviours = Active<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.awoken))
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            behaviours.ForEach(b => Call(b, "Update"));
            behaviours.ForEach(b => b.RunCoroutines());
            behaviours.ForEach(b => Call(b, "LateUpdate"));
            foreach (var due in destroys.Where(d => d.time <= Time.time).ToArray())
            {
                destroys.Remove(due);
                Remove(due.obj);
            }
            Triggers();
        }

        /// <summary>
        /// The components of type T on the active objects of the scene.
        /// </summary>
        internal static IEnumerable<T> Active<T>() where T : Component
        {
            return roots.ToArray().SelectMany(Active<T>);
        }

        private static IEnumerable<T> Active<T>(GameObject obj) where T : Component
        {
            if (!obj.activeSelf)
            {
                return Enumerable.Empty<T>();
            }
            return obj.components.OfType<T>().Concat(obj.transform.children.ToArray().SelectMany(c => Active<T>(c.gameObject)));
        }

        internal static void Call(Component target, string method, object value = null)
        {
            if (!target.gameObject.activeInHierarchy)
            {
                return;
            }
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
        }

        private static void Remove(Object obj)
        {
            if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
                return;
            }
            GameObject gameObject = (GameObject)obj;
            gameObject.transform.parent = null;
            roots.Remove(gameObject);
        }

        /// <summary>
        /// Stands in for physics: two colliders touch while the unit boxes around their positions
        /// overlap; one of them must be a trigger.
        /// </summary>
        private static void Triggers()
        {
            List<Collider> colliders = Active<Collider>().ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Vector3 d = a.transform.position - b.transform.position;
                    if ((a.isTrigger || b.isTrigger) && Math.Abs(d.x) < 1f && Math.Abs(d.y) < 1f && Math.Abs(d.z) < 1f
                        && now.Add((a, b)) && !touching.Contains((a, b)))
                    {
                        a.gameObject.SendMessage("OnTriggerEnter", b);
                        b.gameObject.SendMessage("OnTriggerEnter", a);
                    }
                }
            }
            touching = now;
        }
    }

    public static class Input
    {
        internal static KeyCode key;
        internal static bool press, release;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(KeyCode k) => key == k;
        public static bool GetMouseButtonDown(int button) => press;
        public static bool GetMouseButtonUp(int button) => release;
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.quit = true;
        }

        /// <summary>
        /// No browser opens here: the address is printed.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("open: " + url);
        }
    }

    /// <summary>
    /// Whole numbers by key, kept as "key=value" lines in a small file.
    /// </summary>
    public static class PlayerPrefs
    {
        public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", "PlayerPrefs.txt");
        internal static Dictionary<string, int> values;

        private static Dictionary<string, int> Values => values ??= File.Exists(path)
            ? File.ReadAllLines(path).Select(line => line.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key) => Values.TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value));
        }
    }
}
