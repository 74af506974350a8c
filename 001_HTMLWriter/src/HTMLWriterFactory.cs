using System;

using HtmlWriter;
using TORTEZA.Writer.SysWriterCommon;
using log4net;
using TORTEZA.Writer;

namespace HTMLWriter
{
    internal class HTMLWriterFactory:IWriterFactory
    {
        private const string CLASS_NAME = "HTMLWriterFactory";
        
        /// <summary>
        /// Returns null rather than throwing when the HTMLManager cannot be built, so callers must
        /// check the result for null before using it.
        /// </summary>
        public override IWriter CreateInstance(CreateWriterParams p_objCreateParam)
        {
            const string FUNCTION_NAME = "CreateInstance";
            IWriter objWriter = null;
            HTMLManager objManager = null;

            try
            {
                // Only the path from the create parameters is passed on; any other members of the
                // parameters are not read here.
                objWriter = new HTMLManager(p_objCreateParam.p_strPath);
            }//end of try
            catch (Exception e)
            {
                MessageClass.ObjLogger.Error("HTMLWriterFactory->" + FUNCTION_NAME + " :: " + e.Message);
                MessageClass.ObjLogger.Error("StackTrace :: " + e.StackTrace);
            }//end of catch
            finally 
            {
                p_objCreateParam = null;
            }//end of finally

            return objWriter;
        }//end of CreateInstance function
    }//end of class HTMLWriterFactory
}//end of namespace HTMLWriter
