// Stand-in for the Unity engine's host side: scene loading, the frame loop (Start, Update,
// coroutines, animators, LateUpdate), Time, coroutines, SceneManager and the serializer's copying.
// Plain, not a rebuilt Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        private static bool _loaded;
        internal static KeyCode[] keysDown = new KeyCode[0];

        internal static void Register(GameObject go) => _objects.Add(go);
        internal static void Unregister(GameObject go) => _objects.Remove(go);
        internal static IEnumerable<Component> AllComponents() => _objects.SelectMany(g => g.components).ToList();
        internal static IEnumerable<Component> SceneComponents() => _objects.Where(g => g.inScene).SelectMany(g => g.components).ToList();

        /// <summary>A prefab lives outside the scene: it is not found, updated or awoken.</summary>
        public static void MakePrefab(GameObject root)
        {
            foreach (var go in root.Subtree())
            {
                go.inScene = false;
            }
        }

        /// <summary>
        /// Destroys what was loaded before, builds the new scene, runs OnValidate on every component
        /// (the editor did that before the scene was saved), then Awake on active objects.
        /// </summary>
        public static void LoadScene(string sceneName, Action build)
        {
            foreach (var root in _objects.Where(g => g.transform.parent == null).ToList())
            {
                Object.Destroy(root);
            }
            _loaded = false;
            SceneManagement.SceneManager.active = new SceneManagement.Scene { name = sceneName };
            build();
            foreach (var component in AllComponents())
            {
                Call(component, "OnValidate");
            }
            _loaded = true;
            foreach (var root in _objects.Where(g => g.inScene && g.transform.parent == null).ToList())
            {
                Wake(root);
            }
        }

        internal static void Wake(GameObject root)
        {
            if (!_loaded || !root.inScene)
            {
                return;
            }
            foreach (var behaviour in root.Subtree().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
            {
                if (!behaviour.awoken && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake");
                }
            }
        }

        /// <summary>One frame; keysDown are the keys the player pressed in it.</summary>
        public static void Frame(params KeyCode[] keys)
        {
            keysDown = keys;
            Time.frameCount++;
            var behaviours = SceneComponents().OfType<MonoBehaviour>().ToList();
            bool Runs(MonoBehaviour b) => b.awoken && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
            foreach (var b in behaviours.Where(b => !b.started))
            {
                if (Runs(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            ForEachRunning(behaviours, Runs, b => Call(b, "Update"));
            // Coroutines of a behaviour with enabled false are paused here, unlike Unity, where
            // disabling a MonoBehaviour leaves its coroutines running.
            ForEachRunning(behaviours, Runs, b =>
            {
                foreach (var coroutine in b.coroutines.ToList())
                {
                    if (b.coroutines.Contains(coroutine) && Time.time >= coroutine.wakeAt && !coroutine.Step())
                    {
                        b.coroutines.Remove(coroutine);
                    }
                }
            });
            foreach (var animator in SceneComponents().OfType<Animator>().ToList())
            {
                if (animator.enabled && animator.gameObject.activeInHierarchy)
                {
                    animator.Tick(Time.deltaTime);
                }
            }
            ForEachRunning(behaviours, Runs, b => Call(b, "LateUpdate"));
            keysDown = new KeyCode[0];
        }

        private static void ForEachRunning(List<MonoBehaviour> behaviours, Func<MonoBehaviour, bool> runs, Action<MonoBehaviour> action)
        {
            foreach (var b in behaviours)
            {
                if (runs(b) && b.started)
                {
                    action(b);
                }
            }
        }

        /// <summary>Frames for the given seconds of game time.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
            {
                Frame();
            }
        }

        /// <summary>Calls a parameterless method of that name (private ones included), if the type has one.</summary>
        internal static void Call(object target, string methodName)
        {
            var type = target.GetType();
            if (!_methods.TryGetValue((type, methodName), out var method))
            {
                for (var t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                _methods[(type, methodName)] = method;
            }
            try
            {
                method?.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    /// <summary>What the engine's serializer does: public and [SerializeField] fields.</summary>
    internal static class Serialization
    {
        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != typeof(Object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly)
                    {
                        yield return f;
                    }
                }
            }
        }

        /// <summary>Serialized List and array fields are never null.</summary>
        internal static void FillEmptyLists(object target)
        {
            foreach (var f in Fields(target.GetType()).Where(f => f.GetValue(target) == null))
            {
                if (f.FieldType.IsArray)
                {
                    f.SetValue(target, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                }
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    f.SetValue(target, Activator.CreateInstance(f.FieldType));
                }
            }
        }

        /// <summary>Copies serialized fields; references inside the copied tree point at the copy.</summary>
        internal static void CopyFields(object source, object copy, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields(source.GetType()))
            {
                var value = f.GetValue(source);
                // Values that are not engine objects, such as lists and arrays, are shared by the
                // original and the copy here, unlike Unity, whose Instantiate gives the copy its
                // own serialized lists.
                f.SetValue(copy, value is Object o && map.TryGetValue(o, out var mapped) ? mapped : value);
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 seconds here, unlike Unity, where it is the length of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static int frameCount { get; internal set; }
        public static float time => frameCount * deltaTime;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine
    {
        private readonly IEnumerator _routine;
        internal float wakeAt;

        internal Coroutine(IEnumerator routine)
        {
            _routine = routine;
        }

        /// <summary>Runs to the next yield; WaitForSeconds counts game time, anything else waits a frame.</summary>
        internal bool Step()
        {
            if (!_routine.MoveNext())
            {
                return false;
            }
            wakeAt = Time.time + (_routine.Current is WaitForSeconds wait ? wait.seconds : 0);
            return true;
        }
    }

    namespace SceneManagement
    {
        public struct Scene
        {
            public string name;
        }

        public static class SceneManager
        {
            internal static Scene active;

            public static Scene GetActiveScene() => active;
        }
    }
}
