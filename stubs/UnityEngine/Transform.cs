// Stand-in for UnityEngine.Transform (Unity 4): the hierarchy (parent setter keeps the world pose, as Unity 4 does),
// local and world position/rotation/scale, Find by path, children, and the point/direction conversions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTr;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Quaternion localRot = new Quaternion(0f, 0f, 0f, 1f);
        Vector3 localScl = new Vector3(1f, 1f, 1f);

        internal Transform() { }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }

        public Vector3 position
        {
            get { return parentTr == null ? localPos : parentTr.TransformPoint(localPos); }
            set { localPos = parentTr == null ? value : parentTr.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTr == null ? localRot : QMath.Mul(parentTr.rotation, localRot); }
            set { localRot = parentTr == null ? value : QMath.Mul(QMath.Inv(parentTr.rotation), value); }
        }

        /// <summary>
        /// The parent scale is multiplied component by component, ignoring rotation. Unity derives
        /// lossyScale from the world matrix, so results differ under a rotated parent with
        /// non-uniform scale, and the parent setter's localScale then differs too.
        /// </summary>
        public Vector3 lossyScale
        {
            get
            {
                if (parentTr == null) return localScl;
                Vector3 p = parentTr.lossyScale;
                return new Vector3(p.x * localScl.x, p.y * localScl.y, p.z * localScl.z);
            }
        }

        public Vector3 eulerAngles { get { return QMath.ToEuler(rotation); } set { rotation = QMath.Euler(value); } }
        public Vector3 localEulerAngles { get { return QMath.ToEuler(localRot); } set { localRot = QMath.Euler(value); } }

        public Vector3 forward { get { return QMath.Rot(rotation, new Vector3(0f, 0f, 1f)); } set { rotation = QMath.LookRotation(value, new Vector3(0f, 1f, 0f)); } }
        public Vector3 right { get { return QMath.Rot(rotation, new Vector3(1f, 0f, 0f)); } }
        public Vector3 up { get { return QMath.Rot(rotation, new Vector3(0f, 1f, 0f)); } }

        public Transform parent
        {
            get { return parentTr; }
            set
            {
                if (value == parentTr) return;
                for (Transform t = value; t != null; t = t.parentTr) if (t == this) return;
                Vector3 pos = position, scl = lossyScale;
                Quaternion rot = rotation;
                if (parentTr != null) parentTr.children.Remove(this);
                parentTr = value;
                if (value != null) value.children.Add(this);
                position = pos;
                rotation = rot;
                if (value != null)
                {
                    Vector3 ps = value.lossyScale;
                    localScl = new Vector3(Div(scl.x, ps.x), Div(scl.y, ps.y), Div(scl.z, ps.z));
                }
                else localScl = scl;
                StandIn.RefreshActive(go);
            }
        }

        static float Div(float a, float b) { return b == 0f ? a : a / b; }

        public Transform root { get { Transform t = this; while (t.parentTr != null) t = t.parentTr; return t; } }

        public int childCount { get { return children.Count; } }
        public int GetChildCount() { return children.Count; }
        public Transform GetChild(int index) { return children[index]; }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public void DetachChildren()
        {
            foreach (Transform c in children.ToArray()) c.parent = null;
        }

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.parentTr) if (t == parent) return true;
            return false;
        }

        public Transform FindChild(string name) { return Find(name); }

        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = t.children.Find(c => c.go.name == part && !c.destroyed);
                // Unity's Find returns null for a missing path part. This stub does so only when
                // the current object is not sceneMade or is destroyed. Under a sceneMade object it
                // creates a new child with that name and the parent's layer and continues from it.
                if (next == null)
                {
                    if (!t.go.sceneMade || t.destroyed) return null;
                    GameObject made = new GameObject(part, t.go.inScene);
                    made.sceneMade = true;
                    made.layer = t.go.layer;
                    made.transform.parentTr = t;
                    t.children.Add(made.transform);
                    next = made.transform;
                }
                t = next;
            }
            return t;
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = QMath.Rot(localRot, new Vector3(p.x * localScl.x, p.y * localScl.y, p.z * localScl.z)) + localPos;
            return parentTr == null ? v : parentTr.TransformPoint(v);
        }

        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentTr != null) p = parentTr.InverseTransformPoint(p);
            Vector3 v = QMath.Rot(QMath.Inv(localRot), p - localPos);
            return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
        }

        public Vector3 TransformDirection(Vector3 d) { return QMath.Rot(rotation, d); }
        public Vector3 TransformDirection(float x, float y, float z) { return TransformDirection(new Vector3(x, y, z)); }
        public Vector3 InverseTransformDirection(Vector3 d) { return QMath.Rot(QMath.Inv(rotation), d); }

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
        public void Translate(Vector3 translation, Space relativeTo)
        {
            position = position + (relativeTo == Space.Self ? TransformDirection(translation) : translation);
        }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
        public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }

        public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }
        public void Rotate(Vector3 eulerAngles, Space relativeTo) { Turn(QMath.Euler(eulerAngles), relativeTo); }
        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self); }
        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) { Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo); }
        public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
        public void Rotate(Vector3 axis, float angle, Space relativeTo) { Turn(QMath.AngleAxis(angle, axis), relativeTo); }

        void Turn(Quaternion q, Space relativeTo)
        {
            if (relativeTo == Space.Self) localRot = QMath.Mul(localRot, q);
            else rotation = QMath.Mul(q, rotation);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = QMath.AngleAxis(angle, axis);
            position = point + QMath.Rot(q, position - point);
            rotation = QMath.Mul(q, rotation);
        }

        // Unity 4's older overload: rotate about an axis through the object's own position.
        public void RotateAround(Vector3 axis, float angle) { rotation = QMath.Mul(QMath.AngleAxis(angle, axis), rotation); }

        public void LookAt(Transform target) { LookAt(target.position, new Vector3(0f, 1f, 0f)); }
        public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, new Vector3(0f, 1f, 0f)); }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d.x != 0f || d.y != 0f || d.z != 0f) rotation = QMath.LookRotation(d, worldUp);
        }
    }

    // Quaternion arithmetic the transform needs (Unity's conventions: Euler order Z, X, Y; degrees).
    internal static class QMath
    {
        const float Deg = 57.29578f;

        internal static Quaternion Mul(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        internal static Quaternion Inv(Quaternion q)
        {
            float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            if (n == 0f) return new Quaternion(0f, 0f, 0f, 1f);
            return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        internal static Vector3 Rot(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Cross(u, v);
            t = new Vector3(2f * t.x, 2f * t.y, 2f * t.z);
            Vector3 c = Cross(u, t);
            return new Vector3(v.x + q.w * t.x + c.x, v.y + q.w * t.y + c.y, v.z + q.w * t.z + c.z);
        }

        internal static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float len = (float)Math.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
            if (len == 0f) return new Quaternion(0f, 0f, 0f, 1f);
            float h = angle / Deg * 0.5f, s = (float)Math.Sin(h) / len;
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
        }

        internal static Quaternion Euler(Vector3 e)
        {
            Quaternion qx = AngleAxis(e.x, new Vector3(1f, 0f, 0f));
            Quaternion qy = AngleAxis(e.y, new Vector3(0f, 1f, 0f));
            Quaternion qz = AngleAxis(e.z, new Vector3(0f, 0f, 1f));
            return Mul(Mul(qy, qx), qz);
        }

        internal static Vector3 ToEuler(Quaternion q)
        {
            float x = q.x, y = q.y, z = q.z, w = q.w;
            float m12 = 2f * (y * z - w * x);
            float ex, ey, ez;
            if (m12 < 0.99999f && m12 > -0.99999f)
            {
                ex = (float)Math.Asin(-m12);
                ey = (float)Math.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y));
                ez = (float)Math.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z));
            }
            else
            {
                ex = m12 < 0f ? (float)Math.PI / 2f : -(float)Math.PI / 2f;
                ey = (float)Math.Atan2(-2f * (x * z - w * y), 1f - 2f * (y * y + z * z));
                ez = 0f;
            }
            return new Vector3(Wrap(ex * Deg), Wrap(ey * Deg), Wrap(ez * Deg));
        }

        static float Wrap(float a)
        {
            a %= 360f;
            if (a < 0f) a += 360f;
            return a >= 359.9999f || a == 0f ? 0f : a;
        }

        internal static Quaternion LookRotation(Vector3 forward, Vector3 up)
        {
            Vector3 f = Norm(forward);
            Vector3 r = Norm(Cross(up, f));
            if (r.x == 0f && r.y == 0f && r.z == 0f) r = Norm(Cross(new Vector3(1f, 0f, 0f), f));
            Vector3 u = Cross(f, r);
            float m00 = r.x, m01 = u.x, m02 = f.x, m10 = r.y, m11 = u.y, m12 = f.y, m20 = r.z, m21 = u.z, m22 = f.z;
            float tr = m00 + m11 + m22;
            if (tr > 0f)
            {
                float s = (float)Math.Sqrt(tr + 1f) * 2f;
                return new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
            }
            if (m00 > m11 && m00 > m22)
            {
                float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
                return new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
            }
            if (m11 > m22)
            {
                float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
                return new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
            }
            float s2 = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
            return new Quaternion((m02 + m20) / s2, (m12 + m21) / s2, 0.25f * s2, (m10 - m01) / s2);
        }

        static Vector3 Norm(Vector3 v)
        {
            float l = (float)Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
            return l < 1e-6f ? new Vector3(0f, 0f, 0f) : new Vector3(v.x / l, v.y / l, v.z / l);
        }
    }
}
