using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TORTEZA.SysReader2Helper
{
    /// <summary>
    /// The readers' keyed lists of nodes, folders and offsets (a serializable dictionary).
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
    }
}
