using System;
using TORTEZA.Writer;

namespace PdfWriter
{
    /// <summary>
    /// Makes the writer for the pdf output format (Writer.xml: Name="PDF", Dll="PdfWriter").
    /// </summary>
    internal class PdfWriterFactory : IWriterFactory
    {
        #region constants

        private const string CLASS_NAME = "PdfWriterFactory";

        #endregion

        #region IWriterFactory Members

        /// <summary>
        /// Creates the pdf writer; on failure the error is logged and null is returned.
        /// </summary>
        /// <param name="p_objCreateParam">parameters of the writer (the pdf writer needs none)</param>
        /// <returns>the pdf writer</returns>
        public override IWriter CreateInstance(TORTEZA.Writer.SysWriterCommon.CreateWriterParams p_objCreateParam)
        {
            PdfManager objPdfWriter = null;
            try
            {
                objPdfWriter = new PdfManager();
            }
            catch (Exception ex)
            {
                PdfManager.m_objLogFile.LogError(CLASS_NAME, "CreateInstance", ex);
            }
            return objPdfWriter;
        }

        #endregion
    }
}
