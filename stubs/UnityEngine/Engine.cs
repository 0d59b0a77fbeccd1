// Stand-in for the Unity engine's player loop: one static loop that advances Time, wakes and starts behaviours, runs
// Update, steps coroutines and Invokes, and destroys objects at the end of the frame. The host drives it in real
// time; tests drive it in game time with Engine.Run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Each Frame advances Time, calls Start on behaviours that have woken but not yet started,
    /// then Update, the Invokes that are due, one step of each coroutine and LateUpdate, and last
    /// destroys what is due; Awake and OnEnable come earlier, when a component is added or its
    /// object is activated. Unlike Unity, which also calls FixedUpdate on a fixed timestep, this
    /// loop never calls FixedUpdate. Frames run only when the host or a test calls Frame, Run or
    /// RunUntil.
    /// </summary>
    public static class Engine
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Invocation> s_Invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

        /// <summary>The game's own components that the scene put on the objects the scripts look them up on (set by the
        /// host, which stands in for the scene): GetComponent of such a type that the object lacks adds it.</summary>
        public static Func<Type, bool> SceneHolds;

        /// <summary>Set by Application.Quit: the host's loop ends and OnApplicationQuit has run.</summary>
        public static bool QuitRequested { get; private set; }
        /// <summary>Every exception a script threw inside the loop (logged as Unity logs it, and kept for the tests).</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        class Invocation { public MonoBehaviour Target; public string Method; public float Due; public float Repeat; }

        /// <summary>Forgets every object and all time, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (GameObject g in s_Objects)
            {
                foreach (Component c in g.m_Components) c.m_Destroyed = true;
                g.m_Destroyed = true;
            }
            s_Objects.Clear(); s_Invokes.Clear(); s_Destroys.Clear(); Errors.Clear();
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            Debug.Logs.Clear();
        }

        internal static void Register(GameObject g) { s_Objects.Add(g); }
        public static IEnumerable<GameObject> AllGameObjects() { return s_Objects.Where(g => !g.m_Destroyed).ToList(); }
        internal static IEnumerable<Component> AllComponents() { return AllGameObjects().SelectMany(g => g.m_Components.Where(c => !c.m_Destroyed)).ToList(); }
        internal static IEnumerable<GameObject> Subtree(GameObject g)
        {
            yield return g;
            foreach (Transform c in g.transform.m_Children.ToList())
                foreach (GameObject d in Subtree(c.gameObject)) yield return d;
        }

        internal static bool IsEngineComponent(Type t)
        {
            return t.Assembly == typeof(Engine).Assembly && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Transform);
        }

        // ---- life cycle ----
        internal static void Added(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && c.gameObject.activeInHierarchy) Wake(mb);
            else if (mb != null) Scene.FillFields(mb, true); // Unity's serializer gives an inactive object's arrays and strings too
        }

        internal static void Activated(GameObject g)
        {
            foreach (GameObject o in Subtree(g).Where(o => o.activeInHierarchy).ToList())
                foreach (MonoBehaviour mb in o.m_Components.OfType<MonoBehaviour>().ToList())
                    if (!mb.m_Destroyed && o.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Scene.FillFields(mb);
                CallByName(mb, "Awake", null);
            }
            if (mb.m_Enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) CallByName(mb, "OnEnable", null);
        }

        internal static void Deactivated(GameObject g)
        {
            foreach (MonoBehaviour mb in g.m_Components.OfType<MonoBehaviour>().ToList())
            {
                if (!mb.m_Awoken) continue;
                mb.StopAllCoroutines();
                if (mb.m_Enabled) CallByName(mb, "OnDisable", null);
            }
        }

        // ---- the frame ----
        /// <summary>Runs one frame of dt real seconds (game time advances by dt * Time.timeScale).</summary>
        public static void Frame(float dt)
        {
            Time.Advance(dt);
            List<MonoBehaviour> live = Behaviours();
            foreach (MonoBehaviour mb in live)
            {
                if (mb.m_Started || !Runs(mb)) continue;
                mb.m_Started = true;
                object r = Call(mb, FindMethod(mb.GetType(), "Start"), null);
                if (r is IEnumerator) StartCoroutine(mb, (IEnumerator)r, "Start");
            }
            foreach (MonoBehaviour mb in live) if (mb.m_Started && Runs(mb)) CallByName(mb, "Update", null);
            RunInvokes();
            foreach (MonoBehaviour mb in Behaviours())
                foreach (Coroutine co in mb.m_Coroutines.ToList())
                    if (!mb.m_Destroyed) Step(co);
            foreach (MonoBehaviour mb in Behaviours()) if (mb.m_Started && Runs(mb)) CallByName(mb, "LateUpdate", null);
            Input.EndFrame();
            RunDestroys();
        }

        /// <summary>Runs frames of step seconds until the given game time has passed (or the application quits).</summary>
        public static void Run(float seconds, float step = 0.05f)
        {
            float end = Time.time + seconds;
            while (Time.time < end - 1e-4f && !QuitRequested) Frame(step);
        }

        /// <summary>Runs frames of step seconds until the condition holds; false if it did not within the game time given.</summary>
        public static bool RunUntil(Func<bool> condition, float seconds = 30f, float step = 0.05f)
        {
            float end = Time.time + seconds;
            while (!condition())
            {
                if (Time.time >= end || QuitRequested) return condition();
                Frame(step);
            }
            return true;
        }

        static List<MonoBehaviour> Behaviours()
        {
            return AllComponents().OfType<MonoBehaviour>().Where(mb => mb.m_Awoken).ToList();
        }
        static bool Runs(MonoBehaviour mb) { return !mb.m_Destroyed && mb.m_Enabled && mb.gameObject.activeInHierarchy; }

        internal static void Quit()
        {
            if (QuitRequested) return;
            QuitRequested = true;
            foreach (MonoBehaviour mb in Behaviours()) CallByName(mb, "OnApplicationQuit", null);
        }

        // ---- reflection calls ----
        internal static MethodInfo FindMethod(Type t, string name)
        {
            string key = t.FullName + "." + name;
            MethodInfo m;
            if (s_Methods.TryGetValue(key, out m)) return m;
            for (Type x = t; x != null && m == null; x = x.BaseType)
                m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(mi => mi.Name == name && mi.GetParameters().Length <= 1).OrderBy(mi => mi.GetParameters().Length).FirstOrDefault();
            s_Methods[key] = m;
            return m;
        }

        /// <summary>Calls a method by name as SendMessage and the life cycle do; a returned IEnumerator runs as a coroutine.</summary>
        public static bool CallByName(Component target, string name, object arg)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null) return false;
            object r = Call(target, m, arg);
            if (r is IEnumerator && target is MonoBehaviour) StartCoroutine((MonoBehaviour)target, (IEnumerator)r, name);
            return true;
        }

        static object Call(object target, MethodInfo m, object arg)
        {
            if (m == null) return null;
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                return m.Invoke(target, ps.Length == 0 ? null : new object[] { Convert(arg, ps[0].ParameterType) });
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            return null;
        }

        static object Convert(object arg, Type t)
        {
            if (arg == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t.IsInstanceOfType(arg)) return arg;
            if (t.IsEnum) return arg is string ? Enum.Parse(t, (string)arg) : Enum.ToObject(t, arg);
            return System.Convert.ChangeType(arg, t);
        }

        /// <summary>Logs a script's exception as Unity does, and keeps it for the tests.</summary>
        public static void Report(Exception e)
        {
            Errors.Add(e);
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine, m_Method = method };
            if (routine == null) { co.m_Done = true; return co; }
            co.m_Stack.Push(routine);
            owner.m_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            if (co.m_Done || co.m_Stopped) { co.m_Owner.m_Coroutines.Remove(co); return; }
            if (!Ready(co.m_Wait)) return;
            Advance(co);
        }

        static bool Ready(object wait)
        {
            if (wait == null) return true;
            if (wait is WaitForSeconds) return Time.time >= ((WaitForSeconds)wait).m_Until;
            if (wait is Coroutine) return ((Coroutine)wait).m_Done || ((Coroutine)wait).m_Stopped;
            if (wait is CustomYieldInstruction) return !((CustomYieldInstruction)wait).keepWaiting;
            if (wait is AsyncOperation) return ((AsyncOperation)wait).isDone;
            return true;
        }

        static void Advance(Coroutine co)
        {
            co.m_Wait = null;
            while (co.m_Stack.Count > 0 && !co.m_Stopped)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); co.m_Stack.Clear(); break; }
                if (!more) { co.m_Stack.Pop(); continue; }
                object cur = top.Current;
                if (cur is IEnumerator) { co.m_Stack.Push((IEnumerator)cur); continue; }
                if (cur is WaitForSeconds) ((WaitForSeconds)cur).m_Until = Time.time + ((WaitForSeconds)cur).m_Seconds;
                co.m_Wait = cur;
                return;
            }
            co.m_Done = true;
            co.m_Owner.m_Coroutines.Remove(co);
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
        {
            s_Invokes.Add(new Invocation { Target = mb, Method = method, Due = Time.time + time, Repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            s_Invokes.RemoveAll(i => i.Target == (object)mb && (method == null || i.Method == method));
        }
        internal static bool IsInvoking(MonoBehaviour mb, string method)
        {
            return s_Invokes.Any(i => i.Target == (object)mb && i.Method == method);
        }
        static void RunInvokes()
        {
            foreach (Invocation i in s_Invokes.Where(i => Time.time >= i.Due).OrderBy(i => i.Due).ToList())
            {
                if (!s_Invokes.Contains(i)) continue;
                if (i.Target.m_Destroyed) { s_Invokes.Remove(i); continue; }
                if (i.Repeat > 0) i.Due += i.Repeat; else s_Invokes.Remove(i);
                CallByName(i.Target, i.Method, null);
            }
        }

        // ---- destroy ----
        internal static void DestroyLater(Object o, float t) { s_Destroys.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }
        static void RunDestroys()
        {
            foreach (var d in s_Destroys.Where(d => Time.time >= d.Value).ToList())
            {
                s_Destroys.Remove(d);
                DestroyNow(d.Key);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.m_Destroyed) return;
            GameObject g = o as GameObject;
            if (g != null)
            {
                if (g.activeInHierarchy) foreach (GameObject s in Subtree(g).Where(s => s.activeInHierarchy).ToList()) Deactivated(s);
                foreach (GameObject s in Subtree(g).ToList())
                {
                    foreach (Component c in s.m_Components.ToList()) EndComponent(c);
                    s.m_Destroyed = true;
                }
                if (g.transform.m_Parent != null) g.transform.m_Parent.m_Children.Remove(g.transform);
                s_Objects.RemoveAll(x => x.m_Destroyed);
                return;
            }
            Component comp = (Component)o;
            if (comp is MonoBehaviour && comp.gameObject.activeInHierarchy && ((MonoBehaviour)comp).m_Awoken)
            {
                ((MonoBehaviour)comp).StopAllCoroutines();
                if (((Behaviour)comp).m_Enabled) CallByName(comp, "OnDisable", null);
            }
            EndComponent(comp);
            comp.gameObject.m_Components.Remove(comp);
        }

        static void EndComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && mb.m_Awoken) CallByName(mb, "OnDestroy", null);
            if (mb != null) CancelInvoke(mb, null);
            c.m_Destroyed = true;
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent)
        {
            GameObject src = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(src, map);
            copy.name = src.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component) Scene.CopyFields((Component)pair.Key, (Component)pair.Value, map);
            bool active = copy.m_ActiveSelf;
            copy.m_ActiveSelf = false;
            copy.transform.SetParent(parent, false);
            copy.m_ActiveSelf = active;
            if (copy.activeInHierarchy) Activated(copy);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(src.name);
            g.m_ActiveSelf = src.m_ActiveSelf;
            g.tag = src.tag; g.layer = src.layer;
            Transform st = src.transform, t = g.transform;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            map[src] = g; map[st] = t;
            foreach (Component c in src.m_Components.Skip(1).Where(c => !c.m_Destroyed))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_GameObject = g; n.name = g.name;
                g.m_Components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in st.m_Children.Where(c => !c.m_Destroyed).ToList())
            {
                GameObject cg = CloneTree(child.gameObject, map);
                cg.transform.m_Parent = t;
                t.m_Children.Add(cg.transform);
            }
            return g;
        }
    }
}
