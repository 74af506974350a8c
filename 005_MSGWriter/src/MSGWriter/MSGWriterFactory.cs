/*
 * Hands out writers for msg output. CreateInstance builds a manager for the destination path held
 * in the creation parameters and returns it as the writer. Any exception during construction is
 * logged with the class name, the method name and the stack trace, and then null is returned
 * instead of the exception being passed on.
 */
using System;
using TORTEZA.Writer;

namespace MSGWriter
{
    internal class MSGWriterFactory : IWriterFactory
    {
        #region constants

        private const string CLASS_NAME = "MSGWriterFactory";

        #endregion

        #region IWriterFactory Members

        /// <summary>
        /// Createss instance of message format writer
        /// </summary>
        /// <param name="p_objCreateParam">parameters holding the destination path</param>
        /// <returns>the msg writer</returns>
        public override IWriter CreateInstance(TORTEZA.Writer.SysWriterCommon.CreateWriterParams p_objCreateParam)
        {
            const string METHOD_NAME = "CreateInstance";
            MSGWriter objMSGWriter = null;
            MSGManager objMSGSManager = null;
            try
            {
                objMSGWriter = new MSGManager(p_objCreateParam.p_strPath);
            }
            catch (Exception e)
            {
                // A failure is swallowed here, so a null return is the caller's only sign that the
                // writer could not be built.
                MessageClass.ObjLogger.Error(CLASS_NAME + "->" + METHOD_NAME + " :: " + e.Message);
                MessageClass.ObjLogger.Error("StackTrace :: " + e.StackTrace);
            }
            finally
            {
                // Clearing the parameter only drops this method's local reference; the caller's
                // object is left as it was.
                p_objCreateParam = null;
            }
            return objMSGWriter;
        }

        #endregion
    }
}
