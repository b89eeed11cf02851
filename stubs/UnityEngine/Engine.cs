/*
 * Stand-in for the Unity engine (not Unity itself): the host's side. It keeps the scene, runs one
 * frame at a time (Start before the first Update, Update, coroutines, then the destroys of the
 * frame) and holds the assets that the start registers for Resources.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly List<GameObject> destroyed = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> lifecycle = new Dictionary<(Type, string), MethodInfo>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float at;
        }

        /// <summary>The objects at the top of the scene, in the order they were made.</summary>
        public static IEnumerable<GameObject> Roots => objects.Where(o => o.transform.parent == null).ToList();

        /// <summary>Forgets the scene, the registered assets and the loaded PlayerPrefs.</summary>
        public static void Reset()
        {
            objects.Clear();
            assets.Clear();
            destroyed.Clear();
            routines.Clear();
            Time.time = 0;
            Time.frameCount = 0;
            Input.EndFrame();
            Input.MoveMouse(Vector3.zero);
            PlayerPrefs.values = null;
            Advertisement.initialized = false;
            EventSystem.current = null;
        }

        /// <summary>
        /// Makes an asset that Resources.Load returns. A GameObject becomes a prefab: it leaves the
        /// scene, nothing runs on it, and its root is saved active, so build it inactive.
        /// </summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject prefab)
            {
                foreach (GameObject part in prefab.Subtree())
                {
                    part.isAsset = true;
                    objects.Remove(part);
                }
                prefab.active = true;
            }
            asset.name = path.Substring(path.LastIndexOf('/') + 1);
            assets[path] = asset;
        }

        public static void Step()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> fresh;
            while ((fresh = Running().Where(b => !b.started).ToList()).Count > 0)
                foreach (MonoBehaviour behaviour in fresh)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            // Only Start and Update are sent by this stub; Unity also calls FixedUpdate and
            // LateUpdate each frame, which this stub never does.
            foreach (MonoBehaviour behaviour in Running().ToList())
                if (behaviour.enabled && behaviour.gameObject.activeInHierarchy) Call(behaviour, "Update");
            foreach (Routine routine in routines.ToList())
            {
                if (!routine.owner.gameObject.activeInHierarchy) routines.Remove(routine);
                else if (Time.frameCount >= routine.frame && Time.time + 0.0001f >= routine.at && !Advance(routine)) routines.Remove(routine);
            }
            foreach (GameObject gone in destroyed.ToList())
            {
                foreach (GameObject part in gone.Subtree())
                {
                    part.destroyed = true;
                    objects.Remove(part);
                }
                gone.transform.parent?.children.Remove(gone.transform);
            }
            destroyed.Clear();
            Input.EndFrame();
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            return objects.ToList().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>().ToList()).Where(b => b.enabled);
        }

        internal static void Destroy(GameObject gameObject) => destroyed.Add(gameObject);

        // Applies a change to the hierarchy, then wakes what it made active: Awake once, OnEnable
        // each time.
        internal static void Change(GameObject root, Action change)
        {
            List<GameObject> parts = root.Subtree();
            List<bool> before = parts.Select(p => p.activeInHierarchy).ToList();
            change();
            for (int i = 0; i < parts.Count; i++)
                if (!before[i] && parts[i].activeInHierarchy)
                    foreach (MonoBehaviour behaviour in parts[i].components.OfType<MonoBehaviour>().ToList()) Wake(behaviour);
        }

        internal static void Wake(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            if (behaviour.enabled) Call(behaviour, "OnEnable");
        }

        static void Call(MonoBehaviour behaviour, string message)
        {
            (Type, string) key = (behaviour.GetType(), message);
            if (!lifecycle.TryGetValue(key, out MethodInfo method)) lifecycle[key] = method = FindMethod(key.Item1, message, false, null);
            if (method == null) return;
            try
            {
                method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // A method that takes the value where one is given and it fits, else one without parameters.
        internal static MethodInfo FindMethod(Type type, string name, bool hasValue, object value)
        {
            MethodInfo withoutValue = null;
            for (; type != null; type = type.BaseType)
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name != name) continue;
                    ParameterInfo[] parameters = method.GetParameters();
                    if (parameters.Length == 0) withoutValue = withoutValue ?? method;
                    else if (hasValue && parameters.Length == 1 && (value == null ? !parameters[0].ParameterType.IsValueType : parameters[0].ParameterType.IsInstanceOfType(value))) return method;
                }
            return withoutValue;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            if (Advance(routine)) routines.Add(routine);
            // The returned Coroutine is a new object tied to nothing, whereas in Unity it refers
            // to the running routine.
            return new Coroutine();
        }

        static bool Advance(Routine routine)
        {
            try
            {
                if (!routine.body.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
            routine.frame = Time.frameCount + 1;
            // Any yielded value other than WaitForSeconds waits just one frame here, whereas Unity
            // waits for a yielded Coroutine to finish.
            routine.at = Time.time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
            return true;
        }
    }

    public static class Time
    {
        /// <summary>Fixed: every frame lasts 20 ms.</summary>
        public static float deltaTime => 0.02f;

        public static float time { get; internal set; }

        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }

    /// <summary>Buttons and keys are down, or up, for the one frame after the host says so.</summary>
    public static class Input
    {
        static readonly HashSet<string> buttonsDown = new HashSet<string>();
        static readonly HashSet<string> buttonsUp = new HashSet<string>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }

        public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);

        public static bool GetButtonUp(string buttonName) => buttonsUp.Contains(buttonName);

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        public static void PressButton(string buttonName) => buttonsDown.Add(buttonName);

        public static void ReleaseButton(string buttonName) => buttonsUp.Add(buttonName);

        public static void PressKey(KeyCode key) => keysDown.Add(key);

        public static void MoveMouse(Vector3 position) => mousePosition = position;

        internal static void EndFrame()
        {
            buttonsDown.Clear();
            buttonsUp.Clear();
            keysDown.Clear();
        }
    }
}
