// Stand-in for the Unity engine's JsonUtility, handing on to Newtonsoft.Json with Unity's serialization rules (the public or [SerializeField] fields whose type Unity serializes).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor
        };

        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, settings); }
        public static void FromJsonOverwrite(string json, object objectToOverwrite) { JsonConvert.PopulateObject(json, objectToOverwrite, settings); }

        /// <summary>
        /// The fields (not properties) that are public or [SerializeField], inherited private ones included, whose type Unity
        /// serializes: primitives, strings, enums, engine types and objects, [Serializable] classes and structs, arrays and List&lt;T&gt; of those.
        /// </summary>
        sealed class FieldResolver : DefaultContractResolver
        {
            static bool IsList(Type t) { return t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

            static bool Serializable(Type t)
            {
                if (IsList(t))
                {
                    var e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                    return !IsList(e) && Serializable(e);
                }
                return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                    || t.Namespace == "UnityEngine" && t.IsValueType
                    || t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericType;
            }

            /// <summary>Everything but arrays and lists is written as an object of its fields, as Unity does (a list wrapper class too).</summary>
            protected override JsonContract CreateContract(Type t)
            {
                if (t.IsPrimitive || t.IsEnum || t == typeof(string) || IsList(t) || Nullable.GetUnderlyingType(t) != null) return base.CreateContract(t);
                return CreateObjectContract(t);
            }

            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                var fields = new List<MemberInfo>();
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                    fields.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Serializable(f.FieldType)));
                return fields;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }
    }
}
