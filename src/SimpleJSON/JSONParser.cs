/*
 * Turns JSON text into a tree of JSONClass, JSONArray and JSONData nodes by recursive descent,
 * with m_Pos as the single cursor that every reader advances. ParseValue picks a reader from the
 * next non-whitespace character, and containers call it again for each element. Strings become
 * quoted JSONData, while numbers and true, false and null stay unquoted text. Any deviation throws
 * a FormatException carrying the cursor position, and ParseDocument also rejects anything but
 * whitespace after the root value.
 */
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace SimpleJSON
{
    /// <summary>Recursive descent parser behind JSONNode.Parse.</summary>
    internal class JSONParser
    {
        /// <summary>
        /// Full JSON number grammar: optional minus, no leading zeros, optional fraction and
        /// exponent; "0.5e+3" matches, while "01" and "1." do not.
        /// </summary>
        private static readonly Regex s_Number =
            new Regex(@"^-?(0|[1-9][0-9]*)(\.[0-9]+)?([eE][+-]?[0-9]+)?$");

        private readonly string m_Text;
        private int m_Pos;

        public JSONParser(string aText)
        {
            m_Text = aText ?? throw new ArgumentNullException(nameof(aText));
        }

        public JSONNode ParseDocument()
        {
            JSONNode root = ParseValue();
            SkipWhitespace();
            // Trailing text, such as the second value in "1 2", is an error.
            if (m_Pos < m_Text.Length)
                throw Error("unexpected '" + m_Text[m_Pos] + "' after the end of the value");
            return root;
        }

        private FormatException Error(string aMessage)
        {
            return new FormatException("JSON parse error at position " + m_Pos + ": " + aMessage);
        }

        private void SkipWhitespace()
        {
            while (m_Pos < m_Text.Length && " \t\r\n".IndexOf(m_Text[m_Pos]) >= 0)
                m_Pos++;
        }

        /// <summary>Skips whitespace and returns the next character, or '\0' at the end.</summary>
        private char Peek()
        {
            SkipWhitespace();
            return m_Pos < m_Text.Length ? m_Text[m_Pos] : '\0';
        }

        /// <summary>Consumes the next non-whitespace character if it is aChar.</summary>
        private bool Skip(char aChar)
        {
            // Whitespace is consumed even when the character does not match, so m_Pos then rests
            // on the offending character for the error message.
            if (Peek() != aChar)
                return false;
            m_Pos++;
            return true;
        }

        private void Expect(char aChar, string aContext)
        {
            if (!Skip(aChar))
                throw Error("expected '" + aChar + "' " + aContext + (m_Pos < m_Text.Length
                    ? " but found '" + m_Text[m_Pos] + "'" : " but the text ended"));
        }

        private JSONNode ParseValue()
        {
            char c = Peek();
            if (c == '{' || c == '[')
                return ParseContainer(c == '{' ? '}' : ']');
            if (c == '"')
                return new JSONData(ParseString());
            // Tested after the bracket and quote cases because Peek gives '\0' at the end;
            // checking m_Pos rather than '\0' means a real NUL character in the text is reported
            // as unexpected instead.
            if (m_Pos >= m_Text.Length)
                throw Error("expected a value but the text ended");
            if (c == '-' || (c >= '0' && c <= '9'))
                return ParseNumber();
            foreach (string word in new[] { "true", "false", "null" })
            {
                // Only word.Length characters are compared, so "nullx" reads null and then fails
                // wherever the caller expects a comma, a closing bracket or the end.
                if (string.CompareOrdinal(m_Text, m_Pos, word, 0, word.Length) == 0)
                {
                    m_Pos += word.Length;
                    return new JSONData(word, false);
                }
            }
            throw Error("unexpected '" + c + "'");
        }

        /// <summary>Reads an object (aClose '}') or array (aClose ']') from its opening bracket.</summary>
        private JSONNode ParseContainer(char aClose)
        {
            bool isObject = aClose == '}';
            JSONNode node = isObject ? (JSONNode)new JSONClass() : new JSONArray();
            // Steps over the opening bracket, which ParseValue only peeked at.
            m_Pos++;
            // Only an immediately closed container is accepted empty; "[1,]" still fails because
            // every comma must be followed by a value.
            if (Skip(aClose))
                return node;
            do
            {
                if (!isObject)
                {
                    node.Add(ParseValue());
                    continue;
                }
                if (Peek() != '"')
                    throw Error("expected a quoted key in object");
                string key = ParseString();
                Expect(':', "after object key");
                // The indexer keeps an empty key as it is; Add would replace it.
                node[key] = ParseValue();
            }
            while (Skip(','));
            Expect(aClose, isObject ? "to close object" : "to close array");
            return node;
        }

        private JSONNode ParseNumber()
        {
            int start = m_Pos;
            // The longest run of number characters is taken and validated as a whole, so "1-2" or
            // "1.2.3" is rejected rather than split.
            while (m_Pos < m_Text.Length && "+-.eE0123456789".IndexOf(m_Text[m_Pos]) >= 0)
                m_Pos++;
            string number = m_Text.Substring(start, m_Pos - start);
            if (!s_Number.IsMatch(number))
            {
                // Puts the cursor back so the error points at the start of the number.
                m_Pos = start;
                throw Error("malformed number '" + number + "'");
            }
            return new JSONData(number, false);
        }

        /// <summary>Reads a quoted string starting at the opening quote.</summary>
        private string ParseString()
        {
            int start = m_Pos;
            m_Pos++;
            var sb = new StringBuilder();
            while (m_Pos < m_Text.Length)
            {
                char c = m_Text[m_Pos++];
                if (c == '"')
                    return sb.ToString();
                // Raw characters below space must arrive escaped, as JSONNode.Escape writes them.
                if (c < ' ')
                    throw Error("control character in string");
                if (c != '\\')
                {
                    sb.Append(c);
                    continue;
                }
                // A backslash as the final character falls through to the unclosed-string error.
                if (m_Pos >= m_Text.Length)
                    break;
                char e = m_Text[m_Pos++];
                switch (e)
                {
                    case '"': sb.Append('"'); break;
                    case '\\': sb.Append('\\'); break;
                    case '/': sb.Append('/'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'u':
                        int code;
                        if (m_Pos + 4 > m_Text.Length || !int.TryParse(m_Text.Substring(m_Pos, 4),
                                NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code))
                            throw Error("bad \\u escape");
                        sb.Append((char)code);
                        m_Pos += 4;
                        break;
                    default:
                        throw Error("unknown escape '\\" + e + "'");
                }
            }
            // Reports the position of the opening quote rather than the end of the text.
            m_Pos = start;
            throw Error("unclosed string");
        }
    }
}
