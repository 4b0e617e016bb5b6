// Stand-in for the Unity engine: the player loop that the host drives, frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// The host's entry: register scenes by build index, load one, set the input and step frames.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// Every frame lasts exactly 1/60 second, whereas Unity's frame time follows the real frame
        /// rate.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static bool clicked, loading;
        internal static double time;
        static int frame, stamp, pendingScene = -1;

        public static Vector3 mousePosition;
        public static bool quitRequested;

        public static void Register(int buildIndex, Action build) => scenes[buildIndex] = build;

        /// <summary>The objects at the top of the scene's hierarchy.</summary>
        public static IEnumerable<GameObject> Roots => objects.Where(o => o.transform.parent == null && !o.prefab).ToList();

        /// <summary>Takes an object and its children out of the scene, to be copied by Instantiate.</summary>
        public static void Prefab(GameObject go)
        {
            go.prefab = true;
            foreach (Transform child in go.transform) Prefab(child.gameObject);
        }

        /// <summary>Unloads the current scene and builds the new one; its active objects wake up.</summary>
        public static void Load(int buildIndex)
        {
            pendingScene = -1;
            // Unloading sends only OnDisable. Unity also calls OnDestroy on each awoken script of
            // the unloaded scene, which this stub never does.
            foreach (var root in Roots.Where(o => o.active)) Disable(root);
            foreach (var go in objects)
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            objects.Clear();
            routines.Clear();
            loading = true;
            try { scenes[buildIndex](); } finally { loading = false; }
            foreach (var root in Roots.Where(o => o.active)) Wake(root);
        }

        internal static void LoadLater(int buildIndex) => pendingScene = buildIndex;

        public static void Key(KeyCode key) => keys.Add(key);
        public static void Click() => clicked = true;

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / FrameTime); n > 0; n--) Step();
        }

        /// <summary>One frame: Start, physics, Update, coroutines, layout, end of frame.</summary>
        public static void Step()
        {
            if (pendingScene >= 0) Load(pendingScene);
            frame++;
            time += FrameTime;
            Time.deltaTime = FrameTime;
            StartPending();
            // Physics and WaitForFixedUpdate run once per frame over the frame time. Unity steps
            // physics on its own fixed timestep, so it may run several times or not at all in a
            // frame.
            foreach (var body in Live<Rigidbody>()) body.Simulate(FrameTime);
            int limit = stamp;
            Resume(r => r.wait is WaitForFixedUpdate && r.stamp <= limit);
            foreach (var mb in Live<MonoBehaviour>())
                if (mb.started && mb.gameObject.activeInHierarchy) Send(mb, "Update");
            Resume(r => (r.wait == null || r.wait is WaitForSeconds) && r.frame < frame && time >= r.resumeAt);
            StartPending();
            foreach (var text in Live<Text>()) text.Layout();
            limit = stamp;
            Resume(r => r.wait is WaitForEndOfFrame && r.stamp <= limit);
            keys.Clear();
            clicked = false;
        }

        /// <summary>The components of type T on the scene's active objects.</summary>
        internal static List<T> Live<T>() => objects.Where(o => !o.prefab && o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        static void StartPending()
        {
            foreach (var mb in Live<MonoBehaviour>())
                if (mb.awoken && !mb.started && mb.gameObject.activeInHierarchy && !mb.destroyed)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.active == value) return;
            if (loading || go.prefab || go.destroyed) { go.active = value; return; }
            if (!value)
            {
                if (go.activeInHierarchy) Disable(go);
                go.active = false;
            }
            else
            {
                go.active = true;
                if (go.activeInHierarchy) Wake(go);
            }
        }

        static IEnumerable<GameObject> ActiveTree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform)
                if (child.gameObject.active)
                    foreach (var o in ActiveTree(child.gameObject)) yield return o;
        }

        /// <summary>Awake the first time, then OnEnable, for the object and its active children.</summary>
        static void Wake(GameObject go)
        {
            foreach (var o in ActiveTree(go).ToList())
                foreach (var mb in o.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
                    if (!mb.enabledNow) { mb.enabledNow = true; Send(mb, "OnEnable"); }
                }
        }

        /// <summary>OnDisable for the object and its active children; their coroutines stop.</summary>
        static void Disable(GameObject go)
        {
            foreach (var o in ActiveTree(go).ToList())
            {
                foreach (var mb in o.components.OfType<MonoBehaviour>().Where(m => m.enabledNow))
                {
                    mb.enabledNow = false;
                    Send(mb, "OnDisable");
                }
                routines.RemoveAll(r => r.owner.gameObject == o);
            }
        }

        internal static GameObject Instantiate(GameObject original)
        {
            GameObject copy = Copy(original);
            if (copy.active && !loading) Wake(copy);
            return copy;
        }

        static GameObject Copy(GameObject original)
        {
            var copy = new GameObject(original.name) { active = original.active };
            copy.components.Clear();
            copy.Add(original.transform.Detached());
            foreach (var c in original.components.Skip(1))
            {
                Component k = copy.Add(c.Copy());
                if (k is MonoBehaviour mb) mb.awoken = mb.enabledNow = mb.started = false;
            }
            foreach (Transform child in original.transform)
            {
                Transform copied = Copy(child.gameObject).transform;
                copied.SetParent(copy.transform);
                copied.localPosition = child.localPosition;
            }
            return copy;
        }

        /// <summary>Calls a message method by name, if the script has one; an exception is logged and play goes on.</summary>
        internal static void Send(MonoBehaviour mb, string name)
        {
            var key = (mb.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = mb.GetType(); method == null && t != null; t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = method;
            }
            try { method?.Invoke(mb, null); }
            catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
        }

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator iterator;
            public object wait;
            public int stamp, frame;
            public double resumeAt;
        }

        /// <summary>Runs the routine at once up to its first yield.</summary>
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator iterator)
        {
            var r = new Routine { owner = owner, iterator = iterator };
            routines.Add(r);
            Advance(r);
        }

        static void Advance(Routine r)
        {
            try
            {
                if (r.iterator.MoveNext())
                {
                    r.wait = r.iterator.Current;
                    r.stamp = ++stamp;
                    r.frame = frame;
                    r.resumeAt = r.wait is WaitForSeconds w ? time + w.seconds : 0;
                    return;
                }
            }
            catch (Exception e) { Debug.Log(e); }
            routines.Remove(r);
        }

        static void Resume(Func<Routine, bool> due)
        {
            foreach (var r in routines.Where(due).ToList())
                if (routines.Contains(r)) Advance(r);
        }
    }
}
