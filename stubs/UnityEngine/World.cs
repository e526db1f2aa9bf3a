// Stand-in for the Unity engine's player loop: the live objects, messages by reflection, coroutines, Invoke, deferred destroys,
// trigger detection, cloning and scene switching. EngineHost is its public face.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    internal static class World
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> s_Destroys = new List<KeyValuePair<Object, double>>();
        sealed class InvokeEntry { public MonoBehaviour Owner; public string Method; public double At; public float Repeat; }
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static HashSet<long> s_Overlaps = new HashSet<long>();
        internal static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static readonly List<string> SceneOrder = new List<string>();
        internal static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
        internal static string CurrentScene;
        static string s_PendingScene;
        static readonly List<AsyncOperation> s_PendingOps = new List<AsyncOperation>();
        static int s_DeferWake;
        internal static double Now;   // game time, kept in double so waits end on the expected frame
        const double Eps = 1e-5;

        internal static void Register(GameObject go) { Objects.Add(go); }

        // ---- messages ----
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        static MethodInfo FindMethod(Type type, string name)
        {
            var key = (type, name);
            MethodInfo mi;
            if (s_Methods.TryGetValue(key, out mi)) return mi;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo[] ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition).ToArray();
                if (ms.Length > 0) { mi = ms.OrderBy(m => m.GetParameters().Length).First(); break; }
            }
            s_Methods[key] = mi;
            return mi;
        }

        internal static object Invoke(MonoBehaviour m, string name, object arg)
        {
            MethodInfo mi = FindMethod(m.GetType(), name);
            if (mi == null) return null;
            return CallMethod(m, mi, arg);
        }

        // Calls a message on one behaviour; false if it has no such method.
        internal static bool Call(MonoBehaviour m, string name, object arg = null)
        {
            MethodInfo mi = FindMethod(m.GetType(), name);
            if (mi == null) return false;
            object r = CallMethod(m, mi, arg);
            if (r is IEnumerator && name == "Start") StartCoroutine(m, (IEnumerator)r, null);
            return true;
        }

        static object CallMethod(MonoBehaviour m, MethodInfo mi, object arg)
        {
            ParameterInfo[] ps = mi.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try { return mi.Invoke(m, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        // ---- activation: Awake, OnEnable, OnDisable ----
        internal static void Refresh(GameObject go)
        {
            // While a scene builder runs, Awake waits for the whole scene (as Unity's scene load), except on
            // objects already kept by DontDestroyOnLoad (lazily created singletons).
            if ((s_DeferWake > 0 && !go.transform.root.gameObject.m_DontDestroyOnLoad) || go.m_IsAsset || go.m_Destroyed) return;
            foreach (GameObject g in go.Tree(true).ToArray()) RefreshSelf(g);
        }

        static void RefreshSelf(GameObject g)
        {
            foreach (Component c in g.m_Components.ToArray())
            {
                MonoBehaviour m = c as MonoBehaviour;
                if (m == null || m.m_Destroyed || g.m_Destroyed) continue;
                if (g.activeInHierarchy && !m.m_Awoken) { m.m_Awoken = true; Call(m, "Awake"); }
                bool act = g.activeInHierarchy && !g.m_Destroyed && !m.m_Destroyed;
                bool live = act && m.m_Enabled;
                if (live != m.m_Live) { m.m_Live = live; Call(m, live ? "OnEnable" : "OnDisable"); }
                if (!act) StopCoroutines(m, co => true);
            }
        }

        static void WakeAll()
        {
            foreach (GameObject g in Objects.ToArray()) if (!g.m_Destroyed) RefreshSelf(g);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (owner.m_Destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                if (co.m_Stack.Count == 0) { co.m_Done = true; break; }
                IEnumerator top = co.m_Stack.Peek();
                bool more = top.MoveNext();
                if (co.m_Done) break;
                if (!more) { co.m_Stack.Pop(); continue; }
                object y = top.Current;
                co.m_WaitFrame = Time.frameCount; co.m_WaitUntil = 0; co.m_WaitFor = null;
                if (y is IEnumerator) { co.m_Stack.Push((IEnumerator)y); continue; }
                if (y is WaitForSeconds) co.m_WaitUntil = Now + ((WaitForSeconds)y).m_Seconds;
                else if (y is Coroutine || y is AsyncOperation) co.m_WaitFor = y;
                break;
            }
        }

        static bool Ready(Coroutine co)
        {
            if (Time.frameCount <= co.m_WaitFrame || Now + Eps < co.m_WaitUntil) return false;
            if (co.m_WaitFor is Coroutine) return ((Coroutine)co.m_WaitFor).m_Done;
            if (co.m_WaitFor is AsyncOperation) return ((AsyncOperation)co.m_WaitFor).isDone;
            return true;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
                if (co.m_Owner == (object)owner && which(co)) { co.m_Done = true; s_Coroutines.Remove(co); }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner.m_Destroyed || !co.m_Owner.gameObject.activeInHierarchy) { co.m_Done = true; continue; }
                if (Ready(co)) Advance(co);
            }
            s_Coroutines.RemoveAll(co => co.m_Done);
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            s_Invokes.Add(new InvokeEntry { Owner = owner, Method = method, At = Now + time, Repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_Invokes.RemoveAll(e => e.Owner == (object)owner && (method == null || e.Method == method));
        }
        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_Invokes.Any(e => e.Owner == (object)owner && (method == null || e.Method == method));
        }
        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(e)) continue;
                if (e.Owner.m_Destroyed) { s_Invokes.Remove(e); continue; }
                if (Now + Eps < e.At) continue;
                if (e.Repeat > 0) e.At += e.Repeat; else s_Invokes.Remove(e);
                Invoke(e.Owner, e.Method, null);
            }
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_Destroys.Add(new KeyValuePair<Object, double>(obj, Now + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (go.m_IsAsset) return;
                GameObject[] tree = go.Tree(true).ToArray();
                foreach (GameObject g in tree)
                    foreach (MonoBehaviour m in g.m_Components.OfType<MonoBehaviour>().ToArray()) Retire(m);
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.m_Components) c.m_Destroyed = true;
                    g.m_Destroyed = true;
                    Objects.Remove(g);
                }
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                if (comp is Transform) { Debug.LogError("Can't destroy Transform component."); return; }
                if (comp is MonoBehaviour) Retire((MonoBehaviour)comp);
                comp.m_Destroyed = true;
                comp.gameObject.m_Components.Remove(comp);
                return;
            }
            obj.m_Destroyed = true;
        }

        static void Retire(MonoBehaviour m)
        {
            if (m.m_Destroyed) return;
            if (m.m_Live) { m.m_Live = false; Call(m, "OnDisable"); }
            if (m.m_Awoken) Call(m, "OnDestroy");
            StopCoroutines(m, co => true);
            s_Invokes.RemoveAll(e => e.Owner == (object)m);
        }

        static void RunDestroys()
        {
            foreach (KeyValuePair<Object, double> d in s_Destroys.ToArray())
                if (d.Value <= Now + Eps)
                {
                    s_Destroys.Remove(d);
                    DestroyNow(d.Key);
                }
            s_Destroys.RemoveAll(d => d.Key.m_Destroyed);
        }

        // ---- physics: OnTriggerEnter once per new overlap ----
        static void RunTriggers()
        {
            List<Collider> cols = new List<Collider>();
            foreach (GameObject g in Objects)
                if (g.activeInHierarchy)
                    foreach (Component c in g.m_Components)
                        if (c is Collider && ((Collider)c).enabled) cols.Add((Collider)c);
            HashSet<long> now = new HashSet<long>();
            List<KeyValuePair<Collider, Collider>> enters = new List<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < cols.Count; i++)
            {
                Bounds a = cols[i].bounds;
                for (int j = i + 1; j < cols.Count; j++)
                {
                    if (cols[i].gameObject == cols[j].gameObject) continue;
                    Rigidbody ra = cols[i].attachedRigidbody;
                    if (ra != null && ra == cols[j].attachedRigidbody) continue;
                    Bounds b = cols[j].bounds;
                    if (a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y)
                    {
                        long key = PairKey(cols[i], cols[j]);
                        now.Add(key);
                        if (!s_Overlaps.Contains(key)) enters.Add(new KeyValuePair<Collider, Collider>(cols[i], cols[j]));
                    }
                }
            }
            s_Overlaps = now;
            foreach (KeyValuePair<Collider, Collider> p in enters)
            {
                SendTrigger(p.Key, p.Value);
                SendTrigger(p.Value, p.Key);
            }
        }
        static long PairKey(Collider a, Collider b)
        {
            long x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? (x << 32) | y : (y << 32) | x;
        }
        static void SendTrigger(Collider self, Collider other)
        {
            GameObject g = self.gameObject;
            if (self.m_Destroyed || other.m_Destroyed || !g.activeInHierarchy || !self.enabled) return;
            foreach (MonoBehaviour m in g.m_Components.OfType<MonoBehaviour>().ToArray())
                if (!m.m_Destroyed) Call(m, "OnTriggerEnter", other);
        }

        // ---- cloning ----
        static readonly Type[] s_EngineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

        internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (ReferenceEquals(original, null) || original.m_Destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (srcRoot == null)
            {
                Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.m_Name = original.m_Name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> comps = new List<KeyValuePair<Component, Component>>();
            List<GameObject> made = new List<GameObject>();
            GameObject root = CloneTree(srcRoot, null, map, comps, made);
            root.m_Name = srcRoot.m_Name + "(Clone)";
            root.m_ActiveSelf = srcRoot.m_ActiveSelf;
            foreach (KeyValuePair<Component, Component> p in comps) CopyFields(p.Key, p.Value, map);
            if (place) { root.transform.localPosition = position; root.transform.localRotation = rotation; }
            foreach (GameObject g in made) Register(g);
            Refresh(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map,
            List<KeyValuePair<Component, Component>> comps, List<GameObject> made)
        {
            GameObject dst = new GameObject(src.m_Name, false);
            made.Add(dst);
            map[src] = dst; map[src.transform] = dst.transform;
            dst.tag = src.tag; dst.layer = src.layer; dst.m_ActiveSelf = src.m_ActiveSelf;
            Transform st = src.transform, dt = dst.transform;
            dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
            if (parent != null) { dt.m_Parent = parent; parent.m_Children.Add(dt); }
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_GameObject = dst;
                dst.m_Components.Add(n);
                map[c] = n;
                comps.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform ch in st.m_Children) CloneTree(ch.gameObject, dt, map, comps, made);
            return dst;
        }

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            if (src is Behaviour) ((Behaviour)dst).m_Enabled = ((Behaviour)src).m_Enabled;
            for (Type t = src.GetType(); t != null && Array.IndexOf(s_EngineBases, t) < 0; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            object m;
            if (v is Object) return map.TryGetValue(v, out m) ? m : v;
            Array arr = v as Array;
            if (arr != null)
            {
                Array copy = (Array)arr.Clone();
                if (arr.Rank == 1) for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            Type vt = v.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(vt);
                foreach (object o in (IList)v) list.Add(Remap(o, map));
                return list;
            }
            return v;
        }

        internal static Type FindType(string name)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                foreach (Type t in SafeTypes(a))
                    if ((t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t)) return t;
            return null;
        }
        static Type[] SafeTypes(Assembly a)
        {
            try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
        }

        // ---- prefabs ----
        internal static void MakeAsset(GameObject prefab)
        {
            foreach (GameObject g in prefab.Tree(true).ToArray())
            {
                g.m_IsAsset = true;
                Objects.Remove(g);
            }
            if (prefab.transform.m_Parent != null) { prefab.transform.m_Parent.m_Children.Remove(prefab.transform); prefab.transform.m_Parent = null; }
            prefab.m_ActiveSelf = true;
        }

        // ---- scenes ----
        internal static AsyncOperation RequestLoad(string name)
        {
            s_PendingScene = name;
            AsyncOperation op = new AsyncOperation();
            s_PendingOps.Add(op);
            return op;
        }

        internal static void LoadScene(string name)
        {
            Action build;
            if (name == null || !Scenes.TryGetValue(name, out build))
                throw new InvalidOperationException("Unknown scene: " + name);
            foreach (GameObject g in Objects.ToArray())
                if (!g.m_Destroyed && g.transform.m_Parent == null && !g.m_DontDestroyOnLoad) DestroyNow(g);
            CurrentScene = name;
            s_DeferWake++;
            try { build(); }
            finally { s_DeferWake--; }
            WakeAll();
        }

        // ---- the frame ----
        internal static void Step(float dt)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Now += Time.deltaTime;
            Time.time = (float)Now;
            Time.realtimeSinceStartup += dt;
            Input.BeginFrame();

            WakeAll();
            MonoBehaviour[] all = Objects.ToArray().SelectMany(g => g.m_Components.OfType<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour m in all)
                if (m.m_Live && !m.m_Started && !m.m_Destroyed) { m.m_Started = true; Call(m, "Start"); }
            foreach (MonoBehaviour m in all)
                if (m.m_Live && m.m_Started && !m.m_Destroyed) Call(m, "Update");
            RunCoroutines();
            RunInvokes();
            foreach (MonoBehaviour m in all)
                if (m.m_Live && m.m_Started && !m.m_Destroyed) Call(m, "LateUpdate");
            foreach (MonoBehaviour m in all)
                if (m.m_Live && m.m_Started && !m.m_Destroyed) Call(m, "OnGUI");
            RunTriggers();
            RunDestroys();
            if (s_PendingScene != null)
            {
                string name = s_PendingScene;
                AsyncOperation[] ops = s_PendingOps.ToArray();
                s_PendingScene = null; s_PendingOps.Clear();
                LoadScene(name);
                foreach (AsyncOperation op in ops) op.m_Done = true;
            }
        }

        internal static void Reset()
        {
            foreach (GameObject g in Objects.ToArray()) Wipe(g);
            foreach (GameObject p in Prefabs.Values) Wipe(p);
            Objects.Clear();
            s_Coroutines.Clear(); s_Destroys.Clear(); s_Invokes.Clear(); s_Overlaps.Clear();
            Scenes.Clear(); SceneOrder.Clear(); Prefabs.Clear();
            CurrentScene = null; s_PendingScene = null; s_PendingOps.Clear();
            s_DeferWake = 0; Now = 0;
        }
        static void Wipe(GameObject g)
        {
            g.m_Destroyed = true;
            foreach (Component c in g.m_Components) c.m_Destroyed = true;
            foreach (Transform ch in g.transform.m_Children) Wipe(ch.gameObject);
        }
    }
}
