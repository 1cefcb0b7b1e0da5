// Stand-in for the Unity engine (UnityEngine): not the engine, only a plain replacement that lets
// the game's scripts run here. Objects, components and the scene hierarchy; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Copies a GameObject with its children and components into the scene as "name(Clone)".
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject can be copied here, so any other original fails the cast; Unity
            // also clones a component by copying its GameObject.
            GameObject copy = ((GameObject)original).Copy(null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// Removes a GameObject or a component at the end of the frame, t seconds from now.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.destroys.Add((obj, Time.time + t));
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            return Engine.Active<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.roots.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Only the flag changes in this stub; Unity also calls OnEnable or OnDisable on the
            // object's scripts.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Calls the named method, with the value if it takes one, on each component that has it.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A message no component handles is silently dropped here, whereas Unity's default
            // logs an error when there is no receiver.
            foreach (Component component in components.ToArray())
            {
                Engine.Call(component, methodName, value);
            }
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name) { activeSelf = activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.rotation = transform.rotation;
            foreach (Component component in components.Where(c => c != transform))
            {
                copy.components.Add(component.Clone(copy));
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInParent<T>() where T : Component
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T component = t.GetComponent<T>();
                if (component != null)
                {
                    return component;
                }
            }
            return null;
        }

        internal virtual Component Clone(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    /// <summary>
    /// Position, scale and rotation; a child's position follows its parent's.
    /// </summary>
    public class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation;

        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (_parent == null) Engine.roots.Remove(gameObject); else _parent.children.Remove(this);
                _parent = value;
                if (value == null) Engine.roots.Add(gameObject); else value.children.Add(this);
            }
        }

        public Vector3 position
        {
            // Only the parent's position is added; Unity also applies the parent's rotation and
            // scale.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Transform FindChild(string name)
        {
            return children.Find(child => child.name == name);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        private List<(IEnumerator routine, float wake)> coroutines = new List<(IEnumerator, float)>();

        /// <summary>
        /// Runs the routine to its first yield; it goes on when the time it waits for is due.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // A routine that yields null when started from Update resumes later in the same frame
            // here, because Engine runs coroutines after Update; Unity waits for the next frame.
            if (routine.MoveNext())
            {
                coroutines.Add((routine, Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0f)));
            }
        }

        internal void RunCoroutines()
        {
            foreach (var coroutine in coroutines.Where(c => c.wake <= Time.time).ToArray())
            {
                coroutines.Remove(coroutine);
                StartCoroutine(coroutine.routine);
            }
        }

        internal override Component Clone(GameObject owner)
        {
            MonoBehaviour copy = (MonoBehaviour)base.Clone(owner);
            copy.awoken = copy.started = false;
            copy.coroutines = new List<(IEnumerator, float)>();
            return copy;
        }
    }

    public class Material
    {
        public Color color;
    }

    public class Renderer : Component
    {
        public Material material = new Material();

        internal override Component Clone(GameObject owner)
        {
            Renderer copy = (Renderer)base.Clone(owner);
            copy.material = new Material { color = material.color };
            return copy;
        }
    }

    /// <summary>
    /// A unit box around the object's position; see Engine for the trigger calls.
    /// </summary>
    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class Camera : Component
    {
        public Color backgroundColor;
        public float fieldOfView = 60f;

        /// <summary>
        /// The first Camera found is returned here; Unity's Camera.main looks for a camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Plays nothing: it keeps the clip that plays and prints each one-shot sound.
    /// </summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("sound: " + clip.name);
        }
    }
}
