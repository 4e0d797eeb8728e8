// Stands in for the Unity engine (UnityEngine): only the members that the scripts, the scene's builder and the host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        /// <summary>
        /// A writable static field here, which the tests reassign to a fresh folder. In Unity this
        /// is a read-only property.
        /// </summary>
        public static string persistentDataPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Program");
    }

    public class Object
    {
        public string name { get; set; }

        // A deep copy of the original and its children, whose fields point at the copies, then awakened
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copies = new Dictionary<object, object>();
            var copy = original.Copy(copies);
            copy.name = original.name + "(Clone)";

            foreach (var component in copies.Values.OfType<Component>())
            {
                PointAtCopies(component, copies);
            }

            copy.transform.SetParent(parent);
            // Player.Awake calls Awake on every component of the copy, including those on inactive
            // children. Unity does not run Awake on an inactive object until it is activated.
            Player.Awake(copy);
            return copy;
        }

        /// <summary>
        /// Only detaches a GameObject from its parent, and any other object is ignored. Unity
        /// destroys the object, or the component, at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            (obj as GameObject)?.transform.SetParent(null);
        }

        private static void PointAtCopies(Component copy, Dictionary<object, object> copies)
        {
            for (var type = copy.GetType(); type != null; type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var value = field.GetValue(copy);
                    if (value != null && copies.TryGetValue(value, out var pointed))
                    {
                        field.SetValue(copy, pointed);
                    }
                    else if (value is Delegate listener && listener.Target != null && copies.TryGetValue(listener.Target, out var target))
                    {
                        field.SetValue(copy, Delegate.CreateDelegate(listener.GetType(), target, listener.Method));
                    }
                }
            }
        }
    }

    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
        }

        public bool activeSelf { get; private set; } = true;

        public GameObject gameObject
        {
            get { return this; }
        }

        public Transform transform { get; }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return GetComponents<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        internal GameObject Copy(Dictionary<object, object> copies)
        {
            var copy = new GameObject(name);
            copy.SetActive(activeSelf);
            copies[this] = copy;
            copies[transform] = copy.transform;

            foreach (var component in components)
            {
                var copied = component.Copy();
                copies[component] = copied;
                copy.components.Add(copied);
            }

            foreach (Transform child in transform)
            {
                child.gameObject.Copy(copies).transform.SetParent(copy.transform);
            }

            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        // The first T on this object, else on its children, depth first
        public T GetComponentInChildren<T>()
        {
            var found = gameObject.GetComponent<T>();
            foreach (Transform child in transform)
            {
                if (found == null)
                {
                    found = child.GetComponentInChildren<T>();
                }
            }

            return found;
        }

        internal Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> children = new List<Transform>();
        private Transform parent;

        public void SetParent(Transform parent)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }

        // Over a copy, so that a child may be destroyed while its parent's children are walked
        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Player.Step(routine);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    // Plays nothing aloud: a clip plays for its length on the engine's clock
    public class AudioSource : Component
    {
        private float end;

        public AudioClip clip { get; set; }

        public bool isPlaying
        {
            get { return clip != null && Player.time < end; }
        }

        public void Play()
        {
            if (clip != null)
            {
                end = Player.time + clip.length;
            }
        }
    }
}
