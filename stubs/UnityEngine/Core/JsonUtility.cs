// Stand-in for the game engine's serializer: which fields are serialized, filling null serialized fields
// like the engine does, and JsonUtility over those fields. Written from the game's callers, not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Serializer
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> s_Serialized = new Dictionary<Type, FieldInfo[]>();

        internal static bool IsEngineBase(Type t)
        {
            return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(ValueType);
        }

        // public or [SerializeField], not static, not [NonSerialized], not readonly/const; base classes included
        internal static FieldInfo[] SerializedFields(Type type)
        {
            lock (s_Serialized)
            {
                FieldInfo[] result;
                if (s_Serialized.TryGetValue(type, out result)) return result;
                List<FieldInfo> list = new List<FieldInfo>();
                List<Type> chain = new List<Type>();
                for (Type t = type; !IsEngineBase(t); t = t.BaseType) chain.Insert(0, t);
                foreach (Type t in chain)
                    foreach (FieldInfo f in t.GetFields(Flags))
                    {
                        if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                        if (f.Name.Contains("<")) continue;
                        list.Add(f);
                    }
                result = list.ToArray();
                s_Serialized[type] = result;
                return result;
            }
        }

        internal static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                && !(t.IsGenericType && !IsList(t));
        }
        internal static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        internal static void FillNullSerializedFields(object obj) { Fill(obj, 0); }
        static void Fill(object obj, int depth)
        {
            if (obj == null || depth > 7) return;
            foreach (FieldInfo f in SerializedFields(obj.GetType()))
            {
                Type ft = f.FieldType;
                object v = f.GetValue(obj);
                if (v != null)
                {
                    if (!ft.IsValueType && IsSerializableClass(v.GetType()) && depth < 7) Fill(v, depth + 1);
                    continue;
                }
                try
                {
                    if (ft == typeof(string)) f.SetValue(obj, "");
                    else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(obj, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (IsList(ft)) f.SetValue(obj, Activator.CreateInstance(ft));
                    else if (IsSerializableClass(ft) && depth < 7)
                    {
                        object created = Activator.CreateInstance(ft, true);
                        f.SetValue(obj, created);
                        Fill(created, depth + 1);
                    }
                }
                catch (Exception) { }
            }
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(ScriptableObject).IsAssignableFrom(type) || typeof(MonoBehaviour).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            object obj = type.IsValueType ? Activator.CreateInstance(type) : Activator.CreateInstance(type, true);
            // Malformed JSON makes JsonDocument.Parse throw JsonException here. Unity's
            // JsonUtility throws ArgumentException with a parse-error message instead.
            using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
                obj = ReadInto(doc.RootElement, obj, 0);
            return obj;
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
            using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
                ReadInto(doc.RootElement, objectToOverwrite, 0);
        }

        // ---- writing ----
        static void WriteObject(Utf8JsonWriter w, object obj, int depth)
        {
            w.WriteStartObject();
            foreach (FieldInfo f in Serializer.SerializedFields(obj.GetType()))
            {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.FieldType, f.GetValue(obj), depth + 1);
            }
            w.WriteEndObject();
        }
        static void WriteValue(Utf8JsonWriter w, Type type, object v, int depth)
        {
            if (type.IsEnum) { w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture)); return; }
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: w.WriteBooleanValue((bool)v); return;
                case TypeCode.String: w.WriteStringValue((string)v ?? ""); return;
                case TypeCode.Char: w.WriteNumberValue((int)(char)v); return;
                case TypeCode.Single: w.WriteNumberValue((float)v); return;
                case TypeCode.Double: w.WriteNumberValue((double)v); return;
                case TypeCode.Decimal: w.WriteNumberValue((decimal)v); return;
                case TypeCode.SByte: case TypeCode.Byte: case TypeCode.Int16: case TypeCode.UInt16:
                case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64:
                    w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture)); return;
                case TypeCode.UInt64: w.WriteNumberValue((ulong)v); return;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                w.WriteStartObject(); w.WriteNumber("instanceID", v is Object && (Object)v ? ((Object)v).GetInstanceID() : 0); w.WriteEndObject();
                return;
            }
            if (type.IsArray || Serializer.IsList(type))
            {
                Type et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                w.WriteStartArray();
                if (v != null && depth < 10) foreach (object e in (IEnumerable)v) WriteValue(w, et, e, depth + 1);
                w.WriteEndArray();
                return;
            }
            if (v == null)
            {
                if (depth < 10 && Serializer.IsSerializableClass(type)) v = Activator.CreateInstance(type, true);
                else { w.WriteStartObject(); w.WriteEndObject(); return; }
            }
            if (depth >= 10) { w.WriteStartObject(); w.WriteEndObject(); return; }
            WriteObject(w, v, depth);
        }

        // ---- reading ----
        static object ReadInto(JsonElement e, object obj, int depth)
        {
            // Only the root element can arrive here as a non-object, because ReadValue checks for
            // an object first. With an array or a plain value at the root, this stub returns the
            // target unchanged, while Unity throws ArgumentException because the JSON must
            // represent an object.
            if (e.ValueKind != JsonValueKind.Object) return obj;
            FieldInfo[] fields = Serializer.SerializedFields(obj.GetType());
            foreach (JsonProperty p in e.EnumerateObject())
            {
                FieldInfo f = Array.Find(fields, x => x.Name == p.Name);
                if (f == null)
                {
                    f = Array.Find(fields, x =>
                    {
                        foreach (Serialization.FormerlySerializedAsAttribute a in x.GetCustomAttributes(typeof(Serialization.FormerlySerializedAsAttribute), false))
                            if (a.oldName == p.Name) return true;
                        return false;
                    });
                }
                if (f == null) continue;
                try
                {
                    object current = f.GetValue(obj);
                    object value = ReadValue(p.Value, f.FieldType, current, depth + 1);
                    f.SetValue(obj, value);
                }
                catch (Exception) { }
            }
            return obj;
        }
        static object ReadValue(JsonElement e, Type type, object current, int depth)
        {
            if (type.IsEnum)
            {
                if (e.ValueKind == JsonValueKind.String) return Enum.Parse(type, e.GetString(), true);
                return Enum.ToObject(type, e.GetInt64());
            }
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0);
                case TypeCode.String: return e.ValueKind == JsonValueKind.String ? e.GetString() : e.ValueKind == JsonValueKind.Null ? "" : e.GetRawText();
                case TypeCode.Char: case TypeCode.SByte: case TypeCode.Byte: case TypeCode.Int16: case TypeCode.UInt16:
                case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64:
                case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal:
                    {
                        double d = e.ValueKind == JsonValueKind.String ? double.Parse(e.GetString(), CultureInfo.InvariantCulture) : e.GetDouble();
                        if (type == typeof(char)) return (char)(int)d;
                        return Convert.ChangeType(d, type, CultureInfo.InvariantCulture);
                    }
            }
            if (typeof(Object).IsAssignableFrom(type)) return current;
            if (type.IsArray || Serializer.IsList(type))
            {
                Type et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
                if (e.ValueKind == JsonValueKind.Array)
                    foreach (JsonElement item in e.EnumerateArray())
                        list.Add(ReadValue(item, et, null, depth + 1));
                if (!type.IsArray) return list;
                Array arr = Array.CreateInstance(et, list.Count);
                list.CopyTo(arr, 0);
                return arr;
            }
            if (e.ValueKind != JsonValueKind.Object || depth > 10) return current;
            object target = current ?? (type.IsValueType ? Activator.CreateInstance(type) : Activator.CreateInstance(type, true));
            return ReadInto(e, target, depth);
        }
    }
}
