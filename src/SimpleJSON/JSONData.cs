using System.IO;

namespace SimpleJSON
{
    /// <summary>
    /// A leaf value. Strings print quoted and escaped; numbers, true, false and null print as
    /// written.
    /// </summary>
    public class JSONData : JSONNode
    {
        private string m_Data;
        private bool m_Quoted;

        public JSONData(string aValue) : this(aValue, true)
        {
        }

        /// <summary>With aQuoted false, aValue is printed raw and must be valid JSON.</summary>
        public JSONData(string aValue, bool aQuoted)
        {
            m_Data = aValue ?? "";
            m_Quoted = aQuoted;
        }

        /// <summary>Setting the value makes it a string.</summary>
        public override string Value
        {
            get { return m_Data; }
            set
            {
                m_Data = value ?? "";
                m_Quoted = true;
            }
        }

        public override string ToString()
        {
            return m_Quoted ? "\"" + Escape(m_Data) + "\"" : m_Data;
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)(m_Quoted ? JSONBinaryTag.Value : JSONBinaryTag.Literal));
            aWriter.Write(m_Data);
        }
    }
}
