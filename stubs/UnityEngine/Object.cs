// A plain stand-in for Unity's objects, game objects and components, written for this project: not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        [NonSerialized] internal bool destroyed;

        static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        // Unity's fake null: a destroyed object compares equal to null
        public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return Alive(o); }
        /// <summary>
        /// Only the same reference is equal here, so a destroyed object's Equals(null) is false,
        /// whereas Unity's Equals follows the fake-null comparison and gives true.
        /// </summary>
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Instantiate(original);
            Transform root = GameObjectOf(copy).transform;
            root.position = position;
            root.rotation = rotation;
            return copy;
        }

        // Copies the whole tree with its components; references into the original tree point at the copy
        public static Object Instantiate(Object original)
        {
            GameObject root = GameObjectOf(original);
            var map = new Dictionary<Object, Object>();
            var originals = new List<Object>();
            foreach (Transform t in root.transform.Tree())
            {
                map[t.gameObject] = new GameObject(null, false);
                originals.Add(t.gameObject);
                foreach (Component c in t.gameObject.components)
                {
                    map[c] = (Object)Activator.CreateInstance(c.GetType(), true);
                    originals.Add(c);
                }
            }
            foreach (Object o in originals)
                CopyFields(o, map[o], map);
            GameObject rootCopy = (GameObject)map[root];
            rootCopy.transform.parentTransform = null;
            rootCopy.name = root.name + "(Clone)";
            foreach (Object o in originals)
                Engine.Register(map[o]);
            return map[original];
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields of the project's own types are never copied, even those Unity
                    // would copy because they are marked SerializeField; the copy keeps whatever
                    // its constructor set.
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || !(engine || f.IsPublic))
                        continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
                return map.TryGetValue(o, out Object copy) ? copy : o;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }

        internal static GameObject GameObjectOf(Object o)
        {
            return o as GameObject ?? ((Component)o).gameObject;
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            Engine.ScheduleDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObjectOf(target).keepOnLoad = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Component c in Engine.Live<Component>())
                if (type.IsInstanceOfType(c) && c.gameObject.active)
                    return c;
            return null;
        }

        /// <summary>
        /// Gives the name alone; Unity's ToString adds the type in parentheses after it.
        /// </summary>
        public override string ToString() { return name; }
    }

    public class GameObject : Object
    {
        public bool active = true;
        public string tag = "Untagged";
        internal List<Component> components = new List<Component>();
        public Transform transform;
        [NonSerialized] internal bool keepOnLoad;
        [NonSerialized] internal bool prefab;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            if (register)
            {
                Engine.Register(this);
                transform = AddComponent<Transform>();
            }
        }

        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            // The name is copied once here, so renaming the object later leaves its components'
            // names behind, whereas in Unity a component's name is its object's name.
            c.name = name;
            components.Add(c);
            Engine.Register(c);
            return c;
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed)
                    return c;
            return null;
        }

        public T[] GetComponents<T>() where T : Component
        {
            return components.FindAll(c => c is T && !c.destroyed).ConvertAll(c => (T)c).ToArray();
        }

        // Like Unity 3, only the active objects of the tree are searched
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            var found = new List<T>();
            foreach (Transform t in transform.Tree())
                if (t.gameObject.active)
                    found.AddRange(t.gameObject.GetComponents<T>());
            return found.ToArray();
        }

        public void SetActiveRecursively(bool state)
        {
            foreach (Transform t in transform.Tree())
                t.gameObject.active = state;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() where T : Component { return gameObject.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }

        public Component GetComponentInChildren(Type type)
        {
            foreach (Transform t in transform.Tree())
                if (t.gameObject.active && t.gameObject.GetComponent(type) != null)
                    return t.gameObject.GetComponent(type);
            return null;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        [NonSerialized] internal bool started;
    }

    public class MonoBehaviour : Behaviour
    {
    }
}
