// The host's part of the Unity stand-in, in one place: what the engine and its scene do around the
// project's code. It keeps the scene's objects, sends Awake, Start, FixedUpdate, Update and
// OnDestroy, runs frames, coroutines and tweens, builds prefabs and scenes from registered
// builders, reads text resources from a folder, presses keys, and keeps the URLs opened and a quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class Host
    {
        public static string PersistentDataPath = "";
        public static string ResourcePath = "";
        public static TextWriter Log = TextWriter.Null;
        public static readonly List<string> OpenedURLs = new List<string>();
        public static bool QuitRequested;

        private class Routine
        {
            public MonoBehaviour owner;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public float resumeAt;
            public int frame;
        }

        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly Dictionary<Object, float> doomed = new Dictionary<Object, float>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly List<Component> unawake = new List<Component>();
        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static int building;
        private static int frame;
        private static int requestedScene = -1;

        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            prefabs[path] = new GameObject(path, build);
        }

        public static void RegisterScene(int index, Action build)
        {
            scenes[index] = build;
        }

        // Ends every object of the scene now, then builds the scene again.
        public static void LoadScene(int index)
        {
            requestedScene = -1;
            foreach (GameObject obj in objects.ToArray())
            {
                // Unity keeps objects marked DontDestroyOnLoad across a scene load; here no object
                // survives.
                DestroyNow(obj);
            }
            doomed.Clear();
            routines.Clear();
            LeanTween.reset();
            Build<object>(() =>
            {
                scenes[index]();
                return null;
            });
        }

        internal static void RequestScene(int index)
        {
            requestedScene = index;
        }

        // The key is down for the next frame.
        public static void PressKey(KeyCode key)
        {
            keys.Add(key);
        }

        internal static bool IsKeyDown(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.fixedDeltaTime); i > 0; i--)
            {
                Frame();
            }
        }

        // One frame, which is also one fixed step.
        public static void Frame()
        {
            if (requestedScene >= 0)
            {
                LoadScene(requestedScene);
            }
            frame++;
            Time.time = frame * Time.fixedDeltaTime;
            Time.fixedTime = Time.time;
            Time.deltaTime = Time.fixedDeltaTime;

            foreach (MonoBehaviour mb in Live())
            {
                // An object destroyed before its first frame never starts.
                if (!mb.started && !doomed.ContainsKey(mb.gameObject))
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
            Each("FixedUpdate");
            Each("Update");
            foreach (Routine r in routines.ToArray())
            {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(r);
                }
                else if (r.frame != frame && Time.time >= r.resumeAt)
                {
                    Step(r);
                }
            }
            LeanTween.update();

            Object[] due;
            while ((due = doomed.Where(d => d.Value <= Time.time).Select(d => d.Key).ToArray()).Length > 0)
            {
                foreach (Object obj in due)
                {
                    doomed.Remove(obj);
                    DestroyNow(obj);
                }
            }
            keys.Clear();
        }

        public static GameObject Find(string name)
        {
            return objects.FirstOrDefault(o => o.name == name);
        }

        public static T Find<T>()
        {
            return objects.SelectMany(o => o.GetComponents<T>()).FirstOrDefault();
        }

        internal static void Add(GameObject obj)
        {
            objects.Add(obj);
        }

        internal static void Awake(Component c)
        {
            if (building > 0)
            {
                unawake.Add(c);
            }
            else if (c is MonoBehaviour mb)
            {
                // Awake is sent here even when the object is inactive; Unity holds it back until
                // the object is first active.
                Send(mb, "Awake");
            }
        }

        // Awake waits until the builder has set what the Inspector would hold.
        private static T Build<T>(Func<T> build)
        {
            building++;
            try
            {
                return build();
            }
            finally
            {
                if (--building == 0)
                {
                    Component[] waiting = unawake.ToArray();
                    unawake.Clear();
                    foreach (Component c in waiting)
                    {
                        Awake(c);
                    }
                }
            }
        }

        internal static Object Instantiate(Object original)
        {
            GameObject prefab = original as GameObject;
            // Unity clones any object given to Instantiate, scene objects included; here only a
            // registered prefab can be instantiated, by running its builder again, and anything
            // else throws.
            if (prefab == null || prefab.builder == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null or no prefab.");
            }
            return Build(prefab.builder);
        }

        // Prefabs by their path, text from "<path>.txt" under ResourcePath; the art and the sound
        // are missing, so any other path gives a blank placeholder named by it.
        internal static Object Load(string path, Type type)
        {
            if (prefabs.TryGetValue(path, out GameObject prefab))
            {
                return prefab;
            }
            string file = Path.Combine(ResourcePath, path + ".txt");
            if (type == typeof(TextAsset) || (type == typeof(Object) && File.Exists(file)))
            {
                return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
            }
            if (type == typeof(GameObject))
            {
                return null;
            }
            // Unity's Resources.Load gives null for any path with no asset; here only a missing
            // TextAsset or GameObject gives null.
            Object blank = (Object)Activator.CreateInstance(type == typeof(Object) || type == typeof(Texture) ? typeof(Texture2D) : type);
            blank.name = path;
            return blank;
        }

        internal static void DestroyLater(Object obj, float t)
        {
            float at = Time.time + t;
            if (!doomed.TryGetValue(obj, out float old) || at < old)
            {
                doomed[obj] = at;
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                {
                    Send(mb, "OnDestroy");
                }
                go.transform.SetParent(null);
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
                objects.Remove(go);
            }
            else if (obj is Component c && !(obj is Transform))
            {
                if (c is MonoBehaviour mb)
                {
                    Send(mb, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }

        private static List<MonoBehaviour> Live()
        {
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject obj in objects)
            {
                if (obj.activeInHierarchy)
                {
                    live.AddRange(obj.GetComponents<MonoBehaviour>());
                }
            }
            return live;
        }

        private static void Each(string message)
        {
            foreach (MonoBehaviour mb in Live())
            {
                if (mb.started && mb && mb.gameObject.activeInHierarchy)
                {
                    Send(mb, message);
                }
            }
        }

        // Unity's messages are found by name, private ones too, the most derived first.
        private static void Send(MonoBehaviour mb, string message)
        {
            Type type = mb.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[(type, message)] = method;
            }
            if (method != null)
            {
                // A message declared as IEnumerator, such as a coroutine Start, is only called
                // here, so its body never runs; Unity starts it as a coroutine. An exception here
                // also leaves Frame at once, while Unity logs it and goes on with the other
                // behaviours.
                method.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Routine r = new Routine { owner = owner };
            r.stack.Push(routine);
            routines.Add(r);
            Step(r);
            return new Coroutine();
        }

        // Runs to the next yield; a yielded IEnumerator runs nested, WaitForSeconds waits, anything
        // else waits a frame.
        private static void Step(Routine r)
        {
            r.frame = frame;
            while (r.stack.Count > 0)
            {
                IEnumerator e = r.stack.Peek();
                if (!e.MoveNext())
                {
                    r.stack.Pop();
                    continue;
                }
                if (e.Current is IEnumerator nested)
                {
                    r.stack.Push(nested);
                    continue;
                }
                r.resumeAt = e.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
                return;
            }
            routines.Remove(r);
        }
    }
}
