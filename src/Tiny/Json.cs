/*
 * Decode parses the text with JsonParser into a tree and converts it to T with JsonMapper; Encode
 * has JsonMapper write a value into a JsonBuilder.
 */
using System;
using System.Runtime.CompilerServices;
using Debug = UnityEngine.Debug;

namespace Tiny
{
    public static class Json
    {
        public const string Version = "1.0";

        public static T Decode<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
                return default(T);
            object obj = JsonParser.ParseValue(json);
            // A top-level JSON null also ends here and returns default(T).
            if (obj == null)
                return default(T);

            return JsonMapper.DecodeJsonObject<T>(obj);
        }

        public static string Encode(object value, bool pretty = false)
        {
            var builder = new JsonBuilder(pretty);
            JsonMapper.EncodeValue(value, builder);
            return builder.ToString();
        }
    }
}
