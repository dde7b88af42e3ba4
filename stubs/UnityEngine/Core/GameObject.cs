// Stand-in for UnityEngine.GameObject (no engine here): name, tag, active flags, components and a RectTransform in a hierarchy; lifecycle messages come from CoreRuntime.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        private bool activeSelfFlag = true;
        private string tagName = "Untagged";

        internal readonly List<Component> components = new List<Component>();
        internal readonly RectTransform rectTransform;

        // Set on the root of a prefab (an object the host keeps out of the scene); see Host.Prefab.
        internal bool isPrefab;
        // Set on a root that survives scene loads.
        internal bool dontDestroyOnLoad;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, even outside a Canvas, whereas Unity gives a
            // plain Transform unless a UI component needs a RectTransform.
            rectTransform = new RectTransform();
            rectTransform.AttachTo(this);
            components.Add(rectTransform);
            CoreRuntime.Register(this);
        }

        public Transform transform
        {
            get { return rectTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return tagName; }
            // Any string is kept as the tag here, and null becomes "Untagged", whereas Unity
            // throws for a tag that is not defined in the project's tag list.
            set { tagName = value ?? "Untagged"; }
        }

        public bool CompareTag(string tag)
        {
            return tagName == tag;
        }

        public bool activeSelf
        {
            get { return activeSelfFlag; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform t = rectTransform;
                while ((object)t != null)
                {
                    if (!t.gameObject.activeSelfFlag)
                    {
                        return false;
                    }
                    t = t.parentTransform;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value)
            {
                return;
            }
            activeSelfFlag = value;
            CoreRuntime.Reconcile(this);
        }

        internal void SetActiveSilently(bool value)
        {
            activeSelfFlag = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return CoreRuntime.AddComponent(this, componentType);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in components)
            {
                if (type.IsInstanceOfType(component) && !component.destroyed)
                {
                    return component;
                }
            }
            return null;
        }

        // By class name (or full name), as Unity's GetComponent(string).
        public Component GetComponent(string type)
        {
            foreach (Component component in components)
            {
                Type t = component.GetType();
                if ((t.Name == type || t.FullName == type) && !component.destroyed)
                {
                    return component;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component component in components)
            {
                if (component is T && !component.destroyed)
                {
                    result.Add((T)(object)component);
                }
            }
            return result.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            CollectInChildren(this, includeInactive, result);
            return result.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in go.components)
            {
                if (component is T && !component.destroyed)
                {
                    result.Add((T)(object)component);
                }
            }
            foreach (Transform child in go.rectTransform.children)
            {
                CollectInChildren(child.gameObject, includeInactive, result);
            }
        }

        public T GetComponentInParent<T>()
        {
            Transform t = rectTransform;
            while (t != null)
            {
                if (t.gameObject.activeInHierarchy)
                {
                    foreach (Component component in t.gameObject.components)
                    {
                        if (component is T && !component.destroyed)
                        {
                            return (T)(object)component;
                        }
                    }
                }
                t = t.parentTransform;
            }
            return default(T);
        }

        public void SendMessage(string methodName)
        {
            CoreRuntime.SendMessage(this, methodName, null, false, true);
        }

        public void SendMessage(string methodName, object value)
        {
            CoreRuntime.SendMessage(this, methodName, value, true, true);
        }

        // Only active objects, as Unity's GameObject.Find; a name with '/' is a path from a root.
        public static GameObject Find(string name)
        {
            return CoreRuntime.FindGameObject(name, false);
        }
    }
}
