// Stand-in for the Unity engine's player loop. Not a Unity API: the host (stubs/Player) and the tests
// use it to fill the scene and prefab lists, run frames and start again from nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        public enum Phase { Fixed, Update, EndOfFrame }

        /// <summary>Seconds of one frame and of one fixed step.</summary>
        public const float FrameStep = 1f / 30f;

        /// <summary>Scene name → what builds its root objects (the host's scene list).</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        /// <summary>Resources path (or a prefix ending in '/') → what fills the prefab's root (the host's prefab list).</summary>
        public static readonly Dictionary<string, Action<GameObject>> Prefabs = new Dictionary<string, Action<GameObject>>();

        public static string CurrentScene { get; private set; } = "";

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly Dictionary<string, GameObject> loadedPrefabs = new Dictionary<string, GameObject>();
        internal static int buildingAsset, buildingScene;
        static readonly List<Timer> timers = new List<Timer>();
        static float fixedAccumulator;
        static string pendingScene;
        internal static AsyncOperation pendingLoad;

        class Timer
        {
            public MonoBehaviour owner; public string method; public Action action;
            public float at, repeat;
        }

        /// <summary>All root objects of the running scene, in creation order.</summary>
        public static IList<GameObject> Roots { get { return roots.Where(r => !r.destroyed).ToList(); } }

        /// <summary>The object at a path of names from its root ("UI Root/Panel/Button"), active ones first; null when none.</summary>
        public static Transform FindPath(string path)
        {
            string[] parts = path.Trim('/').Split(new[] { '/' }, 2);
            foreach (GameObject root in roots.Where(r => !r.destroyed && r.name == parts[0]).OrderBy(r => r.activeInHierarchy ? 0 : 1).ToArray())
            {
                Transform t = parts.Length == 1 ? root.transform : root.transform.FindExisting(parts[1]);
                if (t != null) return t;
            }
            return null;
        }

        /// <summary>The names from the root down to this object, joined by '/'.</summary>
        public static string PathOf(Transform t)
        {
            if (t.parent == null) return t.name;
            int same = t.parent.children.Where(c => c.name == t.name).ToList().IndexOf(t);
            return PathOf(t.parent) + "/" + t.name + (same > 0 ? "#" + (same + 1) : "");
        }

        /// <summary>Forgets every object, timer, prefab and setting: a new start (the lists stay).</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray()) DestroyNow(root);
            roots.Clear(); behaviours.Clear(); pendingDestroy.Clear(); timers.Clear(); loadedPrefabs.Clear();
            pendingScene = null; pendingLoad = null; fixedAccumulator = 0; CurrentScene = "";
            Time.Reset();
            Input.Reset();
            Application.isQuitting = false;
        }

        /// <summary>Destroys what is not kept across loads and builds the named scene from the scene list.</summary>
        public static void LoadScene(string name)
        {
            if (!Scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it is not in the scene list.");
                return;
            }
            foreach (GameObject root in roots.ToArray())
                if (!root.dontDestroyOnLoad) DestroyNow(root);
            CurrentScene = name;
            var before = new HashSet<GameObject>(roots);
            buildingScene++;
            try { build(); }
            finally { buildingScene--; }
            foreach (GameObject root in roots.ToArray())
                if (!before.Contains(root)) Placeholders.FillHierarchy(root);
            foreach (GameObject root in roots.ToArray())
                if (!before.Contains(root) && root.activeInHierarchy) ActiveChanged(root, true);
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.gameObject.activeInHierarchy) Messages.Call(mb, "OnLevelWasLoaded", Array.IndexOf(Scenes.Keys.ToArray(), name), false);
        }

        internal static void RequestScene(string name, AsyncOperation op)
        {
            pendingScene = name;
            pendingLoad = op;
        }

        /// <summary>Runs whole frames.</summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>Runs frames for this many seconds of unscaled time.</summary>
        public static void Run(float seconds)
        {
            // Unlike Unity, where a frame's length varies, every frame here lasts FrameStep:
            // Run(1) steps 30 frames, and a request under half a frame, such as 0.01 seconds (0.3
            // frames, rounded to 0), still runs one.
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameStep));
            Step(frames);
        }

        static void Frame()
        {
            if (Application.isQuitting) return;
            Time.Advance(FrameStep);
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.timeScale > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixed = true;
                foreach (MonoBehaviour mb in Running()) Messages.Call(mb, "FixedUpdate", null, false);
                Physics2D.Step();
                Time.inFixed = false;
                ResumeCoroutines(Phase.Fixed);
            }
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.started && mb.awoken && mb.isActiveAndEnabled) { mb.started = true; Messages.Call(mb, "Start", null, false); }
            foreach (MonoBehaviour mb in Running()) Messages.Call(mb, "Update", null, false);
            ResumeCoroutines(Phase.Update);
            RunTimers();
            foreach (MonoBehaviour mb in Running()) Messages.Call(mb, "LateUpdate", null, false);
            if (pendingLoad != null)
            {
                pendingLoad.Advance();
                if (pendingLoad.allowSceneActivation && pendingScene != null)
                {
                    string scene = pendingScene;
                    AsyncOperation op = pendingLoad;
                    pendingScene = null; pendingLoad = null;
                    LoadScene(scene);
                    op.Finish();
                }
            }
            ResumeCoroutines(Phase.EndOfFrame);
            DestroyPending();
        }

        /// <summary>What the player does when the application quits: OnApplicationQuit to the scripts, the preferences
        /// saved; no frame runs after it, and the host ends.</summary>
        internal static void Quit()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.gameObject.activeInHierarchy) Messages.Call(mb, "OnApplicationQuit", null, false);
            PlayerPrefs.Save();
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            return behaviours.ToArray().Where(mb => mb.started && mb.isActiveAndEnabled);
        }

        static void ResumeCoroutines(Phase phase)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.destroyed || mb.coroutines.Count == 0) continue;
                foreach (Coroutine co in mb.coroutines.ToArray())
                    if (!co.done && !mb.destroyed && co.Ready(phase)) co.Resume();
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            timers.Add(new Timer { owner = owner, method = method, at = Time.time + delay, repeat = repeat });
        }

        /// <summary>Calls an action after this many seconds of game time.</summary>
        internal static void Later(float delay, Action action)
        {
            timers.Add(new Timer { action = action, at = Time.time + delay, repeat = -1f });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            timers.RemoveAll(t => t.owner == (object)owner && (method == null || t.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return timers.Any(t => t.owner == (object)owner && (method == null || t.method == method));
        }

        static void RunTimers()
        {
            foreach (Timer t in timers.OrderBy(t => t.at).ToArray())
            {
                if (Time.time < t.at - 1e-5f || !timers.Contains(t)) continue;
                if (t.owner != null && t.owner.destroyed) { timers.Remove(t); continue; }
                if (t.repeat > 0f) t.at += t.repeat;
                else timers.Remove(t);
                if (t.action != null) t.action();
                else if (t.owner.gameObject.activeInHierarchy || t.repeat <= 0f) Messages.Call(t.owner, t.method, null, true);
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && !c.gameObject.isAsset)
            {
                behaviours.Add(mb);
                if (c.gameObject.activeInHierarchy && buildingScene == 0) Wake(mb);
            }
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Messages.Call(mb, "Awake", null, false);
            }
            if (mb.enabled && !mb.onEnableCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.onEnableCalled = true;
                Messages.Call(mb, "OnEnable", null, false);
            }
        }

        static void Sleep(MonoBehaviour mb)
        {
            if (!mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            Messages.Call(mb, "OnDisable", null, false);
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (nowActive) Wake(mb);
                else
                {
                    Sleep(mb);
                    mb.StopAllCoroutines();
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.active && !child.gameObject.destroyed) ActiveChanged(child.gameObject, nowActive);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabled) Wake(mb);
            else Sleep(mb);
        }

        static void DestroyPending()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] now = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in now) if (!o.destroyed) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) ActiveChanged(go, false);
                foreach (Transform t in go.transform.Walk(true).Reverse().ToArray())
                {
                    foreach (Component c in t.gameObject.components.ToArray()) Remove(c);
                    t.gameObject.destroyed = true;
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is MonoBehaviour mb && mb.gameObject.activeInHierarchy) Sleep(mb);
                Remove(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Remove(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                if (mb.awoken) Messages.Call(mb, "OnDestroy", null, false);
                behaviours.Remove(mb);
                timers.RemoveAll(t => t.owner == (object)mb);
            }
            if (c is Collider2D col) Physics2D.Forget(col);
            c.destroyed = true;
        }

        /// <summary>The prefab at a Resources path, built once from the prefab list; null when the list has none.</summary>
        internal static GameObject LoadPrefab(string path)
        {
            if (loadedPrefabs.TryGetValue(path, out GameObject cached) && !cached.destroyed) return cached;
            Action<GameObject> build;
            if (!Prefabs.TryGetValue(path, out build))
            {
                string prefix = Prefabs.Keys.Where(k => k.EndsWith("/") && path.StartsWith(k)).OrderByDescending(k => k.Length).FirstOrDefault();
                if (prefix == null) return null;
                build = Prefabs[prefix];
            }
            buildingAsset++;
            GameObject prefab;
            try
            {
                prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
                build(prefab);
            }
            finally { buildingAsset--; }
            Placeholders.FillHierarchy(prefab);
            loadedPrefabs[path] = prefab;
            return prefab;
        }

        /// <summary>A copy of a hierarchy with its components' serialized fields, references inside it pointing to the copy.</summary>
        internal static GameObject CloneHierarchy(GameObject source, Transform parent, bool worldStays, Tuple<Vector3, Quaternion> pose)
        {
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CopyTree(source, map, pairs);
            clone.active = source.active;
            clone.name = source.name + "(Clone)";
            foreach (var pair in pairs) Placeholders.CopyFields(pair.Key, pair.Value, map);
            if (pose != null)
            {
                clone.transform.position = pose.Item1;
                clone.transform.rotation = pose.Item2;
            }
            if (parent != null) clone.transform.SetParent(parent, worldStays);
            if (clone.activeInHierarchy) ActiveChanged(clone, true);
            return clone;
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var copy = new GameObject(source.name);
            copy.active = map.Count == 0 ? false : source.active;
            copy.layer = source.layer;
            copy.tag = source.tag;
            copy.placeholder = source.placeholder;
            map[source] = copy;
            Transform st = source.transform, ct = copy.transform;
            map[st] = ct;
            ct.localPosition = st.localPosition; ct.localRotation = st.localRotation; ct.localScale = st.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                if (cc is Behaviour b) b.enabledSilently = ((Behaviour)c).enabled;
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            foreach (Transform child in st.children)
            {
                GameObject cg = CopyTree(child.gameObject, map, pairs);
                roots.Remove(cg);
                cg.transform.SetParentRaw(ct);
            }
            foreach (Component cc in copy.components)
                if (cc is MonoBehaviour mb && !copy.isAsset) behaviours.Add(mb);
            return copy;
        }
    }
}
