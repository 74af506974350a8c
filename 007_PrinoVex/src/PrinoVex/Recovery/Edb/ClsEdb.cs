/*
 * Holds a message's sender, subject and partial flag in a serializable class, and defines an
 * exception that carries a numeric error code along with its text.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Data.OleDb;
using PrinoVex;
using ADOX;

namespace PrinoVex.Recovery.Edb
{
    [Serializable()]
    class MsgParam
    {
        internal string strFrom, strSubject;
        internal bool boolIsPartial;

        /// <summary>
        /// Starts the strings empty rather than null.
        /// </summary>
        internal MsgParam()
        {
            strFrom = "";
            strSubject = "";
            boolIsPartial = false;
        }
    }

    class EdbException : Exception
    {
        internal uint m_uintErrorCode;
        internal string m_strErrorMsg;

        /// <summary>
        /// The message goes both to the base Exception and to m_strErrorMsg.
        /// </summary>
        public EdbException(uint p_intErrorCode, string p_strErrorMsg)
            : base(p_strErrorMsg)
        {
            m_uintErrorCode = p_intErrorCode;
            m_strErrorMsg = p_strErrorMsg;
        }
    }
}
