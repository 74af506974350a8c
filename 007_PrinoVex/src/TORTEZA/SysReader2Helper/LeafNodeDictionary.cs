using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TORTEZA.SysReader2Helper
{
    /// <summary>
    /// The readers' keyed lists of nodes, folders and offsets (a serializable dictionary whose
    /// GetEnumerator walks a snapshot of its keys).
    /// </summary>
    [Serializable]
    public class LeafNodeDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public LeafNodeDictionary()
        {
        }

        protected LeafNodeDictionary(SerializationInfo p_objInfo, StreamingContext p_objContext)
            : base(p_objInfo, p_objContext)
        {
        }

        public new PrinoVexDictEnum<TKey, TValue> GetEnumerator()
        {
            return new PrinoVexDictEnum<TKey, TValue>(new Dictionary<TKey, TValue>[] { this }, new ArrayList[] { new ArrayList(Keys) });
        }
    }
}
