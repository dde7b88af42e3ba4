using System;
using System.Reflection;
using UnityEngine;

namespace Example.Scenes
{
    /// <summary>
    /// What a scene file would hold, done in code: objects, their components, and the values and
    /// references Unity's loader would set on serialized fields, private ones included.
    /// </summary>
    public static class Build
    {
        public static GameObject Object(string name, GameObject parent = null, bool active = true)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent.transform, false);
            }
            go.SetActive(active);
            return go;
        }

        public static T Object<T>(string name, GameObject parent = null, bool active = true) where T : Component
        {
            return Object(name, parent, active).AddComponent<T>();
        }

        /// <summary>
        /// Sets a serialized field, declared on the type or one of its bases.
        /// </summary>
        public static T Set<T>(this T target, string field, object value)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return target;
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>
        /// Reads a serialized field, e.g. a blank widget the stand-in filled in.
        /// </summary>
        public static TValue Get<TValue>(this object target, string field)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (info != null)
                {
                    return (TValue)info.GetValue(target);
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>
        /// A data asset from Resources/Data/name.json.
        /// </summary>
        public static T Asset<T>(string name) where T : ScriptableObject
        {
            T asset = Resources.Load<T>("Data/" + name);
            if (asset == null)
            {
                throw new InvalidOperationException("No data asset Data/" + name);
            }
            return asset;
        }

        /// <summary>
        /// A prefab root: kept out of the scene; Instantiate makes the live copies.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            Host.Prefab(go);
            return go;
        }
    }
}
