// Stand-in for the Unity engine, which cannot run here: scene objects and components as the scripts use them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Base of all scene things; a destroyed object compares equal to null, as in Unity.
    /// </summary>
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        public static void Destroy(Object obj)
        {
            if (obj is MonoBehaviour script && script.awoken && !script.destroyed)
            {
                Engine.Call(script, "OnDestroy");
            }
            // Destruction takes effect at once in this stub, so the object compares equal to null
            // straight after the call; Unity delays the actual destruction until after the current
            // Update loop.
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                go.components.ForEach(Destroy);
                foreach (Transform child in go.transform.children)
                {
                    Destroy(child.gameObject);
                }
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? ((Component)target).gameObject).keptOnLoad = true;
        }

        public static Object FindObjectOfType(System.Type type) => Component.all.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));

        private static bool IsNull(Object obj) => obj is null || obj.destroyed;

        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object obj) => !IsNull(obj);
        public override bool Equals(object other) => other is Object obj && this == obj;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;
    }

    /// <summary>
    /// A scene object: a name, a tag, a transform and its components.
    /// </summary>
    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad;

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            transform = AddComponent<Transform>();
        }

        public string tag { get; set; }
        public Transform transform { get; }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Component.all.Add(component);
            return component;
        }

        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public static GameObject Find(string name) => all.FirstOrDefault(go => !go.destroyed && go.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => all.FirstOrDefault(go => !go.destroyed && go.tag == tag);

        /// <summary>
        /// Calls the named method on each script of this object, as an animation event does.
        /// </summary>
        public void SendMessage(string methodName)
        {
            // With no scripts on the object this does nothing and reports nothing, whereas Unity's
            // SendMessage by default logs an error when no receiver is found.
            foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
            {
                Engine.Call(script, methodName);
            }
        }
    }

    /// <summary>
    /// A part of a scene object.
    /// </summary>
    public class Component : Object
    {
        internal static readonly List<Component> all = new List<Component>();

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() =>
            gameObject.GetComponents<T>().Concat(transform.children.SelectMany(child => child.GetComponentsInChildren<T>())).ToArray();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }
    }

    /// <summary>
    /// Where an object stands; positions are world positions and do not follow the parent.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform _parent;

        public Vector3 position { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Transform parent
        {
            get => _parent;
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                _parent?.children.Add(this);
            }
        }

        public Transform GetChild(int index) => children[index];
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
    }
}
