using System;
using System.Linq;
using System.Text;
using System.Reflection;

namespace Tiny
{
    public static class JsonExtensions
    {
        /// <summary>
        /// True for Nullable&lt;T&gt; and for every non-primitive type, so structs, enums, decimal
        /// and string all count. Only primitives such as int, bool and double give false.
        /// </summary>
        public static bool IsNullable(this Type type)
        {
            if (Nullable.GetUnderlyingType(type) != null)
                return true;
            return !type.IsPrimitive;
        }
        /// <summary>
        /// Determines whether the specified type is numeric.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>
        ///   <c>true</c> if the specified type is numeric; <c>false</c> if it is not.
        /// </returns>
        public static bool IsNumeric(this Type type)
        {
            // Enums are ruled out first because GetTypeCode reports an enum's underlying integer
            // code.
            if (type.IsEnum)
            {
                return false;
            }
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.UInt16:
                case TypeCode.UInt32:
                case TypeCode.UInt64:
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                case TypeCode.Decimal:
                case TypeCode.Double:
                case TypeCode.Single:
                    return true;

                default:
                    {
                        // Nullable<T> reports TypeCode.Object, so it is unwrapped and checked
                        // again: int? is numeric, string is not.
                        var underlying = Nullable.GetUnderlyingType(type);
                        return underlying != null && underlying.IsNumeric();
                    }
            }
        }

        /// <summary>
        /// Determines whether the specified type is floating point.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>
        ///   <c>true</c> if the specified type is floating point; <c>false</c> if it is not.
        /// </returns>
        public static bool IsFloatingPoint(this Type type)
        {
            if (type.IsEnum)
            {
                return false;
            }
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Decimal:
                case TypeCode.Double:
                case TypeCode.Single:
                    return true;

                default:
                    {
                        // double? and decimal? count through their underlying type.
                        var underlying = Nullable.GetUnderlyingType(type);
                        return underlying != null && underlying.IsFloatingPoint();
                    }
            }
        }

        /// <summary>
        ///   Clears the string builder
        /// </summary>
        /// <param name = "sb">String Builder to be cleared</param>
        public static void Clear(this StringBuilder sb)
        {
            // Setting Length to 0 empties the builder and keeps its capacity. Where StringBuilder
            // has its own Clear instance method, that one is called instead of this extension.
            sb.Length = 0;
        }

        /// <summary>
        ///   Determines whether [a] is instance of generic [type]
        /// </summary>
        /// <param name = "type">Generic type</param>
        /// <returns>true if [a] is instance of generic [type], false otherwise</returns>
        public static bool IsInstanceOfGenericType(this Type type, Type genericType)
        {
            // Walks the class chain only. A class deriving from List<int> matches typeof(List<>),
            // but an interface never matches here.
            while (type != null)
            {
                if (type.IsGenericType &&
                    type.GetGenericTypeDefinition() == genericType)
                {
                    return true;
                }
                type = type.BaseType;
            }
            return false;
        }

        /// <summary>
        ///   Determines whether object [a] has type [type] in any included interfaces
        /// </summary>
        /// <param name = "genericInterface">Interface</param>
        /// <returns>true if [a] has type [type], false otherwise</returns>
        public static bool HasGenericInterface(this Type type, Type genericInterface)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            Predicate<Type> interfaceTest = i
                => i.IsGenericType && i.GetGenericTypeDefinition() == genericInterface;

            // Checks the type itself first, so typeof(IList<int>) matches IList<>. Otherwise any
            // implemented interface counts, inherited ones included, e.g. Dictionary<string,
            // object> matches IDictionary<,>.
            return interfaceTest(type) || type.GetInterfaces().Any(i => interfaceTest(i));
        }
    }
}
