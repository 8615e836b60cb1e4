// Stand-in for Unity, not Unity: objects, components and transforms of the scene, as the scripts of src/ use them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var copies = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(original as GameObject ?? ((Component)(Object)original).gameObject, copies);
            foreach (var pair in copies)
                if (pair.Key is Component c && c is not Transform) CopyFields(c, (Component)pair.Value, copies);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return (T)copies[original];
        }

        static GameObject CopyTree(GameObject original, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components.Where(c => c is not Transform))
            {
                var made = (Component)Activator.CreateInstance(c.GetType(), true);
                made.gameObject = copy;
                copy.components.Add(made);
                copies[c] = made;
            }
            foreach (Transform child in original.transform.children)
                CopyTree(child.gameObject, copies).transform.Attach(copy.transform);
            return copy;
        }

        // Copies the fields of a component; a field pointing inside the copied object points at the copy.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> copies)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(to, Remap(f.GetValue(from), copies));
            }
        }

        static object Remap(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object o && copies.TryGetValue(o, out Object copy)) return copy;
            if (value is not Array array) return value;
            array = (Array)array.Clone();
            if (array is Object[] objects)
                for (int i = 0; i < objects.Length; i++) objects[i] = (Object)Remap(objects[i], copies);
            return array;
        }

        public static void Destroy(Object obj)
        {
            if (obj != null) Engine.doomed.Add(obj);
        }

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.objects.Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal readonly List<Component> components = new List<Component>();
        internal bool inView;
        public Transform transform { get; }

        // A new object joins the scene, after those made before it.
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        // For the host: keeps this object and its children out of the scene, as a prefab.
        public GameObject MakePrefab()
        {
            foreach (GameObject g in Tree()) Engine.objects.Remove(g);
            return this;
        }

        internal IEnumerable<GameObject> Tree() =>
            new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.tag == tag).ToArray();
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag);
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    // Local values are kept relative to the parent; position and rotation read and write world values.
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
            set => localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        // Setting the parent keeps the world position and rotation.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                Attach(value);
                position = p;
                rotation = r;
            }
        }

        internal void Attach(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Vector3 up => rotation * new Vector3(0, 1, 0);
        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
    }
}
