// Stand-in for Unity's UnityEngine: not Unity itself. JsonUtility, handed on to Newtonsoft.Json with Unity's rules:
// public and [SerializeField] fields only, and the ISerializationCallbackReceiver calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        class unity_fields : DefaultContractResolver
        {
            protected override JsonContract CreateContract(Type type)
            {
                if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsArray
                    || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                    return base.CreateContract(type);
                var contract = CreateObjectContract(type);
                if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(type))
                {
                    contract.OnSerializingCallbacks.Add((o, c) => ((ISerializationCallbackReceiver)o).OnBeforeSerialize());
                    contract.OnDeserializedCallbacks.Add((o, c) => ((ISerializationCallbackReceiver)o).OnAfterDeserialize());
                }
                return contract;
            }

            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                var fields = new List<MemberInfo>();
                // Unity writes a field whose type is a custom class only when that class is marked
                // [Serializable]; this filter does not check that attribute.
                for (var t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour); t = t.BaseType)
                    fields.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsNotSerialized
                                    && !typeof(Object).IsAssignableFrom(f.FieldType)));
                return fields;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new unity_fields(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static string ToJson(object obj) => obj == null ? "" : JsonConvert.SerializeObject(obj, settings);
        public static T FromJson<T>(string json) => string.IsNullOrEmpty(json) ? default : JsonConvert.DeserializeObject<T>(json, settings);
    }
}
