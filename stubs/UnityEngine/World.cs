// Stand-in for the Unity engine's player loop: live objects, messages, coroutines, destroys, triggers, cloning, scenes.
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
        static readonly List<KeyValuePair<GameObject, double>> s_Destroys = new List<KeyValuePair<GameObject, double>>();
        static HashSet<long> s_Overlaps = new HashSet<long>();
        internal static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
        internal static string CurrentScene;
        static string s_PendingScene;
        static readonly List<AsyncOperation> s_PendingOps = new List<AsyncOperation>();
        static int s_DeferWake;
        static int s_Frame;
        internal static double Now;   // game time, kept in double so waits end on the expected frame
        const double Eps = 1e-5;

        // ---- messages ----
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        static MethodInfo FindMethod(Type type, string name)
        {
            var key = (type, name);
            MethodInfo mi;
            if (s_Methods.TryGetValue(key, out mi)) return mi;
            for (Type t = type; mi == null && t != typeof(MonoBehaviour); t = t.BaseType)
                mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            s_Methods[key] = mi;
            return mi;
        }

        // Calls a message on one behaviour, if it has that method.
        static void Call(MonoBehaviour m, string name, object arg = null)
        {
            MethodInfo mi = FindMethod(m.GetType(), name);
            if (mi == null) return;
            // A failing message rethrows its own exception and ends the whole Step; Unity instead
            // logs the exception and goes on with the other behaviours and the rest of the frame.
            try { mi.Invoke(m, mi.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        static bool Live(MonoBehaviour m) { return m.m_Enabled && !m.m_Destroyed && m.gameObject.activeInHierarchy; }

        // ---- activation: Awake when an object is first active ----
        internal static void Refresh(GameObject go)
        {
            // While a scene builder runs, Awake waits for the whole scene (as Unity's scene load), except on
            // objects already kept by DontDestroyOnLoad (lazily created singletons).
            if ((s_DeferWake > 0 && !go.transform.root.gameObject.m_DontDestroyOnLoad) || go.m_IsAsset || go.m_Destroyed) return;
            foreach (GameObject g in go.Tree(false).ToArray()) Wake(g);
        }

        static void Wake(GameObject g)
        {
            foreach (MonoBehaviour m in g.m_Components.OfType<MonoBehaviour>().ToArray())
                if (!m.m_Awoken && g.activeInHierarchy) { m.m_Awoken = true; Call(m, "Awake"); }
        }

        static void WakeAll()
        {
            foreach (GameObject g in Objects.ToArray()) Wake(g);
        }

        // ---- coroutines: yield null, WaitForSeconds or an AsyncOperation ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner.m_Destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine };
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            if (!co.m_Routine.MoveNext()) { co.m_Done = true; return; }
            object y = co.m_Routine.Current;
            co.m_WaitFrame = s_Frame;
            // Only WaitForSeconds and AsyncOperation wait longer; anything else yielded, such as a
            // nested IEnumerator, another Coroutine or WaitForEndOfFrame, waits just one frame
            // here, where Unity would run the nested routine, wait for that coroutine, or resume
            // at the end of the frame.
            co.m_WaitUntil = y is WaitForSeconds ? Now + ((WaitForSeconds)y).m_Seconds : 0;
            co.m_WaitFor = y as AsyncOperation;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Coroutines)
                if (co.m_Owner == (object)owner) co.m_Done = true;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner.m_Destroyed || !co.m_Owner.gameObject.activeInHierarchy) { co.m_Done = true; continue; }
                if (s_Frame > co.m_WaitFrame && Now + Eps >= co.m_WaitUntil && (co.m_WaitFor == null || co.m_WaitFor.m_Done)) Advance(co);
            }
            s_Coroutines.RemoveAll(co => co.m_Done);
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(GameObject go, float t)
        {
            s_Destroys.Add(new KeyValuePair<GameObject, double>(go, Now + t));
        }

        /// <summary>
        /// No OnDisable or OnDestroy message reaches the destroyed behaviours, unlike Unity.
        /// </summary>
        static void DestroyNow(GameObject go)
        {
            if (go.m_Destroyed) return;
            if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
            foreach (GameObject g in go.Tree(true).ToArray())
            {
                Wipe(g);
                Objects.Remove(g);
            }
        }

        static void Wipe(GameObject g)
        {
            g.m_Destroyed = true;
            foreach (Component c in g.m_Components) c.m_Destroyed = true;
        }

        static void RunDestroys()
        {
            foreach (KeyValuePair<GameObject, double> d in s_Destroys.ToArray())
                if (d.Value <= Now + Eps)
                {
                    s_Destroys.Remove(d);
                    DestroyNow(d.Key);
                }
        }

        // ---- physics: OnTriggerEnter once per new overlap ----
        static void RunTriggers()
        {
            // Only BoxColliders, tested in x and y alone, with no Rigidbody or isTrigger needed
            // and no stay or exit messages; Unity needs a Rigidbody and a trigger collider in the
            // pair, checks all three axes and also sends OnTriggerStay and OnTriggerExit.
            List<BoxCollider> cols = Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components.OfType<BoxCollider>()).ToList();
            HashSet<long> now = new HashSet<long>();
            List<KeyValuePair<Collider, Collider>> enters = new List<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < cols.Count; i++)
            {
                Bounds a = cols[i].bounds;
                for (int j = i + 1; j < cols.Count; j++)
                {
                    if (cols[i].gameObject == cols[j].gameObject) continue;
                    Bounds b = cols[j].bounds;
                    if (a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y)
                    {
                        long x = cols[i].m_Id, y = cols[j].m_Id, key = x < y ? (x << 32) | y : (y << 32) | x;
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

        static void SendTrigger(Collider self, Collider other)
        {
            if (!self.gameObject.activeInHierarchy) return;
            foreach (MonoBehaviour m in self.gameObject.m_Components.OfType<MonoBehaviour>().ToArray()) Call(m, "OnTriggerEnter", other);
        }

        // ---- cloning: the tree with its components, references inside the tree pointing at the copies ----
        static readonly Type[] s_EngineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };

        internal static GameObject Clone(GameObject original, bool place, Vector3 position, Quaternion rotation)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> comps = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(original, null, map, comps);
            root.m_Name = original.m_Name + "(Clone)";
            foreach (KeyValuePair<Component, Component> p in comps) CopyFields(p.Key, p.Value, map);
            if (place) { root.transform.localPosition = position; root.transform.localRotation = rotation; }
            Refresh(root);
            return root;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> comps)
        {
            GameObject dst = new GameObject(src.m_Name);
            map[src] = dst; map[src.transform] = dst.transform;
            dst.tag = src.tag; dst.m_ActiveSelf = src.m_ActiveSelf;
            Transform st = src.transform, dt = dst.transform;
            dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
            if (parent != null) { dt.m_Parent = parent; parent.m_Children.Add(dt); }
            foreach (Component c in src.m_Components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_GameObject = dst;
                dst.m_Components.Add(n);
                map[c] = n;
                comps.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (Transform ch in st.m_Children) CloneTree(ch.gameObject, dt, map, comps);
            return dst;
        }

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            if (src is Behaviour) ((Behaviour)dst).m_Enabled = ((Behaviour)src).m_Enabled;
            for (Type t = src.GetType(); Array.IndexOf(s_EngineBases, t) < 0; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(dst, Remap(f.GetValue(src), map));
        }

        // A reference into the tree becomes its copy; arrays and lists are copied, element by element.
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

        // ---- prefabs ----
        internal static void MakeAsset(GameObject prefab)
        {
            foreach (GameObject g in prefab.Tree(true).ToArray())
            {
                g.m_IsAsset = true;
                Objects.Remove(g);
            }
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
                if (g.transform.m_Parent == null && !g.m_DontDestroyOnLoad) DestroyNow(g);
            CurrentScene = name;
            s_DeferWake++;
            try { build(); }
            finally { s_DeferWake--; }
            WakeAll();
        }

        // ---- the frame ----
        internal static void Step(float dt)
        {
            s_Frame++;
            Time.deltaTime = dt;
            Now += dt;
            Input.BeginFrame();

            WakeAll();
            MonoBehaviour[] all = Objects.ToArray().SelectMany(g => g.m_Components.OfType<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour m in all)
                if (!m.m_Started && Live(m)) { m.m_Started = true; Call(m, "Start"); }
            foreach (MonoBehaviour m in all)
                if (m.m_Started && Live(m)) Call(m, "Update");
            RunCoroutines();
            foreach (MonoBehaviour m in all)
                if (m.m_Started && Live(m)) Call(m, "LateUpdate");
            foreach (MonoBehaviour m in all)
                if (m.m_Started && Live(m)) Call(m, "OnGUI");
            // Triggers come after OnGUI and no FixedUpdate is sent; Unity runs FixedUpdate and its
            // trigger messages before Update.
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
            foreach (GameObject g in Objects.Concat(Prefabs.Values).ToArray())
                foreach (GameObject t in g.Tree(true).ToArray()) Wipe(t);
            Objects.Clear();
            s_Coroutines.Clear(); s_Destroys.Clear(); s_Overlaps.Clear();
            Scenes.Clear(); Prefabs.Clear();
            CurrentScene = null; s_PendingScene = null; s_PendingOps.Clear();
            s_DeferWake = 0; s_Frame = 0; Now = 0; Time.deltaTime = 0;
        }
    }
}
