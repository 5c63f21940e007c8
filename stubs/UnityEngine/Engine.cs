// Stand-in for the Unity engine's player loop: script messages, frames, coroutines, invokes, destroys and scene loads.
// The host (example, tests) drives it through Setup, Load, Step, Run and Reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal static List<(Object obj, double at)> destroys = new List<(Object, double)>();
        internal static List<MonoBehaviour> pendingWake = new List<MonoBehaviour>();
        internal static bool loading;
        internal static long frame;
        internal static int? pendingScene;
        internal static AsyncOperation pendingAsync;
        static string[] sceneNames = new string[0];
        static Action<int> builder;
        static readonly Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();

        /// <summary>Set when Application.Quit is called; the host stops then.</summary>
        public static bool quitRequested;
        public static int activeScene { get; private set; } = -1;
        /// <summary>Every live object of the scene, inactive ones too.</summary>
        public static IReadOnlyList<GameObject> objects => all;
        public static string[] scenes => sceneNames;

        public static void Setup(string[] names, Action<int> build)
        {
            sceneNames = names;
            builder = build;
        }

        /// <summary>Back to a fresh start: no objects, prefs, input, time or loads pending.</summary>
        public static void Reset()
        {
            Clear();
            pendingWake.Clear();
            pendingScene = null;
            pendingAsync = null;
            loading = quitRequested = false;
            frame = 0;
            activeScene = -1;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.DeleteAll();
            AudioListener.pause = false;
            Random.InitState(1);
            AdmobBigBannerAd.Instance.m_consent = false;
            ConsoliAds.ClearEvents();
            Debug.Flush();
        }

        public static int SceneIndex(string name) => Array.IndexOf(sceneNames, name);

        /// <summary>Destroys every object of the current scene, then builds scene index.</summary>
        public static void Load(int index)
        {
            if (index < 0 || index >= sceneNames.Length) throw new ArgumentException("no scene " + index + " in the build list");
            Clear();
            activeScene = index;
            loading = true;
            try
            {
                builder(index);
            }
            finally
            {
                loading = false;
            }
            MonoBehaviour[] wake = pendingWake.ToArray();
            pendingWake.Clear();
            foreach (MonoBehaviour mb in wake)
                if (!mb.destroyed && !mb.awoken && mb.gameObject.activeInHierarchy) Wake(mb);
        }

        static void Clear()
        {
            foreach (GameObject g in all.ToArray()) Kill(g);
            destroys.Clear();
            Physics.Reset();
        }

        /// <summary>Runs frames of 0.02 s for the given seconds.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds / 0.02f); i < n && !quitRequested; i++) Step();
        }

        static IEnumerable<MonoBehaviour> Live() =>
            all.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.comps.ToArray()).OfType<MonoBehaviour>();

        public static void Step()
        {
            frame++;
            Time.Advance();
            RunStarts();
            if (Time.timeScale > 0)
            {
                // FixedUpdate runs exactly once per step while timeScale is above zero. Unity runs
                // it zero or more times per frame, depending on the time built up against its
                // fixed timestep.
                foreach (MonoBehaviour m in Live()) if (m.started) Send(m, "FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
            }
            foreach (MonoBehaviour m in Live()) if (m.started) Send(m, "Update");
            foreach (Animator a in all.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.comps).OfType<Animator>())
                if (a.enabled) a.stateTime += Time.deltaTime;
            foreach (MonoBehaviour m in Live()) if (m.started) Send(m, "LateUpdate");
            // Coroutines resume here, after LateUpdate. In Unity, waits on null and on
            // WaitForSeconds resume after Update and before LateUpdate.
            foreach (MonoBehaviour m in Live())
                foreach (Coroutine c in m.routines.ToArray())
                    if (!m.destroyed && m.routines.Contains(c) && Ready(c)) Advance(m, c);
            foreach (MonoBehaviour m in all.ToArray().SelectMany(g => g.comps.ToArray()).OfType<MonoBehaviour>())
            {
                for (int i = 0; i < m.invokes.Count; i++)
                {
                    var inv = m.invokes[i];
                    if (inv.at > Time.timeAsDouble + 1e-6) continue;
                    if (inv.repeat > 0) m.invokes[i] = (inv.method, inv.at + inv.repeat, inv.repeat);
                    else m.invokes.RemoveAt(i--);
                    if (!m.destroyed) Send(m, inv.method, null, true);
                }
            }
            foreach (var d in destroys.ToArray())
            {
                if (d.at > Time.timeAsDouble + 1e-6) continue;
                destroys.Remove(d);
                if (d.obj is GameObject g) Kill(g);
                else if (d.obj is Component c && !(c is Transform)) KillComponent(c);
            }
            Input.EndFrame();
            if (pendingAsync != null && pendingAsync.progress < 0.9f) pendingAsync.progress = 0.9f;
            else if (pendingAsync != null)
            {
                pendingScene = pendingAsync.scene;
                pendingAsync.progress = 1;
                pendingAsync.isDone = true;
                pendingAsync = null;
            }
            if (pendingScene is int s)
            {
                pendingScene = null;
                Load(s);
                RunStarts();
            }
        }

        /// <summary>Start for every script that is up and has not started, including any those Starts bring up.</summary>
        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                MonoBehaviour[] starting = Live().Where(m => m.enabled && m.awoken && !m.started).ToArray();
                if (starting.Length == 0) break;
                foreach (MonoBehaviour m in starting)
                {
                    m.started = true;
                    Send(m, "Start");
                }
            }
        }

        static bool Ready(Coroutine c) => c.wait switch
        {
            WaitForSeconds w => w.until <= Time.timeAsDouble + 1e-6,
            AsyncOperation op => op.isDone,
            _ => frame > c.frame,
        };

        internal static void Advance(MonoBehaviour m, Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
                more = false;
            }
            c.frame = frame;
            c.wait = more ? c.routine.Current : null;
            if (!more) m.routines.Remove(c);
        }

        internal static void Wake(MonoBehaviour mb)
        {
            mb.awoken = true;
            Send(mb, "Awake", null, true);
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable", null, true);
        }

        /// <summary>Called after go's own flag or parent changed; was is its old activeInHierarchy.</summary>
        internal static void Activate(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now) return;
            void Walk(GameObject g)
            {
                if (g != go && !g.active) return;
                foreach (MonoBehaviour mb in g.comps.OfType<MonoBehaviour>().ToArray())
                {
                    if (now && loading) pendingWake.Add(mb);
                    else if (now && !mb.awoken) Wake(mb);
                    else if (mb.awoken && mb.enabled) Send(mb, now ? "OnEnable" : "OnDisable", null, true);
                    if (!now) mb.routines.Clear();
                }
                foreach (Transform c in g.transform.children.ToArray()) Walk(c.gameObject);
            }
            Walk(go);
        }

        internal static void Kill(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform c in go.transform.children.ToArray()) Kill(c.gameObject);
            foreach (Component c in go.comps.ToArray()) KillComponent(c);
            go.transform.parent?.children.Remove(go.transform);
            go.destroyed = true;
            all.Remove(go);
        }

        static void KillComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb && mb.awoken)
            {
                if (mb.enabled && mb.gameObject.activeInHierarchy) Send(mb, "OnDisable", null, true);
                Send(mb, "OnDestroy", null, true);
            }
            c.destroyed = true;
            if (!(c is Transform)) c.gameObject.comps.Remove(c);
        }

        internal static T Clone<T>(T original) where T : Object
        {
            GameObject src = original is GameObject g ? g : ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(src, map);
            // Only fields declared on script types outside this assembly are remapped, and only
            // single references and Object arrays. A List of Objects keeps pointing at the
            // originals, whereas Unity remaps every serialized reference into the copy.
            foreach (Component c in map.Values.OfType<Component>())
                for (Type t = c.GetType(); t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object v = f.GetValue(c);
                        if (v is Object o && map.TryGetValue(o, out Object n)) f.SetValue(c, n);
                        else if (v is Object[] arr && arr.Any(e => e is not null && map.ContainsKey(e)))
                        {
                            var a = (Object[])arr.Clone();
                            for (int i = 0; i < a.Length; i++) if (a[i] is not null && map.TryGetValue(a[i], out Object m)) a[i] = m;
                            f.SetValue(c, a);
                        }
                    }
            Activate(copy, false);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, active = src.active };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.comps.Where(c => !(c is Transform)))
            {
                // MemberwiseClone copies every field, private and non-serialized ones too, and
                // shares reference-typed values with the original. Unity copies only serialized
                // fields and gives the others their initial values.
                var k = (Component)c.CloneRaw();
                k.gameObject = go;
                k.OnCloned();
                go.comps.Add(k);
                map[c] = k;
            }
            foreach (Transform child in src.transform.children)
                CloneTree(child.gameObject, map).transform.Attach(go.transform);
            return go;
        }

        static MethodInfo Find(Type type, string name, Type arg)
        {
            if (methods.TryGetValue((type, name, arg), out MethodInfo mi)) return mi;
            for (Type t = type; mi == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                mi = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, arg == null ? Type.EmptyTypes : new[] { arg }, null);
            return methods[(type, name, arg)] = mi;
        }

        /// <summary>Calls the named script message if the script has it; an exception is logged and play goes on.</summary>
        internal static void Send(MonoBehaviour mb, string name, object arg = null, bool always = false)
        {
            if (mb.destroyed || !always && !(mb.enabled && mb.gameObject.activeInHierarchy)) return;
            MethodInfo mi = Find(mb.GetType(), name, arg?.GetType());
            if (mi == null) return;
            try
            {
                mi.Invoke(mb, arg == null ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
        }

        static void LogException(Exception e) =>
            Debug.LogError(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
    }
}
