/*
 * Keeps an ordered list of child nodes and implements the JSONNode array operations over it:
 * indexed access, appending, removal by index or identity, enumeration, compact and indented text,
 * and binary output. Writes never leave gaps, because an index outside the list appends. Each
 * child produces its own text or binary form, so nested containers are written by recursion.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SimpleJSON
{
    /// <summary>JSON array node.</summary>
    public class JSONArray : JSONNode
    {
        private List<JSONNode> m_List = new List<JSONNode>();

        /// <summary>Out of range reads give null; out of range writes append.</summary>
        public override JSONNode this[int aIndex]
        {
            get
            {
                if (aIndex < 0 || aIndex >= m_List.Count)
                    return null;
                return m_List[aIndex];
            }
            set
            {
                if (aIndex < 0 || aIndex >= m_List.Count)
                    m_List.Add(value);
                else
                    m_List[aIndex] = value;
            }
        }

        public override int Count
        {
            get { return m_List.Count; }
        }

        /// <summary>Appends; the key is ignored.</summary>
        public override void Add(string aKey, JSONNode aItem)
        {
            // JSONNode.Add(item) lands here too, passing an empty key.
            m_List.Add(aItem);
        }

        public override JSONNode Remove(int aIndex)
        {
            if (aIndex < 0 || aIndex >= m_List.Count)
                return null;
            JSONNode tmp = m_List[aIndex];
            m_List.RemoveAt(aIndex);
            return tmp;
        }

        /// <summary>Removes the first element that is the same object as aNode.</summary>
        public override JSONNode Remove(JSONNode aNode)
        {
            // Matches by reference, so a distinct node with the same content is not found and null
            // is returned.
            int i = m_List.FindIndex(n => ReferenceEquals(n, aNode));
            return i < 0 ? null : Remove(i);
        }

        public override IEnumerable<JSONNode> Childs
        {
            get
            {
                foreach (JSONNode N in m_List)
                    yield return N;
            }
        }

        public override string ToString()
        {
            var sb = new StringBuilder("[");
            for (int i = 0; i < m_List.Count; i++)
            {
                if (i > 0)
                    sb.Append(", ");
                sb.Append(m_List[i].ToString());
            }
            return sb.Append(']').ToString();
        }

        public override string ToString(string aPrefix)
        {
            var sb = new StringBuilder("[ ");
            for (int i = 0; i < m_List.Count; i++)
            {
                if (i > 0)
                    sb.Append(", ");
                // Each element starts a new line indented by the prefix plus three spaces, and
                // nested containers get the longer prefix; with prefix "" the numbers 1 and 2 give
                // "[ \n   1, \n   2\n]".
                sb.Append('\n').Append(aPrefix).Append("   ");
                sb.Append(m_List[i].ToString(aPrefix + "   "));
            }
            return sb.Append('\n').Append(aPrefix).Append(']').ToString();
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONBinaryTag.Array);
            // The count follows the tag so a reader knows how many child records come next; each
            // child writes its own tag first.
            aWriter.Write(m_List.Count);
            foreach (JSONNode N in m_List)
                N.Serialize(aWriter);
        }
    }
}
