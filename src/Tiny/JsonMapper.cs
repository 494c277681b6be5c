using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace Tiny
{
    /// <summary>
    /// Turns the parser's tree (Dictionary&lt;string, object&gt;, List&lt;object&gt;, scalar text,
    /// null) into typed values, and writes values into a JsonBuilder. Dictionaries, lists and
    /// arrays map to JSON objects and arrays; other classes and structs map to objects of their
    /// public fields and read-write properties.
    /// </summary>
    public static class JsonMapper
    {
        public static T DecodeJsonObject<T>(object jsonObj)
        {
            return (T)DecodeValue(jsonObj, typeof(T));
        }

        public static void EncodeValue(object value, JsonBuilder builder)
        {
            if (value == null)
            {
                builder.AppendNull();
                return;
            }

            Type type = value.GetType();
            if (value is string || value is char)
            {
                builder.AppendString(value.ToString());
            }
            else if (value is bool)
            {
                builder.AppendLiteral((bool)value ? "true" : "false");
            }
            else if (type.IsEnum)
            {
                builder.AppendLiteral(Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture));
            }
            else if (type.IsNumeric())
            {
                // "R" keeps every digit of a float or double, so decoding gives the same value back.
                string text = value is float ? ((float)value).ToString("R", CultureInfo.InvariantCulture)
                    : value is double ? ((double)value).ToString("R", CultureInfo.InvariantCulture)
                    : Convert.ToString(value, CultureInfo.InvariantCulture);
                builder.AppendLiteral(text);
            }
            else if (value is IDictionary)
            {
                builder.BeginObject();
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    builder.AppendName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
                    EncodeValue(entry.Value, builder);
                }
                builder.EndObject();
            }
            else if (value is IEnumerable)
            {
                builder.BeginArray();
                foreach (object item in (IEnumerable)value)
                {
                    EncodeValue(item, builder);
                }
                builder.EndArray();
            }
            else
            {
                builder.BeginObject();
                foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    builder.AppendName(field.Name);
                    EncodeValue(field.GetValue(value), builder);
                }
                foreach (PropertyInfo prop in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (IsMappedProperty(prop))
                    {
                        builder.AppendName(prop.Name);
                        EncodeValue(prop.GetValue(value, null), builder);
                    }
                }
                builder.EndObject();
            }
        }

        private static object DecodeValue(object value, Type type)
        {
            Type underlying = Nullable.GetUnderlyingType(type);
            if (value == null)
            {
                return type.IsValueType && underlying == null ? Activator.CreateInstance(type) : null;
            }
            if (underlying != null)
            {
                type = underlying;
            }

            string text = value as string;
            if (text != null)
            {
                return DecodeScalar(text, type);
            }

            Dictionary<string, object> table = value as Dictionary<string, object>;
            if (table != null)
            {
                return DecodeObject(table, type);
            }

            return DecodeList((List<object>)value, type);
        }

        private static object DecodeScalar(string text, Type type)
        {
            if (type == typeof(string) || type == typeof(object))
            {
                return Unescape(text);
            }
            if (type == typeof(bool))
            {
                return text == "true";
            }
            if (type == typeof(char))
            {
                return Unescape(text)[0];
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, Unescape(text));
            }
            if (type.IsNumeric())
            {
                return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            }
            return Convert.ChangeType(Unescape(text), type, CultureInfo.InvariantCulture);
        }

        private static object DecodeObject(Dictionary<string, object> table, Type type)
        {
            if (type == typeof(object))
            {
                type = typeof(Dictionary<string, object>);
            }

            if (typeof(IDictionary).IsAssignableFrom(type) || type.HasGenericInterface(typeof(IDictionary<,>)))
            {
                Type[] args = GetGenericArguments(type, typeof(IDictionary<,>)) ?? new[] { typeof(object), typeof(object) };
                IDictionary dict = (IDictionary)Activator.CreateInstance(type.IsInterface
                    ? typeof(Dictionary<,>).MakeGenericType(args) : type);
                foreach (KeyValuePair<string, object> pair in table)
                {
                    dict[DecodeScalar(pair.Key, args[0])] = DecodeValue(pair.Value, args[1]);
                }
                return dict;
            }

            object obj = Activator.CreateInstance(type);
            foreach (KeyValuePair<string, object> pair in table)
            {
                string name = Unescape(pair.Key);
                FieldInfo field = type.GetField(name, BindingFlags.Public | BindingFlags.Instance);
                if (field != null)
                {
                    field.SetValue(obj, DecodeValue(pair.Value, field.FieldType));
                    continue;
                }
                PropertyInfo prop = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
                if (prop != null && IsMappedProperty(prop))
                {
                    prop.SetValue(obj, DecodeValue(pair.Value, prop.PropertyType), null);
                }
            }
            return obj;
        }

        private static object DecodeList(List<object> list, Type type)
        {
            if (type.IsArray)
            {
                Type elementType = type.GetElementType();
                Array array = Array.CreateInstance(elementType, list.Count);
                for (int i = 0; i < list.Count; i++)
                {
                    array.SetValue(DecodeValue(list[i], elementType), i);
                }
                return array;
            }

            Type[] args = GetGenericArguments(type, typeof(IEnumerable<>)) ?? new[] { typeof(object) };
            IList result = (IList)Activator.CreateInstance(type.IsInterface || type == typeof(object)
                ? typeof(List<>).MakeGenericType(args) : type);
            foreach (object item in list)
            {
                result.Add(DecodeValue(item, args[0]));
            }
            return result;
        }

        /// <summary>
        /// The type arguments of the generic interface that the type is or implements, or null.
        /// </summary>
        private static Type[] GetGenericArguments(Type type, Type genericInterface)
        {
            if (type.IsGenericType && type.GetGenericTypeDefinition() == genericInterface)
            {
                return type.GetGenericArguments();
            }
            foreach (Type i in type.GetInterfaces())
            {
                if (i.IsGenericType && i.GetGenericTypeDefinition() == genericInterface)
                {
                    return i.GetGenericArguments();
                }
            }
            return null;
        }

        private static bool IsMappedProperty(PropertyInfo prop)
        {
            return prop.CanRead && prop.CanWrite && prop.GetIndexParameters().Length == 0;
        }

        /// <summary>
        /// Decodes the escapes the parser leaves in string text (\" \\ \/ \b \f \n \r \t \uXXXX).
        /// </summary>
        private static string Unescape(string text)
        {
            if (text.IndexOf('\\') < 0)
            {
                return text;
            }

            StringBuilder sb = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c != '\\' || i + 1 >= text.Length)
                {
                    sb.Append(c);
                    continue;
                }

                c = text[++i];
                switch (c)
                {
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'u':
                        sb.Append((char)int.Parse(text.Substring(i + 1, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                        i += 4;
                        break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }
    }
}
