// Stand-in for the Unity engine, not the engine itself: objects, components and the transform
// hierarchy, with only the members that the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        /// <summary>
        /// Clones the whole hierarchy, pointing references inside the copy at the copy's own objects.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            // Casts the original to GameObject, so passing a component throws InvalidCastException
            // here, while Unity clones that component's whole object and returns the copied
            // component.
            var copy = Clone((GameObject)(Object)original, parent, map);
            copy.name += "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, (Component)pair.Value, map);
            Engine.Wake(copy);
            return (T)(Object)copy;
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, active = source.active };
            go.transform.SetParent(parent, false);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source.components)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = go;
                go.components.Add(n);
                map[c] = n;
            }
            foreach (var child in source.transform.children.ToArray())
                Clone(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            // Copies every instance field declared below MonoBehaviour, Behaviour or Component,
            // private and unserialized ones included, whereas Unity's clone copies only serialized
            // fields; a reference to an object in the cloned hierarchy is swapped for its copy.
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(from);
                    f.SetValue(to, v is Object o && map.TryGetValue(o, out var m) ? m : v);
                }
        }

        /// <summary>Destroys at the end of the frame, or after a delay of scaled seconds.</summary>
        public static void Destroy(Object obj, float t = 0) => Engine.pending.Add((obj, Time.time + t));
        public static void DestroyObject(Object obj) => Destroy(obj);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        /// <summary>
        /// Empty in this stub; in Unity the object would survive the next scene load.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj) { }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) Engine.Wake(this);
            if (was && !activeInHierarchy) Engine.Sleep(this);
        }

        public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Engine.Wake(this);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t) return t;
            return default;
        }

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>The object itself included; inactive objects are skipped.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            if (activeInHierarchy) Collect(list);
            return list.ToArray();
        }

        void Collect<T>(List<T> list)
        {
            list.AddRange(components.OfType<T>());
            foreach (var child in transform.children)
                if (child.gameObject.active) child.gameObject.Collect(list);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enabledCalled;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        /// <summary>Stops only a routine started with this same iterator object.</summary>
        public void StopCoroutine(IEnumerator routine)
        {
            // Searches every owner's routines, while Unity's StopCoroutine looks only at this
            // behaviour's own routines.
            foreach (var r in Engine.routines) if (r.routine == routine) r.done = true;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (var r in Engine.routines) if (r.owner == this) r.done = true;
        }
    }

    /// <summary>World position = parent's position + parent's scale x localPosition; no rotation.</summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get => _parent; set => SetParent(value); }

        public Vector3 position
        {
            get => _parent is null ? localPosition : _parent.position + Vector3.Scale(_parent.localScale, localPosition);
            set
            {
                if (_parent is null) { localPosition = value; return; }
                var d = value - _parent.position;
                var s = _parent.localScale;
                localPosition = new Vector3(d.x / s.x, d.y / s.y, s.z == 0 ? localPosition.z : d.z / s.z);
            }
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            var world = position;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            if (worldPositionStays) position = world;
        }

        /// <summary>
        /// Matches only a direct child by its exact name; unlike Unity's Find, a path with slashes
        /// is not followed.
        /// </summary>
        public Transform Find(string childName) => children.Find(c => c.name == childName);
    }

    public class RectTransform : Transform { }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
}
