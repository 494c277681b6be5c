using System.Text;

namespace Tiny
{
    /// <summary>
    /// Writes JSON text piece by piece: values, objects (a name before each value) and arrays;
    /// commas are put in by the builder. Pretty output puts each member or element on its own line,
    /// indented by four spaces a level.
    /// </summary>
    public class JsonBuilder
    {
        private readonly StringBuilder m_builder = new StringBuilder();
        private readonly bool m_pretty;
        private int m_level;
        // The open object or array already holds a member or element.
        private bool m_hasItems;
        // A name was just written, so its value follows without a separator.
        private bool m_afterName;

        public JsonBuilder(bool pretty = false)
        {
            m_pretty = pretty;
        }

        /// <summary>
        /// A value written as it is: a number, true/false or null.
        /// </summary>
        public void AppendLiteral(string literal)
        {
            BeforeValue();
            m_builder.Append(literal);
        }

        public void AppendString(string str)
        {
            BeforeValue();
            WriteString(str);
        }

        public void AppendName(string name)
        {
            Separate();
            WriteString(name);
            m_builder.Append(m_pretty ? ": " : ":");
            m_afterName = true;
        }

        public void BeginObject()
        {
            Begin('{');
        }

        public void EndObject()
        {
            End('}');
        }

        public void BeginArray()
        {
            Begin('[');
        }

        public void EndArray()
        {
            End(']');
        }

        public override string ToString()
        {
            return m_builder.ToString();
        }

        private void Begin(char c)
        {
            BeforeValue();
            m_builder.Append(c);
            m_level++;
            m_hasItems = false;
        }

        private void End(char c)
        {
            m_level--;
            if (m_hasItems)
            {
                NewLine();
            }
            m_builder.Append(c);
            m_hasItems = true;
        }

        private void BeforeValue()
        {
            if (m_afterName)
            {
                m_afterName = false;
            }
            else if (m_level > 0)
            {
                Separate();
            }
        }

        private void Separate()
        {
            if (m_hasItems)
            {
                m_builder.Append(',');
            }
            NewLine();
            m_hasItems = true;
        }

        private void NewLine()
        {
            if (m_pretty)
            {
                m_builder.Append('\n');
                m_builder.Append(' ', m_level * 4);
            }
        }

        private void WriteString(string str)
        {
            m_builder.Append('"');
            foreach (char c in str)
            {
                switch (c)
                {
                    case '"': m_builder.Append("\\\""); break;
                    case '\\': m_builder.Append("\\\\"); break;
                    case '\n': m_builder.Append("\\n"); break;
                    case '\r': m_builder.Append("\\r"); break;
                    case '\t': m_builder.Append("\\t"); break;
                    case '\b': m_builder.Append("\\b"); break;
                    case '\f': m_builder.Append("\\f"); break;
                    default:
                        if (c < ' ')
                        {
                            m_builder.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            m_builder.Append(c);
                        }
                        break;
                }
            }
            m_builder.Append('"');
        }
    }
}
