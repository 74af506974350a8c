using System;
using System.Collections;
using System.Collections.Generic;

namespace TORTEZA.SysReader2Helper
{
    /// <summary>
    /// Walks the entries of one or more dictionaries in the order of their key lists
    /// (Current is a KeyValuePair&lt;TKey, TValue&gt;).
    /// </summary>
    [Serializable]
    public class PrinoVexDictEnum<TKey, TValue>
    {
        private Dictionary<TKey, TValue>[] m_objDictionaries;
        private ArrayList[] m_objKeys;
        private int m_iDict;
        private int m_iKey = -1;

        public PrinoVexDictEnum(Dictionary<TKey, TValue>[] p_objDictionaries, ArrayList[] p_objKeys)
        {
            m_objDictionaries = p_objDictionaries;
            m_objKeys = p_objKeys;
        }

        public void Reset()
        {
            m_iDict = 0;
            m_iKey = -1;
        }

        public bool MoveNext()
        {
            for (m_iKey++; m_iDict < m_objKeys.Length; m_iDict++, m_iKey = 0)
            {
                if (m_objKeys[m_iDict] != null && m_iKey < m_objKeys[m_iDict].Count)
                    return true;
            }
            return false;
        }

        public object Current
        {
            get
            {
                TKey objKey = (TKey)m_objKeys[m_iDict][m_iKey];
                return new KeyValuePair<TKey, TValue>(objKey, m_objDictionaries[m_iDict][objKey]);
            }
        }

        /// <summary>
        /// Removes the key from the dictionary and key list that hold it.
        /// </summary>
        public bool Remove(TKey p_objKey)
        {
            for (int i = 0; i < m_objDictionaries.Length; i++)
            {
                if (m_objDictionaries[i] != null && m_objDictionaries[i].Remove(p_objKey))
                {
                    m_objKeys[i].Remove(p_objKey);
                    return true;
                }
            }
            return false;
        }

        public void Clear()
        {
            for (int i = 0; i < m_objDictionaries.Length; i++)
            {
                if (m_objDictionaries[i] != null)
                    m_objDictionaries[i].Clear();
                if (m_objKeys[i] != null)
                    m_objKeys[i].Clear();
            }
            Reset();
        }
    }
}
