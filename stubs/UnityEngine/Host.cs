// Plays Unity's part for the host example and the tests: the frame loop with its messages and
// coroutines, scene loading, registered resources, key presses, and a reset between tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> toDestroy = new List<Object>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static int frameCount;
        internal static string pendingScene;
        static List<(int frame, Action action)> later = new List<(int, Action)>();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int fixedSteps;

        internal static string sceneName { get; private set; }
        public static bool running => !Application.quitRequested;

        /// <summary>Registers the builder that SceneManager.LoadScene(name) runs.</summary>
        public static void AddScene(string name, Action build) => scenes[name] = build;

        /// <summary>Registers what Resources.Load(path) returns. A prefab gets no messages and is never found.</summary>
        public static void AddResource(string path, Object asset)
        {
            resources[path] = asset;
            if (asset is GameObject go) MarkPrefab(go);
        }

        static void MarkPrefab(GameObject go)
        {
            go.prefab = true;
            objects.Remove(go);
            foreach (Transform t in go.transform) MarkPrefab(t.gameObject);
        }

        /// <summary>The key counts as pressed in the next frame.</summary>
        public static void Press(KeyCode key) => keys.Add(key);

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 60) && running; i++) Frame();
        }

        public static void Frame()
        {
            Awaken();
            frameCount++;
            // Every frame lasts exactly 1/60 s times timeScale, unlike Unity, where deltaTime
            // follows the measured frame time.
            Time.deltaTime = 1 / 60f * Time.timeScale;
            Time.now += Time.deltaTime;
            Each("Start", c => !c.started && (c.started = true));
            while ((fixedSteps + 1) * (double)Time.fixedDeltaTime <= Time.now + 1e-6)
            {
                fixedSteps++;
                Each("FixedUpdate", c => c.started);
            }
            Each("Update", c => c.started);
            UniRx.GameScheduler.Advance();
            DG.Tweening.DOTween.Update();
            foreach (var l in later.Where(l => l.frame < frameCount).ToList())
            {
                later.Remove(l);
                l.action();
            }
            foreach (var co in coroutines.ToList())
            {
                if (!co.done && co.Ready && !co.owner.destroyed) co.Step();
                if (co.done || co.owner.destroyed) coroutines.Remove(co);
            }
            foreach (var o in toDestroy.ToList()) DestroyNow(o);
            toDestroy.Clear();
            if (pendingScene != null) Load();
            keys.Clear();
        }

        /// <summary>Runs the action on a later frame.</summary>
        internal static void NextFrame(Action action) => later.Add((frameCount, action));

        internal static List<GameObject> Scene() => objects.Where(go => !go.destroyed).ToList();

        static void Load()
        {
            foreach (var go in Scene().Where(g => g.transform.parent == null && !g.keep)) DestroyNow(go);
            sceneName = pendingScene;
            pendingScene = null;
            scenes[sceneName]();
            Awaken();
        }

        // Objects made since the last frame get Awake and OnEnable, the active ones at once.
        static void Awaken()
        {
            var fresh = objects.Where(go => !go.live).ToList();
            fresh.ForEach(go => go.live = true);
            foreach (var go in fresh.Where(go => go.activeInHierarchy))
                foreach (var c in go.components.Where(c => !c.awoken).ToList()) Wake(c);
        }

        static bool Enabled(Component c) => !(c is Behaviour b) || b.enabled;

        static void Each(string message, Func<Component, bool> when)
        {
            foreach (var go in Scene())
                foreach (var c in go.components.ToList())
                    if (go.activeInHierarchy && !c.destroyed && c.awoken && Enabled(c) && when(c)) Send(c, message);
        }

        static void Send(Component c, string message)
        {
            if (!methods.TryGetValue((c.GetType(), message), out var m))
            {
                for (var t = c.GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                methods[(c.GetType(), message)] = m;
            }
            try { m?.Invoke(c, null); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }

        internal static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            if (Enabled(c) && c.gameObject.activeInHierarchy && !c.destroyed)
            {
                Send(c, "OnEnable");
                c.Raise("OnEnable");
            }
        }

        static void Sleep(Component c)
        {
            if (!c.awoken || !Enabled(c)) return;
            Send(c, "OnDisable");
            c.Raise("OnDisable");
            (c as MonoBehaviour)?.StopAllCoroutines();
        }

        internal static void Propagate(GameObject go, bool on)
        {
            foreach (var c in go.components.ToList())
            {
                if (on && !go.activeInHierarchy) return;
                if (on) Wake(c);
                else Sleep(c);
            }
            foreach (Transform t in go.transform)
                if (t.gameObject.activeSelf) Propagate(t.gameObject, on);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is Component c)
            {
                if (c.gameObject.activeInHierarchy) Sleep(c);
                Kill(c);
                c.gameObject.components.Remove(c);
                return;
            }
            if (!(o is GameObject go))
            {
                o.destroyed = true;
                return;
            }
            if (go.live && go.activeInHierarchy) Propagate(go, false);
            Bury(go);
            go.transform.parent = null;
        }

        static void Bury(GameObject go)
        {
            foreach (Transform t in go.transform) Bury(t.gameObject);
            go.components.ForEach(Kill);
            go.destroyed = true;
            objects.Remove(go);
        }

        static void Kill(Component c)
        {
            if (c.awoken) Send(c, "OnDestroy");
            c.Raise("OnDestroy");
            c.destroyed = true;
        }

        // Instantiate: the whole hierarchy is copied, and references inside it point at the copies.
        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var root = (original as GameObject) ?? ((Component)(Object)original).gameObject;
            var copy = CloneTree(root, map);
            foreach (var pair in map) CopyFields(pair.Key, pair.Value, map);
            copy.name = root.name + "(Clone)";
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            foreach (var go in map.Values.OfType<GameObject>()) go.live = true;
            if (copy.activeInHierarchy) Propagate(copy, true);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject go, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(go.name, go.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            map[go] = copy;
            map[go.transform] = copy.transform;
            foreach (var c in go.components.Skip(1))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform t in go.transform) CloneTree(t.gameObject, map).transform.parent = copy.transform;
            return copy;
        }

        // As Unity serializes: public and [SerializeField] fields; the engine's own state as it is.
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && (t.Assembly == typeof(Host).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        f.SetValue(to, Copy(f.GetValue(from), map));
        }

        static object Copy(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Array a:
                    var array = (Array)a.Clone();
                    for (int i = 0; i < array.Length; i++) array.SetValue(Copy(a.GetValue(i), map), i);
                    return array;
                case IList l when v.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) list.Add(Copy(x, map));
                    return list;
            }
            var type = v.GetType();
            // Values of a type without [Serializable], and delegates, reach the copy as the same
            // reference. Unity does not serialize such fields, so its clone keeps the value the
            // field gets on construction.
            if (!type.IsSerializable || type.IsPrimitive || type.IsEnum || v is string || v is Delegate) return v;
            var copy = RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(v, copy, map);
            return copy;
        }

        /// <summary>For tests: drops every object, registration, pref, input and pending timer.</summary>
        public static void Reset()
        {
            foreach (var go in Scene().Where(g => g.transform.parent == null)) DestroyNow(go);
            objects.Clear();
            toDestroy.Clear();
            coroutines.Clear();
            later.Clear();
            resources.Clear();
            scenes.Clear();
            keys.Clear();
            pendingScene = sceneName = null;
            frameCount = fixedSteps = 0;
            Time.now = 0;
            Time.timeScale = 1;
            Input.acceleration = new Vector3(0, -1, 0);
            Application.quitRequested = false;
            PlayerPrefs.DeleteAll();
            UniRx.GameScheduler.Reset();
            DG.Tweening.DOTween.KillAll();
            UniAndroidPermission.granted.Clear();
        }
    }
}
