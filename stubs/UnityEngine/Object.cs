// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform): plain, not a rebuilt Unity, so the game's scripts run here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        // As in Unity, an object that was destroyed compares equal to null.
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            PlayerLoop.SceneComponents().Where(c => c.gameObject.activeInHierarchy).OfType<T>().ToArray();

        /// <summary>
        /// Only components are searched here, so asking for GameObject finds nothing, unlike Unity,
        /// whose search also returns game objects and assets.
        /// </summary>
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            var found = PlayerLoop.AllComponents().Where(type.IsInstanceOfType).ToArray();
            var typed = Array.CreateInstance(type, found.Length);
            Array.Copy(found, typed, found.Length);
            return (Object[])typed;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = source.CloneInto(map);
            foreach (var pair in map.Where(p => p.Key is Component))
            {
                Serialization.CopyFields(pair.Key, pair.Value, map);
            }
            copy.transform.SetParent(parent);
            PlayerLoop.Wake(copy);
            return (T)map[original];
        }

        /// <summary>
        /// Only a GameObject can be passed here, since a Component fails the cast, whereas Unity
        /// removes just that component; destruction is also immediate here, where Unity defers it
        /// to the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            var root = (GameObject)obj;
            foreach (var go in root.Subtree().ToList())
            {
                foreach (var behaviour in go.components.OfType<MonoBehaviour>().Where(b => b.awoken))
                {
                    PlayerLoop.Call(behaviour, "OnDestroy");
                    behaviour.StopAllCoroutines();
                }
                go.components.ForEach(c => c.destroyed = true);
                go.destroyed = true;
                PlayerLoop.Unregister(go);
            }
            root.transform.SetParent(null);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene = true;
        private bool _active = true;

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = (Transform)Add(types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (var type in types.Where(t => !typeof(Transform).IsAssignableFrom(t)))
            {
                Add(type);
            }
            PlayerLoop.Register(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Awake is not called on the new component here, unlike Unity, which runs it at once when
        /// the object is active.
        /// </summary>
        public T AddComponent<T>() where T : Component => (T)Add(typeof(T));

        private Component Add(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            Serialization.FillEmptyLists(component);
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// No OnEnable or OnDisable is called here, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            _active = value;
            if (value)
            {
                PlayerLoop.Wake(this);
            }
            else
            {
                // Deactivating stops the coroutines of every behaviour below.
                foreach (var behaviour in Subtree().SelectMany(g => g.components).OfType<MonoBehaviour>())
                {
                    behaviour.StopAllCoroutines();
                }
            }
        }

        internal IEnumerable<GameObject> Subtree() =>
            new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Subtree()));

        internal GameObject CloneInto(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name, components.Select(c => c.GetType()).ToArray()) { _active = _active };
            map[this] = copy;
            for (int i = 0; i < components.Count; i++)
            {
                map[components[i]] = copy.components[i];
            }
            copy.transform.position = transform.position;
            copy.transform.rotation = transform.rotation;
            foreach (var child in transform.children)
            {
                child.gameObject.CloneInto(map).transform.SetParent(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => gameObject.Subtree().SelectMany(g => g.components).OfType<T>().ToArray();

        public void GetComponentsInChildren<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponentsInChildren<T>());
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(routine);
            coroutines.Add(coroutine);
            if (!coroutine.Step())
            {
                coroutines.Remove(coroutine);
            }
            return coroutine;
        }

        public void StopAllCoroutines() => coroutines.Clear();
    }

    /// <summary>
    /// A child keeps its offset from its parent: moving a transform moves everything below it.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 _position;

        /// <summary>
        /// Setting rotation neither turns nor moves the children here, unlike Unity, where children
        /// follow the parent's rotation.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;
        public Transform parent { get; private set; }

        public Vector3 position
        {
            get => _position;
            set
            {
                var delta = value - _position;
                _position = value;
                children.ForEach(c => c.position += delta);
            }
        }

        public Vector3 eulerAngles { set => rotation = Quaternion.Euler(value.x, value.y, value.z); }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
    }
}
