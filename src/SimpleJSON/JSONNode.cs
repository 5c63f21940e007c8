using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SimpleJSON
{
    /// <summary>Type tags written first by Serialize.</summary>
    public enum JSONBinaryTag : byte
    {
        Array = 1,
        Class = 2,
        /// <summary>A string value.</summary>
        Value = 3,
        /// <summary>A number, true, false or null, kept as written.</summary>
        Literal = 4
    }

    /// <summary>
    /// Base of all nodes. The defaults make a node behave as an empty leaf: reads give null or
    /// nothing and writes are ignored.
    /// </summary>
    public class JSONNode
    {
        public virtual JSONNode this[string aKey]
        {
            get { return null; }
            set { }
        }

        public virtual JSONNode this[int aIndex]
        {
            get { return null; }
            set { }
        }

        public virtual int Count
        {
            get { return 0; }
        }

        /// <summary>The text of a value node; "" for containers and missing keys.</summary>
        public virtual string Value
        {
            get { return ""; }
            set { }
        }

        public virtual void Add(string aKey, JSONNode aItem)
        {
        }

        public virtual void Add(JSONNode aItem)
        {
            Add("", aItem);
        }

        public virtual JSONNode Remove(string aKey)
        {
            return null;
        }

        public virtual JSONNode Remove(int aIndex)
        {
            return null;
        }

        public virtual JSONNode Remove(JSONNode aNode)
        {
            return null;
        }

        public virtual IEnumerable<JSONNode> Childs
        {
            get { yield break; }
        }

        public override string ToString()
        {
            return "null";
        }

        public virtual string ToString(string aPrefix)
        {
            return ToString();
        }

        public virtual void Serialize(BinaryWriter aWriter)
        {
            throw new NotSupportedException(GetType().Name + " cannot be serialized");
        }

        /// <summary>A string becomes a quoted value node; null becomes the literal null.</summary>
        public static implicit operator JSONNode(string aValue)
        {
            return aValue == null ? new JSONData("null", false) : new JSONData(aValue);
        }

        public static string Escape(string aText)
        {
            var sb = new StringBuilder(aText.Length + 8);
            foreach (char c in aText)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '"': sb.Append("\\\""); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        // Other control characters are not allowed raw in JSON strings.
                        if (c < ' ')
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else
                            sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }

        /// <summary>Parses JSON text; throws FormatException on malformed input.</summary>
        public static JSONNode Parse(string aJSON)
        {
            return new JSONParser(aJSON).ParseDocument();
        }
    }
}
