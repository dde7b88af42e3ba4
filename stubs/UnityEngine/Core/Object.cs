// Stand-in for UnityEngine.Object (no engine here): base of every engine object; a destroyed object equals null and is false, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int nextInstanceId = 1;

        private readonly int instanceId;
        private string objectName = "";

        // Set when the object has really been destroyed (not when Destroy was only asked for).
        internal bool destroyed;

        public Object()
        {
            instanceId = nextInstanceId++;
        }

        public string name
        {
            get { return GetObjectName(); }
            set { SetObjectName(value); }
        }

        internal virtual string GetObjectName()
        {
            return objectName;
        }

        internal virtual void SetObjectName(string value)
        {
            objectName = value ?? "";
        }

        public int GetInstanceID()
        {
            return instanceId;
        }

        public override string ToString()
        {
            if (destroyed)
            {
                return "null";
            }
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            Object otherObject = other as Object;
            if (other != null && otherObject == null)
            {
                return false;
            }
            return CompareBaseObjects(this, otherObject);
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        public static bool operator ==(Object x, Object y)
        {
            return CompareBaseObjects(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !CompareBaseObjects(x, y);
        }

        public static implicit operator bool(Object exists)
        {
            return !CompareBaseObjects(exists, null);
        }

        private static bool CompareBaseObjects(Object x, Object y)
        {
            bool xNull = (object)x == null || x.destroyed;
            bool yNull = (object)y == null || y.destroyed;
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static void Destroy(Object obj)
        {
            CoreRuntime.Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            CoreRuntime.Destroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            CoreRuntime.DontDestroyOnLoad(target);
        }

        public static Object Instantiate(Object original)
        {
            return CoreRuntime.Instantiate(original);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)CoreRuntime.Instantiate(original);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object found in CoreRuntime.FindObjectsOfType(type))
            {
                return found;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> result = new List<T>();
            foreach (Object found in CoreRuntime.FindObjectsOfType(typeof(T)))
            {
                result.Add((T)found);
            }
            return result.ToArray();
        }
    }
}
