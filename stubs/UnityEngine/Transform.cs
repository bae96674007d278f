// Plain stand-in for the Unity engine's Transform and RectTransform: a 2D hierarchy (position, scale, rotation about z).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Transform parentTrans;
        List<Transform> children = new List<Transform>();
        Vector3 localPos;
        float localAngle;
        Vector3 localScl = Vector3.one;

        /// <summary> Setting the parent keeps the world position and angle. </summary>
        public Transform parent
        {
            get { return parentTrans; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 pos = position;
            float angle = WorldAngle;
            if (parentTrans != null) parentTrans.children.Remove(this);
            parentTrans = newParent;
            if (newParent != null) newParent.children.Add(this);
            // World scale is not kept: localScale stays as it was, while Unity also adjusts it so
            // the lossy scale is unchanged.
            if (worldPositionStays)
            {
                position = pos;
                localAngle = angle - (parentTrans == null ? 0 : parentTrans.WorldAngle);
            }
        }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }
        public Vector3 localEulerAngles { get { return new Vector3(0, 0, localAngle); } set { localAngle = value.z; } }
        public Quaternion localRotation
        {
            get { return Quaternion.Euler(0, 0, localAngle); }
            set { localAngle = value.eulerAngles.z; }
        }

        public Vector3 position
        {
            get { return parentTrans == null ? localPos : parentTrans.TransformPoint(localPos); }
            set { localPos = parentTrans == null ? value : parentTrans.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(0, 0, WorldAngle); }
            set { localAngle = value.eulerAngles.z - (parentTrans == null ? 0 : parentTrans.WorldAngle); }
        }

        /// <summary> The local x axis in world space. </summary>
        public Vector3 right
        {
            get
            {
                double a = WorldAngle * Math.PI / 180;
                return new Vector3((float)Math.Cos(a), (float)Math.Sin(a), 0);
            }
        }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 p = parentTrans == null ? Vector3.one : parentTrans.lossyScale;
                return new Vector3(p.x * localScl.x, p.y * localScl.y, p.z * localScl.z);
            }
        }

        float WorldAngle { get { return localAngle + (parentTrans == null ? 0 : parentTrans.WorldAngle); } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = localPos + Rotate(new Vector3(p.x * localScl.x, p.y * localScl.y, p.z * localScl.z), localAngle);
            return parentTrans == null ? q : parentTrans.TransformPoint(q);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = Rotate((parentTrans == null ? p : parentTrans.InverseTransformPoint(p)) - localPos, -localAngle);
            return new Vector3(Div(q.x, localScl.x), Div(q.y, localScl.y), Div(q.z, localScl.z));
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary> The direct child of that name, or null. </summary>
        public Transform FindChild(string name) { return children.Find(c => c.name == name); }

        public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

        /// <summary> Depth first from this object, inactive ones included. </summary>
        internal void Collect<T>(List<T> found)
        {
            foreach (Component c in gameObject.components)
                if (c is T) found.Add((T)(object)c);
            foreach (Transform child in children)
                child.Collect(found);
        }

        internal void CopyLocal(Transform other)
        {
            localPos = other.localPos;
            localAngle = other.localAngle;
            localScl = other.localScl;
        }

        internal void CopyFrom(Transform old)
        {
            CopyLocal(old);
            children = old.children;
            foreach (Transform c in children) c.parentTrans = this;
            parentTrans = old.parentTrans;
            if (parentTrans != null) parentTrans.children[parentTrans.children.IndexOf(old)] = this;
        }

        static Vector3 Rotate(Vector3 v, float degrees)
        {
            double a = degrees * Math.PI / 180;
            float c = (float)Math.Cos(a), s = (float)Math.Sin(a);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }

        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
    }

    public class RectTransform : Transform
    {
    }
}
