// Stand-in for UnityEngine.Object (Unity 4): base of every engine object; Unity's "== null" for destroyed objects,
// Instantiate as a deep copy, Destroy at the end of the frame, DestroyImmediate, DontDestroyOnLoad.
using System;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        readonly int instanceId = System.Threading.Interlocked.Increment(ref lastId);
        string objName = "";
        internal bool destroyed;

        public virtual string name { get { return objName; } set { objName = value; } }

        public int GetInstanceID() { return instanceId; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public override bool Equals(object other)
        {
            return other == null ? !Alive(this) : ReferenceEquals(this, other);
        }

        public override int GetHashCode() { return instanceId; }

        static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (ReferenceEquals(b, null)) return !Alive(a);
            if (ReferenceEquals(a, null)) return !Alive(b);
            return false;
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return Alive(o); }

        public static Object Instantiate(Object original) { return StandIn.Clone(original, null, null); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return StandIn.Clone(original, position, rotation);
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (!Alive(obj)) return;
            StandIn.ScheduleDestroy(obj, Time.time + t);
        }

        public static void DestroyImmediate(Object obj) { StandIn.DestroyNow(obj); }

        /// <summary>
        /// allowDestroyingAssets is ignored in this stub, so any object is destroyed. Unity refuses
        /// to destroy an asset unless this flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { StandIn.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target is Component c ? c.gameObject : null);
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }
    }
}
