// Stand-in for the Unity engine: objects, game objects, components, transforms and scripts, with
// the members that src/ calls. Instantiate copies a hierarchy the way the engine's serializer does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of everything the engine owns. An object that was destroyed compares equal to null.
    /// </summary>
    public class Object
    {
        string ownName;
        internal bool destroyed;

        public Object()
        {
        }

        public Object(string name)
        {
            ownName = name;
        }

        public virtual string name
        {
            get { return ownName; }
            set { ownName = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name;
        }

        /// <summary>
        /// Copies the original's whole hierarchy to position, wakes the copy and returns the copy's
        /// counterpart of original.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject root = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneHierarchy(root, null, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopySerializedFields(from, (Component)pair.Value, map);
                }
            }
            copy.name = root.name + "(Clone)";
            copy.transform.position = position;
            Host.WakePending();
            return (T)map[original];
        }

        static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.activeSelf = source.activeSelf;
            copy.transform.local = source.transform.local;
            copy.transform.SetParentKeepLocal(parent);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components)
            {
                if (!(component is Transform))
                {
                    map[component] = copy.AddComponent(component.GetType());
                }
            }
            foreach (Transform child in source.transform.children.ToList())
            {
                CloneHierarchy(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        /// <summary>
        /// Copies public and [SerializeField] fields. References into the copied hierarchy point at
        /// the copy's counterparts; lists and arrays are new, and a null one becomes empty.
        /// </summary>
        static void CopySerializedFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsInitOnly)
                    {
                        field.SetValue(to, Remap(field.GetValue(from), field.FieldType, map));
                    }
                }
            }
        }

        static object Remap(object value, Type type, Dictionary<Object, Object> map)
        {
            if (value is Object reference)
            {
                return map.TryGetValue(reference, out Object counterpart) ? counterpart : reference;
            }
            if (type.IsArray)
            {
                var source = (Array)value;
                Type element = type.GetElementType();
                Array array = Array.CreateInstance(element, source == null ? 0 : source.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    array.SetValue(Remap(source.GetValue(i), element, map), i);
                }
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value ?? list)
                {
                    list.Add(Remap(item, type.GetGenericArguments()[0], map));
                }
                return list;
            }
            return value;
        }

        /// <summary>
        /// Marks the object's GameObject for removal at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Host.MarkForDestroy(obj);
        }

        /// <summary>
        /// Keeps the object's GameObject (a component's own) through scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject gameObject = target as GameObject ?? ((Component)target).gameObject;
            gameObject.keptOnLoad = true;
        }
    }

    /// <summary>
    /// A named object in the world with a transform and components.
    /// </summary>
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        internal bool keptOnLoad;
        internal bool isPrefab;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name) : base(name)
        {
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public Transform transform { get; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.owner = this;
            components.Add(component);
            if (component is MonoBehaviour script && !isPrefab)
            {
                Host.scripts.Add(script);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// The first active object of the loaded scenes with that name; prefabs are never found.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }
    }

    /// <summary>
    /// Something attached to a GameObject.
    /// </summary>
    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public string tag
        {
            get { return owner.tag; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }
    }

    /// <summary>
    /// Position in the world, kept as an offset from the parent so children move with it.
    /// </summary>
    public class Transform : Component
    {
        internal Vector3 local;
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get { return parentTransform is null ? local : parentTransform.position + local; }
            set { local = parentTransform is null ? value : value + parentTransform.position * -1f; }
        }

        /// <summary>
        /// Setting the parent keeps the world position.
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                SetParentKeepLocal(value);
                position = world;
            }
        }

        internal void SetParentKeepLocal(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }

        public void Translate(Vector3 translation)
        {
            position = position + translation;
        }
    }

    /// <summary>
    /// A script. The frame loop calls its Awake, Start, Update, FixedUpdate, OnTriggerEnter and
    /// OnTriggerExit by name.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        /// <summary>
        /// Runs the named IEnumerator method of this script up to its first yield; the frame loop
        /// resumes it.
        /// </summary>
        public void StartCoroutine(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            Host.StartRoutine(this, (IEnumerator)method.Invoke(this, null));
        }
    }
}
