using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace SharedCode.Independant.Parameters
{
    /// <summary>
    /// Named, typed parameters of a settings object (the names and types in ParameterTypes, the
    /// values in ParameterValues), written to and read from JSON and binary. A parameter without a
    /// value is not set.
    /// </summary>
    public abstract class ParameterList<T> where T : ParameterList<T>
    {
        protected Dictionary<string, object> ParameterValues = new();

        public abstract List<(string Name, Type Type)> ParameterTypes { get; }

        protected abstract T GetEmpty();

        public bool IsSet(string name) => ParameterValues.TryGetValue(name, out var value) && value != null;

        public TValue? GetStruct<TValue>(string name) where TValue : struct
            => ParameterValues.TryGetValue(name, out var value) && value is TValue typed ? typed : null;

        public TValue GetObject<TValue>(string name) where TValue : class
            => ParameterValues.TryGetValue(name, out var value) ? value as TValue : null;

        public void Set(string name, object value) => ParameterValues[name] = value;

        public T Clone()
        {
            var clone = GetEmpty();
            foreach (var (name, value) in ParameterValues)
                clone.ParameterValues[name] = value;
            return clone;
        }

        public JObject ToJson()
        {
            var json = new JObject();
            WriteJson(json);
            return json;
        }

        /// <summary>
        /// One property per parameter that has a value.
        /// </summary>
        protected virtual void WriteJson(JToken jToken)
        {
            foreach (var (name, _) in ParameterTypes)
            {
                if (IsSet(name))
                    jToken[name] = JToken.FromObject(ParameterValues[name]);
            }
        }

        public virtual void ReadJson(JToken jToken)
        {
            foreach (var (name, type) in ParameterTypes)
            {
                var token = jToken[name];
                ParameterValues[name] = token == null || token.Type == JTokenType.Null ? null : token.ToObject(Nullable.GetUnderlyingType(type) ?? type);
            }
        }

        /// <summary>
        /// For each parameter in ParameterTypes order, whether it is set and then its value (as
        /// JSON text).
        /// </summary>
        public virtual void WriteBinary(BinaryWriter writer)
        {
            foreach (var (name, _) in ParameterTypes)
            {
                var set = IsSet(name);
                writer.Write(set);
                if (set)
                    writer.Write(JToken.FromObject(ParameterValues[name]).ToString(Newtonsoft.Json.Formatting.None));
            }
        }

        public virtual void ReadBinary(BinaryReader reader)
        {
            foreach (var (name, type) in ParameterTypes)
            {
                ParameterValues[name] = reader.ReadBoolean()
                    ? JToken.Parse(reader.ReadString()).ToObject(Nullable.GetUnderlyingType(type) ?? type)
                    : null;
            }
        }
    }
}
