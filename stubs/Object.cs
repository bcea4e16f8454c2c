// Stand-in for the game engine's objects and components, written from src/'s callers and
// ../shared/engine-standin.md; it is not the engine's code.
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661 // == follows the engine (a destroyed object equals null); Equals stays by reference
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }
        public HideFlags hideFlags;

        public static bool operator ==(Object a, Object b) =>
            a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;

        // Copies a GameObject (or a component's) with its children into the running level.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var copy = Copy(original as GameObject ?? ((Component)original).gameObject, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return original is Component c ? copy.components.First(c.GetType().IsInstanceOfType) : copy;
        }

        static GameObject Copy(GameObject source, Transform parent)
        {
            var copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name) { tag = source.tag, layer = source.layer };
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var n = (Component)Activator.CreateInstance(c.GetType());
                // Public fields are copied, lists into new lists; the rest keep their initializers.
                foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    var v = f.GetValue(c);
                    if (!(v is IDictionary))
                        f.SetValue(n, v is IList && f.FieldType.IsGenericType ? Activator.CreateInstance(f.FieldType, v) : v);
                }
                copy.Attach(n);
            }
            foreach (var child in source.transform.children)
                Copy(child.gameObject, copy.transform);
            return copy;
        }

        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float seconds)
        {
            if (obj) Host.destroys.Add((obj, Time.time + seconds));
        }
        public static void DestroyImmediate(Object obj) => Host.Remove(obj);
        public static void DontDestroyOnLoad(Object obj) => (obj as GameObject ?? ((Component)obj).gameObject).kept = true;
    }
#pragma warning restore CS0660, CS0661

    public enum HideFlags { None, HideAndDontSave }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inLevel = true, kept;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            Host.objects.Add(this);
            Attach(transform = new Transform());
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (inLevel) Host.pending.Add(c);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            return c;
        }
        public Renderer renderer => GetComponent<Renderer>();
        public Collider collider => GetComponent<Collider>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public AudioSource audio => GetComponent<AudioSource>();

        public static GameObject Find(string name) => Host.objects.FirstOrDefault(g => g.name == name);
        /// <summary>
        /// A tag that no object carries gives null here, unlike the engine, which throws for a tag
        /// that is not defined.
        /// </summary>
        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name => gameObject.name;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Renderer renderer => gameObject.renderer;
        public Rigidbody rigidbody => gameObject.rigidbody;
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour { }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, so AddComponent adds nothing extra, unlike the engine, which adds
        /// the required component too.
        /// </summary>
        public RequireComponent(Type type) { }
    }
}
