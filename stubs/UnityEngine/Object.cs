// Stand-in for the Unity engine's Object: name, destroyed-aware ==/bool, deferred Destroy, Instantiate, DontDestroyOnLoad, FindObjectOfType.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        internal readonly int m_Id = ++s_NextId;
        internal string m_Name = "";
        internal bool m_Destroyed;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o)
        {
            if (o == null) return m_Destroyed;
            return ReferenceEquals(this, o);
        }
        public override int GetHashCode() { return m_Id; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            // This stub accepts only GameObjects, so passing a component throws an
            // InvalidCastException; Unity destroys the component alone.
            if (!IsNull(obj)) World.ScheduleDestroy((GameObject)obj, t);
        }

        public static void DontDestroyOnLoad(Object target) { ((GameObject)target).m_DontDestroyOnLoad = true; }

        /// <summary>
        /// Unity's Instantiate also clones a component; this stub throws for one.
        /// </summary>
        public static Object Instantiate(Object original) { return World.Clone((GameObject)original, false, Vector3.zero, Quaternion.identity); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return World.Clone((GameObject)original, true, position, rotation); }

        // The first component of that type on an active object.
        public static Object FindObjectOfType(Type type)
        {
            return World.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components).FirstOrDefault(type.IsInstanceOfType);
        }
    }
}
