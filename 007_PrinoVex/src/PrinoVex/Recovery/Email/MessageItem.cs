using System.Collections.Generic;

using System;
using System.Data;
using System.Collections;
using TORTEZA.SysReader2Helper;
namespace PrinoVex.Recovery.Email
{
    /// <summary>
    /// An instance of a MessageItem class represents a message in an Item Store.
    /// </summary>
    [global::System.Serializable]
    internal class MessageItem
    {
        #region "7C" Header

        /// <summary>
        /// Column definition array.
        /// Contains the attribute ID and offset to the actual data.
        /// </summary>
        [global::System.Serializable]
        internal struct _7CCol_Or_TCOLDESC
        {
            /// <summary>
            /// Serializable because MessageItem, which holds these in its column list, is saved
            /// with the reader state.
            /// </summary>
            internal short RefType;
            internal short ItemType;
            internal short DataOffset;
            internal byte Size;
            internal byte CEB;
        }

        [global::System.Serializable]
        internal struct _7CDataElement
        {
            internal short RefType;
            internal short ItemType;
            internal byte[] Data;
        }

        #endregion

        #region b5 Header

        [global::System.Serializable]
        internal struct b5Header
        {
            internal byte Type;
            internal byte IdentifierSize;
            internal byte ValueSize;
            internal byte Level;
            internal int RefValue;
        }

        #endregion


        #region Public Members

        #region DataFile offset/size

        /// <summary>
        /// Offset within the index entry data element.
        /// </summary>
        internal int IndexOffset;

        /// <summary>
        /// Type is either 12 or 33 (msg - encrypted or not).
        /// </summary>
        internal int Type;

        /// <summary>
        /// Maps to 0x74 entry in "Descriptors B-Tree".
        /// </summary>
        internal int RefValue;

        /// <summary>
        ///  Offset of the data in the .pst file.
        /// </summary>
        internal long FileOffset;

        /// <summary>
        /// Size of the data in the .pst file.
        /// </summary>
        internal int Size;

        /// <summary>
        /// 0 - no encryption; 1 - encrypted (Simple Permute).
        /// </summary>
        internal int EnryptionType;

        /// <summary>
        /// Record number in the Page (to map data in "Descriptors B-Tree" to the index).
        /// </summary>
        internal int MapRecordNo;

        /// <summary>
        /// Page number (to map data in "Descriptors B-Tree" to the index).
        /// </summary>
        internal int MapPageNo;

        #endregion

        #region "7C" Header

        /// <summary>
        /// "7C" header; starts at FileOffset.
        /// </summary>
        [global::System.Serializable]
        internal class _7CHeader_Or_TCINFO
        {
            /// <summary>
            /// The 7C header is the first structure read at FileOffset; ColsCount gives how many
            /// column entries follow it.
            /// </summary>
            internal byte Signature;
            internal byte ColsCount;
            internal short[] rgib;
            internal int b5Offset_Or_HidRowIndex;
            internal int Index2Offset_Or_HnidRows;
            internal int unknown_Or_HidIndex;

        }
        internal _7CHeader_Or_TCINFO _7CHeader;
        internal System.Collections.ArrayList _7CColumns;
        internal System.Collections.ArrayList _7CRows;

        #endregion

        #region b5 Header

        internal b5Header b5HeaderObj;


        #endregion




        /// <summary>
        /// Maintaining a collection of DataPage objects as Byte arrays (for header "7C" data).
        /// </summary>
        internal System.Collections.ArrayList ByteArrPages;

        /// <summary>
        /// Maintaining a collection of DataPage objects as Byte arrays (for header "b5" data).
        /// </summary>
        internal System.Collections.ArrayList PDataPages;

        /// <summary>
        /// Maintaining a collection of Items (1/0).
        /// For "7C" type items in FromDescIdNodes.
        /// For "b5" type items in FromListDNodes.
        /// </summary>
        internal System.Collections.ArrayList DataItems;

        internal System.Collections.ArrayList DescIDNodes;
        
        internal System.Collections.ArrayList SLNodes;

        internal System.Collections.ArrayList SINodes;

        /// <summary>
        /// Keyed by a long id so an embedded message's descriptor node can be looked up directly
        /// instead of by scanning.
        /// </summary>
        internal Dictionary<long, BTreeDescLeafNode> m_dictEmbeddedMessagesNodes;

        internal System.Data.DataTable attachmentTable;
        internal System.Data.DataTable recipientTable;

        internal System.Data.DataTable attachmentObjectTable;


        /// <summary>
        /// Holds both the parsed item and its raw bytes, so callers can use either without reading
        /// the file again.
        /// </summary>
        internal LeafNodeDictionary<long, ListDNodeItem> ListDNodesItemsData;

        [global::System.Serializable]
        internal struct ListDNodeItem
        {
            internal MessageItem ContDNode;
            internal byte[] RawData;
        }
        #region Unused

        [global::System.Serializable]
        internal struct PageData
        {
            internal short PageNo;
            internal short PageSize;
            internal short IndexOffset;
            internal short IndexCount;
            internal System.Collections.ArrayList IndexArray;
        }

        [global::System.Serializable]
        internal struct listdata
        {
            internal short ItemNo;
            internal short ItemType;
            internal short RefType;
            internal int RefValue;
            internal short PageNo;
            internal long BeginOffset;
            internal int ItemSize;
            internal object Data;
        }

        #endregion

        #endregion
    }
}
