/*
 * Turns JSON text into nested dictionaries, lists and string scalars by walking the string with a
 * running index. ParseValue skips leading whitespace and picks a parser from the first token.
 * ParseObject and ParseArray call each other recursively and report through nTotalLen how many
 * characters they consumed, so the caller can move past a nested value. JsonReader does the
 * character-level work: it classifies a character, steps over punctuation and cuts out strings,
 * numbers, keywords and keys.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Debug = UnityEngine.Debug;

namespace Tiny
{
    /// <summary>
    /// Recursive parser producing Dictionary&lt;string, object&gt; for objects and
    /// List&lt;object&gt; for arrays. Every scalar comes back as text, so 12 becomes "12" (null stays
    /// null), and typed conversion is left to JsonMapper.
    /// </summary>
    public class JsonParser
    {
        /// <summary>
        /// Returns the index of the first character at or after iStart that is not a space, tab, LF
        /// or CR, or json.Length if only whitespace remains; e.g. "  {" from 0 gives 2.
        /// </summary>
        static int ReadSpace(string json, int iStart)
        {
            while (iStart < json.Length)
            {
                if (json[iStart] != ' ' && json[iStart] != '\t' && json[iStart] != '\n' && json[iStart] != '\r')
                    break;
                ++iStart;
            }
            return iStart;
        }

        internal static object ParseValue(string json)
        {
            // Text after the first complete value is left unread, and its length is discarded. A
            // bare scalar such as " 7" comes back as the text "7".
            int iStart = ReadSpace(json, 0);
            TokenType tokenType = JsonReader.PeekTokenType(json, iStart);
            switch (tokenType)
            {
                case TokenType.BraceOpen:
                    return ParseObject(json, iStart, out _);
                case TokenType.SqureOpen:
                    return ParseArray(json, iStart, out _);
                default:
                    return JsonReader.ReadLiteral(json, iStart, tokenType, out _);
            }
        }

        /// <summary>
        /// Expects iStart on '{'. Each pass skips whitespace and looks at the next token: '}' ends
        /// the object, ',' is stepped over, and anything else is read as a quoted key, a colon and
        /// a value. Trace for {"a":1} from 0: the brace takes it to 1, the key (3 chars with
        /// quotes) to 4, the colon to 5, the literal "1" to 6 and the closing brace to 7, so
        /// nTotalLen is 7.
        /// </summary>
        static Dictionary<string, object> ParseObject(string json, int iStart, out int nTotalLen)
        {
            int iBegin = iStart;
            Dictionary<string, object> table = new Dictionary<string, object>();

            TokenType token;

            int nLen;
            token = JsonReader.ReadTokenType(json, iStart, out nLen);
            iStart += nLen;  // read {

            string propertyName;
            while (true)
            {
                iStart = ReadSpace(json, iStart);
                token = JsonReader.PeekTokenType(json, iStart);
                // None means the character here matched no token; after logging, the members read
                // so far are returned.
                if (token == TokenType.None)
                {
                    Debug.LogError("Incomplete JSON string: " + json.Substring(iStart));
                    break;
                }

                if (token == TokenType.BraceClose)
                {
                    JsonReader.ReadTokenType(json, iStart, out nLen);
                    iStart += nLen;  // read }
                    break;
                }
                else if (token == TokenType.Comma)
                {
                    JsonReader.ReadTokenType(json, iStart, out nLen);
                    iStart += nLen;  // read ,
                    continue;        // read ,
                }

                string quotedName = JsonReader.ReadMapKey(json, iStart, out nLen);
                // ReadMapKey returns the key with its quotes, so they are trimmed here; escape
                // sequences inside the key stay as written.
                propertyName = quotedName.Substring(1, quotedName.Length - 2);
                iStart += nLen;     // read: property name
                // Whitespace is skipped before each member and around the colon.
                iStart = ReadSpace(json, iStart);
                token = JsonReader.ReadTokenType(json, iStart, out nLen);
                iStart += nLen;  //read :
                iStart = ReadSpace(json, iStart);
                token = JsonReader.PeekTokenType(json, iStart);
                switch (token)
                {
                    case TokenType.BraceOpen:
                        // Assigning by index means a repeated key keeps its last value instead of
                        // throwing, as Add would.
                        table[propertyName] = ParseObject(json, iStart, out nLen);
                        break;
                    case TokenType.SqureOpen:
                        table[propertyName] = ParseArray(json, iStart, out nLen);
                        break;
                    default:
                        table[propertyName] = JsonReader.ReadLiteral(json, iStart, token, out nLen);
                        break;
                }

                iStart += nLen;     // read: property value
            }
            // The count runs from the opening brace to just past the closing one, which lets the
            // caller skip the whole object.
            nTotalLen = iStart - iBegin;
            return table;
        }

        /// <summary>
        /// Works like ParseObject without keys: it expects iStart on '[', appends elements in order
        /// and stops at ']'. For [1,"x"] from 0: the bracket takes it to 1, "1" to 2, the comma to
        /// 3, "x" (3 chars with quotes) to 6 and the closing bracket to 7. The result is the list
        /// "1", "x" with nTotalLen 7.
        /// </summary>
        static List<object> ParseArray(string json, int iStart, out int nTotalLen)
        {
            int iBegin = iStart;
            List<object> lst = new List<object>();

            TokenType tokenType;

            int nLen;
            tokenType = JsonReader.ReadTokenType(json, iStart, out nLen);
            iStart += nLen;  // read [

            while (true)
            {
                iStart = ReadSpace(json, iStart);
                tokenType = JsonReader.PeekTokenType(json, iStart);
                // As in ParseObject, an unrecognized character ends the array with the elements
                // gathered so far.
                if (tokenType == TokenType.None)
                {
                    Debug.LogError("Incomplete JSON string: " + json.Substring(iStart));
                    break;
                }

                if (tokenType == TokenType.SqureClose)
                {
                    JsonReader.ReadTokenType(json, iStart, out nLen);
                    iStart += nLen;  // read ]
                    break;
                }
                else if (tokenType == TokenType.Comma)
                {
                    JsonReader.ReadTokenType(json, iStart, out nLen);
                    iStart += nLen;  // read ,
                    continue;        // read ,
                }

                switch (tokenType)
                {
                    case TokenType.BraceOpen:
                        lst.Add(ParseObject(json, iStart, out nLen));
                        break;
                    case TokenType.SqureOpen:
                        lst.Add(ParseArray(json, iStart, out nLen));
                        break;
                    default:
                        lst.Add(JsonReader.ReadLiteral(json, iStart, tokenType, out nLen));
                        break;
                }

                iStart += nLen;     // read: an array element
            }
            nTotalLen = iStart - iBegin;
            return lst;
        }
    }

    /// <summary>
    /// None marks a character the reader does not recognize; '-' starts a number (Integer).
    /// </summary>
    public enum TokenType
    {
        None = -1,
        BraceOpen, BraceClose,
        SqureOpen, SqureClose,
        Comma,
        Colon,     // :
        String,
        Integer,
        Float,
        True,
        False,
        Null
    };

    class JsonReader
    {
        /// <summary>
        /// ASCII digits only; other Unicode digits do not count as numbers here.
        /// </summary>
        static bool isDigit(char c)
        {
            return c >= '0' && c <= '9';
        }

        static bool isAlpha(char c)
        {
            return c >= 'a' && c <= 'z' || c >= 'A' && c <= 'Z';
        }

        /// <summary>
        /// Classifies the character at iStart without consuming it, so iStart must lie inside the
        /// string. A digit or '-' always gives Integer, even for 2.5 or 1e3, and ReadLiteral's
        /// Integer branch then reads the fraction and exponent. A letter gives a keyword token only
        /// if it starts null, true or false; otherwise the result is None.
        /// </summary>
        public static TokenType PeekTokenType(string json, int iStart)
        {
            char c = json[iStart];
            switch (c)
            {
                case '{': return TokenType.BraceOpen;
                case '}': return TokenType.BraceClose;
                case '[': return TokenType.SqureOpen;
                case ']': return TokenType.SqureClose;
                case ':': return TokenType.Colon;
                case ',': return TokenType.Comma;
                case '"': return TokenType.String;
                default:
                    if (isDigit(c) || c == '-')
                        return TokenType.Integer;
                    if (isAlpha(c))
                    {
                        if (json.Substring(iStart, 4) == "null")
                            return TokenType.Null;
                        else if (json.Substring(iStart, 4) == "true")
                            return TokenType.True;
                        else if (json.Substring(iStart, 5) == "false")
                            return TokenType.False;
                    }
                    break;
            }
            return TokenType.None;
        }

        /// <summary>
        /// Whenever PeekTokenType knows the token, the same token comes back with nLen 1. Callers
        /// use this to step over a brace, bracket, comma or colon one character at a time. For
        /// strings, numbers and keywords that 1 is not the literal's length, so ReadLiteral sets
        /// its own.
        /// </summary>
        public static TokenType ReadTokenType(string json, int iStart, out int nLen)
        {
            TokenType tokenType = PeekTokenType(json, iStart);
            nLen = 1;
            if (tokenType != TokenType.None)
                return tokenType;

            char c = json[iStart];
            if (isDigit(c) || c == '0')
            {
                int i = iStart + 1;
                while (i < json.Length && isDigit(json[i]))
                    ++i;

                if (i < json.Length && json[i] == '.')
                {
                    ++i;
                    while (i < json.Length && isDigit(json[i]))
                        ++i;

                    nLen = i - iStart;
                    return TokenType.Float;
                }
                else
                {
                    nLen = i - iStart;
                    return TokenType.Integer;
                }
            }

            if (isAlpha(c))
            {
                if (json.Substring(iStart, 4) == "null")
                {
                    nLen = 4;
                    return TokenType.Null;
                }
                else if (json.Substring(iStart, 4) == "true")
                {
                    nLen = 4;
                    return TokenType.True;
                }
                else if (json.Substring(iStart, 5) == "false")
                {
                    nLen = 5;
                    return TokenType.False;
                }
            }
            return TokenType.None;
        }

        /// <summary>
        /// Cuts out one scalar of the kind the caller already peeked and sets nLen to the
        /// characters consumed. Keywords have fixed lengths: 4 for true and null, 5 for false. None
        /// gives null with nLen 1.
        /// </summary>
        public static string ReadLiteral(string json, int iStart, TokenType tokenType, out int nLen)
        {
            nLen = 1;
            switch (tokenType)
            {
                case TokenType.None:
                    break;
                case TokenType.String:
                    {
                        ReadTokenType(json, iStart, out nLen);  // read first "
                        int kStart = iStart + nLen;
                        // preIsSlash flips on each backslash in a run, so a quote after one
                        // backslash counts as escaped, while a quote after two backslashes ends
                        // the string.
                        bool preIsSlash = false;
                        int i = kStart;
                        for (; i < json.Length; ++i)
                        {
                            if (json[i] == '"' && !preIsSlash)
                                break;

                            preIsSlash = json[i] == '\\' && !preIsSlash;   // \\, not \"
                        }
                        nLen = i - iStart + 1;     // include both '"'

                        // The contents are returned raw, with escapes left as written; e.g. "hi"
                        // from 0 gives hi with nLen 4. If there is no closing quote, the rest of
                        // the text is returned.
                        return json.Substring(kStart, i - kStart);
                    }
                case TokenType.Integer:
                    {
                        ReadTokenType(json, iStart, out nLen);
                        // The first character is already known to be a digit or '-', so the scan
                        // starts one past it; e.g. -12] gives "-12" with nLen 3. Signs are
                        // accepted anywhere later in the run.
                        int kStart = iStart;
                        // Reads the number's characters (sign, digits, dot, exponent), so "42," gives "42".
                        int k = iStart + 1;
                        for (; k < json.Length; ++k)
                        {
                            if (!isDigit(json[k]) && ".eE+-".IndexOf(json[k]) < 0)
                                break;
                        }
                        nLen = k - kStart;

                        return json.Substring(kStart, k - kStart);
                    }
                // Digits with at most one dot are kept; a second dot or any other character stops
                // the scan.
                case TokenType.Float:
                    {
                        ReadTokenType(json, iStart, out nLen);
                        int kStart = iStart;
                        int k = iStart + 1;
                        bool bDot = false;
                        for (; k < json.Length; ++k)
                        {
                            if (isDigit(json[k]))
                                continue;

                            char c = json[k];
                            if (c == '.' && !bDot)
                            {
                                bDot = true;
                                continue;
                            }

                            break;
                        }
                        nLen = k - kStart;

                        return json.Substring(kStart, k - kStart);
                    }
                case TokenType.True:
                    nLen = 4;
                    return "true";
                case TokenType.False:
                    nLen = 5;
                    return "false";
                // JSON null becomes a real null, not the text "null", and Json.Decode maps a
                // top-level null to default(T).
                case TokenType.Null:
                    nLen = 4;
                    return null;
            }

            return null;
        }

        /// <summary>
        /// Expects iStart on the opening quote and scans forward to a quote that is not directly
        /// after a backslash. Only that one preceding character is checked and the scan has no
        /// end-of-string check, so a closing quote must exist. Returns the key with both quotes;
        /// e.g. "id": gives the quoted id with nLen 4.
        /// </summary>
        public static string ReadMapKey(string json, int iStart, out int nLen)
        {
            {
                int i = iStart + 1;
                while (json[i] != '"' || json[i - 1] == '\\')
                {
                    ++i;
                }
                nLen = i - iStart + 1;
                return json.Substring(iStart, nLen);
            }
        }
    }
}
