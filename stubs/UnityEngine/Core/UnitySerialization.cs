// Stand-in for Unity's serializer rules (no engine here): which fields Unity serializes, and Newtonsoft.Json settings that read and write exactly those.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    internal static class UnitySerialization
    {
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldContractResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            MissingMemberHandling = MissingMemberHandling.Ignore
        };

        // Public or [SerializeField] instance fields; not const, static, readonly or [NonSerialized].
        internal static bool IsSerialized(FieldInfo field)
        {
            if (field.IsStatic || field.IsLiteral || field.IsInitOnly || (field.Attributes & FieldAttributes.NotSerialized) != 0)
            {
                return false;
            }
            if (typeof(Delegate).IsAssignableFrom(field.FieldType))
            {
                return false;
            }
            return field.IsPublic || field.IsDefined(typeof(SerializeField), true);
        }

        // The instance fields of a type and its bases (up to, not including, the engine's own base classes).
        internal static List<FieldInfo> InstanceFields(Type type)
        {
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && !CoreRuntime.IsCoreBase(t); t = t.BaseType)
            {
                fields.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            }
            return fields;
        }

        private sealed class FieldContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                foreach (FieldInfo field in InstanceFields(objectType))
                {
                    if (IsSerialized(field))
                    {
                        members.Add(field);
                    }
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }
        }
    }
}
