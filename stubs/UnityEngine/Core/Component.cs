// Stand-in for UnityEngine.Component (no engine here): something attached to a GameObject; forwards the GameObject's API.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;

        // Lifecycle state kept by CoreRuntime.
        internal bool awoken;
        internal bool onEnableCalled;
        internal bool started;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner != null ? owner.transform : null; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        internal override string GetObjectName()
        {
            return owner != null ? owner.name : base.GetObjectName();
        }

        internal override void SetObjectName(string value)
        {
            if (owner != null)
            {
                owner.name = value;
            }
            else
            {
                base.SetObjectName(value);
            }
        }

        // True for a Behaviour only while it is enabled; other components are always on.
        internal virtual bool IsEnabledFlag
        {
            get { return true; }
        }

        public bool CompareTag(string tag)
        {
            return owner.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return owner.GetComponent(type);
        }

        public Component GetComponent(string type)
        {
            return owner.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return owner.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return owner.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return owner.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return owner.GetComponentInParent<T>();
        }

        public void SendMessage(string methodName)
        {
            owner.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            owner.SendMessage(methodName, value);
        }
    }

    public class Behaviour : Component
    {
        private bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value)
                {
                    return;
                }
                enabledFlag = value;
                CoreRuntime.ReconcileComponent(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledFlag && owner != null && owner.activeInHierarchy; }
        }

        internal override bool IsEnabledFlag
        {
            get { return enabledFlag; }
        }

        internal void SetEnabledSilently(bool value)
        {
            enabledFlag = value;
        }
    }
}
