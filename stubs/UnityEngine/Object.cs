// Plain stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary> An Object tests true when it is not null. </summary>
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            Transform t = copy is GameObject ? (copy as GameObject).transform : (copy as Component).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        /// <summary> A deep copy of the original's hierarchy, placed in the scene. </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original is GameObject ? original as GameObject : (original as Component).gameObject;
            GameObject copy = source.Clone(null);
            copy.name = source.name + "(Clone)";
            if (original is GameObject) return copy as T;
            return copy.components[source.components.IndexOf(original as Component)] as T;
        }

        public override string ToString() { return name; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            AddComponent(typeof(Transform));
            Engine.objects.Add(this);
        }

        public Transform transform { get; internal set; }
        public bool activeSelf { get; private set; }
        public bool activeInHierarchy
        {
            get { return activeSelf && !isAsset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only the flag changes here; Unity also calls OnEnable or OnDisable on the object's
        /// behaviours.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public static GameObject Find(string name)
        {
            // This matches the whole name only; Unity's Find also accepts a slash-separated path.
            return Engine.objects.Find(go => go.name == name && go.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary> Adding a RectTransform replaces the Transform, keeping its place in the hierarchy. </summary>
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            if (c is Transform)
            {
                Transform old = transform;
                Transform t = (Transform)c;
                if (old != null)
                {
                    t.CopyFrom(old);
                    components.Remove(old);
                }
                transform = t;
                components.Insert(0, t);
                return c;
            }
            components.Add(c);
            // The first camera added becomes main here; Unity's Camera.main is the first enabled
            // camera tagged MainCamera.
            if (c is Camera && Camera.main == null) Camera.main = (Camera)c;
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type) { return components.Find(c => type.IsInstanceOfType(c)); }

        /// <summary>
        /// Inactive objects are included, unlike Unity's overload without arguments, which skips
        /// them.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            transform.Collect(found);
            return found.ToArray();
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(name);
            copy.activeSelf = activeSelf;
            copy.transform.CopyLocal(transform);
            copy.transform.SetParent(parent, false);
            foreach (Component c in components)
            {
                if (c is Transform) continue;
                Component cc = c.Copy();
                cc.gameObject = copy;
                copy.components.Add(cc);
            }
            foreach (Transform child in transform)
                child.gameObject.Clone(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default(T);
        }

        /// <summary>
        /// The copy is shallow: reference fields, even those pointing to objects inside the copied
        /// hierarchy, still point at the originals, while Unity's Instantiate redirects them to the
        /// copies.
        /// </summary>
        internal virtual Component Copy() { return (Component)MemberwiseClone(); }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void StopCoroutine(Coroutine routine) { Engine.StopCoroutine(routine); }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal int resumeFrame;
    }
}
