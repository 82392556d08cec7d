// Stand-in for Unity's serialization: which fields are serialized, their never-null defaults, Instantiate's copy of a
// whole GameObject hierarchy, and JsonUtility, by the rules in DESIGN.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Serialization
    {
        private const int MAX_DEPTH = 10;
        private static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>
        /// Public instance fields and private ones marked [SerializeField], of the type and its bases.
        /// </summary>
        internal static FieldInfo[] Fields(Type type)
        {
            if (!cache.TryGetValue(type, out FieldInfo[] fields))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    // Unlike Unity, the field's type is not checked here, so a Dictionary,
                    // interface or delegate field is listed and JsonUtility writes it, while
                    // Unity's serializer skips such fields.
                    list.InsertRange(0, t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))));
                }
                fields = list.ToArray();
                cache[type] = fields;
            }
            return fields;
        }

        internal static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && t != typeof(string) && !typeof(Object).IsAssignableFrom(t)
                && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);
        }

        private static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        /// <summary>
        /// Serialized fields of [Serializable] class, array and List types are never null.
        /// </summary>
        internal static void FillDefaults(object obj, int depth)
        {
            if (depth > MAX_DEPTH)
            {
                return;
            }
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                object v = f.GetValue(obj);
                Type t = f.FieldType;
                if (v == null)
                {
                    v = NewDefault(t);
                    if (v != null)
                    {
                        f.SetValue(obj, v);
                    }
                }
                if (v != null && IsSerializableClass(t))
                {
                    FillDefaults(v, depth + 1);
                }
            }
        }

        private static object NewDefault(Type t)
        {
            if (t.IsArray)
            {
                return Array.CreateInstance(t.GetElementType(), 0);
            }
            if (IsList(t) || IsSerializableClass(t))
            {
                return Activator.CreateInstance(t, true);
            }
            return null;
        }

        /// <summary>
        /// Copies the serialized fields of source into target; references into the cloned hierarchy go to the clone.
        /// </summary>
        internal static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(source.GetType()))
            {
                if (Copy(f.GetValue(source), f.FieldType, map, depth, out object v))
                {
                    f.SetValue(target, v);
                }
            }
        }

        private static bool Copy(object value, Type type, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = value;
            if (value == null || type.IsPrimitive || type.IsEnum || type == typeof(string))
            {
                return true;
            }
            if (value is Object o)
            {
                if (map.TryGetValue(o, out Object clone))
                {
                    result = clone;
                }
                return true;
            }
            if (depth > MAX_DEPTH)
            {
                return false;
            }
            // A struct is kept as one boxed copy, so an Object reference inside a serialized
            // struct still points into the original hierarchy, where Unity's Instantiate points it
            // at the clone.
            if (type.IsValueType)
            {
                return true;
            }
            if (type.IsArray)
            {
                Array src = (Array)value;
                Array dst = Array.CreateInstance(type.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++)
                {
                    Copy(src.GetValue(i), type.GetElementType(), map, depth + 1, out object e);
                    dst.SetValue(e, i);
                }
                result = dst;
                return true;
            }
            if (IsList(type))
            {
                IList dst = (IList)Activator.CreateInstance(type);
                Type e = type.GetGenericArguments()[0];
                foreach (object item in (IList)value)
                {
                    Copy(item, e, map, depth + 1, out object c);
                    dst.Add(c);
                }
                result = dst;
                return true;
            }
            // The value's runtime type decides here, so a subclass instance keeps its subclass and
            // its extra fields, while Unity without [SerializeReference] uses the field's declared
            // type and drops that data.
            if (IsSerializableClass(value.GetType()))
            {
                result = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, result, map, depth + 1);
                return true;
            }
            return false;
        }
    }

    internal static class Cloner
    {
        internal static GameObject CloneGameObject(GameObject original, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = Build(original, map);
            clone.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
            {
                if (pair.Key is Component src)
                {
                    Serialization.CopyFields(src, pair.Value, map, 0);
                    ((Component)pair.Value).OnCloned(src, map);
                }
            }
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Value is Component c)
                {
                    Engine.Register(c);
                }
            }
            Engine.roots.Add(clone);
            if ((object)parent != null)
            {
                // SetParent wakes the clone when its new place is active.
                clone.transform.SetParent(parent, false);
            }
            else
            {
                Engine.Refresh(clone);
            }
            return clone;
        }

        private static GameObject Build(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, false);
            go.tag = src.tag;
            go.layer = src.layer;
            go.SetActiveSilently(src.activeSelf);
            map[src] = go;
            if (src.transform is RectTransform)
            {
                go.transform.MakeRect();
            }
            map[src.transform] = go.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject childCopy = Build(child.gameObject, map);
                childCopy.transform.parentT = go.transform;
                go.transform.children.Add(childCopy.transform);
            }
            return go;
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                // A top-level array or List type is read here as well, which Unity's JsonUtility
                // does not support without a wrapping class.
                return (T)Read(doc.RootElement, typeof(T), 0);
            }
        }

        public static string ToJson(object obj)
        {
            StringBuilder sb = new StringBuilder();
            // An array or List passed at the top level is written as a bare JSON array, while
            // Unity's JsonUtility does not serialize top-level collections.
            Write(sb, obj, obj.GetType(), 0);
            return sb.ToString();
        }

        private static object Read(JsonElement e, Type type, int depth)
        {
            if (type == typeof(string))
            {
                return e.ValueKind == JsonValueKind.String ? e.GetString() : e.ToString();
            }
            if (type == typeof(bool))
            {
                return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0);
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, e.GetInt32());
            }
            if (type.IsPrimitive)
            {
                return Convert.ChangeType(e.GetDouble(), type, CultureInfo.InvariantCulture);
            }
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                List<object> items = new List<object>();
                if (e.ValueKind == JsonValueKind.Array)
                {
                    foreach (JsonElement item in e.EnumerateArray())
                    {
                        items.Add(Read(item, et, depth + 1));
                    }
                }
                if (type.IsArray)
                {
                    Array a = Array.CreateInstance(et, items.Count);
                    for (int i = 0; i < items.Count; i++)
                    {
                        a.SetValue(items[i], i);
                    }
                    return a;
                }
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in items)
                {
                    list.Add(item);
                }
                return list;
            }
            // Any type is created here, UnityEngine.Object subclasses included, while Unity's
            // FromJson refuses MonoBehaviour and ScriptableObject types.
            object obj = Activator.CreateInstance(type, true);
            if (e.ValueKind == JsonValueKind.Object && depth <= 10)
            {
                foreach (FieldInfo f in Serialization.Fields(type))
                {
                    if (e.TryGetProperty(f.Name, out JsonElement v) && v.ValueKind != JsonValueKind.Null)
                    {
                        f.SetValue(obj, Read(v, f.FieldType, depth + 1));
                    }
                }
            }
            Serialization.FillDefaults(obj, depth);
            return obj;
        }

        private static void Write(StringBuilder sb, object value, Type type, int depth)
        {
            if (value == null)
            {
                // Only a null string gets a non-null form here, so a null array, List or
                // [Serializable] class is written as null, where Unity's JsonUtility writes an
                // empty array or a default object.
                sb.Append(type == typeof(string) ? "\"\"" : "null");
            }
            else if (value is string s)
            {
                sb.Append(JsonSerializer.Serialize(s));
            }
            else if (value is bool b)
            {
                sb.Append(b ? "true" : "false");
            }
            else if (type.IsEnum)
            {
                sb.Append(Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture));
            }
            else if (value is float fl)
            {
                sb.Append(fl.ToString("R", CultureInfo.InvariantCulture));
            }
            else if (type.IsPrimitive)
            {
                sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            else if (value is IList list)
            {
                Type et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                sb.Append('[');
                for (int i = 0; i < list.Count; i++)
                {
                    sb.Append(i > 0 ? "," : "");
                    Write(sb, list[i], et, depth + 1);
                }
                sb.Append(']');
            }
            else
            {
                sb.Append('{');
                bool first = true;
                foreach (FieldInfo f in Serialization.Fields(value.GetType()))
                {
                    sb.Append(first ? "\"" : ",\"").Append(f.Name).Append("\":");
                    first = false;
                    Write(sb, f.GetValue(value), f.FieldType, depth + 1);
                }
                sb.Append('}');
            }
        }
    }
}
