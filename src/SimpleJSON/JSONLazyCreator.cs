namespace SimpleJSON
{
    /// <summary>
    /// Stands for a missing key or index. Reading through it gives nothing; the first write
    /// creates an object (string key) or array (index, Add without key) and attaches it to
    /// the parent, which may itself be a lazy creator.
    /// </summary>
    public class JSONLazyCreator : JSONNode
    {
        private JSONNode m_Node;
        private string m_Key;
        private JSONNode m_Created;

        /// <summary>A placeholder that is appended to aNode when written.</summary>
        public JSONLazyCreator(JSONNode aNode) : this(aNode, null)
        {
        }

        public JSONLazyCreator(JSONNode aNode, string aKey)
        {
            m_Node = aNode;
            m_Key = aKey;
        }

        private JSONNode Create(bool aArray)
        {
            if (m_Created == null)
            {
                m_Created = aArray ? (JSONNode)new JSONArray() : new JSONClass();
                if (m_Key == null)
                    m_Node.Add(m_Created);
                else
                    m_Node[m_Key] = m_Created;
            }
            return m_Created;
        }

        public override JSONNode this[string aKey]
        {
            get { return m_Created != null ? m_Created[aKey] : new JSONLazyCreator(this, aKey); }
            set { Create(false)[aKey] = value; }
        }

        public override JSONNode this[int aIndex]
        {
            get { return m_Created != null ? m_Created[aIndex] : new JSONLazyCreator(this); }
            set { Create(true)[aIndex] = value; }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            Create(false).Add(aKey, aItem);
        }

        public override void Add(JSONNode aItem)
        {
            Create(true).Add(aItem);
        }
    }
}
