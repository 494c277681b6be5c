using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Tiny
{
    /// <summary>
    /// Turns the parser's tree (Dictionary&lt;string, object&gt;, List&lt;object&gt;, scalar text,
    /// null) into typed values, and writes values into a JsonBuilder. Dictionaries map to JSON
    /// objects, lists and arrays to JSON arrays, enums to their numbers, and other classes and
    /// structs to objects of their public fields.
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
                builder.AppendLiteral("null");
            }
            else if (value is string)
            {
                builder.AppendString((string)value);
            }
            else if (value is bool)
            {
                builder.AppendLiteral((bool)value ? "true" : "false");
            }
            else if (value is Enum)
            {
                builder.AppendLiteral(((Enum)value).ToString("D"));
            }
            else if (value.GetType().IsNumeric())
            {
                // "R" keeps every digit of a float or double, so decoding gives the same value back.
                builder.AppendLiteral(((IFormattable)value).ToString(value is float || value is double ? "R" : null, CultureInfo.InvariantCulture));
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
                foreach (FieldInfo field in value.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    builder.AppendName(field.Name);
                    EncodeValue(field.GetValue(value), builder);
                }
                builder.EndObject();
            }
        }

        private static object DecodeValue(object value, Type type)
        {
            if (value == null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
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

        /// <summary>
        /// The parser leaves string text with its escapes (\" \\ \/ \b \f \n \r \t \uXXXX), which
        /// Regex.Unescape decodes.
        /// </summary>
        private static object DecodeScalar(string text, Type type)
        {
            if (type == typeof(string))
            {
                return Regex.Unescape(text);
            }
            if (type == typeof(bool))
            {
                return text == "true";
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text);
            }
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        private static object DecodeObject(Dictionary<string, object> table, Type type)
        {
            object obj = Activator.CreateInstance(type);
            Type[] args = GetGenericArguments(type, typeof(IDictionary<,>));
            foreach (KeyValuePair<string, object> pair in table)
            {
                if (args != null)
                {
                    ((IDictionary)obj)[DecodeScalar(pair.Key, args[0])] = DecodeValue(pair.Value, args[1]);
                    continue;
                }
                FieldInfo field = type.GetField(Regex.Unescape(pair.Key), BindingFlags.Public | BindingFlags.Instance);
                if (field != null)
                {
                    field.SetValue(obj, DecodeValue(pair.Value, field.FieldType));
                }
            }
            return obj;
        }

        /// <summary>
        /// Fills a list of the type (or, for an array, a list of its elements copied into the array).
        /// </summary>
        private static object DecodeList(List<object> list, Type type)
        {
            Type elementType = type.IsArray ? type.GetElementType() : GetGenericArguments(type, typeof(IEnumerable<>))[0];
            IList result = (IList)Activator.CreateInstance(type.IsArray ? typeof(List<>).MakeGenericType(elementType) : type);
            foreach (object item in list)
            {
                result.Add(DecodeValue(item, elementType));
            }
            if (!type.IsArray)
            {
                return result;
            }

            Array array = Array.CreateInstance(elementType, result.Count);
            result.CopyTo(array, 0);
            return array;
        }

        /// <summary>
        /// The type arguments of the generic interface that the type implements, or null.
        /// </summary>
        private static Type[] GetGenericArguments(Type type, Type genericInterface)
        {
            foreach (Type i in type.GetInterfaces())
            {
                if (i.IsGenericType && i.GetGenericTypeDefinition() == genericInterface)
                {
                    return i.GetGenericArguments();
                }
            }
            return null;
        }
    }
}
