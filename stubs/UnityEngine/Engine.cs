// Stand-in for the Unity engine's player loop (not the engine): scenes built in code by the host,
// Awake/Start/FixedUpdate/Update, coroutines, Invoke, deferred Destroy and Instantiate. Game time
// moves only when the host calls Frame or Run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float Step = 0.02f;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static bool building;
        internal static string pendingScene;

        public static IReadOnlyList<GameObject> Roots => roots;

        public static void AddScene(string name, Action build) => scenes[name] = build;

        /// <summary>Marks an object as an asset (a prefab): it is out of the scene and runs nothing.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.asset = true;
            roots.Remove(go);
            return go;
        }

        /// <summary>Ends every object and timer and sets game time back to 0, as a new start of the program.</summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToList()) DestroyNow(go);
            behaviours.Clear(); invokes.Clear(); destroys.Clear(); routines.Clear();
            pendingScene = null;
            Application.loadedLevelName = string.Empty;
            Time.time = 0f;
            PlayerPrefs.loadedFrom = null;
        }

        /// <summary>Loads a scene now, as the engine does with the first scene at start.</summary>
        public static void Load(string name)
        {
            Application.LoadLevel(name);
            EndOfFrame();
        }

        public static void Run(float seconds)
        {
            // Time advances in equal 0.02 s steps, so Run(0.1) is five frames and deltaTime never
            // varies; in Unity, frame lengths vary.
            for (float t = 0; t < seconds - Step / 2; t += Step) Frame();
        }

        public static void Frame()
        {
            Time.deltaTime = Time.smoothDeltaTime = Step;
            Time.time += Step;
            Starts();
            // FixedUpdate runs exactly once per frame here. Unity runs it zero or more times per
            // frame as fixed time catches up.
            Call("FixedUpdate");
            Resume(w => w is WaitForFixedUpdate);
            Starts();
            Call("Update");
            foreach (var inv in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(inv);
                if (!inv.owner.destroyed) Run(inv.owner, FindMethod(inv.owner.GetType(), inv.method));
            }
            Resume(w => w == null || w is WWW);
            Resume(w => w is WaitForEndOfFrame);
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            DestroyDue();
            if (pendingScene == null) return;
            string scene = pendingScene;
            pendingScene = null;
            foreach (GameObject go in roots.Where(r => !r.keep).ToList()) DestroyNow(go);
            Application.loadedLevelName = scene;
            building = true;
            try { scenes[scene](); }
            finally { building = false; }
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (mb.gameObject.activeInHierarchy) Awake(mb);
            DestroyDue();
        }

        static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;

        static void Starts()
        {
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (mb.awoken && !mb.started && Runs(mb))
                {
                    mb.started = true;
                    Run(mb, FindMethod(mb.GetType(), "Start"));
                }
        }

        static void Call(string method)
        {
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (mb.started && Runs(mb)) Run(mb, FindMethod(mb.GetType(), method));
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, name)] = m;
            }
            return m;
        }

        // As in the engine, an exception in a script is logged and the loop goes on.
        static void Run(MonoBehaviour mb, MethodInfo m)
        {
            if (m == null) return;
            try { m.Invoke(mb, null); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        internal static void Awake(MonoBehaviour mb)
        {
            if (building || mb.awoken) return;
            mb.awoken = true;
            // Only Awake runs here, whereas Unity calls OnEnable right after Awake on an enabled
            // behaviour.
            Run(mb, FindMethod(mb.GetType(), "Awake"));
        }

        internal static void AwakeTree(GameObject go)
        {
            if (building || !go.activeInHierarchy) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) Awake(mb);
            foreach (Transform child in go.tr.children.ToList()) AwakeTree(child.gameObject);
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            Advance(owner, routine);
            return new Coroutine();
        }

        static void Advance(MonoBehaviour owner, IEnumerator routine)
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); more = false; }
            if (more) routines.Add((owner, routine));
        }

        static void Resume(Func<object, bool> due)
        {
            foreach (var r in routines.Where(r => due(r.routine.Current)).ToList())
            {
                routines.Remove(r);
                if (!r.owner.destroyed) Advance(r.owner, r.routine);
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj is not null) destroys.Add((obj, Time.time + t));
        }

        static void DestroyDue()
        {
            foreach (var d in destroys.Where(d => d.due <= Time.time + 0.0001f).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.tr.children.ToList()) DestroyNow(child.gameObject);
                // Destroyed behaviours get no OnDisable or OnDestroy call here, though Unity makes
                // both.
                foreach (Component c in go.components) { c.destroyed = true; if (c is MonoBehaviour mb) behaviours.Remove(mb); }
                if (go.tr.parentT != null) go.tr.parentT.children.Remove(go.tr);
                roots.Remove(go);
            }
            else if (obj is Component c && c.go != null)
            {
                c.go.components.Remove(c);
                if (c is MonoBehaviour mb) behaviours.Remove(mb);
            }
            obj.destroyed = true;
        }

        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, map);
            copy.name = original.name + "(Clone)";
            copy.tr.position = position;
            copy.tr.rotation = rotation;
            // References into the copied hierarchy point at the copies.
            foreach (Component c in map.Values.OfType<Component>())
            {
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object v && map.TryGetValue(v, out Object mapped)) f.SetValue(c, mapped);
                if (c is UI.Button b) b.onClick = b.onClick.CopyFor(map);
            }
            roots.Add(copy);
            AwakeTree(copy);
            return copy;
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, null) { active = source.active };
            map[source] = copy;
            foreach (Component c in source.components)
            {
                // Every field is copied as is, private and unserialized ones included, with arrays
                // and lists shared by reference. Unity's Instantiate copies only serialized fields
                // and gives each copy its own arrays and lists.
                var k = (Component)memberwiseClone.Invoke(c, null);
                map[c] = k;
                if (k is Transform t)
                {
                    t.children = new List<Transform>();
                    t.parentT = null;
                    copy.tr = t;
                }
                if (k is MonoBehaviour mb) mb.awoken = mb.started = false;
                copy.Attach(k);
            }
            foreach (Transform child in source.tr.children)
            {
                GameObject c = Copy(child.gameObject, map);
                c.tr.parentT = copy.tr;
                copy.tr.children.Add(c.tr);
            }
            return copy;
        }
    }
}
